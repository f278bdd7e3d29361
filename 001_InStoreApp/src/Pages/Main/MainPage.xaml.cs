namespace InStoreApp.Pages.Main;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        // Loads the XAML; the tabs come from the MainPageModel binding context.
        InitializeComponent();
    }
}

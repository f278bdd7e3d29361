/*
 * Code-behind for a content page that only loads its XAML-defined layout.
 */
namespace InStoreApp.Pages.Settings;

public partial class SettingsPage : ContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
    }
}

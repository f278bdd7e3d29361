/*
 * A page whose content is declared in its paired XAML, with no code-behind logic.
 */
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Pages.ItemTransaction.CountGroup.SelectCountGroup;

public partial class SelectCountGroupPage : ContentPage
{
    public SelectCountGroupPage()
    {
        // Loads the controls declared in XAML; without this call the page stays empty.
        InitializeComponent();
    }
}

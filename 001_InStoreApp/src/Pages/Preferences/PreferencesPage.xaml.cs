/*
 * Saves the app language chosen with radio buttons: each button's string value is a culture name,
 * and checking one hands that culture to the shared language service without awaiting.
 */
using AsyncAwaitBestPractices;
using InStoreApp.Services.Language;
using System.Globalization;


namespace InStoreApp.Pages.Preferences;

public partial class PreferencesPage : ContentPage
{
    public PreferencesPage()
    {
        InitializeComponent();
    }

    private void RadioButton_CheckedChanged(object? sender, CheckedChangedEventArgs e)
    {
        if (BindingContext is PreferencesPageModel && sender is RadioButton { Value: string culture })
        {
            // The event also fires when a button is unchecked, so only the newly checked button
            // saves.
            if (e.Value)
            {
                LanguageService.Instance.SaveLanguage(CultureInfo.GetCultureInfo(culture)).SafeFireAndForget();
            }

        }
    }
}

/*
 * Holds the culture for the preferences page, seeded from the language service when constructed,
 * and offers a command that navigates back. Assigning a culture only updates this model's own
 * field.
 */
using System.Globalization;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;

namespace InStoreApp.Pages.Preferences;
public class PreferencesPageModel
{
    private readonly INavigationService _navigationService;
    private CultureInfo _cultureInfo;
    public PreferencesPageModel(INavigationService navigationService)
    {
        _navigationService = navigationService;
        _cultureInfo = LanguageService.Instance.CultureInfo;
    }

    public CultureInfo? CurrentCulture
    {
        get => _cultureInfo;
        set
        {
            // Null assignments are ignored, so the previous culture is kept.
            if (value is null)
                return;

            _cultureInfo = value;
        }
    }

    /// <summary>
    /// Each read of this property builds a new command instance.
    /// </summary>
    public AsyncCommand GoBackCommand => new(async () => await _navigationService.GoBack(true));
}

/*
 * Keeps the app's UI culture in the static AppResources.Culture and serves localized strings
 * through an indexer. When the culture changes, it raises a change notification so bindings
 * refresh. SetLanguage applies a saved culture name when it is supported, or the default culture
 * otherwise. SaveLanguage applies a culture and then persists its name through the user
 * configuration service.
 */
using System.Globalization;
using InStoreApp.Resources;
using InStoreApp.Services.Configuration;
using InStoreBackend.Contracts;
using InStoreBackend.Contracts.Configuration;
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;

namespace InStoreApp.Services.Language;

public sealed class LanguageService: INotifyPropertyChanged
{
    public CultureInfo[] Languages { get; set; } = InStoreBackend.Contracts.SupportedCultures.GetAll();
    
    private LanguageService()
    {
        AppResources.Culture = CultureInfo.CurrentCulture;
    }
    
    public IUserConfigurationService UserConfigurationService
    {
        get
        {
            // The service is resolved from the MAUI service provider on every access. It throws if
            // there is no current application or no registration.
            var service = Microsoft.Maui.IPlatformApplication.Current?.Services.GetService<IUserConfigurationService>();
            if (service == null)
            {
                throw new InvalidOperationException("UserConfigurationService is not registered.");
            }

            return service;
        }
    }
    
    /// <summary>
    /// A key with no resource gives an empty string instead of null.
    /// </summary>
    public string this[string key] => AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? string.Empty;
    
    public event PropertyChangedEventHandler? PropertyChanged;
    
    public CultureInfo CultureInfo => AppResources.Culture;
    
    public void SetCurrentCulture(CultureInfo culture)
    {
        AppResources.Culture = culture;
        // A null property name tells listeners that every property changed, which includes values
        // bound through the indexer.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }

    public Task SaveLanguage(CultureInfo culture)
    {
        SetCurrentCulture(culture);
        
        var userConfiguration = UserConfigurationService.UserConfiguration;
        // The name is stored in the same string form that SetLanguage accepts.
        userConfiguration.Language = culture.Name;

        return UserConfigurationService.SaveUserConfiguration(userConfiguration);
    }

    public bool IsUserDeviceLanguageSupported(CultureInfo cultureInfo)
    {
        return Languages.Contains(cultureInfo);
    }

    public void SetLanguage(string? savedLanguage)
    {
        // An unrecognized culture name makes the CultureInfo constructor throw, so the code never
        // reaches the fallback.
        if (!string.IsNullOrEmpty(savedLanguage) && IsUserDeviceLanguageSupported(new CultureInfo(savedLanguage)))
        {
            SetCurrentCulture(new CultureInfo(savedLanguage));
        }
        else
        {
            SetCurrentCulture(InStoreBackend.Contracts.SupportedCultures.Default);
        }
    }

    public static LanguageService Instance { get; } = new();
}

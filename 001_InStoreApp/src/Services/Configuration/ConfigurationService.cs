/*
 * Loads the backend configuration for a store number and puts it into the shared app state as a
 * ConfigurationModel. GetConfiguration returns true only when the configuration was fetched and
 * stored. A null response returns false without any message. Any exception is logged with the
 * store number and shown as a generic error popup, and then false is returned.
 */
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Configuration;
using InStoreBackend.Client.ConfigurationApi;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.Configuration;

public class ConfigurationService : IConfigurationService
{
    private readonly IConfigurationApiClient configurationApi;
    private readonly ILogger<ConfigurationService> logger;
    private readonly IAppState appState;
    private readonly IPopupService popupService;

    public ConfigurationService(IConfigurationApiClient configurationApiClient, ILogger<ConfigurationService> logger, IAppState appState, IPopupService popupService)
    {
        configurationApi = configurationApiClient;
        this.logger = logger;
        this.appState = appState;
        this.popupService = popupService;
    }

    public async Task<bool> GetConfiguration(int storeNo)
    {
        try
        {
            var appConfig = await configurationApi.GetConfiguration(storeNo);
            if (appConfig is null)
            {
                return false;
            }

            // The app state is replaced only on success, so a null response or an exception leaves
            // any earlier configuration in place.
            appState.Configuration.Set(ConfigurationModel.FromBackendConfiguration(appConfig));
            return true;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Unable to get configuration for store {storeNumber}", storeNo);
            await popupService.DisplayInformationPopup(Language.LanguageService.Instance["Error"], Language.LanguageService.Instance["ApiError_GenericError_Description"], Language.LanguageService.Instance["Ok"], true);
        }

        return false;
    }
}

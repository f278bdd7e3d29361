/*
 * Base class for services that call the backend. HandleApiCall runs a delegate that returns a
 * wrapped response and unwraps the value on success. On an unsuccessful response or a thrown
 * exception it logs the problem, shows an error popup and returns null, so derived services treat
 * null as a failure that has already been reported.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Api;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace InStoreApp.Services;

public abstract class InStoreApiService
{
    private IErrorPopupManager _errorPopupManager;
    private ILogger<InStoreApiService> _logger;

    protected InStoreApiService(IErrorPopupManager errorPopupManager, ILogger<InStoreApiService> logger)
    {
        _errorPopupManager = errorPopupManager;
        _logger = logger;
    }

    /// <summary>
    /// A null result means either a failed call or a successful response whose Value is null;
    /// callers cannot tell these cases apart.
    /// </summary>
    protected async Task<T?> HandleApiCall<T>(Func<Task<InStoreApiResponse<T>>> apiCallDelegate) where T : class
    {
        try
        {
            var response = await apiCallDelegate();
            if (response.IsSuccess)
            {
                return response.Value;
            }

            var errCode = response.Error?.Code;
            _logger.LogError("Error during API call. Code: {code}, correlation ID: {correlationId}", errCode?.ToString() ?? "Unknown", response.CorrelationId);
            await _errorPopupManager.ShowErrorPopup(response.CorrelationId, errCode);
            return null;

        }
        catch (Exception ex)
        {
            // An exception carries no correlation ID or error code, so a localized generic title
            // and message are shown instead.
            var genericErrorMessage = LanguageService.Instance["ApiError_GenericError_Description"];
            await _errorPopupManager.ShowErrorPopup(LanguageService.Instance["Error"], genericErrorMessage);
            _logger.LogError(ex, "{message}", ex.Message);
            return null;
        }
    }
}

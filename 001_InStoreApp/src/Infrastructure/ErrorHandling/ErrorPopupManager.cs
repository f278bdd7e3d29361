/*
 * Turns API error codes into localized information popups, with the correlation id shown as extra
 * information. A null code, or a code whose title or description is missing from the language
 * resources, falls back to the unknown-error texts, so the user still gets a message.
 */
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Api;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Infrastructure.ErrorHandling;

public class ErrorPopupManager : IErrorPopupManager
{
    private readonly IPopupService _popupService;

    public ErrorPopupManager(IPopupService popupService)
    {
        _popupService = popupService;
    }

    public async Task ShowErrorPopup(string? correlationId, InStoreApiErrorCode? code = null)
    {
        if (code == null)
        {
            await ShowUnknownErrorPopup(correlationId);
            return;
        }

        // GenericError uses the plain "Error" title, while every other code looks up its own
        // "ApiError_{code}" entry.
        var title = code == InStoreApiErrorCode.GenericError ? LanguageService.Instance["Error"] : LanguageService.Instance[$"ApiError_{code}"];
        // Example: GenericError reads title key "Error" and description key
        // "ApiError_GenericError_Description"; the enum's name fills each key.
        var description = LanguageService.Instance[$"ApiError_{code}_Description"];
        if (title == null || description == null)
        {
            await ShowUnknownErrorPopup(correlationId);
            return;
        }

        // A null correlation id still yields the label followed by ": " and an empty value.
        var additionalInformation = LanguageService.Instance["CorrelationId"] + ": " + correlationId;
        await _popupService.DisplayInformationPopup(title, description, LanguageService.Instance["Ok"]!, true, additionalInformation);
    }

    /// <summary>
    /// Caller-supplied texts are shown as given, without a correlation id.
    /// </summary>
    public Task ShowErrorPopup(string title, string description)
    {
        return _popupService.DisplayInformationPopup(title, description, LanguageService.Instance["Ok"]!);
    }

    private Task ShowUnknownErrorPopup(string? correlationId)
    {
        var additionalInformation = LanguageService.Instance["CorrelationId"] + ": " + correlationId;
        return _popupService.DisplayInformationPopup(LanguageService.Instance["ApiError_UnknownError"]!, LanguageService.Instance["ApiError_UnknownError_Description"]!, LanguageService.Instance["Ok"]!, true, additionalInformation);
    }
}

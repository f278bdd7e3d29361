/*
 * Shows the app's confirmation dialogs for putting a transaction on hold, discarding it, or
 * resuming a saved one, with every label looked up through the shared LanguageService. Each method
 * hands a title, message, confirm and cancel label to the injected popup service and returns its
 * nullable answer unchanged, so callers must handle a null result as well as true and false.
 */
using System.Globalization;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Controls.Alerts.DecisionAlert;

namespace InStoreApp.Infrastructure.Popup;

public class SamplePopups : ISamplePopups
{
    private readonly IPopupService _popupService;

    public SamplePopups(IPopupService popupService)
    {
        _popupService = popupService;
    }

    public async Task<bool?> AskAboutPutOnHold()
    {
        // The trailing null fills the same parameter that AskAboutResume uses for its info rows,
        // so this dialog shows none.
        return await _popupService.DisplayDecisionPopup(
            $"{LanguageService.Instance["PutOnHold"]}?",
            LanguageService.Instance["PutOnHoldMessage"],
            LanguageService.Instance["PutOnHold"],
            LanguageService.Instance["Cancel"],
            null);
    }

    /// <summary>
    /// The only dialog here flagged as a danger warning.
    /// </summary>
    public async Task<bool?> AskAboutDiscard()
    {
        return await _popupService.DisplayDecisionPopup(
            $"{LanguageService.Instance["DiscardTransaction"]}?",
            LanguageService.Instance["DiscardCartMessage"],
            LanguageService.Instance["Discard"],
            LanguageService.Instance["Cancel"],
            isDangerWarningPopup: true);
    }

    /// <summary>
    /// The message stays empty unless withDescription is set, and discard swaps the cancel button's
    /// label for Discard; the dialog also lists the transaction type and the last-modified time.
    /// </summary>
    public async Task<bool?> AskAboutResume(
        TransactionType transactionType,
        DateTimeOffset lastmodified,
        bool withDescription = false,
        bool discard = false
    )
    {
        return await _popupService.DisplayDecisionPopup(
            $"{LanguageService.Instance["ResumeTransaction"]}?",
            withDescription ? LanguageService.Instance["ResumeTransactionDescription"] : string.Empty,
            LanguageService.Instance["Resume"],
            discard ? LanguageService.Instance["Discard"] : LanguageService.Instance["Cancel"],
            new List<InfoRow>
            {
                new(LanguageService.Instance["Type"], GetTransactrionTypeString(transactionType)),
                new(LanguageService.Instance["LastModified"], lastmodified.ToString("dd.MM.yyyy  HH:mm", CultureInfo.CurrentCulture))
            });
    }

    private string GetTransactrionTypeString(TransactionType transactionType)
    {
        // Both count types share the stocktaking label; other types look up "Transaction_" plus the
        // enum name, e.g. "Transaction_Breakage".
        return transactionType == TransactionType.CountList || transactionType == TransactionType.CountGroup
            ? LanguageService.Instance["Transaction_Stocktaking"]
            : LanguageService.Instance[$"Transaction_{transactionType}"];
    }
}

/*
 * Final step of an internal transfer, which shows the summary with the destination store and then
 * either confirms or discards the transfer. Confirming checks the comment, completes the transfer
 * with that comment, and opens the done page only when both steps succeed. Discarding asks the
 * user first, and it returns to the home page only when the service reports that the transfer was
 * deleted. DestinationStoreName starts empty and is filled in by the transfer page when it
 * navigates here.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish;

public class InternalTransferFinishPageModel : FinishTransactionPageModel
{
    private readonly IInternalTransferService _internalTransferService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    private readonly ISamplePopups _samplePopups;

    public InternalTransferFinishPageModel(IAppState appState,
        IInternalTransferService internalTransferService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ISamplePopups samplePopups)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        _internalTransferService = internalTransferService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
        DestinationStoreName = string.Empty;
    }

    public string DestinationStoreName { get; set; }

    public override string Title => LanguageService.Instance["Transaction_InternalTransfer"];

    /// <summary>
    /// Hides the base Cart with a typed view of the shared _cart field; the explicit cast throws if
    /// _cart holds a non-null cart of another type.
    /// </summary>
    public new InternalTransferCartModel? Cart
    {
        get => (InternalTransferCartModel?)_cart;
        set => SetProperty(ref _cart, value);
    }

    /// <summary>
    /// Each step runs only if the previous one succeeded, so a failed comment check never calls
    /// CompleteInternalTransfer.
    /// </summary>
    public new ICommand Confirm => new AsyncCommand(async () =>
    {
        await _popupService.LoadingIndicator(async () =>
        {
            var isSuccess = await CheckComment();

            if (isSuccess) isSuccess = await _internalTransferService.CompleteInternalTransfer(Comment);
            if (isSuccess)
            {
                await _navigationService.NavigateTo<InternalTransferDonePageModel>(null, true);
            }
        });
    });

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        var wantToDelete = await _samplePopups.AskAboutDiscard();
        await _popupService.LoadingIndicator(async () =>
        {
            // A dismissed dialog returns null, which is treated as declining, so nothing is
            // deleted.
            var isDeleted = wantToDelete ?? false;
            if (isDeleted) isDeleted = await _internalTransferService.DeleteInternalTransfer();
            if (isDeleted)
            {
                BackToHomePage.Execute(null);
            }
        });
    });

    public override void SetSummaryInfo()
    {
        base.SetSummaryInfo();
        // The destination entry is appended after the base summary entries, so it appears last.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_TransferTo"], DestinationStoreName));
    }
}

/*
 * Handles the confirmation page of an internal transfer, which InternalTransferPageModel opens
 * with the destination store name, total price and line count already set. Confirm checks the
 * comment, completes the transfer through IInternalTransferService and only then opens the done
 * page. The delete command discards the transfer after the user agrees and then returns home. The
 * destination store is added as an extra row to the summary built by the base class.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone;
using InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Items;
using System.Runtime.CompilerServices;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish
{
    public class InternalTransferFinishPageModel : FinishTransactionPageModel
    {
        private IInternalTransferService _internalTransferService;
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;

        public InternalTransferFinishPageModel(IAppState appState, IInternalTransferService internalTransferService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _internalTransferService = internalTransferService;
            _appState = appState;
            _navigationService = navigationService;
            _popupService = popupService;

            // The name starts empty so the summary row still has a value if the opening page never
            // sets it.
            DestinationStoreName = string.Empty;
        }

        public string? DestinationStoreName { get; set; }

        public override string Title => LanguageService.Instance[LanguageResourceKeyConstants.Transaction_InternalTransfer];

        public InternalTransferCartModel Cart
        {
            // The getter casts the base _cart field, so a cart of another type throws
            // InvalidCastException, while null casts to null.
            get { return (InternalTransferCartModel)_cart; }
            set { SetProperty(ref _cart, value); }
        }

        public ICommand Confirm => new AsyncCommand(async () =>
        {
            // Each step runs only if the previous one returned true, so a failed comment check or
            // a failed completion keeps the user on this page.
            bool success = await CheckComment();

            if (success)
            {
                success = await _internalTransferService.CompleteInternalTransfer();
            }

            if (success)
            {
                await _navigationService.NavigateTo<Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone.InternalTransferDonePageModel>();
            }
        });

        public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
        {
            bool? cancelTransaction = await _popupService.DisplayDecisionPopup(LanguageService.Instance[LanguageResourceKeyConstants.Back], LanguageService.Instance[LanguageResourceKeyConstants.CancelCartMessage_InternalTransfer],
                                                                        LanguageService.Instance[LanguageResourceKeyConstants.Ok], LanguageService.Instance[LanguageResourceKeyConstants.Close]);
            // A false or null popup answer stops here. The reused variable then holds the service
            // result, so the home page is reached only after a confirmed and successful deletion.
            if (cancelTransaction == true)
            {
                cancelTransaction = await _internalTransferService.DeleteInternalTransfer();
            }

            if (cancelTransaction == true)
            {
                BackToHomePage.Execute(null);
            }
        });

        public override void SetSummaryInfo()
        {
            // The base call runs first, so the transfer destination row is appended after any rows
            // it adds.
            base.SetSummaryInfo();
            SummaryInfo.Add(new SummaryInfo(LanguageService.Instance[LanguageResourceKeyConstants.Summary_TransferTo], DestinationStoreName));
        }
    }
}

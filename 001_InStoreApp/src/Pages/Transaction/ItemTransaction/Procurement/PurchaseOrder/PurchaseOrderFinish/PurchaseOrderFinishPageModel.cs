/*
 * Shows the summary step of a purchase order, which PurchaseOrderPageModel opens with its totals,
 * and ends the order by completing it or discarding it through IPurchaseOrderService. Confirm
 * checks the comment, completes the order with that comment and opens the done page, stopping at
 * the first step that returns false. Discard asks the user, deletes the order and goes home only
 * when both steps return true. The cart is stored in the base class's _cart field and read back as
 * a PurchaseOrderCartModel.
 */
using AsyncAwaitBestPractices.MVVM;
using System.Windows.Input;
using InStoreApp.Models.Procurement.PurchaseOrder;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderDone;
using InStoreApp.Services.Language;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;
using Mopups.Interfaces;
using InStoreApp.Infrastructure.State;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Infrastructure.Popup;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderFinish
{
    public class PurchaseOrderFinishPageModel : FinishTransactionPageModel
    {
        IPurchaseOrderService _purchaseOrderService;
        readonly ISamplePopups _samplePopups;
        readonly INavigationService _navigationService;
        readonly IPopupService _popupService;

        #region Constructors

        public PurchaseOrderFinishPageModel(
            IAppState appState,
            IPurchaseOrderService purchaseOrderService,
            INavigationService navigationService,
            IPopupService popupService,
            IQuickActionsManager quickActionsManager,
            ISamplePopups samplePopups) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _purchaseOrderService = purchaseOrderService;
            _samplePopups = samplePopups;
            _navigationService = navigationService;
            _popupService = popupService;
        }

        #endregion

        #region Public Properties

        public override string Title => LanguageService.Instance["Transaction_PurchaseOrder"];

        public override string TransactionNote => LanguageService.Instance["OrderNote"];

        public PurchaseOrderCartModel Cart
        {
            // The direct cast throws if _cart holds a different cart type, and gives null when
            // _cart is null.
            get => (PurchaseOrderCartModel)_cart;
            set => SetProperty(ref _cart, value);
        }

        public override ICommand Confirm =>
            new AsyncCommand(
                async () =>
                {
                    await _popupService.LoadingIndicator(async () =>
                    {
                        // Each step runs only if the previous one succeeded. For example, a false
                        // from CheckComment skips both the completion call and the navigation.
                        bool isSuccess = await CheckComment();

                        if (isSuccess)
                            isSuccess = await _purchaseOrderService.CompletePurchaseOrder(Comment);

                        if (isSuccess)
                            await _navigationService.NavigateTo<PurchaseOrderDonePageModel>();
                    });

                });

        public override AsyncCommand DeleteCartCommand =>
            new AsyncCommand(
                async () =>
                {
                    // The question is asked before the loading indicator opens. A null answer from
                    // a dismissed prompt counts as no, so nothing is deleted.
                    bool? wantToDelete = await _samplePopups.AskAboutDiscard();

                    await _popupService.LoadingIndicator(async () =>
                    {
                        bool isSuccess = wantToDelete ?? false;

                        if (isSuccess)
                            isSuccess = await _purchaseOrderService.DeletePurchaseOrder();

                        // The app returns to the home page only after the service reports that the
                        // delete succeeded.
                        if (isSuccess)
                            BackToHomePage.Execute(null);
                    });
                });


        #endregion

        #region Methods

        public override void SetSummaryInfo()
        {
            // A supplier row is added only when the cart has a supplier, and it is added before
            // the base method adds its own summary info.
            if (Cart.Supplier is not null)
                SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["ItemDetailsField_Name"], Cart.Supplier.Name));

            base.SetSummaryInfo();
        }

        #endregion
    }
}

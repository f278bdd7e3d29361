/*
 * Drives the last step of a complaint transaction, where the user confirms or discards the cart.
 * Confirming runs the base class's comment check, then asks the stock transaction service to
 * complete the transaction, then opens the complaint done page. Each step runs only if the one
 * before it returned true. Discarding asks for confirmation in a decision popup, deletes the
 * transaction through the same service, and returns to the home page.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.FinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintDone;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.BusyState;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.FinishComplaint
{
    public class ComplaintFinishPageModel : FinishTransactionPageModel
    {
        private readonly IStockTransactionService _stockTransactionService;
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;
        
        public ComplaintFinishPageModel(IAppState appState, IStockTransactionService stockTransactionService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _stockTransactionService = stockTransactionService;
            _appState = appState;
            _navigationService = navigationService;
            _popupService = popupService;
        }
        public string Title => LanguageService.Instance["Transaction_Complaint"];
        
        /// <summary>
        /// Views the base class's shared _cart as a stock transaction cart. The explicit cast
        /// throws if _cart holds another cart type and yields null while _cart is null.
        /// </summary>
        public StockTransactionCartModel Cart
        {
            get => (StockTransactionCartModel)_cart;
            set => SetProperty(ref _cart, value);
        }

        /// <summary>
        /// A new command is built on each read of the property. If the comment check or the
        /// completion returns false, navigation is skipped and the user stays here.
        /// </summary>
        public ICommand Confirm => new AsyncCommand(async () =>
        {
            var check = await CheckComment();
            if (check)
                check = await _stockTransactionService.CompleteStockTransaction();

            if (check)
                await _navigationService.NavigateTo<ComplaintDonePageModel>();
        });

        public override AsyncCommand DeleteCartCommand => new(async () =>
        {
            var result =
                await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"],
                    LanguageService.Instance["CancelCartMessage_Complaint"],
                    LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);

            // Only an accepted popup leads to deletion, and only a successful deletion leads home.
            // Declining leaves the complaint transaction untouched.
            if (result == true)
                result = await _stockTransactionService.DeleteStockTransaction();

            if (result == true)
                BackToHomePage.Execute(null);
        });
    }
}

/*
 * Drives the last step of a breakage transaction, where the user confirms or discards the cart.
 * Confirming runs the base class's comment check, then asks the stock transaction service to
 * complete the transaction, then opens the breakage done page. Each step runs only if the one
 * before it returned true. Discarding asks for confirmation in a decision popup, deletes the
 * transaction through the same service, and returns to the home page.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.FinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageDone;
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

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.FinishBreakage
{
    public class BreakageFinishPageModel : FinishTransactionPageModel
    {
        private readonly IStockTransactionService _stockTransactionService;
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;
        
        public BreakageFinishPageModel(IAppState appState, IStockTransactionService stockTransactionService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _stockTransactionService = stockTransactionService;
            _appState = appState;
            _navigationService = navigationService;
            _popupService = popupService;
        }
        public override string Title => LanguageService.Instance["Transaction_Breakage"];
        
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
        /// completion returns false, navigation is skipped and the cart stays open on this page.
        /// </summary>
        public ICommand Confirm => new AsyncCommand(async () =>
        {
            var check = await CheckComment();
            if (check)
                check = await _stockTransactionService.CompleteStockTransaction();

            if (check)
                await _navigationService.NavigateTo<BreakageDonePageModel>();
        });

        public override AsyncCommand DeleteCartCommand => new(async () =>
        {
            var result =
                await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"],
                    LanguageService.Instance["CancelCartMessage_Breakage"],
                    LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);

            // Only an accepted popup leads to deletion, and only a successful deletion leads home.
            // Declining leaves the breakage transaction untouched.
            if (result == true)
                result = await _stockTransactionService.DeleteStockTransaction();

            if (result == true)
                BackToHomePage.Execute(null);
        });
    }
}

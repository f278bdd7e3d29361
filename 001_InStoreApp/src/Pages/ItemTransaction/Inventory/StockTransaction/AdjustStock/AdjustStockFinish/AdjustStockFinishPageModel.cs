/*
 * Drives the last step of a stock adjustment, where the user either confirms or discards the cart.
 * Confirming first runs the base class's comment check, then asks the adjustment service to
 * complete the adjustment, then opens the done page. Each step runs only if the one before it
 * returned true. Discarding asks for confirmation in a decision popup, deletes the adjustment
 * through the same service, and returns to the home page.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.FinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockDone;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services;
using InStoreApp.Services.AdjustStock;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.BusyState;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStockFinish
{
    public class AdjustStockFinishPageModel : FinishTransactionPageModel
    {
        private readonly IAdjustStockService _adjustStockService;
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;
        
        public AdjustStockFinishPageModel(IAppState appState, IAdjustStockService adjustStockService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _adjustStockService = adjustStockService;
            _appState = appState;
            _navigationService = navigationService;
            _popupService = popupService;
        }
        public string Title =>  LanguageService.Instance["Transaction_AdjustStock"];
        
        /// <summary>
        /// Views the base class's shared _cart as an adjustment cart. The explicit cast throws if
        /// _cart holds another cart type and yields null while _cart is null.
        /// </summary>
        public StockAdjustmentCartModel Cart
        {
            get => (StockAdjustmentCartModel)_cart;
            set => SetProperty(ref _cart, value);
        }

        /// <summary>
        /// A new command is built on each read of the property. If the comment check or the
        /// completion returns false, the user stays on this page with the cart intact.
        /// </summary>
        public ICommand Confirm => new AsyncCommand(async () =>
        {
            var check = await CheckComment();
            if (check)
                check = await _adjustStockService.CompleteStockAdjustment();

            if (check)
                await _navigationService.NavigateTo<AdjustStockDonePageModel>();
        });

        public override AsyncCommand DeleteCartCommand => new(async () =>
        {
            var result =
                await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"],
                    LanguageService.Instance["CancelCartMessage_AdjustStock"],
                    LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);

            // Only an accepted popup leads to deletion, and only a successful deletion leads home.
            // Declining the popup leaves the adjustment as it was.
            if (result == true)
                result = await _adjustStockService.DeleteStockAdjustment();

            if (result == true)
                BackToHomePage.Execute(null);
        });
    }
}

/*
 * Drives the confirmation step of a stock adjustment. It exposes the shared base cart as a
 * StockAdjustmentCartModel, and its two commands either finish or discard the adjustment through
 * IAdjustStockService. Confirm runs three gated steps in order: the comment check, completion
 * through the service, and navigation to the done page, each only after the previous one returned
 * true. The delete command asks the user first and goes back to the home page only when both the
 * popup answer and the service deletion are true.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockDone;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Items;
using System.Runtime.CompilerServices;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockFinish
{
    public class AdjustStockFinishPageModel : FinishTransactionPageModel
    {
        private IAdjustStockService _stockAdjustmentService;
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;

        /// <summary>
        /// The navigation and popup services are passed to the base constructor and also kept in
        /// this class's own fields, which the commands below use.
        /// </summary>
        public AdjustStockFinishPageModel(IAppState appState, IAdjustStockService adjustStockService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
        {
            _stockAdjustmentService = adjustStockService;
            _appState = appState;
            _navigationService = navigationService;
            _popupService = popupService;
        }

        public string Title => LanguageService.Instance[LanguageResourceKeyConstants.Transaction_AdjustStock];

        public StockAdjustmentCartModel Cart
        {
            // The getter casts the base _cart field, so a cart of another type throws
            // InvalidCastException, while null casts to null.
            get { return (StockAdjustmentCartModel)_cart; }
            set { SetProperty(ref _cart, value); }
        }

        /// <summary>
        /// The property is expression-bodied, so each read builds a new command. If CheckComment
        /// returns false, neither the service nor navigation is touched and the user stays on this
        /// page.
        /// </summary>
        public ICommand Confirm => new AsyncCommand(async () =>
        {
            bool success = await CheckComment();

            if (success)
            {
                success = await _stockAdjustmentService.CompleteStockAdjustment();
            }

            if (success)
            {
                await _navigationService.NavigateTo<AdjustStockDonePageModel>();
            }
        });

        public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
        {
            bool? cancelTransaction = await _popupService.DisplayDecisionPopup(LanguageService.Instance[LanguageResourceKeyConstants.Back], LanguageService.Instance[LanguageResourceKeyConstants.CancelCartMessage_AdjustStock],
                                                                        LanguageService.Instance[LanguageResourceKeyConstants.Ok], LanguageService.Instance[LanguageResourceKeyConstants.Close]);
            // Only an explicit true from the popup continues, and false or null leaves the cart
            // alone. The variable is then reused for the service result, so a failed deletion also
            // keeps the user here.
            if (cancelTransaction == true)
            {
                cancelTransaction = await _stockAdjustmentService.DeleteStockAdjustment();
            }

            if (cancelTransaction == true)
            {
                BackToHomePage.Execute(null);
            }
        });
    }
}

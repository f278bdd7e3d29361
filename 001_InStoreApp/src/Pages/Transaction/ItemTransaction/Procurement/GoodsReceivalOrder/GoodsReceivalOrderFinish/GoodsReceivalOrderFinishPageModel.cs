/*
 * Drives the finish step of a goods receival order. CheckCart counts the lines received above and
 * below their expected quantity and sets a warning, and SetSummaryInfo shows those counts. The two
 * counts are written only by CheckCart in this class, so it has to run before SetSummaryInfo for
 * the summary to show them. Confirm checks the comment, completes the order through the service,
 * and opens the done page only when both steps return true. DeleteCartCommand asks for
 * confirmation, deletes the order, and returns to the home page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderDone;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Linq;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderFinish
{
    public class GoodsReceivalOrderFinishPageModel(
        IAppState appState,
        IGoodsReceivalOrderService goodsReceivalService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager) : FinishTransactionPageModel(appState, navigationService, popupService, quickActionsManager)
    {
        private readonly IGoodsReceivalOrderService _goodsReceivalService = goodsReceivalService;
        private readonly INavigationService _navigationService = navigationService;
        private readonly IPopupService _popupService = popupService;

        public override string Title => LanguageService.Instance["Transaction_GoodsReceivalOrder"];

        public int DeviationPlus { get; set; }

        public int DeviationMinus { get; set; }

        /// <summary>
        /// Hides the base Cart with a typed view of the shared _cart field. The cast throws if that
        /// field holds a different cart type. The setter still raises change notification through
        /// SetProperty.
        /// </summary>
        public new GoodsReceivalOrderCartModel Cart
        {
            get => (GoodsReceivalOrderCartModel)_cart;
            set => SetProperty(ref _cart, value);
        }

        /// <summary>
        /// A new command is built on every read. The whole sequence runs under the loading
        /// indicator. A false from CheckComment skips the service call, and a false from the
        /// service leaves the user on this page.
        /// </summary>
        public override ICommand Confirm => new AsyncCommand(async () =>
        {
            await _popupService.LoadingIndicator(async () =>
            {
                bool result = await CheckComment();

                if(result)
                {
                    result = await _goodsReceivalService.CompleteGoodsReceivalOrder(Comment);
                }    

                if (result)
                {
                    await _navigationService.NavigateTo<GoodsReceivalOrderDonePageModel>();
                }
            });
        });

        public override void SetSummaryInfo()
        {
            SummaryInfo.Add(new(LanguageService.Instance["Summary_OrderNumber"], Cart.OrderNumber));
            SummaryInfo.Add(new(LanguageService.Instance["Action_Received"], Cart.Lines.Count.ToString()));
            SummaryInfo.Add(new(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString()));
            // DeviationMinus is kept as a positive count and negated only for display, so 3 short
            // lines show as -3, drawn in the error color.
            SummaryInfo.Add(new(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString()) { ValueColor = AppColors.ErrorInput });

            // Raised once all four entries have been added, so bindings to SummaryInfo refresh.
            OnPropertyChanged(nameof(SummaryInfo));
        }

        /// <summary>
        /// The delete call runs only if the user accepts the popup. Navigation home runs only if
        /// the delete also returns true.
        /// </summary>
        public override AsyncCommand DeleteCartCommand => new(async () =>
        {
            var result = await _popupService.DisplayDecisionPopup(
                LanguageService.Instance["Back"],
                LanguageService.Instance["CancelCartMessage_GoodsReceivalOrder"],
                LanguageService.Instance["Ok"],
                LanguageService.Instance["Close"],
                autoClose: true);

            if (result == true)
            {
                result = await _goodsReceivalService.DeleteGoodsReceivalOrder();
            }

            if (result == true)
            {
                BackToHomePage.Execute(default);
            }
        });

        public override void CheckCart()
        {
            // Compares each line's received Quantity with QuantityToPick. For a line expecting 5,
            // receiving 7 counts as plus, receiving 3 counts as minus, and receiving 5 counts as
            // neither.
            DeviationPlus = Cart.Lines.Count(line => line.Quantity.Quantity > line.QuantityToPick);
            DeviationMinus = Cart.Lines.Count(line => line.Quantity.Quantity < line.QuantityToPick);

            // The warning shows the total number of deviating lines, so 2 plus and 1 minus gives
            // 3. When there are no deviations, WarningMessage is left as it was.
            if (DeviationMinus != 0 || DeviationPlus != 0)
            {
                WarningMessage = string.Format(LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
            }
        }
    }
}

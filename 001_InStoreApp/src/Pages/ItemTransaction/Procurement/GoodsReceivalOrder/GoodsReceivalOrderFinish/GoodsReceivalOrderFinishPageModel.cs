/*
 * Drives the finish step of a goods receival order. CheckCart counts the lines received above or
 * below the expected quantity and sets a warning. SetSummaryInfo turns those counts into localized
 * summary rows. Confirm completes the order through the order service and then opens the done
 * page, and DeleteCartCommand deletes the order after confirmation and returns home. DeviationPlus
 * and DeviationMinus carry state from the check to the summary.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderFinish;

public class GoodsReceivalOrderFinishPageModel(IAppState appState, IGoodsReceivalOrderService goodsReceivalService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : FinishTransactionPageModel(appState, navigationService, popupService, quickActionsManager)
{
    private readonly IGoodsReceivalOrderService _goodsReceivalService = goodsReceivalService;
    private readonly IAppState _appState = appState;
    private readonly INavigationService _navigationService = navigationService;
    private readonly IPopupService _popupService = popupService;

    public string Title => LanguageService.Instance["Transaction_GoodsReceivalOrder"];
    public int DeviationPlus { get; set; }
    public int DeviationMinus { get; set; }

    /// <summary>
    /// Exposes the base cart field as an order cart. The cast throws if the stored cart is of
    /// another type, and the setter writes the same field through SetProperty so change
    /// notification still fires.
    /// </summary>
    public new GoodsReceivalOrderCartModel Cart
    {
        get => (GoodsReceivalOrderCartModel)_cart;
        set
        {
            SetProperty(ref _cart, value);
        }
    }

    /// <summary>
    /// Each step gates the next: a failed comment check skips completion, and a failed completion
    /// keeps the user on this page.
    /// </summary>
    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        bool canComplete = await CheckComment();

        if (canComplete)
            canComplete = await _goodsReceivalService.CompleteGoodsReceivalOrder();

        if (canComplete)
            await _navigationService.NavigateTo<GoodsReceivalOrderDonePageModel>();
    });

    /// <summary>
    /// Reads the deviation counts last set by CheckCart, so both show zero if it has not run. The
    /// minus count is negated for display: 2 short lines show as -2 in the error color.
    /// </summary>
    public override void SetSummaryInfo()
    {
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_OrderNumber"], Cart.OrderNumber));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Action_Received"], Cart.Lines.Count.ToString()));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString(System.Globalization.CultureInfo.CurrentCulture)));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString(System.Globalization.CultureInfo.CurrentCulture)) { ValueColor = Resources.Styles.AppColors.ErrorText });
        OnPropertyChanged(nameof(SummaryInfo));
    }

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        bool? result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_GoodsReceivalOrder"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // Only an explicit true continues; a null or false answer leaves the order untouched.
        if (result == true)
            result = await _goodsReceivalService.DeleteGoodsReceivalOrder();

        if (result == true)
            BackToHomePage.Execute(null);
    });

    public override void CheckCart()
    {
        // Counts lines, not units. With lines received 5 of 3, 2 of 3 and 3 of 3, DeviationPlus is
        // 1, DeviationMinus is 1 and the warning reports 2. When both counts are zero,
        // WarningMessage is not assigned here.
        DeviationPlus = Cart.Lines.Count(line => line.Quantity.Quantity > line.QuantityToPick);
        DeviationMinus = Cart.Lines.Count(line => line.Quantity.Quantity < line.QuantityToPick);


        if (DeviationMinus != 0 || DeviationPlus != 0)
            WarningMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
    }
}

/*
 * Drives the finish step of a goods receival order. CheckCart compares each line's received
 * quantity with its quantity to pick, stores how many lines are over and under, and sets a
 * warning. SetSummaryInfo shows those counts with the order number and line count, so its figures
 * are only meaningful once CheckCart has run. Confirm runs the comment check, completion and
 * navigation in order, stopping at the first step that fails, while DeleteCartCommand discards the
 * order after the user agrees.
 */
using System.Reactive.Linq;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Models.Summary;
using InStoreApp.Resources.Styles;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrderDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.Language;
using InStoreApp.Services.Store;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Globalization;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrderFinish;

public class GoodsReceivalOrderFinishPageModel : FinishTransactionPageModel
{
    private readonly IGoodsReceivalOrderService _goodsReceivalService;
    private readonly ISamplePopups _samplePopups;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public GoodsReceivalOrderFinishPageModel(IAppState appState,
                                 IGoodsReceivalOrderService goodsReceivalService,
                                 INavigationService navigationService,
                                 IPopupService popupService,
                                 IQuickActionsManager quickActionsManager,
                                 ISamplePopups samplePopups) : base(appState, navigationService, popupService, quickActionsManager)
    {
        _goodsReceivalService = goodsReceivalService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalOrder"];

    public int DeviationPlus { get; set; }

    public int DeviationMinus { get; set; }

    /// <summary>
    /// Hides the base Cart with the order-specific type; the getter casts the shared field, so
    /// reading it throws if the current cart is not an order cart.
    /// </summary>
    public new GoodsReceivalOrderCartModel Cart
    {
        get => (GoodsReceivalOrderCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        await _popupService.LoadingIndicator(async () =>
        {
            var success = await CheckComment();

            // Completion is only sent when the comment check passed, and the done page is only
            // opened when completion succeeded; any failure leaves the user on this page.
            if (success is true)
            {
                success = await _goodsReceivalService.CompleteGoodsReceivalOrder(Comment);
            }

            if (success is true)
            {
                await _navigationService.NavigateTo<GoodsReceivalOrderDonePageModel>();
            }
        }, 150);
    });

    public override void SetSummaryInfo()
    {
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_OrderNumber"], Cart.OrderNumber!));
        // Counts cart lines, not received units.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Action_Received"], Cart.Lines.Count.ToString()));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString(CultureInfo.CurrentCulture)));
        // The under count is negated for display, so two short lines show as -2, in the error
        // colour.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString(CultureInfo.CurrentCulture)) { ValueColor = AppColors.ErrorInput, });
        OnPropertyChanged("SummaryInfo");
    }

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        // The && means deletion is only attempted after the user confirms, and the home page is
        // only reached when deletion succeeds.
        if (await _samplePopups.AskAboutDiscard() is true && await _goodsReceivalService.DeleteGoodsReceivalOrder())
        {
            BackToHomePage.Execute(null);
        }
    });

    public override void CheckCart()
    {
        // Lines exactly at their quantity to pick count in neither total; for lines received
        // 5/expected 4, 3/3 and 1/2 this gives one plus and one minus deviation.
        DeviationPlus = Cart.Lines.Count(line => line.Quantity.Quantity > line.QuantityToPick);
        DeviationMinus = Cart.Lines.Count(line => line.Quantity.Quantity < line.QuantityToPick);

        if (DeviationMinus is not 0 || DeviationPlus is not 0)
        {
            // With no deviation the warning message is left unchanged; otherwise the format
            // receives the combined count, 2 in the example above.
            WarningMessage = string.Format(CultureInfo.CurrentCulture, LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
        }
    }
}

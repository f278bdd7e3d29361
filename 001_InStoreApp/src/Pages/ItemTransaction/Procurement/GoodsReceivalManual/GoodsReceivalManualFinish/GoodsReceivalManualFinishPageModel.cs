/*
 * Drives the final confirmation step of a manual goods receipt. The Confirm command runs three
 * stages in order, each only if the previous one succeeded: the base class's comment check,
 * completion of the receipt through the goods receival service, and navigation to the done page. A
 * false result at any stage leaves the user on this page. The cart lives in the base class's field
 * and is exposed here with the manual cart type.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Logging;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Client;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone;
using InStoreApp.Pages.Procurement.GoodsReceivalManual.GoodsReceivalManual;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;


namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualFinish;

public class GoodsReceivalManualFinishPageModel : FinishTransactionPageModel
{
    private readonly IGoodsReceivalManualService goodsReceivalService;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;

    public GoodsReceivalManualFinishPageModel(
            IAppState appState,
            IGoodsReceivalManualService goodsReceivalService,
            INavigationService navigationService,
            IPopupService popupService,
            IQuickActionsManager quickActionsManager)
        : base(
              appState,
              navigationService,
              popupService,
              quickActionsManager)
    {
        this.goodsReceivalService = goodsReceivalService;
        _appState = appState;
        _navigationService = navigationService;
    }

    public string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];


    public GoodsReceivalManualCartModel Cart
    {
        // An explicit cast, so reading this throws InvalidCastException if the base field holds
        // any other cart type, while null comes back as null.
        get => (GoodsReceivalManualCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        await Task.Delay(100);
        var result = await CheckComment();

        // The service is called only after the comment check passed, and its bool result replaces
        // the check's result, so the navigation below depends on both.
        if (result)
            result = await goodsReceivalService.CompleteGoodsReceival();

        if (result)
            await _navigationService.NavigateTo<GoodsReceivalManualDonePageModel>();
    });
}

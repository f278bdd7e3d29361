/*
 * Starts goods receival by offering two routes. One is a manual receival, which is created on the
 * backend before its page opens. The other is a bottom sheet that lists backend orders to pick a
 * delivery from. Two access properties, read from the user's cashier operation rights, report
 * whether the user may use each route.
 */
using System.Windows.Input;
using InStoreApp.Bottomsheets.OrderPackageList;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManual;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.GoodsReceival.Orders;
using LibMobileMaui.Infrastructure.NavigationService;
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalStart;

public class GoodsReceivalStartPageModel
{
    private readonly IPopupService popupService;
    private readonly IGoodsReceivalManualService goodsReceivalService;
    private readonly IGoodsReceivalOrderService goodsReceivalOrderService;
    private readonly IAppState appState;
    private readonly INavigationService navigationService;

    public GoodsReceivalStartPageModel(IPopupService popupService, IGoodsReceivalManualService goodsReceivalService, IGoodsReceivalOrderService goodsReceivalOrderService, IAppState appState, INavigationService navigationService)
    {
        this.popupService = popupService;
        this.goodsReceivalService = goodsReceivalService;
        this.goodsReceivalOrderService = goodsReceivalOrderService;
        this.appState = appState;
        this.navigationService = navigationService;
    }

    /// <summary>
    /// Creation runs inside the loading indicator; when the create fails, the user stays on this
    /// page.
    /// </summary>
    public ICommand GoToManualGoodsReceival => new AsyncCommand(async () =>
    {
        await popupService.LoadingIndicator(
            async () =>
            {
                bool createSuccess = await goodsReceivalService.CreateNewGoodsReceival();
                if (createSuccess)
                {
                    await navigationService.NavigateTo<GoodsReceivalManualPageModel>(true);
                }
            },
            150
        );
    });

    public ICommand GoToFindDelivery => new AsyncCommand(async () =>
    {
        // GetOrders() is called here, so loading starts before the indicator receives the task; a
        // null result becomes an empty list, so the sheet still opens with no entries.
        var result = await popupService.LoadingIndicator(GetOrders(), 150);

        List<GoodsReceivalHeader> orders = result ?? new List<GoodsReceivalHeader>();

        await popupService.PushAsync<OrderPackageListBottomsheetModel>((OrderPackageListBottomsheetModel inputModel) =>
        {
            inputModel.IsOrderListVisible = true;

            // The original and displayed collections both get the same list instance.
            inputModel.CollectionSourceOrginal = orders;
            inputModel.CollectionDisplay = orders;
            inputModel.ResultsText = LanguageService.Instance["Results"];
        }, true);
    });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await navigationService.GoBack(true);
    });

    private async Task<List<GoodsReceivalHeader>> GetOrders()
    {
        List<OrderHeader> result = await goodsReceivalOrderService.GetGoodsReceivalOrders();

        // Null and empty backend results both map to an empty list; otherwise each OrderHeader is
        // converted one to one through GoodsReceivalHeader.FromBackendOrderHeader.
        if (result is null || result.Count == 0)
        {
            return new List<GoodsReceivalHeader>();
        }

        List<GoodsReceivalHeader> orders = result.ConvertAll(GoodsReceivalHeader.FromBackendOrderHeader);

        return orders;
    }

    /// <summary>
    /// True when the user may receive either by package or by order, though the property is typed
    /// as object.
    /// </summary>
    public object HasAccessToGoodsReceivalOrderOrPackage => appState.UserHasAccessTo(CashierOperation.GoodsReceivalPackage) || appState.UserHasAccessTo(CashierOperation.GoodsReceivalOrders);

    /// <summary>
    /// Checked against the manual operation alone, independently of the order and package rights.
    /// </summary>
    public bool HasAccessToManualGoodsReceival => appState.UserHasAccessTo(CashierOperation.GoodsReceivalManual);
}

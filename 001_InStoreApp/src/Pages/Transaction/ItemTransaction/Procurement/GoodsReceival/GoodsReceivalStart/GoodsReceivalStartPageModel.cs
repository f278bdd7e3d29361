/*
 * Backs the start screen of goods receival, which offers two entry paths gated by the user's
 * cashier permissions: a manual receival and a search for orders to receive against. The manual
 * path first asks the manual service to create a receival and opens the manual page only on
 * success. The order path loads order headers under a loading indicator and opens a bottom sheet
 * listing them if any exist; otherwise it shows an information popup and stops. The base is told
 * this is a GoodsReceivalOrder transaction, and its transaction navigation leads to the order
 * page.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Transaction.Base.BaseTransactionStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManual;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreApp.Bottomsheets.OrderPackageList;
using InStoreApp.Models.Procurement;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalStart;

/// <summary>
/// ViewModel for the GoodsReceival page, handling logic for creating and managing goods receivals.
/// </summary>
public class GoodsReceivalStartPageModel : StartTransactionPageModel
{
    private readonly IGoodsReceivalManualService _goodsReceivalService;
    private readonly IGoodsReceivalOrderService _goodsReceivalOrderService;

    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly INavigationService _navigationService;

    /// <summary>
    /// Popup, navigation and app state are taken from the shared dependencies bundle, which is also
    /// passed to the base.
    /// </summary>
    public GoodsReceivalStartPageModel(IGoodsReceivalManualService goodsReceivalService, IGoodsReceivalOrderService goodsReceivalOrderService, TransactionPageDependencies dependencies)
        : base(dependencies, TransactionType.GoodsReceivalOrder)
    {
        _goodsReceivalService = goodsReceivalService;
        _goodsReceivalOrderService = goodsReceivalOrderService;
        _appState = dependencies.AppState;
        _popupService = dependencies.PopupService;
        _navigationService = dependencies.NavigationService;
    }

    public ICommand GoToManualGoodsReceival => new AsyncCommand(async () =>
    {
        // A false result from creating the receival leaves the user on this page.
        if (await _goodsReceivalService.CreateNewGoodsReceival())
        {
            await _navigationService.NavigateTo<GoodsReceivalManualPageModel>();
        }
    });

    public ICommand GoToFindDelivery => new AsyncCommand(async () =>
    {
        // GetOrders already turns a null or empty reply into an empty list, and ?? [] also covers
        // a null result from the loading indicator, so orders is never null below.
        var orders = await _popupService.LoadingIndicator(GetOrders(), 150) ?? [];
        if (orders.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["ApiError_OrdersNotFound"], LanguageService.Instance["ApiError_OrdersNotFound_Description"], LanguageService.Instance["Close"]);
            return;
        }

        // The bottom sheet gets the same list as both its original source and its displayed
        // collection, with the order list switched on.
        await _popupService.PushAsync<OrderPackageListBottomsheetModel>(inputModel =>
        {
            inputModel.IsOrderListVisible = true;
            inputModel.CollectionSourceOriginal = orders;
            inputModel.CollectionDisplay = orders;
            inputModel.ResultsText = LanguageService.Instance["Results"];
        });
    });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await _navigationService.GoBack();
    });

    private async Task<List<GoodsReceivalHeader>> GetOrders()
    {
        var orders = await _goodsReceivalOrderService.GetGoodsReceivalOrders();

        // A null reply and an empty reply both become a fresh empty list, which the caller treats
        // as no orders found.
        return (orders is null || orders.Count == 0) ? [] : orders;
    }

    /// <summary>
    /// The user has access to goods receival order or package operation
    /// </summary>
    public bool HasAccessToGoodsReceivalOrderOrPackage => _appState.UserHasAccessTo(CashierOperation.GoodsReceivalPackage) || _appState.UserHasAccessTo(CashierOperation.GoodsReceivalOrders);

    /// <summary>
    /// The user has access to manual goods receival operation
    /// </summary>
    public bool HasAccessToManualGoodsReceival => _appState.UserHasAccessTo(CashierOperation.GoodsReceivalManual);

    /// <summary>
    /// Navigation to the order page is wrapped in the loading indicator with the same 150 argument
    /// used by the order search.
    /// </summary>
    public override Task NavigateToTransactionPage()
        => _popupService.LoadingIndicator(() => _navigationService.NavigateTo<GoodsReceivalOrderPageModel>(), 150);
}

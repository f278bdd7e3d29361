/*
 * A bottom-sheet view model that lets the user pick a goods receival order or package and start
 * receiving it. ShowOrdersCommand or ShowPackagesCommand fetches headers from the matching service
 * into CollectionSourceOriginal, sets IsOrderListVisible and swaps the empty-search texts and
 * image. SearchCommand and ClearSearchCommand rebuild CollectionDisplay from that source.
 * ItemClickCommand reads IsOrderListVisible to choose the order or package path, so the mode comes
 * from whichever Show command ran last; with neither run, the false default sends clicks down the
 * package path.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Procurement;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrder;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackage;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Input;

namespace InStoreApp.Bottomsheets.OrderPackageList;

public class OrderPackageListBottomsheetModel : CollectionBottomSheetViewModel
{

    #region -- Private Properties --

    private IGoodsReceivalOrderService _goodsReceivalOrderService { get; }

    private IGoodsReceivalPackageService _goodsReceivalPackageService { get; }

    private INavigationService _navigationService { get; }

    private readonly IPopupService _popupService;
    /// <summary>
    /// Holds the most recently fetched headers; each fetch replaces it and it is never null because
    /// a null service result becomes an empty list.
    /// </summary>
    private List<GoodsReceivalHeader> _goodsReceivalHeaders;
    private readonly ObservableCollection<GoodsReceivalHeader> _displayGoodsReceivalHeaders;
    private bool _isOrderListVisible;
    private string _searchMessageTitle;
    private string _searchMessageDescription;
    private string _searchImage;

    #endregion
    public OrderPackageListBottomsheetModel(
        IGoodsReceivalOrderService goodsReceivalOrderService,
        IGoodsReceivalPackageService goodsReceivalPackageService,
        INavigationService navigationService,
        IPopupService popupService,
        ILibConfig libConfig) : base(popupService, libConfig)
    {
        _goodsReceivalOrderService = goodsReceivalOrderService;
        _goodsReceivalPackageService = goodsReceivalPackageService;
        _navigationService = navigationService;
        _popupService = popupService;

        _goodsReceivalHeaders = [];
        _displayGoodsReceivalHeaders = [];

        // The initial texts and image are the order-mode ones, the same values ShowOrdersCommand
        // sets.
        _searchMessageTitle = LanguageService.Instance["Search_GoodsReceivalOrder"]!;
        _searchMessageDescription = LanguageService.Instance["Search_GoodsReceivalOrder_Message"]!;
        _searchImage = "searchorder.png";
    }

    #region --Public Properties--
    public bool IsOrderListVisible
    {
        get => _isOrderListVisible;
        set => SetProperty(ref _isOrderListVisible, value);
    }
    public string SearchMessageTitle
    {
        get => _searchMessageTitle;
        set => SetProperty(ref _searchMessageTitle, value);
    }

    public string SearchMessageDescription
    {
        get => _searchMessageDescription;
        set => SetProperty(ref _searchMessageDescription, value);
    }

    public string SearchImage
    {
        get => _searchImage;
        set => SetProperty(ref _searchImage, value);
    }
    #endregion

    public override string TitleText => LanguageService.Instance["FindDelivery"]!;

    /// <summary>
    /// Each read of the property builds a new Command. Clearing restores every loaded header to
    /// CollectionDisplay without filtering.
    /// </summary>
    public override Command ClearSearchCommand
    {
        get
        {
            Command clear =
                new(() =>
                {
                    // This type pattern also fails when CollectionSourceOriginal is null, so
                    // nothing changes before a list has been loaded.
                    if (CollectionSourceOriginal is not IEnumerable<GoodsReceivalHeader> headers)
                    {
                        return;
                    }

                    CollectionDisplay = [.. headers];
                });

            return clear;
        }
    }

    public override Command SearchCommand
    {
        get
        {
            Command search = new(() =>
            {
                if (CollectionSourceOriginal is not IEnumerable<GoodsReceivalHeader> headers)
                {
                    return;
                }

                // HasSearched is set even for blank search text, which then shows the whole list
                // rather than an empty result.
                HasSearched = true;
                if (string.IsNullOrWhiteSpace(SearchText))
                {
                    CollectionDisplay = [.. headers];
                    return;
                }

                // A header matches when its supplier name contains the text, ignoring case, or
                // when its Id in invariant form equals the whole text. For example, "12" matches
                // Id 12 but not Id 123, while "cm" matches supplier "Acme".
                CollectionDisplay =
                [
                    ..headers
                        .Where(x =>
                        (x.SupplierName != null && x.SupplierName.Contains(SearchText, StringComparison.OrdinalIgnoreCase)) ||
                        string.Equals(x.Id.ToString(CultureInfo.InvariantCulture), SearchText, StringComparison.OrdinalIgnoreCase))
                ];
            });

            return search;
        }
    }

    /// <summary>
    /// Null items are ignored. Each click runs the chosen start method inside the loading
    /// indicator.
    /// </summary>
    public override ICommand ItemClickCommand =>
        new AsyncCommand<GoodsReceivalHeader>(async (GoodsReceivalHeader goodsReceivalHeader) =>
        {
            if (goodsReceivalHeader is null)
            {
                return;
            }

            if (IsOrderListVisible)
            {
                await _popupService.LoadingIndicator(
                    StartPickOrder(goodsReceivalHeader));
            }
            else
            {
                await _popupService.LoadingIndicator(
                    StartPickPackage(goodsReceivalHeader));
            }
        });

    #region -- Public Commands --

    public ICommand ShowOrdersCommand =>
        new AsyncCommand(async () =>
        {
            // The list is loaded before the mode flips, so the mode and texts change only after
            // the fetch finishes.
            await GetOrders();

            IsOrderListVisible = true;
            OnPropertyChanged(nameof(IsOrderListVisible));

            // Clearing the search text stops a filter from the previous mode carrying over to the
            // new list.
            SearchText = string.Empty;

            SearchMessageTitle = LanguageService.Instance["Search_GoodsReceivalOrder"]!;
            SearchMessageDescription = LanguageService.Instance["Search_GoodsReceivalOrder_Message"]!;
            SearchImage = "searchorder.png";
        });

    public ICommand ShowPackagesCommand =>
        new AsyncCommand(async () =>
        {
            // Same sequence as ShowOrdersCommand, but it loads packages, leaves the mode false and
            // sets the package search texts and image.
            await GetPackages();
            IsOrderListVisible = false;
            OnPropertyChanged(nameof(IsOrderListVisible));
            
            SearchText = string.Empty;

            SearchMessageTitle = LanguageService.Instance["Search_GoodsReceivalPackage"]!;
            SearchMessageDescription = LanguageService.Instance["Search_GoodsReceivalPackage_Message"]!;
            SearchImage = "searchpackage.png";
        });

    #endregion

    #region -- Private Helpers --

    /// <summary>
    /// Fetches orders under a loading indicator. An empty or null result sets an empty source;
    /// otherwise the source becomes a new ObservableCollection built from the fetched list.
    /// </summary>
    private async Task GetOrders()
    {
        await _popupService.LoadingIndicator(async () =>
        {
            List<GoodsReceivalHeader>? result = await _goodsReceivalOrderService.GetGoodsReceivalOrders();

            _goodsReceivalHeaders = result ?? [];
            if (_goodsReceivalHeaders.Count == 0)
            {
                CollectionSourceOriginal = [];
                return;
            }

            CollectionSourceOriginal = new ObservableCollection<GoodsReceivalHeader>(_goodsReceivalHeaders);
        });
    }

    /// <summary>
    /// Mirrors GetOrders using the package service. It overwrites the same shared
    /// _goodsReceivalHeaders field, so only the last fetched kind is kept.
    /// </summary>
    private async Task GetPackages()
    {
        await _popupService.LoadingIndicator(async () =>
        {
            List<GoodsReceivalHeader>? result = await _goodsReceivalPackageService.GetGoodsReceivalPackages();

            _goodsReceivalHeaders = result ?? [];
            if (_goodsReceivalHeaders.Count == 0)
            {
                CollectionSourceOriginal = [];
                return;
            }

            CollectionSourceOriginal = new ObservableCollection<GoodsReceivalHeader>(_goodsReceivalHeaders);
        });
    }

    /// <summary>
    /// Asks the order service to create a receival for the header. Only on success does it navigate
    /// to the order page with the supplier name, then close this sheet with PopAsync. On failure
    /// nothing changes and the sheet stays open.
    /// </summary>
    private async Task StartPickOrder(GoodsReceivalHeader header)
    {
        bool result = await _goodsReceivalOrderService.CreateNewGoodsReceivalOrder(header);
        if (result)
        {
            await _navigationService.NavigateTo<GoodsReceivalOrderPageModel>(x =>
            {
                x.SupplierName = header.SupplierName;
            }, true);
            await _popupService.PopAsync(true);
        }
    }

    /// <summary>
    /// Package counterpart of StartPickOrder. It creates through the package service and navigates
    /// to the package page on success, otherwise leaving the sheet open.
    /// </summary>
    private async Task StartPickPackage(GoodsReceivalHeader header)
    {
        bool result = await _goodsReceivalPackageService.CreateNewGoodsReceivalPackage(header);
        if (result)
        {
            await _navigationService.NavigateTo<GoodsReceivalPackagePageModel>(x =>
            {
                x.SupplierName = header.SupplierName;
            }, true);
            await _popupService.PopAsync(true);
        }
    }

    #endregion
}

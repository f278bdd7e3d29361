/*
 * Backs a bottom sheet that lists goods receival orders or packages in one list and starts a
 * receival for the tapped entry. The show-orders and show-packages commands load headers from
 * their service into CollectionSourceOrginal, then set IsOrderListVisible, and that flag later
 * tells the item click which kind of receival to create. Search and clear-search rebuild
 * CollectionDisplay from the loaded source. A tap creates the receival through the matching
 * service, navigates to its page and then closes this sheet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Procurement;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrder;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackage;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreBackend.Contracts.GoodsReceival.Orders;
using InStoreBackend.Contracts.GoodsReceival.Packages;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;

namespace InStoreApp.Bootomsheets.OrderPackageList
{
    public class OrderPackageListBottomsheetModel : CollectionBottomSheetViewModel
    {
        private readonly IGoodsReceivalOrderService _goodsReceivalOrderService;
        private readonly IGoodsReceivalPackageService _goodsReceivalPackageService;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;

        /// <summary>
        /// Holds the most recently loaded list, already mapped from backend headers, whether it
        /// came from orders or packages.
        /// </summary>
        private List<GoodsReceivalHeader> _goodsReceivalHeaders;

        private readonly ObservableCollection<GoodsReceivalHeader> _displayGoodsReceivalHeaders;

        /// <summary>
        /// True while the loaded list holds orders and false while it holds packages, so it must be
        /// set to match the last load.
        /// </summary>
        private bool _isOrderListVisible;

        public OrderPackageListBottomsheetModel(
            IGoodsReceivalOrderService goodsReceivalOrderService, IGoodsReceivalPackageService goodsReceivalPackageService,
            INavigationService navigationService, IPopupService popupService)
        {
            _goodsReceivalOrderService = goodsReceivalOrderService;
            _goodsReceivalPackageService = goodsReceivalPackageService;
            _navigationService = navigationService;
            _popupService = popupService;
            _goodsReceivalHeaders = new List<GoodsReceivalHeader>();
            _displayGoodsReceivalHeaders = new ObservableCollection<GoodsReceivalHeader>();
        }

        public bool IsOrderListVisible
        {
            get => _isOrderListVisible;
            set => SetProperty(ref _isOrderListVisible, value);
        }

        /// <summary>
        /// Each read of this property builds a new command; it restores the full loaded list
        /// without changing SearchText.
        /// </summary>
        public override Command ClearSearchCommand =>
            new(() =>
            {
                if (CollectionSourceOrginal is not IEnumerable<GoodsReceivalHeader> sourceOrginal)
                {
                    return;
                }

                CollectionDisplay = sourceOrginal.ToList();
            });

        public override Command SearchCommand => new(() =>
        {
            if (CollectionSourceOrginal is not IEnumerable<GoodsReceivalHeader> sourceOrginal)
            {
                return;
            }

            // A blank or whitespace-only search shows a copy of the whole source.
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                CollectionDisplay = new List<GoodsReceivalHeader>(sourceOrginal);
                return;
            }

            // An entry matches on a case-insensitive substring of SupplierName or on an exact
            // match of its Id text; for SearchText "42", Id 42 matches but Id 142 does not, unless
            // its supplier name contains "42".
            CollectionDisplay =
                new List<GoodsReceivalHeader>(sourceOrginal.Where(x =>
                    x.SupplierName != null && x.SupplierName.Contains(SearchText,
                        StringComparison.OrdinalIgnoreCase)
                    || string.Equals(x.Id.ToString(CultureInfo.InvariantCulture), SearchText,
                        StringComparison.OrdinalIgnoreCase)));
        });

        public override ICommand ItemClickCommand =>
            new AsyncCommand<GoodsReceivalHeader>(
                async (GoodsReceivalHeader goodsReceivalHeader) =>
                {
                    if (goodsReceivalHeader == null)
                    {
                        return;
                    }

                    // The flag, not the header, decides whether the tap starts an order or a
                    // package receival, so it has to agree with the list that was last loaded.
                    if (IsOrderListVisible)
                    {
                        await _popupService.LoadingIndicator(StartPickOrder(goodsReceivalHeader));
                    }
                    else
                    {
                        await _popupService.LoadingIndicator(StartPickPackage(goodsReceivalHeader));
                    }
                });

        public ICommand ShowOrdersCommand =>
            new AsyncCommand(async () =>
            {
                // The list is loaded before the flag flips, so if loading throws, the flag still
                // describes the list that is on screen.
                await GetOrders();
                IsOrderListVisible = true;
                // This raises the change notification again, whatever the setter did, so bindings
                // refresh even when the flag already had this value.
                OnPropertyChanged(nameof(IsOrderListVisible));
                // Resetting the search text clears any filter typed against the previous list.
                SearchText = "";
            });

        public ICommand ShowPackagesCommand =>
            new AsyncCommand(async () =>
            {
                await GetPackages();
                IsOrderListVisible = false;
                OnPropertyChanged(nameof(IsOrderListVisible));
                SearchText = "";
            });

        /// <summary>
        /// Runs the request under the loading indicator and maps each backend order header into the
        /// shared header type.
        /// </summary>
        private async Task GetOrders()
        {
            await _popupService.LoadingIndicator(async () =>
            {
                List<OrderHeader> response = await _goodsReceivalOrderService.GetGoodsReceivalOrders();

                // A null or empty response clears the loaded source and the displayed list, so no
                // entry from an earlier list stays shown while orders are selected.
                if (response is null || response.Count == 0)
                {
                    _goodsReceivalHeaders = new List<GoodsReceivalHeader>();
                    CollectionSourceOrginal = new ObservableCollection<GoodsReceivalHeader>(_goodsReceivalHeaders);
                    CollectionDisplay = new List<GoodsReceivalHeader>();
                    return;
                }

                _goodsReceivalHeaders = response.ConvertAll(x =>
                    GoodsReceivalHeader.FromBackendOrderHeader(x));
                // The ObservableCollection is built from the list's elements, and on success only
                // the source is replaced here, not CollectionDisplay.
                CollectionSourceOrginal = new ObservableCollection<GoodsReceivalHeader>(_goodsReceivalHeaders);
            });
        }

        /// <summary>
        /// Mirrors GetOrders for packages, using the package mapping.
        /// </summary>
        private async Task GetPackages()
        {
            await _popupService.LoadingIndicator(async () =>
            {
                List<PackageHeader> response = await _goodsReceivalPackageService.GetGoodsReceivalPackages();

                // A null or empty response clears the loaded source and the displayed list, so no
                // order stays shown while packages are selected.
                if (response is null || response.Count == 0)
                {
                    // This branch replaces the source but leaves CollectionDisplay unchanged.
                    _goodsReceivalHeaders = new List<GoodsReceivalHeader>();
                    CollectionSourceOrginal = new ObservableCollection<GoodsReceivalHeader>(_goodsReceivalHeaders);
                    return;
                }

                _goodsReceivalHeaders = response.ConvertAll(x =>
                    GoodsReceivalHeader.FromBackendPackageHeader(x));
                CollectionSourceOrginal = new ObservableCollection<GoodsReceivalHeader>(_goodsReceivalHeaders);
            });
        }

        /// <summary>
        /// Navigation and closing happen only when the service reports that the receival was
        /// created; on false the sheet stays open with nothing else done.
        /// </summary>
        private async Task StartPickOrder(GoodsReceivalHeader header)
        {
            if (await _goodsReceivalOrderService.CreateNewGoodsReceivalOrder(header))
            {
                // The page is opened first and the sheet is popped afterwards, and the pop depends
                // on the injected popup service also implementing IPopupNavigation, since the cast
                // fails otherwise.
                await _navigationService.NavigateTo<GoodsReceivalOrderPageModel>();
                await ((IPopupNavigation)_popupService).PopAsync();
            }
        }

        /// <summary>
        /// Follows the same create, navigate and close order as StartPickOrder, using the package
        /// service and page.
        /// </summary>
        private async Task StartPickPackage(GoodsReceivalHeader header)
        {
            if (await _goodsReceivalPackageService.CreateNewGoodsReceivalPackage(header))
            {
                await _navigationService.NavigateTo<GoodsReceivalPackagePageModel>();
                await ((IPopupNavigation)_popupService).PopAsync();
            }
        }
    }
}

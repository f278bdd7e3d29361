/*
 * Lets the user pick a supplier from a bottom sheet list that can be searched by number or name
 * and sorted by name. The search, clear and sort paths each sort the list they start from with
 * SortSuppliers and store a List in CollectionDisplay. Picking a supplier asks the purchase order
 * service to create a new order. Only if that succeeds does the sheet close and the purchase order
 * page open.
 */
using System.Linq;
using AsyncAwaitBestPractices.MVVM;
using InStoreBackend.Contracts.PurchaseOrder;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder;
using InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Bottomsheets.SupplierSearch;

public class SupplierSearchBottomsheetModel(
    IPopupService popupService,
    IPurchaseOrderService purchaseOrderService,
    INavigationService navigationService,
    ILibConfig libConfig) : CollectionBottomSheetViewModel(popupService, libConfig)
{
    private readonly IPopupService _popupService = popupService;
    private IPurchaseOrderService _purchaseOrderService = purchaseOrderService;
    private INavigationService _navigationService = navigationService;
    private DropdownItem? _selectedSortingOption;

    /// <summary>
    /// None is left out so it cannot be picked; the text comes from keys like
    /// "SortingOption_NameAscending".
    /// </summary>
    public List<DropdownItem> SortingOptions { get; set; } = Enum.GetValues<SupplierSortingOrder>()
        .Where(x => x != SupplierSortingOrder.None)
        .Select(x => new DropdownItem { Text = LanguageService.Instance[$"SortingOption_{x}"], Data = x })
        .ToList();

    public DropdownItem? SelectedSortingOption
    {
        get => _selectedSortingOption;
        set
        {
            if (!SetProperty(ref _selectedSortingOption, value)) { return; }
            // Sorts only what is shown now, so an active search filter is kept. A display that is
            // not a List of suppliers is left as is.
            if (CollectionDisplay is not List<SupplierHeader> filteredSuppliers) { return; }
            // ToList keeps CollectionDisplay a List so the type check above still matches on the
            // next sort change.
            CollectionDisplay =
                SortSuppliers(filteredSuppliers, SelectedSortingOrder)
                .ToList();
        }
    }

    public override string TitleText => LanguageService.Instance["Select_Supplier"];

    /// <summary>
    /// With no option chosen, or data that is not a sort order, lists come out in ascending name
    /// order.
    /// </summary>
    public SupplierSortingOrder SelectedSortingOrder => SelectedSortingOption?.Data is SupplierSortingOrder order
        ? order
        : SupplierSortingOrder.NameAscending;
    public override ICommand SearchCommand => new Command(() =>
    {
        // Searches always start from the full original list, not the filtered display, so
        // narrowing and widening a query both work.
        if (CollectionSourceOriginal is not List<SupplierHeader> suppliers) { return; }
        HasSearched = true;
        // A blank or whitespace query shows every supplier, sorted, instead of filtering.
        if (string.IsNullOrWhiteSpace(SearchText))
        {
            CollectionDisplay = SortSuppliers(suppliers, SelectedSortingOrder).ToList();
            return;
        }
        // A supplier matches if the query appears anywhere in its number or name, ignoring case.
        // For example, "ab" matches the name "Tabac".
        var filteredSuppliers = suppliers
            .Where(s =>
                s.Number.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase) ||
                s.Name.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase))
            .ToList();
        CollectionDisplay =
            SortSuppliers(filteredSuppliers, SelectedSortingOrder)
            .ToList();
    });

    public override ICommand ItemClickCommand => new AsyncCommand<SupplierHeader>(
        async supplierModel =>
        {
            if (supplierModel == null) { return; }
            // A new order is created for the supplier's number. When the result is false, the
            // sheet stays open and nothing else happens.
            var result = await _purchaseOrderService.CreateNewPurchaseOrder(supplierModel.Number);
            if (result)
            {
                // The sheet is closed first, then navigation to the purchase order page runs under
                // the loading indicator.
                await _popupService.PopAsync();
                await _popupService.LoadingIndicator(
                    async () => await _navigationService.NavigateTo<PurchaseOrderPageModel>(),
                    150);
            }
        }
    );

    public override ICommand ClearSearchCommand => new Command(() =>
    {
        // Restores the full original list in the current sort order. This command does not reset
        // SearchText or HasSearched.
        if (CollectionSourceOriginal is not List<SupplierHeader> suppliers) { return; }
        CollectionDisplay = SortSuppliers(suppliers, SelectedSortingOrder).ToList();
    });


    /// <summary>
    /// Any order other than the two name orders, None included, keeps the input order unchanged.
    /// </summary>
    public static IEnumerable<SupplierHeader> SortSuppliers(
        IEnumerable<SupplierHeader> suppliers,
        SupplierSortingOrder order) => order switch
        {
            SupplierSortingOrder.NameAscending
                => suppliers.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
            SupplierSortingOrder.NameDescending
                => suppliers.OrderByDescending(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
            _ => suppliers
        };
}

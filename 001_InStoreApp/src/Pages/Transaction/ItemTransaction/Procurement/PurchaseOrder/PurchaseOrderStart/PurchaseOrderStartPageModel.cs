/*
 * Starts a purchase order from one of two entry points, each of which first asks
 * IPurchaseOrderService.CheckResume whether to begin a new cart or resume an existing one. The
 * single-supplier path loads suppliers under a loading indicator and opens a supplier search sheet
 * filled with them; an empty list ends the command silently. The multiple-supplier path creates a
 * new order and goes to PurchaseOrderPageModel only when creation succeeds. A Resume result skips
 * both setups and navigates directly, and any other result does nothing. Scanning on this page
 * never adds an item.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.SupplierSearch;
using InStoreApp.Models.Cart;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder;
using InStoreApp.Pages.Transaction.Base.BaseTransactionStart;
using InStoreApp.Services.Language;
using InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Transaction.Base;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderStart;

public class PurchaseOrderStartPageModel : StartTransactionPageModel
{
    private IPurchaseOrderService _purchaseOrderService;
    readonly TransactionPageDependencies _dependencies;
    readonly IAppState _appState;
    readonly IPopupService _popupService;
    readonly INavigationService _navigationService;

    #region Constructors

    /// <summary>
    /// The base class receives the dependencies together with TransactionType.PurchaseOrder, and
    /// this class keeps its own references to the parts it uses.
    /// </summary>
    public PurchaseOrderStartPageModel(IPurchaseOrderService purchaseOrderService, TransactionPageDependencies dependencies) : base(dependencies, TransactionType.PurchaseOrder)
    {
        _purchaseOrderService = purchaseOrderService;
        _dependencies = dependencies;
        _appState = dependencies.AppState;
        _popupService = dependencies.PopupService;
        _navigationService = dependencies.NavigationService;
    }

    #endregion

    #region Public Properties

    public ICommand GoToOneSupplier =>
        new AsyncCommand(
            async () =>
            {
                var result = await _purchaseOrderService.CheckResume();
                if (result == CartResumeStates.New)
                {
                    // The list starts empty so that the Any check below has a value, because the
                    // assignment only happens inside the loading callback.
                    List<InStoreBackend.Contracts.PurchaseOrder.SupplierHeader> suppliers = new();

                    await _popupService.LoadingIndicator(
                        async () =>
                        {
                            suppliers = await _purchaseOrderService.GetSuppliers();
                        });

                    if (!suppliers.Any())
                        return;

					await _popupService.PushAsync<SupplierSearchBottomsheetModel>(
						(pageModel =>
						{
							pageModel.ResultsText = LanguageService.Instance["Results"];
							// The same list serves as both the original and the displayed
							// collection, so the sheet opens unfiltered with the first sorting
							// option selected.
							pageModel.CollectionSourceOriginal = suppliers;
							pageModel.CollectionDisplay = suppliers;
							pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
						}), true);
				}
                else if (result == CartResumeStates.Resume)
                    await NavigateToTransactionPage();
            });

    public ICommand GoToMultipleSuppliers =>
        new AsyncCommand(
            async () =>
            {
                var result = await _purchaseOrderService.CheckResume();

                if (result == CartResumeStates.New)
                {
                    // A false result from creation leaves the user on this page without
                    // navigating.
                    if (await _purchaseOrderService.CreateNewPurchaseOrder())
                    {
                        await _popupService.LoadingIndicator(
                            async () =>
                            {
                                // NavigateToTransactionPage opens its own loading indicator, so
                                // this call nests one indicator inside another.
                                await NavigateToTransactionPage();
                            });
                    }
                }
                else if (result == CartResumeStates.Resume)
                    await NavigateToTransactionPage();
            });

    #endregion

    #region Command Actions

    public override Task<bool> AddScannedItemToCart(string scanCode = "", TransactionType? transactionType = null)
    {
        // Returns false for any scan code or transaction type and never touches a cart.
        return Task.FromResult(false);
    }

    #endregion

    #region Command and Action Methods

    public virtual ICommand GoBackCommand =>
		new AsyncCommand(async () =>
		{
			await _navigationService.GoBack();
		});
    #endregion

    #region Navigation

    public override Task NavigateToTransactionPage()
    {
        // The navigation task is returned rather than awaited here, so callers await both the
        // indicator and the navigation.
        return _popupService.LoadingIndicator(() =>
        {
            return _navigationService.NavigateTo<PurchaseOrderPageModel>();
        });
    }
    #endregion
}

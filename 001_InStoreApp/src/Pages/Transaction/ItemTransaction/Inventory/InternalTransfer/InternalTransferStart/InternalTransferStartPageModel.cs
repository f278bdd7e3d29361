/*
 * Start page for an internal transfer. Both the button and a scan go through CheckCart, which asks
 * the service whether to start a new cart or resume an existing one. For a new cart, the user
 * picks a destination from the accessible stores other than the current one, shown in a bottom
 * sheet that also carries any scanned item. For a resumed cart, the scanned item is added directly
 * and the transfer page opens.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Store;
using InStoreApp.Pages.Transaction.Base.BaseTransactionStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferStart;

public class InternalTransferStartPageModel : StartTransactionPageModel
{
    private readonly IInternalTransferService _internalTransferService;
    private readonly TransactionPageDependencies _dependencies;

    public InternalTransferStartPageModel(TransactionPageDependencies dependencies,
        IInternalTransferService internalTransferService)
        : base(dependencies, TransactionType.InternalTransfer)
    {
        _internalTransferService = internalTransferService;
        _dependencies = dependencies;
    }

    public ICommand GoToInternalTransfer => new AsyncCommand(async () => await CheckCart());

    /// <summary>
    /// Virtual, so derived page models can replace the back behaviour.
    /// </summary>
    public virtual ICommand GoBackCommand => new AsyncCommand(async () => await _dependencies.NavigationService.GoBack(true));

    public override async Task<bool> AddScannedItemToCart(string scanCode = "", TransactionType? transactionType = null)
    {
        await CheckCart(scanCode);
        // Always returns false; any adding of the scanned item happens inside CheckCart.
        return false;
    }

    private async Task CheckCart(string? scanText = null)
    {
        var result = await _internalTransferService.CheckResume();
        // Only the New and Resume states are handled, and any other result does nothing.
        switch (result)
        {
            case CartResumeStates.New:
                await GetStoreAndShowBottomsheet(scanText);
                break;
            case CartResumeStates.Resume:
                // Without scan text, the existing cart simply reopens; an unknown code adds
                // nothing but still navigates.
                if (!string.IsNullOrEmpty(scanText))
                {
                    var item = await _dependencies.ItemDetailsService.GetSimpleItem(scanText);
                    if (item != null) await _dependencies.ItemAddition.Add(item);
                }

                await _dependencies.NavigationService.NavigateTo<InternalTransferPageModel>(null, true);
                break;
        }
    }

    private List<StoreModel> GetStores()
    {
        // A missing user or store list gives an empty list instead of null.
        var stores = AppState.User.State?.AccessibleStores?.ToList() ?? new List<StoreModel>();
        var currentStoreNumber = AppState.CurrentStore?.State?.StoreNumber;

        // When the current store is unknown, every accessible store remains selectable.
        if (currentStoreNumber != null)
        {
            stores = stores.Where(s => s.StoreNumber != currentStoreNumber).ToList();
        }
        return stores;
    }

    private async Task GetStoreAndShowBottomsheet(string? scanText = null)
    {
        var stores = GetStores();
        // With no destination store, the user sees a popup and no bottom sheet opens.
        if (!stores.Any())
        {
            await _dependencies.PopupService.DisplayInformationPopup(
                LanguageService.Instance["Store"],
                LanguageService.Instance["NoStoresFound"],
                LanguageService.Instance["Cancel"],
                true);
            return;
        }

        SimpleItem? item = null;
        // The item is looked up before the sheet opens so it can be attached there; it stays null
        // when the scan is empty or unknown.
        if (!string.IsNullOrEmpty(scanText)) item = await _dependencies.ItemDetailsService.GetSimpleItem(scanText);

        await _dependencies.PopupService.PushAsync<StoreSearchBottomsheetModel>(pageModel =>
        {
            pageModel.ResultsText = LanguageService.Instance["Results"];
            pageModel.IsInternalTransfer = true;
            pageModel.CollectionSourceOriginal = stores;
            pageModel.AddedItem = item;
            // Defaults to the first sorting option, which requires SortingOptions to hold at least
            // one entry.
            pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
        });
    }
}

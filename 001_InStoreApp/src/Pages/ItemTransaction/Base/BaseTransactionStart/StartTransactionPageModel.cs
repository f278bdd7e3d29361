/*
 * Base for the start pages of item transactions: a scanned code is resolved to an item, a cart is
 * created holding that item, and the page then moves on to the transaction page. HandleItemScanned
 * drives the flow. It calls AddScannedItemToCart and, only when that returns true,
 * NavigateToTransactionPage. The base version of NavigateToTransactionPage does nothing, so
 * subclasses override it. Subclasses also use the protected PopupService and NavigationService for
 * their own commands.
 */
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Common;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using AsyncAwaitBestPractices.MVVM;

namespace InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;

public abstract class StartTransactionPageModel : ItemScannablePageModel
{
    protected readonly IAppState AppState;
    protected readonly IItemIdentifierResolver ItemIdentifierResolver;
    protected readonly IItemDetailsService ItemDetailsService;
    protected readonly INavigationService NavigationService;
    protected readonly IPopupService PopupService;
    protected readonly IItemTransactionService ItemAddition;
    protected override async Task HandleItemScanned(string scanData, TransactionType? transportType = null)
    {
        // A null scan is ignored, so nothing is added and no navigation happens.
        if (scanData == null)
        {
            return;
        }
        
        var success = await AddScannedItemToCart(scanData, transportType);
        
        if (success)
        {
            await NavigateToTransactionPage();
        }
    }

    public virtual async Task<bool> AddScannedItemToCart(string scanCode = "",
        TransactionType? transactionType = null)
    {
        // Without a transaction type no cart can be created, so the scan is rejected before any
        // lookup.
        if (transactionType == null)
        {
            return false;
        }

        SimpleItem? item;
        // When the resolver recognises the code as an e-commerce URL, it yields a sales code and
        // the item is fetched by that code. Any other code is looked up directly.
        if (ItemIdentifierResolver.IsEComUrl(scanCode, out var salesCode))
        {
            item = await ItemDetailsService.GetSimpleItemBySalesCode(salesCode!);
        }
        else
        {
            item = await ItemDetailsService.GetSimpleItem(scanCode);
        }

        // An unknown item returns false, so HandleItemScanned skips navigation.
        if (item == null)
        {
            return false;
        }
        
        // Cart creation runs under the loading indicator with processTime 150. True is returned
        // once this awaited call completes.
        await PopupService.LoadingIndicator(ItemAddition.CreateCartAndAdd(item, (TransactionType)transactionType), 150);

        return true;
    }

    /// <summary>
    /// By default this does nothing, so a start page that doesn't override it stays put after a
    /// successful scan.
    /// </summary>
    public virtual Task NavigateToTransactionPage() => Task.CompletedTask;
}

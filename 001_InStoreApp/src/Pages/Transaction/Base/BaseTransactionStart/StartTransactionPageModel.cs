/*
 * Turns a scan into a new cart and, on success, moves on to the transaction page.
 * HandleItemScanned falls back to the transaction type given at construction and calls
 * AddScannedItemToCart, which first checks the required reason and action codes and shows a popup
 * when they are missing. Goods receival orders then take the scan as an order number and fetch
 * that order under a loading indicator. Every other type looks up one item, by sales code for an
 * e-com URL or by the raw scan otherwise, and creates a cart holding it. NavigateToTransactionPage
 * does nothing here and is left for subclasses to override.
 */
using System.Globalization;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Common;
using InStoreApp.Pages.Transaction.ItemTransaction;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using InStoreApp.Services.Language;
using InStoreApp.Services.ReasonCode;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.Base.BaseTransactionStart;

public abstract class StartTransactionPageModel : ItemScannablePageModel
{
    private TransactionType _itemTransactionType;

    protected readonly IAppState AppState;

    protected readonly IItemIdentifierResolver ItemIdentifierResolver;

    protected readonly IItemDetailsService ItemDetailsService;

    protected readonly INavigationService NavigationService;
    
    protected readonly IPopupService PopupService;
    
    protected readonly IItemTransactionService ItemAddition;

    protected readonly IReasonCodeService ReasonCodeService;

    protected StartTransactionPageModel(TransactionPageDependencies dependencies, TransactionType transactionType)
        : base(dependencies.ScannerService, dependencies.NavigationService, dependencies.PopupService,
            dependencies.ItemDetailsService, dependencies.ItemIdentifierResolver)
    {
        _itemTransactionType = transactionType;
        AppState = dependencies.AppState;
        ItemIdentifierResolver = dependencies.ItemIdentifierResolver;
        ItemDetailsService = dependencies.ItemDetailsService;
        NavigationService = dependencies.NavigationService;
        PopupService = dependencies.PopupService;
        ItemAddition = dependencies.ItemAddition;
        ReasonCodeService = dependencies.ReasonCodeService;
    }

    protected override async Task HandleItemScanned(string scanData, TransactionType? transaction = null)
    {
        // A null scan is ignored, so nothing is looked up and no navigation happens.
        if (scanData is null) return;
        
        // An explicit type from the caller wins; otherwise the type fixed in the constructor is
        // used, so the value passed on is never null from this path.
        transaction ??= _itemTransactionType;
        
        // Navigation depends only on this result, so any failure below, popup or not, keeps the
        // user on the start page.
        var scanSuccessful = await AddScannedItemToCart(scanData, transaction);
                
        if (scanSuccessful)
            await NavigateToTransactionPage();
    }
    
    /// <summary>
    /// Method that is called when the SearchCommand is run (either through scanning or manually).
    /// Checks the required codes for the transaction, and then proceeds in the Transaction process.
    /// </summary>
    /// <param name="scanCode">The scan code that was found in the searchbox.</param>
    /// <param name="transactionType">The type of transaction that will be processed.</param>
    public virtual async Task<bool> AddScannedItemToCart(string scanCode = "", TransactionType? transactionType = null)
    {
        // Only direct callers can reach this; they get false with no popup.
        if (transactionType is null)
        {
            return false;
        }

        // This runs before any parsing, so missing codes block every transaction type, goods
        // receival included.
        if (!await ReasonCodeService.ContainsRequiredCodes(transactionType.Value))
        {
            await PopupService.DisplayInformationPopup(
                LanguageService.Instance["ThereWasAProblem"],
                LanguageService.Instance["MissingActionOrReasonCode_Description"],
                LanguageService.Instance["Close"], true);
            return false;
        }
        
        if (transactionType == TransactionType.GoodsReceivalOrder)
        {
            // Invariant parsing means "12345" becomes 12345, while "12a" or a number beyond int
            // range returns false without a popup.
            if (int.TryParse(scanCode, CultureInfo.InvariantCulture,  out var parsedNumber))
            {
                // The lambda sets this captured local because LoadingIndicator takes a delegate;
                // it stays false if the fetch never completes it.
                var result = false;
                await PopupService.LoadingIndicator(async () =>
                {
                    result = await ItemAddition.FetchGoodsReceivalOrderAndCreateCart(parsedNumber);
                });
                return result;
            }
            else
                return false;
        }
        
        SimpleItem? item;

        // For an e-com URL the extracted sales code is looked up; any other scan is treated as an
        // item code as it stands.
        if (ItemIdentifierResolver.IsEComUrl(scanCode, out var salesCode))
        {
            item = await ItemDetailsService.GetSimpleItemBySalesCode(salesCode);
        }
        else
        {
            item = await ItemDetailsService.GetSimpleItem(scanCode);
        }
        
        // An unknown item returns false, which stops navigation.
        if (item is null)
            return false;

        return await ItemAddition.CreateCartAndAdd(item, transactionType.Value);
    }
    
    public virtual Task NavigateToTransactionPage() => Task.CompletedTask;
}

/*
 * Routes item-adding and cart lifecycle actions from the item screens to the service that owns
 * each transaction type. CreateCartAndAdd asks the matching service to start a cart and then hands
 * the item to Add. Add reads the current cart from appState, looks for a line holding the same
 * item, and then does one of three things: raises that line's quantity by one, opens a bottom
 * sheet for reason codes, shelves or sub-units, or calls the service directly. GoBack then resets
 * the search results and closes the top popup. Add does nothing unless an ItemCartModel is already
 * in appState.Cart when it runs.
 */
using System.Globalization;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreApp.Bottomsheets.SubUnitQty;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models;
using InStoreApp.Models.Cart;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Models.Procurement;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Models.Store;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStock;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;
using InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemList;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.ReasonCode;
using InStoreApp.Services.StockInfo;
using InStoreApp.Services.StorageTransaction.PrepareShipment;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.Alerts.DecisionAlert;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;


namespace InStoreApp.Services.ItemTransaction;

/// <summary>
/// Holds no state of its own apart from the injected services, so every decision is made from
/// appState and from the results those services return.
/// </summary>
public class ItemTransactionService : IItemTransactionService
{
    /// <summary>
    /// Unlike the other fields it is not readonly. It is set once in the constructor and read for
    /// the cart, current store, user, previously chosen codes and search results.
    /// </summary>
    private IAppState appState;
    private readonly ICountListService countListService;
    private readonly ICountGroupService countGroupService;
    private readonly IGoodsReceivalManualService goodsReceivalManualService;
    private readonly IGoodsReceivalOrderService goodsReceivalOrderService;
    private readonly IGoodsReceivalPackageService goodsReceivalPackageService;
    private readonly IItemListService itemListService;
    private readonly IReasonCodeService reasonCodeService;
    private readonly IStockTransactionService stockTransactionService;
    private readonly INavigationService navigationService;
    private readonly IAdjustStockService adjustStockService;
    private readonly IInternalTransferService internalTransferService;
    private readonly IPopupService popupService;
    private readonly IStockInfoService stockInfoService;
    private readonly IPrepareShipmentService prepareShipmentService;
    private readonly IPurchaseOrderService purchaseOrderService;
    private readonly ISamplePopups samplePopups;

    public ItemTransactionService(IAppState appState, ICountListService countListService,
        ICountGroupService countGroupService, IGoodsReceivalManualService goodsReceivalManualService, IGoodsReceivalOrderService goodsReceivalOrderService,
        IGoodsReceivalPackageService goodsReceivalPackageService, IItemListService itemListService, IReasonCodeService reasonCodeService,
        IStockTransactionService stockTransactionService, INavigationService navigationService, IAdjustStockService adjustStockService, IInternalTransferService internalTransferService, IPopupService popupService, IStockInfoService stockInfoService, IPrepareShipmentService prepareShipmentService, IPurchaseOrderService purchaseOrderService, ISamplePopups samplePopups)
    {
        this.appState = appState;
        this.countListService = countListService;
        this.countGroupService = countGroupService;
        this.goodsReceivalManualService = goodsReceivalManualService;
        this.goodsReceivalOrderService = goodsReceivalOrderService;
        this.goodsReceivalPackageService = goodsReceivalPackageService;
        this.itemListService = itemListService;
        this.reasonCodeService = reasonCodeService;
        this.stockTransactionService = stockTransactionService;
        this.navigationService = navigationService;
        this.adjustStockService = adjustStockService;
        this.internalTransferService = internalTransferService;
        this.popupService = popupService;
        this.stockInfoService = stockInfoService;
        this.prepareShipmentService = prepareShipmentService;
        this.purchaseOrderService = purchaseOrderService;
        this.samplePopups = samplePopups;
    }

    /// <summary>
    /// Returns false when the service fails to create the cart. Returns true once a cart was
    /// created and Add has finished, whatever Add then did with the item. Internal transfers follow
    /// their own path because a destination store or a resume decision comes first.
    /// </summary>
    public async Task<bool> CreateCartAndAdd(SimpleItem item, TransactionType transactionType)
    {
        bool sucess = false;
        switch (transactionType)
        {
            case TransactionType.CountList:
                sucess = await countListService.NewCountList();
                break;
            case TransactionType.GoodsReceivalManual:
                sucess = await goodsReceivalManualService.CreateNewGoodsReceival();
                break;
            case TransactionType.Breakage:
                sucess = await stockTransactionService.NewStockTransaction(TransactionType.Breakage);
                break;
            case TransactionType.InternalUse:
                sucess = await stockTransactionService.NewStockTransaction(TransactionType.InternalUse);
                break;
            case TransactionType.Complaint:
                sucess = await stockTransactionService.NewStockTransaction(TransactionType.Complaint);
                break;
            case TransactionType.StockAdjustment:
                sucess = await adjustStockService.NewStockAdjustment();
                break;
            case TransactionType.ItemList:
                // All open popups are closed before the item list cart is created. No other case
                // in this switch does this.
                await popupService.PopAllAsync();
                sucess = await itemListService.NewItemList();
                break;
            case TransactionType.PurchaseOrder:
                sucess = await purchaseOrderService.CreateNewPurchaseOrder();
                break;
            case TransactionType.InternalTransfer:
                // The result of the internal transfer flow is returned directly, so the shared Add
                // call below is skipped for this type.
                return await CreateInternalTransferAndAddItem(item);
            default:
                // Any type not listed above throws, for example CountGroup, GoodsReceivalOrder,
                // GoodsReceivalPackage and PrepareShipment.
                throw new InvalidOperationException("Unsupported transaction type");
        }

        if (sucess)
        {
            // Add returns nothing, so a rejected or cancelled add still makes this method return
            // true.
            await Add(item);
        }
        else
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Returns false only when no order is found for the number. Once an order was found it returns
    /// true after the creation call.
    /// </summary>
    public async Task<bool> FetchGoodsReceivalOrderAndCreateCart(int orderNumber)
    {
        var order = await goodsReceivalOrderService.GetRequiredGoodsReceivalOrder(orderNumber);

        if (order == null)
        {
            return false;
        }

        await goodsReceivalOrderService.CreateNewGoodsReceivalOrder(order);

        return true;
    }
    
    /// <summary>
    /// Silently does nothing when there is no cart or the cart is not an ItemCartModel. Unsupported
    /// cart types throw. Most branches run inside a loading indicator with the value 150 and end
    /// with GoBack once the service has accepted the change.
    /// </summary>
    public async Task Add(SimpleItem item)
    {
        var cart = appState.Cart.State as ItemCartModel;
        if (cart == null)
        {
            return;
        }

        // Matches on item Id. Lines whose Item is null never match, so the item is treated as new.
        var existingCartLine = cart.Lines.FirstOrDefault(i => i.Item?.Id == item.Id);
        var transactionType = cart.TransactionType;
        
        switch (transactionType)
        {
            case TransactionType.CountGroup:
                // The count group path calls the shelf check directly, while the count list path
                // below wraps the same call in a loading indicator.
                await this.CheckShelfAndAddItemToStocktaking(item, true);
                break;
            case TransactionType.CountList:
                await popupService.LoadingIndicator(async () =>
                {
                    await CheckShelfAndAddItemToStocktaking(item, false);
                }, 150);
                break;
            case TransactionType.ItemList:
                await popupService.LoadingIndicator(async () =>
                {
                    // After adding, the top popup is closed and the item list page is opened while
                    // keeping the back stack.
                    await itemListService.AddItemToItemList(item.Id);
                    await this.GoBack();
                    await navigationService.NavigateTo<ItemListPageModel>(preserveBackStack: true);
                }, 150);
                break;
            case TransactionType.GoodsReceivalManual:
                await popupService.LoadingIndicator(async () =>
                {
                    // Sends one more than the existing line's quantity, so 3 becomes 4. With no
                    // existing line the lifted sum is null and the ?? sends 1.
                    await goodsReceivalManualService.AddItemToGoodsReceival(item, (existingCartLine?.Quantity.Quantity + 1) ?? 1);
                    await this.GoBack();
                }, 150);
                break;
            case TransactionType.GoodsReceivalOrder:
                await popupService.LoadingIndicator(async () =>
                {
                    await goodsReceivalOrderService.AddItemToGoodsReceivalOrder(item, (existingCartLine?.Quantity.Quantity + 1) ?? 1);
                    await this.GoBack();
                }, 150);
                break;
            case TransactionType.GoodsReceivalPackage:
                await popupService.LoadingIndicator(async () =>
                {
                    await goodsReceivalPackageService.AddItemToGoodsReceivalPackage(item, (existingCartLine?.Quantity.Quantity + 1) ?? 1);
                    await this.GoBack();
                }, 150);
                break;
            case TransactionType.PurchaseOrder:
                await popupService.LoadingIndicator(async () =>
                {
                    // The popup is closed only when the service reports the item as added.
                    // Otherwise it stays open.
                    bool isAdded = await purchaseOrderService.AddItemToPurchaseOrder(item, (existingCartLine?.Quantity.Quantity + 1) ?? 1);
                    if (isAdded)
                    {
                        await this.GoBack();
                    }
                }, 150);
                break;
            case TransactionType.InternalTransfer:
                // An existing internal transfer line is raised by one while keeping its reason
                // code, which may be null. No loading indicator is shown here.
                if (existingCartLine != null)
                {
                    var internalTransferCartLine = existingCartLine as InternalTransferCartLineModel;
                    if (internalTransferCartLine != null)
                    {
                        bool isUpdated = await internalTransferService.UpdateCartLineInInternalTransfer(
                                internalTransferCartLine.Id,
                                internalTransferCartLine.ReasonCode?.Id,
                                internalTransferCartLine.Quantity.Quantity + 1,
                                item.UnitOfMeasure);
                        if (isUpdated)
                        {
                            await this.GoBack();
                        }
                        // Returns whether or not the update succeeded, so the reason sheet is
                        // never opened for an existing line. If the line is not an
                        // InternalTransferCartLineModel, the code falls through to the sheet.
                        return;
                    }
                }
                await OpenBottomsheetWithReasonAndActionCodes(item, transactionType);
                break;
            case TransactionType.Breakage:
            case TransactionType.InternalUse:
            case TransactionType.Complaint:
                // Inside these three cases the type test always holds, so only the presence of an
                // existing line decides this branch.
                if (transactionType is TransactionType.Breakage or TransactionType.Complaint or TransactionType.InternalUse 
                    && existingCartLine != null)
                {
                    var stockTransactionCartLine = existingCartLine as StockTransactionCartLineModel;
                    if (stockTransactionCartLine != null)
                    {
                        await popupService.LoadingIndicator(async () =>
                        {
                            // Keeps the line's reason and action codes and raises its quantity by
                            // one, for example 5 to 6, in the item's unit of measure.
                            bool isUpdated = await stockTransactionService.UpdateCartLineInStockTransaction(
                                stockTransactionCartLine.Id, 
                                stockTransactionCartLine.ReasonCode.Id, 
                                stockTransactionCartLine.ActionCode.Id, 
                                stockTransactionCartLine.Quantity.Quantity + 1,
                                item.UnitOfMeasure);
                            if (isUpdated)
                            {
                                await this.GoBack();
                            }
                        }, 150);
                        // Returns after the indicator even when the update fails, so the reason
                        // and action sheet is not shown for an item that is already in the cart.
                        return;
                    }
                }
                await OpenBottomsheetWithReasonAndActionCodes(item, transactionType);
                break;
            case TransactionType.StockAdjustment:
                if (transactionType == TransactionType.StockAdjustment
                    && existingCartLine != null)
                {
                    var stockAdjustmentCartLine = existingCartLine as StockAdjustmentCartLineModel;
                    if (stockAdjustmentCartLine != null)
                    {
                        // Same pattern for stock adjustment: the existing reason code is kept and
                        // the quantity is raised by one.
                        bool isUpdated = await adjustStockService.UpdateCartLineInStockAdjustment(
                                stockAdjustmentCartLine.Id, 
                                stockAdjustmentCartLine.ReasonCode.Id,
                                stockAdjustmentCartLine.Quantity.Quantity + 1,
                                item.UnitOfMeasure);
                        if (isUpdated)
                        {
                            await this.GoBack();
                        }
                        return;
                    }
                }
                // Reached for a new item, or when the existing line is not a
                // StockAdjustmentCartLineModel.
                await OpenBottomsheetWithReasonAndActionCodes(item, transactionType);
                break;
            default:
                throw new InvalidOperationException("Unsupported transaction type");
            
        }
    }

    /// <summary>
    /// Called with the codes the user chose in the reason and action sheet. Breakage, complaint and
    /// internal use need both codes. Every type except internal transfer needs a reason code. When
    /// the check fails it returns early, and the sheet stays open because the final PopAsync is
    /// never reached.
    /// </summary>
    public async Task AddItemWithReasonCodes(SimpleItem item, int? reasonCodeId, decimal quantity, TransactionType currentTransaction, int? actionCodeId = null, decimal? inStockQuantity = null)
    {
        // Ensure required codes are present
        if (actionCodeId == null && currentTransaction is TransactionType.Breakage or TransactionType.Complaint or TransactionType.InternalUse)
        {
            return;
        }
        
        // Internal transfer is the only type allowed to go on without a reason code.
        if (reasonCodeId == null && currentTransaction != TransactionType.InternalTransfer)
        {
            return;
        }

        switch (currentTransaction)
        {
            case TransactionType.Breakage:
                // The two guards above make sure both ids have values for the breakage, complaint
                // and internal use cases.
                await stockTransactionService.AddItemToStockTransaction(item, reasonCodeId!.Value, actionCodeId!.Value, quantity);
                await navigationService.NavigateTo<BreakagePageModel>(preserveBackStack: true);
                break;
            case TransactionType.Complaint:
                await stockTransactionService.AddItemToStockTransaction(item, reasonCodeId!.Value, actionCodeId!.Value, quantity);
                await navigationService.NavigateTo<ComplaintPageModel>(preserveBackStack: true);
                break;
            case TransactionType.InternalUse:
                await stockTransactionService.AddItemToStockTransaction(item, reasonCodeId!.Value, actionCodeId!.Value, quantity);
                await navigationService.NavigateTo<InternalUsePageModel>(preserveBackStack: true);
                break;
            case TransactionType.StockAdjustment:
                await adjustStockService.AddItemToStockAdjustment(item, reasonCodeId!.Value, quantity);

                await navigationService.NavigateTo<AdjustStockPageModel>(preserveBackStack: true);
                break;
            case TransactionType.InternalTransfer:
                // Passes the reason code id through even when it is null, and does not navigate,
                // unlike the other cases.
                await internalTransferService.AddItemToInternalTransfer(item, reasonCodeId, quantity);
                break;
        }
        // Runs for every type that gets past the guards, including types the switch does not
        // handle.
        await popupService.PopAsync<ReasonActionCodeBottomsheetModel>(null, true);
    }

    /// <summary>
    /// Reopens the reason and action sheet for a line already in the cart, prefilled with its
    /// current codes and quantity. Available stock is looked up only for stock adjustments.
    /// </summary>
    public async Task EditReasonCode(SimpleItem item, InStoreApp.Models.ReasonCode reasonCode, ItemQuantity quantity,
        TransactionType currentTransaction, InStoreApp.Models.ReasonCode actionCode = null)
    {
        var (reason, action) = await reasonCodeService.GetReasonAndActionCode(currentTransaction);

        // An internal transfer with no reason codes has nothing to edit, so no sheet is shown.
        if (currentTransaction == TransactionType.InternalTransfer && reason.Count == 0)
        {
            return;
        }

        decimal availableStock = await GetStockInfo(currentTransaction, item);
        decimal? sublvlQty = null;

        // A new ItemQuantity is built, so the caller's quantity object is not changed when it is
        // split below.
        var qty = new ItemQuantity
        {
            Quantity = quantity.Quantity,
            NewQuantity = quantity.NewQuantity,
            UnitOfMeasure = quantity.UnitOfMeasure,
            TransactionType = currentTransaction
        };

        // Splits a decimal quantity into whole units and a sub-unit count. For example, 2.25 with
        // a base ingredient quantity of 12 gives whole 2, fraction 0.25 and sub-unit 3. Math.Floor
        // rounds down, so -1.5 gives whole -2 and fraction 0.5.
        if (item.BaseIngredientQuantity.HasValue)
        {
            var wholeQuantity = Math.Floor(quantity.Quantity);
            var fraction = quantity.Quantity - wholeQuantity;
            qty.Quantity = wholeQuantity;
            // NewQuantity is overwritten with the whole units, so the caller's NewQuantity is
            // dropped for sub-unit items.
            qty.NewQuantity = wholeQuantity;
            var subUnitQuantity = fraction * item.BaseIngredientQuantity.Value;
            // Formatting with G29 and parsing back removes trailing zeros. 0.25 × 12 comes out as
            // 3.00 and is stored as 3.
            sublvlQty = decimal.Parse(subUnitQuantity.ToString("G29", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        await popupService.PushAsync<ReasonActionCodeBottomsheetModel>(
            pagemodel =>
            {
                pagemodel.Item = item;
                pagemodel.Header = item.Name ?? string.Empty;
                pagemodel.ReasonCodes = reason;
                pagemodel.ActionCodes = action;
                // Action codes are shown only when the list exists and has at least one entry.
                pagemodel.ShowActionCode = action is { } && action.Any();
                pagemodel.CurrentTransaction = currentTransaction;
                // Only internal transfer lets the sheet go on without codes.
                pagemodel.CodesNotNessesary = currentTransaction == TransactionType.InternalTransfer;
                pagemodel.ItemQuantity = qty;
                pagemodel.SublvlQty = sublvlQty;
                pagemodel.ActionCode = actionCode;
                pagemodel.ReasonCode = reasonCode;
                pagemodel.AvailableStock = availableStock;
            }, true);
    }

    /// <summary>
    /// Used for items that are new to a stock transaction, stock adjustment or internal transfer
    /// cart. It loads the codes and checks that the required lists are present. Then it either adds
    /// an internal transfer item straight away or pushes the reason and action sheet.
    /// </summary>
    private async Task OpenBottomsheetWithReasonAndActionCodes(SimpleItem item, TransactionType transactionType)
    {
        // The lists start empty and are replaced by the service result inside the indicator
        // delegate.
        var reason = new List<InStoreApp.Models.ReasonCode>();
        var action = new List<InStoreApp.Models.ReasonCode>();
        
        // Fetch reason and action codes
        await popupService.LoadingIndicator(async () =>
        {
            (reason, action) = await reasonCodeService.GetReasonAndActionCode(transactionType);
        }, 150);

        // If no reason code or action code exist
        if (reason.Count == 0 && reasonCodeService.RequiresReasonCode(transactionType)
            || action.Count == 0 && reasonCodeService.RequiresActionCode(transactionType))
        {
            // Closes the current top popup instead of showing a sheet that would have nothing to
            // choose from.
            await popupService.PopAsync();
            return;
        }

        decimal availableStock = 0;

        await popupService.LoadingIndicator(async () =>
        {
            availableStock = await GetStockInfo(transactionType, item);
        }, 150);
        
        // An internal transfer with no reason codes skips the sheet and adds a quantity of 1 with
        // no codes. AddItemWithReasonCodes accepts a null reason code for this type.
        if (transactionType == TransactionType.InternalTransfer && reason.Count == 0)
        {
            await AddItemWithReasonCodes(item, null, 1, transactionType, null, null);
            return;
        }
        
        await popupService.PushAsync<ReasonActionCodeBottomsheetModel>(
            pagemodel =>
            {
                pagemodel.Item = item;
                pagemodel.Header = item.Name ?? string.Empty;
                pagemodel.ReasonCodes = reason;
                pagemodel.ActionCodes = action;
                pagemodel.ShowActionCode = action is { } && action.Any();
                pagemodel.CodesNotNessesary = transactionType == TransactionType.InternalTransfer;
                pagemodel.CurrentTransaction = transactionType;
                // Prefills the codes chosen last time, stored in appState. They are null when
                // nothing is stored. Unlike EditReasonCode, no quantity is set here.
                pagemodel.ActionCode = appState.PreviousReasonAndActionCode.State?.PreviousActionCode;
                pagemodel.ReasonCode = appState.PreviousReasonAndActionCode.State?.PreviousReasonCode;
                pagemodel.AvailableStock = availableStock;
            }, true);
    }

    /// <summary>
    /// Closes all popups and asks the internal transfer service whether to start new or resume. A
    /// new transfer opens a store search listing the user's other stores and passes the item along
    /// as AddedItem instead of adding it here. A resumed transfer goes through Add. Any other state
    /// returns false.
    /// </summary>
    private async Task<bool> CreateInternalTransferAndAddItem(SimpleItem item)
    {
        await popupService.PopAllAsync();
        var continueTransaction = await internalTransferService.CheckResume();

        switch (continueTransaction)
        {
            case CartResumeStates.New:
                await popupService.LoadingIndicator(async () =>
                {
                    var stores = GetStores();

                    await popupService.PushAsync<StoreSearchBottomsheetModel>(pageModel =>
                    {
                        pageModel.ResultsText = LanguageService.Instance["Results"];
                        pageModel.IsInternalTransfer = true;
                        // GetStores never returns null, so the null-forgiving operator only
                        // silences the compiler.
                        pageModel.CollectionSourceOriginal = stores!;
                        pageModel.AddedItem = item;
                        // Selects the first sorting option, so SortingOptions must have at least
                        // one entry at this point.
                        pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
                    }, true);
                }, 150);
                break;
            case CartResumeStates.Resume:
                await Add(item);
                break;
            default:
                return false;
        }
        
        return true;
    }
    
    
    /// <summary>
    /// Shared by count lists and count groups. It loads the item's quantity per shelf and, for
    /// count groups, asks for confirmation. It then branches: open the shelf sheet, raise an
    /// existing line by one, open the sub-unit sheet, or add a quantity of 1. GoBack runs only
    /// after that final direct add.
    /// </summary>
    public async Task CheckShelfAndAddItemToStocktaking(SimpleItem item, bool isCountGroup)
    {
        var transactionType = isCountGroup ? TransactionType.CountGroup : TransactionType.CountList;
        // Starts empty so the conversion below still works on an empty list.
        var backendShelfs = new List<QuantityPerShelf>();

        await popupService.LoadingIndicator(async () =>
        {
            if (isCountGroup)
                backendShelfs = await countGroupService.GetQuantityPerShelf(item.Id);
            else
                backendShelfs = await countListService.GetQuantityPerShelf(item.Id);
        }, 150);

        // Converts the backend rows into shelf-location entries tagged with the transaction type.
        var shelfLocationsQty = backendShelfs
            .ConvertAll(qty => QuantityPerShelfLocation.FromBackend(qty, transactionType));
        
        // Reads the cart again here rather than taking it from Add, so it works the same when
        // called from elsewhere.
        var existingCartLine = (appState.Cart.State as ItemCartModel)?.Lines?
            .FirstOrDefault(i => i.Item?.Id == item.Id);

        var isExistingLine = existingCartLine != null;

        if (isCountGroup)
        {
            var existingCountGroupCartLine = existingCartLine as CountGroupCartLineModel;
            
            // Ask user when new item
            if (!isExistingLine && (await popupService.DisplayDecisionPopup($"{LanguageService.Instance["CountGroup_AddItem_Tittle"]}?",
                    string.Format(CultureInfo.InvariantCulture, LanguageService.Instance["CountGroup_AddItem_Message"],
                        item.Name), LanguageService.Instance["AddItem"],
                    LanguageService.Instance["Cancel"])) != true)
            {
                // Only an explicit true from the decision popup goes on. False or null cancels the
                // add.
                return;
            }
            // Ask user when existing item and item is counted
            if (isExistingLine && existingCountGroupCartLine?.IsCounted == true && (await popupService.DisplayDecisionPopup($"{LanguageService.Instance["CountGroup_EditLine_Title"]}?",
                    string.Format(CultureInfo.InvariantCulture, LanguageService.Instance["CountGroup_EditLine_Message"],
                        item.Name), LanguageService.Instance["CountGroup_EditLine_Button"],
                    LanguageService.Instance["Cancel"])) != true)
            {
                return;
            }
        }

        // Two or more shelves open the shelf-quantity sheet. With zero or one shelf, the code goes
        // on to the single-location handling below.
        if (shelfLocationsQty?.Count > 1)
        {
            await GetShelfLocationAndOpenQuanitityBottomSheet(item, shelfLocationsQty, isCountGroup);
            return;
        }

        // An existing line gains one unit without any further prompt; a count group line keeps
        // its counted state.
        if (isExistingLine)
        {
            // The counted flag is passed through, so an edited line that was counted stays
            // counted.
            if (isCountGroup)
                await countGroupService.UpdateCartLineInCountGroupCart(existingCartLine.Id,
                    existingCartLine.Quantity.Quantity + 1, item.UnitOfMeasure, null,
                    (existingCartLine as CountGroupCartLineModel)?.IsCounted == true);
            else
                await countListService.UpdateCartLineInCountList(existingCartLine.Id,
                    existingCartLine.Quantity.Quantity + 1, item.UnitOfMeasure, null);
            // Returns before GoBack, so on this path the search results are not reset and the top
            // popup is not closed.
            return;
        }
        else if (item.BaseIngredientQuantity.HasValue && item.BaseIngredientQuantity != 0)
        {
            await popupService.PushAsync<SubUnitQtyBottomsheetModel>(pageModel =>
            {
                pageModel.Item = item;
                pageModel.TitleText = item.Name;
                pageModel.IsCountGroup = isCountGroup;
            }, true);
            return;
        }
        else
        {
            if (isCountGroup)
            {
                // A new count group line starts as not counted, with quantity 1 and no shelf.
                await countGroupService.AddItemToCountGroupCart(item, 1, null, counted: false);
            }
            else
            {
                await countListService.AddItemToCountList(item, 1);
            }
        }

        await GoBack();
    }

    /// <summary>
    /// Hands the shelf list to the sheet. The quantity entry and the add itself happen from there.
    /// </summary>
    private async Task GetShelfLocationAndOpenQuanitityBottomSheet(SimpleItem item, List<QuantityPerShelfLocation> shelfLocationsQty, bool isCountGroup)
    {
        await popupService.PushAsync<QuantityPerShelfLocationBottomsheetModel>(pageModel =>
        {
            pageModel.IsCountGroup = isCountGroup;
            pageModel.TitleText = item.Name;
            pageModel.Item = item;
            pageModel.ShelvesQuantity = shelfLocationsQty;
            
        }, true);
    }

   /// <summary>
   /// Returns the user's accessible stores without the current store. The result is an empty list
   /// when the user or their store list is missing.
   /// </summary>
   private List<StoreModel> GetStores()
   {
       var stores = appState.User.State?.AccessibleStores?.ToList() ?? new List< StoreModel>();
       var currentStoreNumber = appState.CurrentStore?.State?.StoreNumber;

       if (currentStoreNumber != null)
       {
           // Filters by store number, so any duplicate of the current store is removed as well.
           stores = stores.Where(s => s.StoreNumber != currentStoreNumber.Value).ToList();
       }

       return stores;
   }

    /// <summary>
    /// Resets the search results before closing the top popup. It returns the pop task so callers
    /// can await it.
    /// </summary>
    private Task GoBack()
    {
        appState.SearchResults.Reset();
        return popupService.PopAsync();
    }

    /// <summary>
    /// Stock matters only for stock adjustment, so every other type gets 0 without a backend call.
    /// A null stock result also gives 0.
    /// </summary>
    private async Task<decimal> GetStockInfo(TransactionType transactionType, SimpleItem item)
    {
        if (transactionType != TransactionType.StockAdjustment)
        {
            return 0;
        }
        
        decimal availableStock = 0;

        await popupService.LoadingIndicator(async () =>
        {
           // Assumes a current store is set whenever a stock adjustment is in progress.
           var stockInfo = await stockInfoService.GetItemStock(item.Id, appState.CurrentStore!.State.StoreNumber);
           availableStock = stockInfo != null ? stockInfo.Stock : 0;
        }, 150);

        return availableStock;
    }

    /// <summary>
    /// Asks the user to confirm the discard first and returns false unless the answer is exactly
    /// true. The matching service then deletes the cart. The app returns to the root page only
    /// after a successful delete. Any type not listed leaves the result false, with no navigation.
    /// </summary>
    public async Task<bool> DeleteCartAndNavigateBack(TransactionType transactionType)
    {
        var decision = await samplePopups.AskAboutDiscard();
        
        if (decision != true)
        {
            return false;
        }
        
        bool successDelete = false;
        await popupService.LoadingIndicator(async () =>
        {
            switch (transactionType)
            {
                case TransactionType.CountList:
                    successDelete = await countListService.DeleteCountList();
                    break;
                case TransactionType.CountGroup:
                    successDelete = await countGroupService.CancelCountGroupCart();
                    break;
                case TransactionType.GoodsReceivalManual:
                    successDelete = await goodsReceivalManualService.DeleteGoodsReceival();
                    break;
                case TransactionType.GoodsReceivalOrder:
                    successDelete = await goodsReceivalOrderService.DeleteGoodsReceivalOrder();
                    break;
                case TransactionType.GoodsReceivalPackage:
                    successDelete = await goodsReceivalPackageService.DeleteGoodsReceivalPackage();
                    break;
                case TransactionType.Complaint:
                case TransactionType.InternalUse:
                case TransactionType.Breakage:
                    successDelete = await stockTransactionService.DeleteStockTransaction();
                    break;
                case TransactionType.ItemList:
                    successDelete = await itemListService.DeleteItemList();
                    break;
                case TransactionType.StockAdjustment:
                    successDelete = await adjustStockService.DeleteStockAdjustment();
                    break;
                case TransactionType.InternalTransfer:
                    successDelete = await internalTransferService.DeleteInternalTransfer();
                    break;
                case TransactionType.PrepareShipment:
                    successDelete = await prepareShipmentService.DeletePrepareShipment();
                    break;
                case TransactionType.PurchaseOrder:
                    successDelete = await purchaseOrderService.DeletePurchaseOrder();
                    break;
            }

            if (successDelete)
            {
                // Navigation happens inside the indicator delegate, so it follows the delete
                // before the indicator closes.
                await navigationService.GoBackToRoot(preserveBackstack: true);
            }
        }, 150);

        return successDelete;
    }
}

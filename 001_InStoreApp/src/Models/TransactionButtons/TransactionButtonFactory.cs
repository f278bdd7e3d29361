/*
 * Turns each transaction group into a button model that carries an icon, localized text, a
 * category, the transaction types it covers and a command. The command opens that group's start
 * page. GetAll builds one button per enum value through Create, which maps a group to its icon,
 * category, navigation method and types through CreateButton. Every navigation method pushes to
 * the root through the injected navigation service, so a tapped button starts a fresh flow rather
 * than stacking on the current one. Callers filter the buttons by permissions and quick actions.
 */
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.Language;
using InStoreApp.Models.User;
using InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemListStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.StartStocktaking;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderStart;
using InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentStart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMobileMaui.Infrastructure.NavigationService;
using CommunityToolkit.Mvvm.Input;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseStart;

namespace InStoreApp.Models.TransactionButtons;
public partial class TransactionButtonFactory : ITransactionButtonsFactory
{
    private readonly INavigationService _navigationService;

    public TransactionButtonFactory(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }

    public IEnumerable<TransactionButtonModel> GetAll()
    {
        // Get all types of TransactionGroup
        var values = Enum.GetValues<TransactionGroup>();

        // Builds a new button for each enum value on every call, so callers get fresh instances
        // each time. Sorting uses Order, which is the enum's numeric value. Because Create throws
        // for any value it has no case for, a new TransactionGroup member makes GetAll throw until
        // a case is added.
        return values.Select(Create).OrderBy(x => x.Order).Distinct();
        
    }

    /// <summary>
    /// The group's enum value sets Order, and its text is looked up under "Transaction_" plus the
    /// group name. Goods receival and stocktaking each cover several transaction types.
    /// </summary>
    public TransactionButtonModel Create(TransactionGroup transactionGroup) => transactionGroup switch
    {
        TransactionGroup.GoodsReceival => CreateButton(transactionGroup, "\uE258", TransactionCategory.Procurement, CreateGoodsReceivalStart,
            TransactionType.GoodsReceivalManual, TransactionType.GoodsReceivalOrder, TransactionType.GoodsReceivalPackage),
        TransactionGroup.Stocktaking => CreateButton(transactionGroup, "\uE574", TransactionCategory.Inventory, StartStocktaking,
            TransactionType.CountList, TransactionType.CountGroup),
        TransactionGroup.Breakage => CreateButton(transactionGroup, "\uE14C", TransactionCategory.Inventory, Breakage, TransactionType.Breakage),
        TransactionGroup.InternalUse => CreateButton(transactionGroup, "\uEF83", TransactionCategory.Inventory, InternalUse, TransactionType.InternalUse),
        TransactionGroup.InternalTransfer => CreateButton(transactionGroup, "\uE428", TransactionCategory.Inventory, TransferStock, TransactionType.InternalTransfer),
        TransactionGroup.Complaint => CreateButton(transactionGroup, "\uF1FF", TransactionCategory.Inventory, Complaint, TransactionType.Complaint),
        TransactionGroup.StockAdjustment => CreateButton(transactionGroup, "\uE018", TransactionCategory.Inventory, AdjustStock, TransactionType.StockAdjustment),
        TransactionGroup.ItemList => CreateButton(transactionGroup, "\uE896", TransactionCategory.Item, ItemListStart, TransactionType.ItemList),
        TransactionGroup.PrepareShipment => CreateButton(transactionGroup, "\uE558", TransactionCategory.Inventory, CreatePrepareShipment, TransactionType.PrepareShipment),
        TransactionGroup.PurchaseOrder => CreateButton(transactionGroup, "\uE8CC", TransactionCategory.Procurement, CreatePurchaseOrderStart, TransactionType.PurchaseOrder),
        _ => throw new ArgumentOutOfRangeException(nameof(transactionGroup), transactionGroup, null)
    };

    /// <summary>
    /// The params array keeps every transaction type passed in. For example, goods receival passes
    /// three types and stocktaking passes two. Callers check these types against permissions.
    /// </summary>
    private static TransactionButtonModel CreateButton(TransactionGroup transactionGroup, string icon, TransactionCategory category,
        Func<Task> navigate, params TransactionType[] transactionTypes) => new()
    {
        Icon = icon,
        Text = LanguageService.Instance[$"Transaction_{transactionGroup}"],
        Order = (int)transactionGroup,
        TransactionCategory = category,
        TransactionTypes = transactionTypes,
        Command = new AsyncRelayCommand(navigate)
    };

    //Commands
    private async Task ItemListStart()
    {
        // Goes to the item list start page, pushed to the root.
        await _navigationService.NavigateTo<ItemListStartPageModel>(pushToRoot: true);
    }

    private async Task CreatePurchaseOrderStart()
    {
        await _navigationService.NavigateTo<PurchaseOrderStartPageModel>(pushToRoot: true);
    }

    private async Task CreateGoodsReceivalStart()
    {
        await _navigationService.NavigateTo<GoodsReceivalStartPageModel>(pushToRoot: true);
    }

    private async Task CreatePrepareShipment()
    {
        await _navigationService.NavigateTo<PrepareShipmentStartPageModel>(pushToRoot: true);
    }

    private async Task AdjustStock()
    {
        await _navigationService.NavigateTo<AdjustStockStartPageModel>(pushToRoot: true);
    }

    private async Task Breakage()
    {
        await _navigationService.NavigateTo<BreakageStartPageModel>(pushToRoot: true);
    }
    
    private async Task Complaint()
    {
        await _navigationService.NavigateTo<ComplaintStartPageModel>(pushToRoot: true);
    }

    private async Task TransferStock()
    {
        await _navigationService.NavigateTo<InternalTransferStartPageModel>(pushToRoot: true);
    }

    private async Task InternalUse()
    {
        await _navigationService.NavigateTo<InternalUseStartPageModel>(pushToRoot: true);
    }

    private async Task StartStocktaking()
    {
        await _navigationService.NavigateTo<StartStocktakingPageModel>(pushToRoot: true);
    }
}

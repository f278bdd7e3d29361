/*
 * Backs an item search screen used while a stock transaction is open. Picking a result or scanning
 * a code adds one unit of that item to whichever transaction type the shared cart state reports,
 * using the service for that type. Picking from the list runs under a loading indicator and then
 * leaves the page, resetting the shared search results. Scanning keeps the scan modal open, so
 * several codes can be added in a row. The details action loads item details into app state only
 * when they are not already loaded for that item, then navigates to the details page.
 */
using System;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Models.ItemDetails;
using InStoreApp.Models.ItemList;
using InStoreApp.Pages.ItemDetails;
using InStoreApp.Pages.Scan;
using InStoreApp.Services.AdjustStock;
using InStoreApp.Services.InternalTransfer;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.ItemTransaction.GoodsReceival;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.SearchItem;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountList;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.ItemSearch;

public class TransactionItemSearchPageModel : BaseItemSearchPageModel
{
	private readonly INavigationService _navigationService;
	private readonly ICountListService _countListService;
	private readonly ICountGroupService _countGroupService;
	private readonly IGoodsReceivalService _goodsReceivalService;
	private readonly IStockTransactionService _stockTransactionService;
	private readonly IAdjustStockService _adjustStockService;
	private readonly IInternalTransferService _internalTransferService;
	private readonly IItemDetailsService _itemDetailsService;
	private readonly IItemListService _itemListService;

	private readonly IAppState _appState;
	private readonly IPopupService _popupService;

	public TransactionItemSearchPageModel(
		IScannerService scanner,
		ISearchItemService searchItemService,
		IAppState appState,
		INavigationService navigationService,
		ICountListService countListService,
		ICountGroupService countGroupService,
		IGoodsReceivalService goodsReceivalService,
		IStockTransactionService stockTransactionService,
		IAdjustStockService adjustStockService,
		IInternalTransferService internalTransferService,
		IPopupService popupService,
		IItemDetailsService itemDetailsService,
		IItemListService itemListService) : base(searchItemService, appState, scanner, popupService)
	{
		_navigationService = navigationService;
		_countListService = countListService;
		_countGroupService = countGroupService;
		_goodsReceivalService = goodsReceivalService;
		_stockTransactionService = stockTransactionService;
		_adjustStockService = adjustStockService;
		_internalTransferService = internalTransferService;
		_itemDetailsService = itemDetailsService;
		_itemListService = itemListService;
		_appState = appState;
		_popupService = popupService;
	}



	public override bool DetailsButtonVisible => true;

	/// <summary>
	/// Each of these command properties is expression-bodied, so every read returns a new command
	/// instance and none carries state between reads.
	/// </summary>
	public override AsyncCommand GoBackCommand => new(async () =>
	{
		await _navigationService.GoBack();
	});

	public override AsyncCommand ScanCommand => new(Scan);

	public override AsyncCommand<ItemModel> SelectItemCommand => new(async (item)=>
	{
		if (item is null)
		{
			return;
		}

		// The open transaction type decides which service receives the item. InStoreInvoice,
		// StockTaking and StoreInvoice share the stock-transaction service, and any type not
		// listed throws InvalidOperationException.
		switch (_appState.Cart.State.TransactionType)
		{
			case TransactionType.CountList:
				await _popupService.LoadingIndicator(async () =>
				{
					await _countListService.AddItemToCountList(item.EAN, 1);
					// GoBack runs inside the indicator callback, so the page is left only after
					// the add call has completed. If the add throws, GoBack is skipped.
					await GoBack();
				}
				, 150);
				break;
			case TransactionType.CountGroup:
				await _popupService.LoadingIndicator(async () =>
				{
					await _countGroupService.AddItemToCountGroupCart(item.EAN, 1m);
					await GoBack();
				}
				, 150);
				break;
			case TransactionType.GoodsReceival:
				await _popupService.LoadingIndicator(async () =>
				{
					await _goodsReceivalService.AddItemToGoodsReceival(item.EAN, 1);
					await GoBack();
				}, 150);
				break;
			case TransactionType.InStoreInvoice:
			case TransactionType.StockTaking:
			case TransactionType.StoreInvoice:
				await _popupService.LoadingIndicator(async () =>
				{
					await _stockTransactionService.AddItemToStockTransaction(item.EAN, 1);
					await GoBack();
				}, 150);
				break;
			case TransactionType.InternalTransfer:
				await _popupService.LoadingIndicator(async () =>
				{
					await _internalTransferService.AddItemToInternalTransfer(item.EAN, 1);
					await GoBack();
				}, 150);
				break;
			case TransactionType.AdjustStock:
				await _popupService.LoadingIndicator(async () =>
				{
					await _adjustStockService.AddItemToStockAdjustment(item.EAN, 1);
					await GoBack();
				}, 150);
				break;
			case TransactionType.ItemList:
				await _popupService.LoadingIndicator(async () =>
				{
					await _itemListService.AddItemToItemList(item.EAN, 1);
					await GoBack();
				}, 150);
				break;
			default:
				throw new InvalidOperationException("Unsupported transaction type");
		}
	});

	public override AsyncCommand<ItemModel> DetailsCommand => new(async (item) =>
	{
		if(item is null)
		{
			return;
		}

		SearchText = string.Empty;

		// Details are fetched only when the selected EAN differs, ignoring case, from the item
		// already held in ItemDetailsInfo. For example, a stored "ab12" and a selected "AB12"
		// reuse the loaded details. With no state loaded the comparison is against null, so any
		// non-null EAN triggers a fetch.
		if (!string.Equals(item.EAN, _appState.ItemDetailsInfo.State?.BaseItem.EAN, StringComparison.OrdinalIgnoreCase))
		{
			await _itemDetailsService.GetItemDetails(item.EAN);
		}

		await _navigationService.NavigateTo<ItemDetailsPageModel>();
	});

	/// <summary>
	/// Shared exit path for list selections: it clears the stored search results before navigating
	/// back, so the next visit starts without stale results.
	/// </summary>
	public async Task GoBack()
	{
		_appState.SearchResults.Reset();
		await _navigationService.GoBack();
	}

	private async Task Scan()
	{
		// The Setup callback receives the scan page model and wires its two commands before the
		// modal is used, giving the scan page access to this page's services through the closures
		// below.
		await _navigationService.PushModal<ScanPageModel>(Setup);

		void Setup(ScanPageModel pagemodel)
		{
			pagemodel.BackToAfterScanningCommand = new Command(BackToAfter);
			pagemodel.ProcesScanTextCommand = new AsyncCommand<string>(Process);
		}

		void BackToAfter()
		{
			// Closing is marshalled to the main thread and the pop is fire-and-forget, so
			// BackToAfter returns immediately without awaiting the navigation.
			MainThread.BeginInvokeOnMainThread(ExecuteBackToAfter);
		}

		void ExecuteBackToAfter()
		{
			_navigationService.PopModal().SafeFireAndForget();
		}

		async Task Process(string scanString)
		{
			// A null scan is ignored; anything else goes to whichever transaction type is open.
			if (scanString is null)
			{
				return;
			}

			// Unlike SelectItemCommand, the raw scanned text is passed as the code and no GoBack
			// follows, so the modal stays open and search results are not reset.
			switch (_appState.Cart.State.TransactionType)
			{
				case TransactionType.CountList:
					await _countListService.AddItemToCountList(scanString, 1);
					break;
				case TransactionType.CountGroup:
					await _countGroupService.AddItemToCountGroupCart(scanString, 1m);
					break;
				case TransactionType.GoodsReceival:
					await _goodsReceivalService.AddItemToGoodsReceival(scanString, 1);
					break;
				case TransactionType.InStoreInvoice:
				case TransactionType.StockTaking:
				case TransactionType.StoreInvoice:
					await _stockTransactionService.AddItemToStockTransaction(scanString, 1);
					break;
				case TransactionType.InternalTransfer:
					await _internalTransferService.AddItemToInternalTransfer(scanString, 1);
					break;
				case TransactionType.AdjustStock:
					await _adjustStockService.AddItemToStockAdjustment(scanString, 1);
					break;
				case TransactionType.ItemList:
					await _itemListService.AddItemToItemList(scanString, 1);
					break;
				default:
					throw new InvalidOperationException("Unsupported transaction type");
			}
		}
	}
}

/*
 * Page model for an item details popup: it shows one item, handles barcode scans and offers a
 * bottom sheet for starting a transaction with that item. Between OnAppearing and OnDisappearing,
 * scanner events reach ScannerOnOnItemScanned, which passes new codes to the item details service.
 * OnAppearing reads the item kept in the app state's ItemDetailsInfo and hands it to
 * ItemDetailsItemViewModel. The action button opens a sheet whose "new transaction" entry opens a
 * second sheet of transaction types. Choosing a type checks reason codes, creates a cart holding
 * the item and opens the matching transaction page.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Collections;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.ItemDetails;
using InStoreApp.Models.Price;
using ItemPrice = InStoreApp.Models.Price.ItemPrice;
using InStoreApp.Pages.Scanner;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.PriceInfo;
using InStoreApp.Services.PromotionPrice;
using InStoreApp.Services.ReasonCode;
using InStoreApp.Services.ShelfLocation;
using InStoreApp.Services.StockInfo;
using InStoreApp.Views.ItemDetailsPage;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using InStoreApp.Infrastructure;
using System.Threading.Tasks;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountList;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStock;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManual;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreApp.Models.Item;

namespace InStoreApp.Pages.ItemDetails;


public partial class ItemDetailsPageModel : PopupViewModel, IPageLifecycleAware
{
	private readonly IAppState _appState;
	private readonly IScannerService _scanner;
	private readonly INavigationService _navigationService;
	private readonly IPopupService _popupService;
	private readonly IItemDetailsService _itemDetailsService;
	private readonly IItemTransactionService _addService;
	private readonly IReasonCodeService _reasonCodeService;


	private DetailedItemModel? _item;
	private string _searchText;
	private string _headerText;
	private ItemPrice _itemPrice;
	private ItemPromotionDetails? _promotionPrice;
	private decimal? _discountPercentage;

	public ItemDetailsPageModel(
		IAppState appState,
		IScannerService scanner,
	INavigationService navigationService,
	IPopupService popupService,
		IItemDetailsService itemDetailsService,
		IStockInfoService stockInfoService,
		IPriceInfoService priceInfoService,
	IShelfLocationService shelfLocationService,
	IItemTransactionService addService,
	IPromotionPriceService promotionPriceService,
	ILibConfig libConfig,
	IReasonCodeService reasonCodeService)
	{
		_appState = appState;
		_scanner = scanner;
		_navigationService = navigationService;
		_popupService = popupService;
		_itemDetailsService = itemDetailsService;
		_addService = addService;
		_reasonCodeService = reasonCodeService;
		_searchText = string.Empty;
		// The localized "Item" title is shown until an item is set, and the Item setter restores
		// it when the item becomes null.
		_headerText = LanguageService.Instance["Item"];
		_itemPrice = new ItemPrice();
		// PromotionPrice starts as an empty object rather than null, although the property type
		// allows null.
		_promotionPrice = new ItemPromotionDetails();
		FieldsData = new ObservableGroupedCollection<ItemDetailsSection, BaseItemDetailsFieldData>();
		// The child view model receives most of the injected services. The stock, price, promotion
		// and shelf location services and the config go only to it, so this class does not keep
		// fields for them.
		ItemDetailsItemViewModel = new ItemDetailsItemViewModel(stockInfoService, priceInfoService, _appState, promotionPriceService, _popupService, shelfLocationService, _itemDetailsService, libConfig, _addService);
	}

	public ObservableGroupedCollection<ItemDetailsSection, BaseItemDetailsFieldData> FieldsData { get; set; }

	public ItemDetailsItemViewModel ItemDetailsItemViewModel { get; }

	public string HeaderText
	{
		get => _headerText;
		set => SetProperty(ref _headerText, value);
	}

	public DetailedItemModel? Item
	{
		get => _item;
		set
		{
			// SetProperty returns true only when the value changes, so setting the same instance
			// again leaves HeaderText as it is.
			if (SetProperty(ref _item, value))
			{
				// A null item gives the localized "Item" title. Otherwise the base item's name
				// becomes the title of the page and of the action sheet.
				HeaderText = _item is null ? LanguageService.Instance["Item"] : _item.BaseItem.Name;
			}
		}
	}

	public ItemPrice ItemPrice
	{
		get => _itemPrice;
		set => SetProperty(ref _itemPrice, value);
	}

	public ItemPromotionDetails? PromotionPrice
	{
		get => _promotionPrice;
		set => SetProperty(ref _promotionPrice, value);
	}

	public decimal? DiscountPercent
	{
		get => _discountPercentage;
		set => SetProperty(ref _discountPercentage, value);
	}

	public string SearchText
	{
		get => _searchText;
		set => SetProperty(ref _searchText, value);
	}

	public AsyncCommand ScanCommand
	{
		// A new AsyncCommand is built on every read of this property.
		get => new AsyncCommand(ScanAsync);
	}

	public bool HasItem => Item is not null;

	public ICommand BackButtonCommand => new AsyncCommand(async () =>
	{
		await _navigationService.GoBack(true);
	});

	public ICommand ActionButtonCommand => new AsyncCommand(async () =>
	{
		//Show action buttons
		var imageColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark;

		// The title of the first sheet is the current header, which is the item name when an item
		// is loaded.
		await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
		{
			actionModel.TitleText = HeaderText;
			actionModel.ActionButtons = new List<BottomSheetButtonModel>
			{
				new BottomSheetButtonModel
				{
					IconFont = "\uE8D4",
					IconColor = imageColor,
					Text = LanguageService.Instance["NewTransaction"],
					ClickCommand = new AsyncCommand(async () =>
					{
						// Only one cart can be open at a time. If cart state already exists, an
						// error naming its transaction type is shown and the second sheet is not
						// opened.
						if (_appState.Cart.State != null)
						{
							await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], _appState.Cart.State.TransactionType), LanguageService.Instance["Ok"]);
							return;
						}

						// The second sheet is pushed on top of the first. CreateCartAndAddItem
						// later closes both with PopAllAsync.
						await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModelView) =>
						{
							actionModelView.ActionButtons = CreateBottomSheetButtons();
							actionModelView.TitleText = LanguageService.Instance["NewTransaction"];
						});
					})
				}
			};
		});
	});

	public void OnAppearing()
	{
		// Subscribing here and unsubscribing in OnDisappearing limits scan handling to the time
		// the page is shown.
		_scanner.OnItemScanned += ScannerOnOnItemScanned;

		var state = _appState.ItemDetailsInfo.State;

		if (state is null)
		{
			return;
		}

		// If the stored item shares an identifier with the current one, the current item is kept
		// and InitItem is skipped, so the child view model is not set up again for the same item.
		if (Item?.BaseItem.ItemIdentifier.ContainsIdentifier(state.BaseItem.ItemIdentifier) == true)
		{
			return;
		}

		// Item is set before InitItem, and its setter also updates HeaderText.
		Item = state;
		ItemDetailsItemViewModel.InitItem(state);
	}

	public void OnDisappearing()
	{
		_scanner.OnItemScanned -= ScannerOnOnItemScanned;
	}

	private void ScannerOnOnItemScanned(object? sender, ItemScanned e)
	{
		var scan = e.Data;

		if (scan == null)
		{
			return;
		}

		//Skip same item
		if (Item != null && Item.BaseItem.ItemIdentifier.ContainsIdentifier(scan))
		{
			return;
		}

		// The lookup is not awaited, so the event handler returns at once. This method never sets
		// Item itself.
		_itemDetailsService.GetItemDetailsFromScan(scan, null).SafeFireAndForget();

		return;
	}

	/// <summary>
	/// Eight buttons are built, and each binds one TransactionType through CreateCartAndAddItem.
	/// PurchaseOrder has a navigation case but no button here.
	/// </summary>
	private List<BottomSheetButtonModel> CreateBottomSheetButtons()
	{
		var imageColor = Helpers.IsLightTheme() ? InStoreApp.Resources.Styles.AppColors.TextDefault : InStoreApp.Resources.Styles.AppColors.TextDefaultDark;

		var buttons = new List<BottomSheetButtonModel>
		{
			new BottomSheetButtonModel
			{
				IconFont = "\uE258",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_ReceiveGoods"],
				ClickCommand = CreateCartAndAddItem(TransactionType.GoodsReceivalManual)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uE574",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_Stocktaking"],
				ClickCommand = CreateCartAndAddItem(TransactionType.CountList)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uE14C",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_Breakage"],
				ClickCommand = CreateCartAndAddItem(TransactionType.Breakage)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uEF83",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_InternalUse"],
				ClickCommand = CreateCartAndAddItem(TransactionType.InternalUse)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uF1FF",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_Complaint"],
				ClickCommand = CreateCartAndAddItem(TransactionType.Complaint)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uE018",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_StockAdjustment"],
				ClickCommand = CreateCartAndAddItem(TransactionType.StockAdjustment)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uE428",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_InternalTransfer"],
				ClickCommand = CreateCartAndAddItem(TransactionType.InternalTransfer)
			},
			new BottomSheetButtonModel
			{
				IconFont = "\uE896",
				IconColor = imageColor,
				Text = LanguageService.Instance["Transaction_ItemList"],
				ClickCommand = CreateCartAndAddItem(TransactionType.ItemList)
			}
		};

		return buttons;
	}

	/// <summary>
	/// Steps run in this order: require an item, close all sheets, check reason codes, create the
	/// cart, then navigate. The type is captured in the closure, so each button keeps its own
	/// value.
	/// </summary>
	private AsyncCommand CreateCartAndAddItem(TransactionType transactionType)
	{
		return new AsyncCommand(async () =>
		{
			if (Item == null)
			{
				return;
			}
			
			// The sheets are closed before any check, so no sheet stays open on the error path or
			// on the success path.
			await _popupService.PopAllAsync();

			// If the transaction type lacks its required codes, the user sees a problem popup and
			// no cart is created.
			if (!await _reasonCodeService.ContainsRequiredCodes(transactionType))
			{
				await _popupService.DisplayInformationPopup(
					LanguageService.Instance["ThereWasAProblem"],
					LanguageService.Instance["MissingActionOrReasonCode_Description"],
					LanguageService.Instance["Close"]);
				return;
			}

			// Only the identifier, id, name and base ingredient quantity of the base item are
			// copied into the SimpleItem. Navigation happens only when CreateCartAndAdd returns
			// true.
			if (await _addService.CreateCartAndAdd(new SimpleItem(Item.BaseItem.ItemIdentifier)
			{
				Id = Item.BaseItem.Id, 
				Name = Item.BaseItem.Name,
				BaseIngredientQuantity = Item.BaseItem.BaseIngredientQuantity,
			}, transactionType))
			{
				await NavigateToTransactionPage(transactionType);
			}
		});
	}

	/// <summary>
	/// Navigation happens first and the popups are closed afterwards. The only caller shown is the
	/// manual scan flow in ScanAsync.
	/// </summary>
	private async Task NavigateToItemDetailsPage()
	{
		await _navigationService.NavigateTo<ItemDetailsPageModel>();
		await _popupService.PopAllAsync();
	}

	public async Task NavigateToTransactionPage(TransactionType transactionType)
	{
		// Types without a case, such as ItemList, fall through without navigating. For ItemList
		// the cart is still created, but no page opens.
		switch (transactionType)
		{
			case TransactionType.CountList:
				await _navigationService.NavigateTo<CountListPageModel>();
				break;
			case TransactionType.GoodsReceivalManual:
				await _navigationService.NavigateTo<GoodsReceivalManualPageModel>();
				break;
			case TransactionType.StockAdjustment:
				await _navigationService.NavigateTo<AdjustStockPageModel>();
				break;
			case TransactionType.PurchaseOrder:
				await _navigationService.NavigateTo<PurchaseOrderPageModel>();
				break;
			case TransactionType.InternalTransfer:
				await _navigationService.NavigateTo<InternalTransferPageModel>();
				break;
			case TransactionType.Breakage:
				await _navigationService.NavigateTo<BreakagePageModel>();
				break;
			case TransactionType.InternalUse:
				await _navigationService.NavigateTo<InternalUsePageModel>();
				break;
			case TransactionType.Complaint:
				await _navigationService.NavigateTo<ComplaintPageModel>();
				break;
		}
	}

	private async Task ScanAsync()
	{
		// The scanner page opens modally, and its processing command is set through the init
		// callback before it is shown.
		await _navigationService.PushModal<ScannerPageModel>(pagemodel =>
		{
			pagemodel.ProcesScanTextCommand = new AsyncCommand<string>(async (scanString) =>
			{
				// Unlike the scanner event handler, this awaits the lookup before navigating.
				await _itemDetailsService.GetItemDetailsFromScan(scanString, null);
				// Navigation is queued on the main thread and not awaited, so the command
				// completes without waiting for it.
				MainThread.BeginInvokeOnMainThread(() => NavigateToItemDetailsPage().SafeFireAndForget());
			});
		});
	}
}

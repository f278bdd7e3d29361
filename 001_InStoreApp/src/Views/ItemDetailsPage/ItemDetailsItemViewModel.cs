/*
 * Shows the details of one store item in a bottom sheet and lets the user act on them. Initialize
 * takes the item from app state, and InitItem fills a grouped list of field rows from the item's
 * own data: item, purchasing and supplier sections. InitItem then starts background loads for
 * sibling variants, stock, price with promotions, and shelf locations. Each load writes into the
 * same grouped list through SetFieldValue, which adds a row the first time and only updates its
 * data after that. Many rows carry commands that open further sheets, and picking a variant
 * reloads its details and runs InitItem again.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Collections;
using InStoreApp.Bottomsheets.OtherStoreStock;
using InStoreApp.Bottomsheets.PromotionPrice;
using InStoreApp.Bottomsheets.ShelfLocations;
using InStoreApp.Converters;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models;
using InStoreApp.Models.Item;
using InStoreApp.Models.ItemDetails;
using InStoreApp.Models.Price;
using ItemPrice = InStoreApp.Models.Price.ItemPrice;
using InStoreApp.Models.ShelfLocation;
using InStoreApp.Resources;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.PriceInfo;
using InStoreApp.Services.PromotionPrice;
using InStoreApp.Services.ShelfLocation;
using InStoreApp.Services.StockInfo;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;
using InStoreBackend.Contracts.StockInfo;
using LibMobileMaui.Controls.Alerts.DecisionAlert;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class ItemDetailsItemViewModel : BottomSheetPopupViewModel, IInitialize
{
    /// <summary>
    /// The stock, price, promotion and shelf services each feed one of the background loads that
    /// InitItem starts. The item details service serves both the variant lists and the reload when
    /// a variant is picked.
    /// </summary>
    private readonly IStockInfoService _stockInfoService;
    private readonly IPriceInfoService _priceInfoService;
    /// <summary>
    /// App state supplies the item read in Initialize, the current store number for promotions and
    /// for the other-store stock filter, the cart state for the add button, and the shelf location
    /// list counted in the shelf row label.
    /// </summary>
    private readonly IAppState _appState;
    private readonly IPromotionPriceService _promotionPriceService;
    private readonly IShelfLocationService _shelfLocationService;
    private readonly IItemDetailsService _itemDetailsService;
    private readonly IItemTransactionService _itemTransactionService;

    /// <summary>
    /// The item being shown. It is null until Initialize or InitItem sets it, and the Item setter
    /// keeps the header text in step with it.
    /// </summary>
    private DetailedItemModel? _item;
    private string _headerText;

    /// <summary>
    /// Starts as an empty price object so bindings have a value before loading. FetchPriceInfo
    /// assigns the service result straight to it, so it can become null.
    /// </summary>
    private ItemPrice _itemPrice;

    private string _searchText;
    /// <summary>
    /// Replaced only when the promotion service returns a non-null result. The MixOffers row label
    /// reads its offer count.
    /// </summary>
    private ItemPromotionDetails _promotionPrice;
    /// <summary>
    /// Percentage saving of the promotion price against the ordinary sales price, as computed by
    /// GetDiscount.
    /// </summary>
    private decimal? _discountPercentage;

    /// <summary>
    /// Kept as well as passed to the base class. It is used for loading indicators, decision
    /// popups, and pushing and popping the follow-up sheets.
    /// </summary>
    private readonly IPopupService _popupService;

    public ItemDetailsItemViewModel(IStockInfoService stockInfoService, IPriceInfoService priceInfoService,
        IAppState appState,
        IPromotionPriceService promotionPriceService, IPopupService popupService,
        IShelfLocationService shelfLocationService, IItemDetailsService itemDetailsService, ILibConfig libConfig,
        IItemTransactionService addService) : base(popupService, libConfig)
    {
        _stockInfoService = stockInfoService;
        _priceInfoService = priceInfoService;
        _appState = appState;
        _promotionPriceService = promotionPriceService;
        _shelfLocationService = shelfLocationService;
        _itemDetailsService = itemDetailsService;
        _itemTransactionService = addService;

        _headerText = LanguageService.Instance["Item"];
        _itemPrice = new ItemPrice();
        _searchText = string.Empty;

        _promotionPrice = new ItemPromotionDetails();

        _popupService = popupService;

        // Initialize adds this instance to Items, so the collection lists this view model itself.
        Items = [];
        SameColorDiffSize = [];
        SameSizeDiffColor = [];
    }

    /// <summary>
    /// Rows are grouped by section, and SetFieldValue finds and inserts them by the field's
    /// GetSection key. The auto setter raises no change event. SetFieldValue raises
    /// OnPropertyChanged for FieldsData after it handles a value, which is how bound views refresh.
    /// </summary>
    public ObservableGroupedCollection<ItemDetailsSection, BaseItemDetailsFieldData>? FieldsData { get; set; }

    public ObservableCollection<ItemDetailsItemViewModel> Items { get; }

    /// <summary>
    /// Variants with the same model number and colour, which in practice means the other sizes.
    /// FetchModelsForItem fills it.
    /// </summary>
    public ObservableCollection<SimpleItemModel> SameColorDiffSize { get; }

    /// <summary>
    /// The setter does not store the value. It starts SetSelectedModels without awaiting it, so the
    /// getter returns the old selection until the picked variant's details have loaded.
    /// </summary>
    public SimpleItemModel? SelectedSizeModels
    {
        get => _selectedSizeModels;
        set => SetSelectedModels(value).SafeFireAndForget();
    }

    private SimpleItemModel? _selectedSizeModels;

    /// <summary>
    /// Variants with the same model number and size, which in practice means the other colours.
    /// </summary>
    public ObservableCollection<SimpleItemModel> SameSizeDiffColor { get; }

    public SimpleItemModel? SelectedColorModels
    {
        get => _selectedColorModels;
        set => SetSelectedModels(value).SafeFireAndForget();
    }

    private SimpleItemModel? _selectedColorModels;

    /// <summary>
    /// Ignores null and any pick whose Id matches either current selection, so a binding writing
    /// back the shown variant causes no reload. For example, with Id 42 shown in both lists,
    /// picking 42 does nothing. Picking 43 loads its details under the loading indicator, and
    /// InitItem rebuilds every row for it. A null details result leaves the shown item as it was.
    /// </summary>
    private async Task SetSelectedModels(SimpleItemModel? value)
    {
        if (value == null || value.Id == _selectedColorModels?.Id || value.Id == _selectedSizeModels?.Id)
        {
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            if (value != null)
            {
                var details = await _itemDetailsService.GetItemDetails(value.Id);
                if (details != null)
                {
                    InitItem(details);
                }
            }
        });

        // Both selections take the picked value once the reload finishes. FetchModelsForItem,
        // started by InitItem, may set them again from the refreshed lists when its service calls
        // return.
        _selectedColorModels = value;
        _selectedSizeModels = value;
    }

    public SimpleItemModel? SelectedModels { get; set; }

    public bool DisplayActionButton { get; set; }

    public string HeaderText
    {
        get => _headerText;
        set => SetProperty(ref _headerText, value);
    }

    /// <summary>
    /// The header changes only when SetProperty reports a different value. A null item restores the
    /// localized default header.
    /// </summary>
    public DetailedItemModel? Item
    {
        get => _item;
        set
        {
            if (SetProperty(ref _item, value))
            {
                HeaderText = _item is null ? LanguageService.Instance["Item"] : _item.BaseItem.Name;
            }
        }
    }

    /// <summary>
    /// Visible only when no cart state exists and an item is loaded. It is computed on each read,
    /// and nothing here raises a change event for it.
    /// </summary>
    public bool IsAddToCartButtonVisible => _appState.Cart.State is null && Item is not null;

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

    /// <summary>
    /// FieldsData is replaced before the null check, so passing null still clears every row. With
    /// an item, the three synchronous sections fill at once. The variant, stock, price and shelf
    /// loads run without being awaited, and their rows appear as each load completes.
    /// </summary>
    public void InitItem(DetailedItemModel itemModel)
    {
        Item = itemModel;
        FieldsData = [];
        if (Item == null)
        {
            return;
        }

        FetchModelsForItem().SafeFireAndForget();

        SetItemInfo();
        SetPurchasingInfo();
        SetSupplierInfo();
        FetchMissingData().SafeFireAndForget();
    }

    private void SetItemInfo()
    {
        // Item is non-null here because InitItem returns early when it is null, and InitItem is
        // the only caller.
        var itemInfo = Item.ItemInfo;
        var baseItem = Item.BaseItem;

        if (itemInfo is null || baseItem is null)
        {
            return;
        }

        // TitleText is set from the item name alongside HeaderText.
        TitleText = Item.BaseItem.Name;

        SetFieldValue(ItemDetailsField.Brand, baseItem.Brand);
        SetFieldValue(ItemDetailsField.SKU, baseItem.ItemIdentifier.Sku);
        SetFieldValue(ItemDetailsField.GTIN, baseItem.ItemIdentifier.Gtin);
        SetFieldValue(ItemDetailsField.ItemNumber, baseItem.ItemIdentifier.ItemNumber);
        SetFieldValue(ItemDetailsField.SalesCode, baseItem.ItemIdentifier.SalesCode);
        // The sales unit is shown by its localized long name.
        SetFieldValue(ItemDetailsField.SalesUnit,
            UnitOfMeasureLongNameConverter.GetLocalizedUnitOfMeasure(itemInfo.UnitOfMeasure));
        SetFieldValue(ItemDetailsField.Department, itemInfo.Department);
        SetFieldValue(ItemDetailsField.ItemGroupName, itemInfo.GroupName);
        SetFieldValue(ItemDetailsField.SubstitutionItem, itemInfo.SubstitutionItem?.Name);
    }

    /// <summary>
    /// Finds the row for this field inside its section group, then takes one of three paths. An
    /// existing row of a different data type is left alone. A missing row gets created when the
    /// value is non-null. An existing row has its Data replaced. For example, Brand with "" adds
    /// nothing, while StockStatusInOtherStores with "" and a command adds a row that exists only to
    /// be tapped.
    /// </summary>
    private void SetFieldValue<T>(ItemDetailsField field, T? value, ICommand? command = null)
    {
        var section = FieldsData?.FirstGroupByKeyOrDefault(field.GetSection())?
            .FirstOrDefault(data => data.FieldName == field);

        // A field first stored with one data type cannot be updated with another. The call returns
        // without raising any change event.
        if (section is not null and not ItemDetailsFieldData<T>)
        {
            return;
        }

        if (section is null && value is not null)
        {
            // Blank text is skipped for every field except these three. They pass an empty string
            // only to get a tappable row.
            if (value is string { } str && string.IsNullOrWhiteSpace(str) && field
                    is not ItemDetailsField.ShelfLocation
                    and not ItemDetailsField.MixOffers
                    and not ItemDetailsField.StockStatusInOtherStores)
            {
                return;
            }

            var newSection = new ItemDetailsFieldData<T>(field, value, command);


            // The count comes from the shelf locations held in app state, not from the value
            // passed in. With 3 locations the label reads the localized shelf text followed by
            // "(3)". A missing state or list shows "(0)".
            if (field is ItemDetailsField.ShelfLocation)
            {
                newSection.FieldNameString =
                    $"""
                     {LanguageService.Instance["ItemDetailsField_Shelf"]} ({_appState.ItemDetailsInfo.State?.ShelfLocations?.Count.ToString(CultureInfo.InvariantCulture) ?? "0"})
                     """;
            }

            // Appends the offer count to the label, for example "(2)" for two offers. If
            // PromotionPrice is null, the parentheses are empty.
            if (field is ItemDetailsField.MixOffers)
            {
                newSection.FieldNameString =
                    $"""
                     {newSection.FieldNameString} ({PromotionPrice?.Offers.Count.ToString(CultureInfo.InvariantCulture)})
                     """;
            }

            // Promotion and member prices are shown in the error-input colour to stand out.
            if (field is ItemDetailsField.PromotionPrice or ItemDetailsField.MemberPrice)
            {
                newSection.TextColor = AppColors.ErrorInput;
            }

            // When FieldsData is null, nothing is inserted.
            FieldsData?.InsertItem(field.GetSection(), newSection);
        }
        else
        {
            // On this update path the command passed in is not applied, so an existing row keeps
            // the command it was created with.
            if (section is ItemDetailsFieldData<T> sectionInfo)
            {
                // A null value here clears the row's data but keeps the row.
                sectionInfo.Data = value;

                if (field is ItemDetailsField.ShelfLocation)
                {
                    sectionInfo.FieldNameString =
                        $"""
                         {LanguageService.Instance["ItemDetailsField_Shelf"]} ({_appState.ItemDetailsInfo.State?.ShelfLocations?.Count.ToString(CultureInfo.InvariantCulture) ?? "0"})
                         """;
                }
            }
        }

        // The event is also raised when a null value finds no row and nothing changes. It is
        // skipped only by the two early returns above.
        OnPropertyChanged(nameof(FieldsData));
    }

    private void SetPurchasingInfo()
    {
        var purchaseInfo = Item.PurchaseInfo;
        if (purchaseInfo is null)
        {
            return;
        }

        // Both ordering flags go into one object so a single row can show them together.
        SetFieldValue(ItemDetailsField.CanBeOrdered, new ProcurementCanBeOrdered
        {
            CanBeOrdered = purchaseInfo.CanBeOrdered,
            IsOrderingBlocked = purchaseInfo.IsOrderingBlocked
        });
        SetFieldValue(ItemDetailsField.PackageCode, purchaseInfo.PackageCode);
        SetFieldValue(ItemDetailsField.AutoReplenishment, purchaseInfo.IsAutoreplenishment.ToYesNoString());
        SetFieldValue(ItemDetailsField.IsBundleItem, purchaseInfo.IsBundleItem.ToYesNoString());
        if (purchaseInfo.OrderPoint is not null)
        {
            // An open-ended validity shows the start date, a dash and nothing after it, for
            // example "<from date> - ".
            var validTo = purchaseInfo.OrderPoint.ValidTo.HasValue
                ? purchaseInfo.OrderPoint.ValidTo.Value.ToShortDateString()
                : string.Empty;


            SetFieldValue(ItemDetailsField.OrderPointValid,
                purchaseInfo.OrderPoint.ValidFrom.ToShortDateString() + " - " + validTo);
            // Order point limits use the invariant culture, while stock figures below use the
            // current culture.
            SetFieldValue(ItemDetailsField.OrderPointMin,
                purchaseInfo.OrderPoint.OrderPointMin.ToString(CultureInfo.InvariantCulture));
            SetFieldValue(ItemDetailsField.OrderPointMax,
                purchaseInfo.OrderPoint.OrderPointMax.ToString(CultureInfo.InvariantCulture));
        }

        SetFieldValue(ItemDetailsField.ConsumerUnitItem, purchaseInfo.ConsumerUnitItem?.Name);
        SetFieldValue(ItemDetailsField.CanBreakBulk, purchaseInfo.CanBreakBulk.ToYesNoString());


        // The quantity is joined with the short name of the item's own unit. For example, 12 with
        // unit piece gives "12" followed by a space and the short unit name.
        if (purchaseInfo.ConsumerUnitQuantity is not null)
        {
            var consumerUnitMeasure =
                UnitOfMeasureShortNameConverter.ConvertTypeName(Item.ItemInfo.UnitOfMeasure);
            var consumerUnitQuantityString = purchaseInfo.ConsumerUnitQuantity + " " + consumerUnitMeasure;

            SetFieldValue(ItemDetailsField.ConsumerUnitQuantity, consumerUnitQuantityString);
        }
    }

    private void SetSupplierInfo()
    {
        // Uses Item?. here, unlike the two other section setters.
        var supplierInfo = Item?.SupplierInfo;
        if (supplierInfo is null)
        {
            return;
        }

        SetFieldValue(ItemDetailsField.SupplierName, supplierInfo.SupplierName);

        // A blank address becomes null, so SetFieldValue adds no Address row for it.
        var twoLineSectionModel = string.IsNullOrWhiteSpace(supplierInfo.Address) ? null : new TwoLineSectionModel(supplierInfo.Address);
        SetFieldValue(ItemDetailsField.LeadTime, supplierInfo.LeadTime?.ToString(CultureInfo.InvariantCulture));
        SetFieldValue(ItemDetailsField.Address, twoLineSectionModel);

        SetFieldValue(ItemDetailsField.PhoneNumber, supplierInfo.PhoneNumber);
        SetFieldValue(ItemDetailsField.Email, supplierInfo.Email);
    }

    /// <summary>
    /// All three loads start before any is awaited, so they run side by side and a slow or failing
    /// one does not hold back the others. The caller discards the combined task through
    /// SafeFireAndForget.
    /// </summary>
    private Task FetchMissingData()
    {
        var tasks = new[]
        {
            FetchStockInfo(),
            FetchPriceInfo(),
            FetchShelfLocation()
        };

        return Task.WhenAll(tasks);
    }

    private async Task FetchStockInfo()
    {
        if (Item == null)
        {
            return;
        }

        // The stock service is called without the item's id.
        var stockinfo = await _stockInfoService.GetItemStock();
        if (stockinfo is not null)
        {
            SetFieldValue(ItemDetailsField.Stock, stockinfo.Stock.ToString(CultureInfo.CurrentCulture));
            SetFieldValue(ItemDetailsField.AvailableStock,
                stockinfo.AvailableStock.ToString(CultureInfo.CurrentCulture));
            // The empty string only makes the row exist. Its command captures this stock result's
            // store list for the other-store sheet.
            SetFieldValue(ItemDetailsField.StockStatusInOtherStores,
                string.Empty,
                new AsyncCommand(async () =>
                {
                    await ShowOtherStoreStock(stockinfo.StoreAvailableStocks);
                }));

            // A zero seasonal storage shows as "-" instead of "0".
            SetFieldValue(ItemDetailsField.SeasonalStorage,
                stockinfo.SeasonalStorage == decimal.Zero ? "-" : stockinfo.SeasonalStorage.ToString(CultureInfo.CurrentCulture));
            // Only the date part of the stocktaking timestamp is shown.
            SetFieldValue(ItemDetailsField.LatestStocktaking,
                stockinfo.LatestStocktakingUtc == null
                    ? "-"
                    : stockinfo.LatestStocktakingUtc.Value.Date.ToShortDateString());
        }
    }

    private async Task FetchPriceInfo()
    {
        if (Item == null)
        {
            return;
        }

        // The price service is also called without the item's id. Its result is stored even when
        // null, which GetDiscount later treats as no ordinary price.
        var itemPrice = await _priceInfoService.GetPriceForItem();
        ItemPrice = itemPrice;
        if (itemPrice is not null)
        {
            // N2 formats with two decimals and current-culture separators. For example, 1234.5
            // becomes "1,234.50" under en-US.
            SetFieldValue(ItemDetailsField.OrdinaryPrice,
                itemPrice.SalesPrice.Amount.ToString("N2", CultureInfo.CurrentCulture));

            SetFieldValue(ItemDetailsField.CostPrice,
                itemPrice.NetCost.Amount.ToString("N2", CultureInfo.CurrentCulture));
        }

        // Promotions load only after the ordinary price, because GetDiscount reads ItemPrice to
        // compute the saving.
        await GetPromotionsAndDisplay(_appState.CurrentStore.State?.StoreNumber);
    }

    /// <summary>
    /// Nothing happens without a current store number or a loaded item.
    /// </summary>
    private async Task GetPromotionsAndDisplay(int? store)
    {
        if (store != null && Item != null)
        {
            // The cast to int follows the null check on store.
            var promotionPriceOfItem = await _promotionPriceService.GetPromotionPriceOfItem(Item.BaseItem.Id, (int)store);
            if (promotionPriceOfItem != null)
            {
                PromotionPrice = promotionPriceOfItem;
                decimal? promoPrice = promotionPriceOfItem.PromotionPrice;
                // Set for every item, so a variant without a promotion shows no discount left from
                // the item shown before. If the ordinary price could not be loaded, ItemPrice is
                // null here and the discount stays null. The sheet then shows only "%".
                DiscountPercent = GetDiscount(promoPrice, ItemPrice?.SalesPrice.Amount);
                // The promotion and member price rows are added independently, so an item can show
                // either, both or neither.
                if (promoPrice != null)
                {
                    DisplayPrices(promotionPriceOfItem, true);
                }

                decimal? memberPrice = promotionPriceOfItem.MemberPrice;
                if (memberPrice != null)
                {
                    DisplayPrices(promotionPriceOfItem, false);
                }

                // The mix-offers row appears only when at least one offer exists.
                if (promotionPriceOfItem.Offers.Count > 0)
                {
                    DisplayOffers(promotionPriceOfItem);
                }
            }
        }
    }

    /// <summary>
    /// Without a null check on Item, this relies on InitItem starting it only after Item is set.
    /// </summary>
    private async Task FetchShelfLocation()
    {
        // A null service result is treated as an empty list.
        var shelfLocations = await _shelfLocationService.GetShelfLocationForItemDetails(Item.BaseItem.Id) ?? [];
        // Picks the main location, else the first one, else an empty model. The shelf row is
        // therefore always created, and the user can open the sheet to add a location even when
        // none exist.
        var activeShelfLocation = shelfLocations.FirstOrDefault(x => x.IsMain) ?? shelfLocations.FirstOrDefault() ?? new ShelfLocationModel();

        SetFieldValue(ItemDetailsField.ShelfLocation, activeShelfLocation,
            new AsyncCommand(async () =>
                {
                    // The tap reads the list from app state at that moment, not the list fetched
                    // above. Main locations come first, then shelf areas in ordinal order, so
                    // "A10" sorts before "A2".
                    var shelfLocationsCopy = _appState.ItemDetailsInfo.State?.ShelfLocations ?? [];
                    await ShowShelfLocationBottomSheet(shelfLocationsCopy
                        .OrderByDescending(x => x.IsMain)
                        .ThenBy(x => x.ShelfArea, StringComparer.Ordinal)
                        .ToList());
                }
            )
        );
    }

    /// <summary>
    /// Items without a model number have no variant lists.
    /// </summary>
    private async Task FetchModelsForItem()
    {
        if (Item == null || string.IsNullOrEmpty(Item.BaseItem.ModelNumber))
        {
            return;
        }

        // The first query asks for the same model and colour, and the second for the same model
        // and size. A null first result ends the method, so the colour list is not loaded either.
        var sameColorDiffSize = await _itemDetailsService.GetAllItemsForModels(Item.BaseItem.ModelNumber, Item.BaseItem.Color);
        if (sameColorDiffSize is null)
        {
            return;
        }

        SameColorDiffSize.Clear();

        foreach (var item in sameColorDiffSize)
        {
            SameColorDiffSize.Add(item);
        }

        // The backing field is set directly, not through the setter, so showing the current
        // variant does not call SetSelectedModels and reload the item. The change events then
        // update the bound pickers.
        _selectedSizeModels = SameColorDiffSize.FirstOrDefault(x => x.Id == Item.BaseItem.Id);
        OnPropertyChanged(nameof(SameColorDiffSize));
        OnPropertyChanged(nameof(SelectedSizeModels));

        var sameSizeDiffColor = await _itemDetailsService.GetAllItemsForModels(Item.BaseItem.ModelNumber, size: Item.BaseItem.Size);
        if (sameSizeDiffColor is not null)
        {
            SameSizeDiffColor.Clear();

            foreach (var item in sameSizeDiffColor)
            {
                SameSizeDiffColor.Add(item);
            }

            _selectedColorModels = SameSizeDiffColor.FirstOrDefault(x => x.Id == Item.BaseItem.Id);
            OnPropertyChanged(nameof(SameSizeDiffColor));
            OnPropertyChanged(nameof(SelectedColorModels));
        }
    }

    /// <summary>
    /// Returns the saving as a percentage of the original price, or null when either price is null
    /// or zero. For example, original 100 and promotion 80 give 20. A promotion above the original
    /// gives a negative value. The result is not rounded here, and callers format it with N2.
    /// </summary>
    private decimal? GetDiscount(decimal? promotionPrice, decimal? originalPrice)
    {
        if (promotionPrice == null || promotionPrice == 0 || originalPrice == null || originalPrice == 0)
        {
            return null;
        }

        var saving = originalPrice - promotionPrice;
        return saving / originalPrice * 100;
    }

    /// <summary>
    /// Builds the four rows of the price detail sheet: price, discount, valid from and valid to.
    /// The promotion discount reuses DiscountPercent, while the member discount is computed here
    /// against the ordinary price. A missing discount shows as "%" alone. Dates use
    /// AppResources.Culture with weekday, day, month and time.
    /// </summary>
    private List<PromotionHeaderandValues> AddPromotionData(
        ItemPromotionDetails promotionPrice, bool isPromotionPrice)
    {
        List<PromotionHeaderandValues> promotionHeaderandValues =
        [
            new()
            {
                Title = isPromotionPrice
                    ? LanguageService.Instance["ItemDetailsField_PromotionPrice"]
                    : LanguageService.Instance["ItemDetailsField_MemberPrice"],
                Value = (isPromotionPrice
                    ? promotionPrice.PromotionPrice?.ToString("N2", CultureInfo.CurrentCulture)
                    : promotionPrice.MemberPrice?.ToString("N2", CultureInfo.CurrentCulture)) ?? string.Empty,
                TextColor = AppColors.ErrorInput

            },

            new()
            {
                Title = LanguageService.Instance["ItemDetailsField_Discount"],
                Value = (isPromotionPrice ? DiscountPercent?.ToString("N2", CultureInfo.CurrentCulture) : GetDiscount(promotionPrice.MemberPrice, ItemPrice?.SalesPrice.Amount)?.ToString("N2", CultureInfo.CurrentCulture)) + "%"
            },
            new()
            {
                Title = LanguageService.Instance["ItemDetailsField_ValidFrom"],
                Value = isPromotionPrice
                    ? promotionPrice.PromotionPriceValidFrom?.ToString("ddd dd MMM HH:mm", AppResources.Culture) ?? string.Empty
                    : promotionPrice.MemberPriceValidFrom?.ToString("ddd dd MMM HH:mm", AppResources.Culture) ?? string.Empty
            },
            new()
            {
                Title = LanguageService.Instance["ItemDetailsField_ValidTo"],
                Value = isPromotionPrice
                    ? promotionPrice.PromotionPriceValidTo?.ToString("ddd dd MMM HH:mm", AppResources.Culture) ?? string.Empty
                    : promotionPrice.MemberPriceValidTo?.ToString("ddd dd MMM HH:mm", AppResources.Culture) ?? string.Empty
            }
        ];

        return promotionHeaderandValues;
    }

    /// <summary>
    /// Each offer becomes its own group of rows built by AddOffersToList.
    /// </summary>
    private List<ListPromotionHeaderAndValues> ListofOfferMixes(ItemPromotionDetails promotionPriceOfItem)
    {
        List<ListPromotionHeaderAndValues> promotionHeaderandValues = [];

        foreach (var offer in promotionPriceOfItem.Offers)
        {
            ListPromotionHeaderAndValues offerMixtypeList = new()
            {
                PromotionItemDetails = AddOffersToList(offer)
            };
            promotionHeaderandValues.Add(offerMixtypeList);
        }

        return promotionHeaderandValues;
    }

    /// <summary>
    /// Each offer shows its name as a bold heading with an empty value, followed by its end date. A
    /// missing end date shows as empty text.
    /// </summary>
    private List<PromotionHeaderandValues> AddOffersToList(
        PromotionOfferDetails promotionOfferMixtypeDetails)
    {
        List<PromotionHeaderandValues> promotionHeaderandValues =
        [
            new()
            {
                Title = promotionOfferMixtypeDetails.OfferName ?? string.Empty,
                Value = string.Empty,
                FontAttributes = FontAttributes.Bold
            },
            new()
            {
                Title = LanguageService.Instance["ItemDetailsField_ValidTo"],
                Value = promotionOfferMixtypeDetails.ValidTo?.ToString("ddd dd MMM HH:mm", AppResources.Culture) ?? string.Empty
            }
        ];

        return promotionHeaderandValues;
    }

    /// <summary>
    /// The promotion price uses the current culture, while the member price uses the language
    /// service's culture. The sheet contents are built only when the row is tapped, so the discount
    /// reflects ItemPrice at that moment.
    /// </summary>
    private void DisplayPrices(ItemPromotionDetails promotionPriceOfItem, bool isPromotionPrice)
    {
        var fieldName = isPromotionPrice
            ? ItemDetailsField.PromotionPrice
            : ItemDetailsField.MemberPrice;
        var priceValue = isPromotionPrice
            ? promotionPriceOfItem.PromotionPrice?.ToString("N2", CultureInfo.CurrentCulture)
            : promotionPriceOfItem.MemberPrice?.ToString("N2", LanguageService.Instance.CultureInfo);

        SetFieldValue(fieldName, priceValue, new AsyncCommand(async () =>
        {
            await _popupService.PushAsync<PromotionPricesBottomsheetModel>(collectionModel =>
            {
                collectionModel.ListPromotionDetails =
                [
                    new()
                    {
                        PromotionItemDetails = AddPromotionData(promotionPriceOfItem, isPromotionPrice)
                    }
                ];
                collectionModel.TitleText = isPromotionPrice
                    ? LanguageService.Instance["ItemDetails_PromotionHeader"]
                    : LanguageService.Instance["ItemDetailsField_MemberPrice"];
            });
        }));
    }

    /// <summary>
    /// The row value is an empty string, so the row exists only for its label, which carries the
    /// offer count, and its command.
    /// </summary>
    private void DisplayOffers(ItemPromotionDetails promotionPriceOfItem)
    {
        SetFieldValue(ItemDetailsField.MixOffers, string.Empty,
            new AsyncCommand(async () =>
            {
                await _popupService.PushAsync<PromotionPricesBottomsheetModel>(collectionModel =>
                {
                    collectionModel.ListPromotionDetails = ListofOfferMixes(promotionPriceOfItem);
                    collectionModel.TitleText = LanguageService.Instance["ItemDetailsField_MixOffers"];
                });
            }));
    }

    /// <summary>
    /// Opens a half-height sheet with one button per location and an empty-state image and message
    /// when there are none. The footer's add button closes this sheet before pushing the add sheet.
    /// The add sheet's callback then refreshes the shelf row from the list it receives, picking
    /// main, then first, then empty.
    /// </summary>
    private async Task ShowShelfLocationBottomSheet(List<ShelfLocationModel> updatedShelfs)
    {
        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.TitleText =
                $"""
                 {LanguageService.Instance["ItemDetailsField_ShelfLocation"]} ({updatedShelfs.Count})
                 """;

            actionModel.HeightPercentage = 50;
            actionModel.ActionButtons = updatedShelfs.ConvertAll(CreateShelfLocationButton);

            if (!actionModel.ActionButtons.Any())
            {
                actionModel.EmptyImageSource = "noshelflocations.png";
                actionModel.EmptyMessageText = LanguageService.Instance["ShelfLocation_NoShelfLocations"];
            }

            actionModel.FooterButtons = new ObservableRangeCollection<BottomSheetButtonModel>
            {
                new()
                {
                    Text = LanguageService.Instance["ShelfLocation_AddLocation"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await _popupService.PopAsync();
                        await _popupService.PushAsync<AddShelfLocationBottomsheetModel>(vm =>
                        {
                            vm.OnLocationAdded = async updatedShelfs =>
                            {
                                SetFieldValue(ItemDetailsField.ShelfLocation, updatedShelfs.FirstOrDefault(x => x.IsMain)
                                                                                  ?? updatedShelfs.FirstOrDefault()
                                                                                  ?? new ShelfLocationModel());

                                await Task.CompletedTask;
                            };
                        });
                    })
                }
            };
        });
    }

    /// <summary>
    /// The button reads as shelf type and number, then area. The main location also gets a
    /// highlighted "Main" label. Tapping a button opens a second sheet with that location's
    /// actions.
    /// </summary>
    private BottomSheetButtonModel CreateShelfLocationButton(ShelfLocationModel shelfLocation)
    {
        var button = new BottomSheetButtonModel
        {
            Text = $"{shelfLocation.ShelfType} {shelfLocation.ShelfNumber}, {shelfLocation.ShelfArea}",
            ClickCommand = new AsyncCommand(async () =>
            {
                await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
                {
                    actionModel.MessageText = $"{shelfLocation.ShelfType} {shelfLocation.ShelfNumber}, {shelfLocation.ShelfArea}";
                    actionModel.ActionButtons = CreateShelfLocationActionButtons(shelfLocation);
                });
            })
        };

        if (shelfLocation.IsMain)
        {
            button.Label = LanguageService.Instance["Main"];
            button.LabelBackground = AppColors.ContrastDefault;
            button.LabelTextColor = AppColors.TextInverted;
        }

        return button;
    }

    /// <summary>
    /// Offers two actions: set as main, and remove. Each asks for confirmation, calls the shelf
    /// service under the loading indicator, closes every open sheet, and refreshes the shelf row
    /// from the returned list, picking main, then first, then empty.
    /// </summary>
    private List<BottomSheetButtonModel> CreateShelfLocationActionButtons(ShelfLocationModel shelfLocation)
    {
        return
        [
            new BottomSheetButtonModel
            {
                IconFont = "\uF10D",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["ShelfLocation_SetAsMain"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    var decision = await _popupService.DisplayDecisionPopup(
                        LanguageService.Instance["ShelfLocation_SetAsMainLocation"],
                        string.Format(LanguageService.Instance["ShelfLocation_SetAsMain_Confirmation"],
                            shelfLocation.ShelfNumber,
                            shelfLocation.ShelfArea,
                            Item.BaseItem.Name),
                        LanguageService.Instance["ShelfLocation_SetAsMain"], LanguageService.Instance["Cancel"]);
                    // Only an explicit true goes on. A null result cancels like false.
                    if (decision == true)
                    {
                        await _popupService.LoadingIndicator(async () =>
                        {
                            var updatedShelfs = await _shelfLocationService.SetMainShelf(Item.BaseItem.Id, shelfLocation.ShelfId);

                            // All sheets close before the row updates, so the action sheet and the
                            // location list do not stay open.
                            await _popupService.PopAllAsync(animate: true);
                            SetFieldValue(ItemDetailsField.ShelfLocation, updatedShelfs?.FirstOrDefault(x => x.IsMain)
                                                                          ?? updatedShelfs?.FirstOrDefault()
                                                                          ?? new ShelfLocationModel());
                        }
                        );
                    }
                })
            },
            new BottomSheetButtonModel
            {
                IconFont = "\uE872",
                IconColor = AppColors.ErrorDefault,
                Text = LanguageService.Instance["ShelfLocation_RemoveShelfLocation"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    var decision = await _popupService.DisplayDecisionPopup(
                        $"{LanguageService.Instance["ShelfLocation_RemoveShelfLocation"]}?",
                        string.Format(LanguageService.Instance["ShelfLocation_Remove_Confirmation"],
                            shelfLocation.ShelfNumber,
                            shelfLocation.ShelfArea,
                            Item.BaseItem.Name),
                        LanguageService.Instance["ShelfLocation_Remove"],
                        LanguageService.Instance["Cancel"],
                        isDangerWarningPopup: true);

                    // The remove popup is shown as a danger warning, and the same explicit-true
                    // rule applies.
                    if (decision == true)
                    {
                        await _popupService.LoadingIndicator(async () =>
                        {
                            var updatedShelfs = await _shelfLocationService.RemoveItemShelfLink(Item.BaseItem.Id, shelfLocation.ShelfId);

                            await _popupService.PopAllAsync();
                            SetFieldValue(ItemDetailsField.ShelfLocation, updatedShelfs?.FirstOrDefault(x => x.IsMain)
                                                                          ?? updatedShelfs?.FirstOrDefault()
                                                                          ?? new ShelfLocationModel());
                        });
                    }
                })
            }
        ];
    }

    /// <summary>
    /// The current store is left out of the list. Without a loaded item, the unit falls back to
    /// piece.
    /// </summary>
    private Task ShowOtherStoreStock(List<StoreAvailableStock> storeAvailableStocks)
    {
        return _popupService.PushAsync<OtherStoreStockBottomsheetModel>(pageModel =>
        {
            pageModel.CollectionSourceOriginal = storeAvailableStocks
                .Where(x => x.StoreNo != _appState.CurrentStore.State.StoreNumber).ToList();
            pageModel.UnitOfMeasure = Item?.ItemInfo.UnitOfMeasure ?? UnitOfMeasure.Piece;
        });
    }

    /// <summary>
    /// Adds this instance to Items on every call. It returns early when app state holds no item, or
    /// when the shown item already matches the state item's identifiers, which keeps loaded rows
    /// and variant lists instead of reloading them.
    /// </summary>
    public void Initialize()
    {
        Items.Add(this);

        var item = _appState.ItemDetailsInfo.State;
        if (item is null)
        {
            return;
        }

        if (Item?.BaseItem.ItemIdentifier.ContainsIdentifier(item.BaseItem.ItemIdentifier) is true)
        {
            return;
        }

        Item = item;
        InitItem(item);
    }

    /// <summary>
    /// The getter builds a new command on each read. After confirmation, this sheet is popped
    /// before the item is passed on to the transaction service.
    /// </summary>
    public AsyncCommand ActionButtonCommand
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                if (Item is null)
                {
                    return;
                }

                var addItemDecision = await _popupService.DisplayDecisionPopup(LanguageService.Instance["AddItem"] +
                                                        "?",
                    string.Format(CultureInfo.InvariantCulture, LanguageService.Instance["AddItem_PopupMessage"],
                        Item?.BaseItem.Name), LanguageService.Instance["AddItem_ConfirmButton"],
                    LanguageService.Instance["Cancel"]);

                // Only an explicit true goes on. A null result from the popup cancels like false.
                if (addItemDecision is not true)
                {
                    return;
                }

                // The sheet closes before the add call, so the add runs after this sheet is gone.
                await _popupService.PopAsync();
                await _itemTransactionService.Add(
                    new SimpleItem(Item.BaseItem.ItemIdentifier)
                    {
                        Id = Item.BaseItem.Id, Name = Item.BaseItem.Name,
                    });
            });
        }
    }
}

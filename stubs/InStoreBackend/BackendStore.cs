// Stand-in backend: all state, in memory, seeded from data.json. One request at a time runs
// against it (the server holds Gate around every request), so nothing here locks.
using System.Text.Json;
using System.Text.Json.Serialization;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Configuration;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;
using InStoreBackend.Contracts.ShelfLocations;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Stores;

namespace InStoreBackend;

/// <summary>An error answered as a problem body carrying the InStoreErrorCode extension.</summary>
public sealed class ApiException(int status, InStoreApiErrorCode code, string message) : Exception(message)
{
    public int Status { get; } = status;
    public InStoreApiErrorCode Code { get; } = code;

    public static ApiException NotFound(InStoreApiErrorCode code, string message) => new(StatusCodes.Status404NotFound, code, message);
    public static ApiException BadRequest(InStoreApiErrorCode code, string message) => new(StatusCodes.Status400BadRequest, code, message);
}

public sealed class ShelfLink
{
    public int StoreNumber { get; set; }
    public long ItemId { get; set; }
    public int ShelfId { get; set; }
    public bool IsMain { get; set; }
}

public sealed class BackendStore
{
    /// <summary>Reads data.json: web defaults, enums by name or number.</summary>
    public static readonly JsonSerializerOptions SeedOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() },
        ReadCommentHandling = JsonCommentHandling.Skip
    };

    public BackendStore(SeedData data)
    {
        Data = data;
        foreach (var item in data.Items)
        foreach (var (store, quantity) in item.Stock)
            Stock[(store, item.Item.Id)] = quantity;
        foreach (var shelf in data.Shelves)
        foreach (var itemId in shelf.Items)
            ShelfLinks.Add(new ShelfLink { StoreNumber = shelf.StoreNumber, ItemId = itemId, ShelfId = shelf.ShelfId, IsMain = shelf.MainFor.Contains(itemId) });
        foreach (var user in data.Users)
            UserConfigurations[user.Sub] = user.Configuration;
    }

    public static BackendStore Load(string path) =>
        new(JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path), SeedOptions)
            ?? throw new InvalidOperationException($"{path} holds no data"));

    public SemaphoreSlim Gate { get; } = new(1, 1);
    public SeedData Data { get; }
    public Dictionary<(int Store, long Item), decimal> Stock { get; } = [];
    public Dictionary<(int Store, long Item), DateTimeOffset> LastCounted { get; } = [];
    public List<ShelfLink> ShelfLinks { get; } = [];
    public Dictionary<string, UserConfiguration> UserConfigurations { get; } = [];
    public Dictionary<Guid, object> Carts { get; } = [];
    public Dictionary<Guid, DateTimeOffset> CartModified { get; } = [];
    /// <summary>One query per cart type: the given owner's paused carts of that type.</summary>
    public List<Func<string, IEnumerable<CartHeader>>> PausedCartQueries { get; } = [];

    public void Touch(Guid cartId) => CartModified[cartId] = DateTimeOffset.UtcNow;

    // --- users and stores ---

    public SeedUser User(HttpContext context)
    {
        var sub = context.User.FindFirst("sub")?.Value;
        return Data.Users.FirstOrDefault(u => u.Sub == sub)
               ?? throw ApiException.NotFound(InStoreApiErrorCode.UserNotFound, $"User {sub} not found");
    }

    public StoreInfo Store(int storeNumber) =>
        Data.Stores.FirstOrDefault(s => s.StoreNo == storeNumber)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.StoreNotFound, $"Store {storeNumber} not found");

    /// <summary>The store must exist, and the user needs the transaction's permission there.</summary>
    public void CheckAccess(HttpContext context, int storeNumber, TransactionType transactionType)
    {
        Store(storeNumber);
        var user = User(context);
        var permission = CashierOperation.TransactionTypeCashierOperationsMap[transactionType].Name;
        if (!user.Permissions.Contains(permission) || (user.Stores.Count > 0 && !user.Stores.Contains(storeNumber)))
            throw new ApiException(StatusCodes.Status403Forbidden, InStoreApiErrorCode.NoPermissionForTransactionType,
                $"No permission for {transactionType} in store {storeNumber}");
    }

    // --- items, prices, stock ---

    public SeedItem Item(long itemId) =>
        Data.Items.FirstOrDefault(i => i.Item.Id == itemId)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.ItemNotFound, $"Item {itemId} not found");

    /// <summary>By GTIN, SKU or item number (what a scanner or a typed code gives).</summary>
    public SeedItem ItemByCode(string code) =>
        Data.Items.FirstOrDefault(i => Is(i.Item.ItemIdentifier.Gtin, code) || Is(i.Item.ItemIdentifier.Sku, code) || Is(i.Item.ItemIdentifier.ItemNumber, code))
        ?? throw ApiException.NotFound(InStoreApiErrorCode.ItemNotFound, $"No item with code {code}");

    public SeedItem ItemBySalesCode(string salesCode) =>
        Data.Items.FirstOrDefault(i => Is(i.Item.ItemIdentifier.SalesCode, salesCode))
        ?? throw ApiException.NotFound(InStoreApiErrorCode.ItemNotFound, $"No item with sales code {salesCode}");

    /// <summary>Name contains the query, or a code starts with it; an empty query matches all.</summary>
    public IEnumerable<SeedItem> SearchItems(string? query)
    {
        if (string.IsNullOrWhiteSpace(query))
            return Data.Items;
        query = query.Trim();
        return Data.Items.Where(i =>
            (i.Item.Name?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false)
            || new[] { i.Item.ItemIdentifier.Gtin, i.Item.ItemIdentifier.Sku, i.Item.ItemIdentifier.ItemNumber, i.Item.ItemIdentifier.SalesCode }
                .Any(c => c?.StartsWith(query, StringComparison.OrdinalIgnoreCase) ?? false));
    }

    public static SimpleItem Simple(SeedItem item) => new(item.Item.ItemIdentifier)
    {
        Id = item.Item.Id,
        Name = item.Item.Name,
        UnitOfMeasure = item.Item.UnitOfMeasure,
        BaseIngredientQuantity = item.Item.BaseIngredientQuantity
    };

    public static decimal? ActivePromotionPrice(SeedItem item)
    {
        var promotion = item.Promotion;
        var now = DateTimeOffset.UtcNow;
        if (promotion?.PromotionPrice is null
            || (promotion.PromotionPriceValidFrom is { } from && from > now)
            || (promotion.PromotionPriceValidTo is { } to && to < now))
            return null;
        return promotion.PromotionPrice;
    }

    public void SetPrices(ItemCartLine line)
    {
        var item = Item(line.Item.Id);
        line.Price = item.SalesPrice;
        line.PromotionPrice = ActivePromotionPrice(item);
    }

    public decimal StockOf(int store, long itemId) => Stock.GetValueOrDefault((store, itemId));

    public void AddStock(int store, long itemId, decimal quantity) => Stock[(store, itemId)] = StockOf(store, itemId) + quantity;

    public void SetCountedStock(int store, long itemId, decimal quantity)
    {
        Stock[(store, itemId)] = quantity;
        LastCounted[(store, itemId)] = DateTimeOffset.UtcNow;
    }

    /// <summary>A quantity must be given and, unless negative ones are allowed, not below zero.</summary>
    public static ItemQuantity Quantity(ItemQuantity? quantity, bool allowNegative = false)
    {
        if (quantity is null || (!allowNegative && quantity.Quantity < 0))
            throw ApiException.BadRequest(InStoreApiErrorCode.InvalidQuantity, "Invalid quantity");
        return quantity;
    }

    // --- reason codes, shelves, storages, suppliers ---

    public ReasonCode Reason(TransactionType transactionType, int code, ReasonCodeType type) =>
        Data.ReasonCodes.GetValueOrDefault(transactionType)?.FirstOrDefault(r => r.Code == code && r.ReasonCodeType == type)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.ReasonCodeNotFound, $"No {type} code {code} for {transactionType}");

    public SeedShelf Shelf(int store, int shelfId) =>
        Data.Shelves.FirstOrDefault(s => s.StoreNumber == store && s.ShelfId == shelfId)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.ShelfLocationNotFound, $"Shelf {shelfId} not found in store {store}");

    public static ShelfLocation ShelfLocation(SeedShelf shelf, bool isMain = false) => new()
    {
        ShelfId = shelf.ShelfId,
        ShelfType = shelf.ShelfType,
        ShelfNumber = shelf.ShelfNumber,
        ShelfArea = shelf.ShelfArea,
        IsMain = isMain
    };

    /// <summary>The item's shelves in the store, the main one first.</summary>
    public List<ShelfLocation> ShelvesOf(int store, long itemId) =>
        ShelfLinks.Where(l => l.StoreNumber == store && l.ItemId == itemId)
            .OrderByDescending(l => l.IsMain)
            .Select(l => ShelfLocation(Shelf(store, l.ShelfId), l.IsMain))
            .ToList();

    /// <summary>A storage by the number the app looks it up with: its external identifier.</summary>
    public SeedStorage Storage(int store, int storageId) =>
        Data.Storages.FirstOrDefault(s => s.StoreNumber == store && s.ExternalIdentifier == storageId)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.StorageNotFound, $"Storage {storageId} not found in store {store}");

    public static Storage StorageView(SeedStorage storage) => new()
    {
        Identifier = storage.Identifier,
        ExternalIdentifier = storage.ExternalIdentifier,
        Description = storage.Description,
        StorageCategory = storage.StorageCategory,
        ItemsCount = storage.Contents.Count,
        Quantity = storage.Contents.Sum(c => c.Quantity),
        CreatedDate = storage.CreatedDate,
        LastModifiedDateUtc = storage.CreatedDate
    };

    public SupplierInfo Supplier(string supplierNumber) =>
        Data.Suppliers.FirstOrDefault(s => s.SupplierNumber == supplierNumber)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.SupplierNotFound, $"Supplier {supplierNumber} not found");

    private static bool Is(string? value, string code) => string.Equals(value, code?.Trim(), StringComparison.OrdinalIgnoreCase);
}

public static class HttpContextExtensions
{
    /// <summary>The signed-in user's subject, the owner of the carts they make.</summary>
    public static string UserId(this HttpContext context) => context.User.FindFirst("sub")?.Value ?? string.Empty;
}

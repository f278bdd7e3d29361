// Stand-in backend: the shape of data.json, the seed the in-memory store starts from.
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Configuration;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Stores;

namespace InStoreBackend;

public sealed class SeedData
{
    public string TenantId { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    public List<StoreInfo> Stores { get; set; } = [];
    public List<SeedUser> Users { get; set; } = [];
    public List<SeedItem> Items { get; set; } = [];
    public List<SeedShelf> Shelves { get; set; } = [];
    public Dictionary<TransactionType, List<ReasonCode>> ReasonCodes { get; set; } = [];
    public List<SeedCountGroup> CountGroups { get; set; } = [];
    public List<SupplierInfo> Suppliers { get; set; } = [];
    public List<SeedDelivery> Orders { get; set; } = [];
    public List<SeedDelivery> Packages { get; set; } = [];
    public List<SeedStorage> Storages { get; set; } = [];
    public List<ConfigOption> Options { get; set; } = [];
}

/// <summary>A cashier (number + PIN) or an e-mail user; Sub is the token subject and cart owner.</summary>
public sealed class SeedUser
{
    public string Sub { get; set; } = string.Empty;
    public string? CashierNumber { get; set; }
    public string? Pin { get; set; }
    public string? Email { get; set; }
    public string GivenName { get; set; } = string.Empty;
    public string FamilyName { get; set; } = string.Empty;
    public string Language { get; set; } = "en";
    public string Region { get; set; } = string.Empty;
    /// <summary>Empty: all stores; else only these store numbers.</summary>
    public List<int> Stores { get; set; } = [];
    public List<string> Permissions { get; set; } = [];
    public UserConfiguration Configuration { get; set; } = new();

    public string Name => $"{GivenName} {FamilyName}";
}

public sealed class SeedItem
{
    public Item Item { get; set; } = new(new ItemIdentifier());
    public string? Department { get; set; }
    public string? ItemGroup { get; set; }
    public string? SupplierNumber { get; set; }
    public decimal SalesPrice { get; set; }
    public decimal NetCost { get; set; }
    /// <summary>Stock per store number.</summary>
    public Dictionary<int, decimal> Stock { get; set; } = [];
    public ItemPromotionDetails? Promotion { get; set; }
}

public sealed class SeedShelf
{
    public int StoreNumber { get; set; }
    public int ShelfId { get; set; }
    public string? ShelfType { get; set; }
    public string? ShelfNumber { get; set; }
    public string? ShelfArea { get; set; }
    /// <summary>Items on this shelf; those also in MainFor have it as their main shelf.</summary>
    public List<long> Items { get; set; } = [];
    public List<long> MainFor { get; set; } = [];
}

public sealed class SeedCountGroup
{
    public int Id { get; set; }
    public int StoreNumber { get; set; }
    public string Name { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public List<long> Items { get; set; } = [];
}

/// <summary>A goods receival order or package: what a supplier sends to a store.</summary>
public sealed class SeedDelivery
{
    public int Number { get; set; }
    public int StoreNumber { get; set; }
    public string SupplierNumber { get; set; } = string.Empty;
    public DateTime? DeliveryDate { get; set; }
    public List<SeedLine> Lines { get; set; } = [];
}

public sealed class SeedLine
{
    public long ItemId { get; set; }
    public decimal Quantity { get; set; }
}

public sealed class SeedStorage
{
    public int StoreNumber { get; set; }
    public int Identifier { get; set; }
    public int ExternalIdentifier { get; set; }
    public string? Description { get; set; }
    public StorageCategory StorageCategory { get; set; }
    public DateTimeOffset CreatedDate { get; set; }
    public List<SeedLine> Contents { get; set; } = [];
}

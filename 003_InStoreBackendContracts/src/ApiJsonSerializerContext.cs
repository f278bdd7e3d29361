using System.Collections.Generic;
using System.Text.Json.Serialization;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Configuration;
using InStoreBackend.Contracts.CountList;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;
using InStoreBackend.Contracts.StockInfo;
using InStoreBackend.Contracts.Stores;
using JsonSerializerContext = System.Text.Json.Serialization.JsonSerializerContext;

namespace InStoreBackend.Contracts;

/// <summary>
/// A source generated JSON serializer and deserializer that can be used with System.Text.Json for your serialization and deserialization needs.
/// </summary>
[JsonSourceGenerationOptions(WriteIndented = false, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(StoreInfo))]
[JsonSerializable(typeof(IEnumerable<StoreInfo>))]
[JsonSerializable(typeof(AppConfig))]
[JsonSerializable(typeof(IEnumerable<AppConfig>))]
[JsonSerializable(typeof(CountListCart))]
[JsonSerializable(typeof(CountListCartLine))]
[JsonSerializable(typeof(ItemQuantity))]
[JsonSerializable(typeof(Item))]
[JsonSerializable(typeof(IEnumerable<Item>))]
[JsonSerializable(typeof(DetailedItem))]
[JsonSerializable(typeof(ItemInfo))]
[JsonSerializable(typeof(PurchaseInfo))]
[JsonSerializable(typeof(ItemStockInfo))]
[JsonSerializable(typeof(IEnumerable<ItemStockInfo>))]
[JsonSerializable(typeof(StoreAvailableStock))]
[JsonSerializable(typeof(IEnumerable<StoreAvailableStock>))]
[JsonSerializable(typeof(IEnumerable<ReasonCode>))]
public partial class ApiJsonSerializerContext : JsonSerializerContext
{
}

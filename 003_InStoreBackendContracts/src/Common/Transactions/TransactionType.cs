/*
 * Transaction types numbered 1–13, serialized to JSON by name and backed by a byte.
 */
using System.Text.Json.Serialization;

namespace InStoreBackend.Contracts.Common.Transactions
{
    [JsonConverter(typeof(JsonStringEnumConverter<TransactionType>))]
    public enum TransactionType : byte
    {
        CountList = 1,
        CountGroup = 2,
        GoodsReceivalManual = 3,
        Breakage = 4,
        InternalUse = 5,
        InternalTransfer = 6,
        Complaint = 7,
        StockAdjustment = 8,
        ItemList = 9,
        /// <summary>
        /// Values from here on no longer match the CashierOperation numbers. Use the converter maps
        /// instead of casting.
        /// </summary>
        GoodsReceivalOrder = 10,
        GoodsReceivalPackage = 11,
        PrepareShipment = 12,
        PurchaseOrder = 13
    }
}

/*
 * Transaction groups, serialized to JSON by name and backed by a byte.
 */
using System.Text.Json.Serialization;

namespace InStoreBackend.Contracts.Common.Transactions
{
    [JsonConverter(typeof(JsonStringEnumConverter<TransactionGroup>))]
    public enum TransactionGroup : byte
    {
        /// <summary>
        /// No member has value 0, so default(TransactionGroup) has no name and GetTransactionTypes
        /// throws for it.
        /// </summary>
        GoodsReceival = 1,
        Stocktaking = 2,
        Breakage = 3,
        InternalUse = 4,
        InternalTransfer = 5,
        Complaint = 6,
        StockAdjustment = 7,
        ItemList = 8,
        PrepareShipment = 9,
        PurchaseOrder = 10,
    }
}

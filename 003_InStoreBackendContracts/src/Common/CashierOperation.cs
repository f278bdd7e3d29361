/*
 * Smart enum of cashier operations. Each operation's name is a permission string and its number is
 * an id, so SmartEnum lookups by name resolve a permission string to its operation. The map links
 * each TransactionType to the operation that guards it. SwitchEnvironment belongs to no
 * transaction type and is absent from the map.
 */
using System.Collections.Generic;
using Ardalis.SmartEnum;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.Common
{
    public sealed class CashierOperation : SmartEnum<CashierOperation>
    {
        public const string PermissionSwitchEnvironment = "InStore_SwitchEnvironment";

        public const string PermissionTransactionTypeCountList = "InStore_TransactionType_CountList";
        public const string PermissionTransactionTypeCountGroup = "InStore_TransactionType_CountGroup";
        public const string PermissionTransactionTypeGoodsReceivalManual = "InStore_TransactionType_GoodsReceivalManual";
        public const string PermissionTransactionTypeBreakage = "InStore_TransactionType_Breakage";
        public const string PermissionTransactionTypeInternalUse = "InStore_TransactionType_InternalUse";
        public const string PermissionTransactionTypeInternalTransfer = "InStore_TransactionType_InternalTransfer";
        public const string PermissionTransactionTypeComplaint = "InStore_TransactionType_Complaint";
        public const string PermissionTransactionStockAdjustment = "InStore_TransactionType_StockAdjustment";
        public const string PermissionTransactionItemList = "InStore_TransactionType_ItemList";
        public const string PermissionTransactionGoodsReceivalOrders = "InStore_TransactionType_GoodsReceivalOrder";
        public const string PermissionTransactionGoodsReceivalPackage = "InStore_TransactionType_GoodsReceivalPackage";
        public const string PermissionTransactionPrepareShipment = "InStore_TransactionType_PrepareShipment";
        public const string PermissionTransactionPurchaseOrder = "InStore_TransactionType_PurchaseOrder";

        /// <summary>
        /// Operation numbers do not always equal TransactionType values. CountList through ItemList
        /// match (1–9), but GoodsReceivalOrders is 13 while TransactionType.GoodsReceivalOrder is
        /// 10. Likewise GoodsReceivalPackage is 10 against 11, PrepareShipment 11 against 12, and
        /// PurchaseOrder 12 against 13. Casting one number to the other therefore picks the wrong
        /// operation; convert through TransactionTypeCashierOperationsMap.
        /// </summary>
        public static readonly CashierOperation SwitchEnvironment = new(0, PermissionSwitchEnvironment);
        public static readonly CashierOperation CountList = new(1, PermissionTransactionTypeCountList);
        public static readonly CashierOperation CountGroup = new(2, PermissionTransactionTypeCountGroup);
        public static readonly CashierOperation GoodsReceivalManual = new(3, PermissionTransactionTypeGoodsReceivalManual);
        public static readonly CashierOperation Breakage = new(4, PermissionTransactionTypeBreakage);
        public static readonly CashierOperation InternalUse = new(5, PermissionTransactionTypeInternalUse);
        public static readonly CashierOperation InternalTransfer = new(6, PermissionTransactionTypeInternalTransfer);
        public static readonly CashierOperation Complaint = new(7, PermissionTransactionTypeComplaint);
        public static readonly CashierOperation StockAdjustment = new(8, PermissionTransactionStockAdjustment);
        public static readonly CashierOperation ItemList = new(9, PermissionTransactionItemList);
        public static readonly CashierOperation GoodsReceivalOrders = new(13, PermissionTransactionGoodsReceivalOrders);
        public static readonly CashierOperation GoodsReceivalPackage = new(10, PermissionTransactionGoodsReceivalPackage);
        public static readonly CashierOperation PrepareShipment = new(11, PermissionTransactionPrepareShipment);
        public static readonly CashierOperation PurchaseOrder = new(12, PermissionTransactionPurchaseOrder);

        /// <summary>
        /// Holds one entry for each of the 13 TransactionType members, so any defined transaction
        /// type finds its operation. A value outside the enum makes the indexer throw
        /// KeyNotFoundException, and TryGetValue returns false for it.
        /// </summary>
        public static readonly Dictionary<TransactionType, CashierOperation> TransactionTypeCashierOperationsMap = new(13)
        {
            [TransactionType.CountList] = CountList,
            [TransactionType.CountGroup] = CountGroup,
            [TransactionType.GoodsReceivalManual] = GoodsReceivalManual,
            [TransactionType.Breakage] = Breakage,
            [TransactionType.InternalUse] = InternalUse,
            [TransactionType.InternalTransfer] = InternalTransfer,
            [TransactionType.Complaint] = Complaint,
            [TransactionType.StockAdjustment] = StockAdjustment,
            [TransactionType.ItemList] = ItemList,
            [TransactionType.GoodsReceivalOrder] = GoodsReceivalOrders,
            [TransactionType.GoodsReceivalPackage] = GoodsReceivalPackage,
            [TransactionType.PrepareShipment] = PrepareShipment,
            [TransactionType.PurchaseOrder] = PurchaseOrder
        };

        /// <summary>
        /// The arguments are accepted as (value, name) and handed to SmartEnum in its (name, value)
        /// order.
        /// </summary>
        private CashierOperation(int value, string name) : base(name, value)
        {
        }
    }
}

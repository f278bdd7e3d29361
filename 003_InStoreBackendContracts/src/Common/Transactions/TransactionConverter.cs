/*
 * Two-way lookup between transaction types and transaction groups. The reverse dictionary is built
 * from the forward one, so it must stay declared below it. Static field initializers run in
 * textual order, and moving it above would group a null dictionary. Both getters throw
 * ArgumentOutOfRangeException for keys missing from their dictionary. In practice that means
 * values cast from numbers outside the enums, such as (TransactionType)0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InStoreBackend.Contracts.Common.Transactions
{
    public static class TransactionConverter
    {
        /// <summary>
        /// The capacity is the number of TransactionType names (13). Every type has exactly one
        /// entry, while a group may receive several types.
        /// </summary>
        public static readonly Dictionary<TransactionType, TransactionGroup> TransactionTypeToGroup = new(Enum.GetNames(typeof(TransactionType)).Length)
        {
            { TransactionType.GoodsReceivalManual, TransactionGroup.GoodsReceival },
            { TransactionType.GoodsReceivalOrder, TransactionGroup.GoodsReceival },
            { TransactionType.GoodsReceivalPackage, TransactionGroup.GoodsReceival },
            { TransactionType.CountGroup, TransactionGroup.Stocktaking },
            { TransactionType.CountList, TransactionGroup.Stocktaking },
            { TransactionType.Breakage, TransactionGroup.Breakage },
            { TransactionType.InternalUse, TransactionGroup.InternalUse},
            { TransactionType.InternalTransfer, TransactionGroup.InternalTransfer},
            { TransactionType.Complaint, TransactionGroup.Complaint},
            { TransactionType.StockAdjustment, TransactionGroup.StockAdjustment },
            { TransactionType.ItemList, TransactionGroup.ItemList },
            { TransactionType.PrepareShipment, TransactionGroup.PrepareShipment },
            { TransactionType.PurchaseOrder, TransactionGroup.PurchaseOrder }
        };

        /// <summary>
        /// The forward map is grouped by group. For example, GoodsReceival yields
        /// GoodsReceivalManual, GoodsReceivalOrder and GoodsReceivalPackage, and Breakage yields
        /// only Breakage. All 10 groups appear, and each sequence is a lazy Select over a fixed
        /// grouping.
        /// </summary>
        public static readonly Dictionary<TransactionGroup, IEnumerable<TransactionType>> TransactionGroupToType =
            TransactionTypeToGroup.GroupBy(pair => pair.Value)
                                  .ToDictionary(group => group.Key, group => group.Select(pair => pair.Key));

        public static TransactionGroup GetTransactionGroup(TransactionType transactionType)
        {
            if (TransactionTypeToGroup.TryGetValue(transactionType, out var transactionGroup))
            {
                return transactionGroup;
            }

            throw new ArgumentOutOfRangeException(
                $"Transaction type {transactionType} is not supported",
                transactionType.ToString());
        }

        public static IEnumerable<TransactionType> GetTransactionTypes(TransactionGroup transactionGroup)
        {
            if (TransactionGroupToType.TryGetValue(transactionGroup, out var transactionTypes))
            {
                return transactionTypes;
            }

            throw new ArgumentOutOfRangeException(
                $"Transaction group {transactionGroup} is not supported",
                transactionGroup.ToString());
        }
    }
}

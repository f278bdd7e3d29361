/*
 * A package goods-receival cart, fixed to its transaction type, that also carries a PackageNumber
 * string.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.GoodsReceival.Packages;

public class GoodsReceivalPackageCart : BaseCart<GoodsReceivalPackageCartLine>
{
    public GoodsReceivalPackageCart(Guid id, int storeNumber, string owner, byte[] rowVersion) : base(TransactionType.GoodsReceivalPackage, id, storeNumber, owner, rowVersion)
    {
    }

    /// <summary>
    /// The constructor does not set it, so it stays null until assigned.
    /// </summary>
    public string PackageNumber { get; set; }
}

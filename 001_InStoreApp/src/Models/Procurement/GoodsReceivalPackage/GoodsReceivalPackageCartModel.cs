/*
 * Turns a backend package goods-receipt cart into the app's cart model, converting each line with
 * its parent cart and copying the header fields plus the package number.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.GoodsReceival.Packages;

namespace InStoreApp.Models.Procurement.GoodsReceivalPackage;

public class GoodsReceivalPackageCartModel : ItemCartModel
{
    private readonly IReadOnlyList<GoodsReceivalPackageCartLineModel> mLines;

    public GoodsReceivalPackageCartModel(IEnumerable<GoodsReceivalPackageCartLineModel> lines)
    {
        // Lines are held in reverse of the input order, so the last backend line comes first.
        mLines = lines.Reverse().ToList();
        PackageNumber = string.Empty;
    }

    public override IReadOnlyList<GoodsReceivalPackageCartLineModel> Lines => mLines;

    public string PackageNumber { get; set; }

    public static GoodsReceivalPackageCartModel FromBackendCart(GoodsReceivalPackageCart cart)
    {
        return new GoodsReceivalPackageCartModel(cart.Lines.Select(line =>
            GoodsReceivalPackageCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
            PackageNumber = cart.PackageNumber ?? string.Empty,
        };
    }
}

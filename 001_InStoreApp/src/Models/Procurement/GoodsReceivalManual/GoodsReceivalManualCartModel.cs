/*
 * Turns a backend manual goods-receipt cart into the app's cart model, converting each line with
 * its parent cart and copying the header fields, with the backend owner becoming the creator.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreApp.Models.Procurement.GoodsReceivalManual;

public class GoodsReceivalManualCartModel : ItemCartModel
{
    private readonly IReadOnlyList<GoodsReceivalManualCartLineModel> mLines;

    public GoodsReceivalManualCartModel(IEnumerable<GoodsReceivalManualCartLineModel> lines)
    {
        // Materialises the lines once, in reverse input order: backend lines A, B, C are listed C,
        // B, A.
        mLines = lines.Reverse().ToList();
    }

    public override IReadOnlyList<GoodsReceivalManualCartLineModel> Lines => mLines;

    public static GoodsReceivalManualCartModel FromBackendCart(GoodsReceivalManualCart cart)
    {
        return new GoodsReceivalManualCartModel(cart.Lines.Select(line =>
            GoodsReceivalManualCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
        };
    }
}

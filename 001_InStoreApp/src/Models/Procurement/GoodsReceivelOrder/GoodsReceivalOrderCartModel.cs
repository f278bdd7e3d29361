/*
 * Turns a backend order goods-receipt cart into the app's cart model, converting each line with
 * its parent cart and copying the header fields plus the order number.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStoreApp.Models.Procurement.GoodsReceivelOrder;

public class GoodsReceivalOrderCartModel : ItemCartModel
{
    private readonly IReadOnlyList<GoodsReceivalOrderCartLineModel> mLines;

    public GoodsReceivalOrderCartModel(IEnumerable<GoodsReceivalOrderCartLineModel> lines)
    {
        // Reversing and listing here runs every line conversion once; input A, B, C is stored C,
        // B, A.
        mLines = lines.Reverse().ToList();
        OrderNumber = string.Empty;
    }

    public override IReadOnlyList<GoodsReceivalOrderCartLineModel> Lines => mLines;

    public string OrderNumber { get; set; }

    public static GoodsReceivalOrderCartModel FromBackendCart(GoodsReceivalOrderCart cart)
    {
        return new GoodsReceivalOrderCartModel(cart.Lines.Select(
            line => GoodsReceivalOrderCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
            OrderNumber = cart.OrderNumber ?? string.Empty,
        };
    }
}

/*
 * Builds a purchase-order cart model from a backend cart. Each line is converted with the cart as
 * context, and the header fields are then set through the object initializer.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.PurchaseOrder;

namespace InStoreApp.Models.Procurement.PurchaseOrder;

public class PurchaseOrderCartModel : ItemCartModel
{
    private readonly IReadOnlyList<PurchaseOrderCartLineModel> _lines;

    public PurchaseOrderCartModel(IEnumerable<PurchaseOrderCartLineModel> lines)
    {
        // Lines are kept in reverse of the backend order, so backend lines A, B, C appear as C, B,
        // A. ToList runs the lazy Select once here, which fixes the converted lines.
        _lines = lines.Reverse().ToList();
    }

    public SupplierHeader? Supplier { get; set; }
    /// <summary>
    /// Exposes the stored list with the purchase-order line type through a covariant override of
    /// the base Lines.
    /// </summary>
    public override IReadOnlyList<PurchaseOrderCartLineModel> Lines => _lines;

    public static PurchaseOrderCartModel FromBackendCart(PurchaseOrderCart cart)
    {
        return new PurchaseOrderCartModel(cart.Lines.Select(line => PurchaseOrderCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
            Supplier = cart.Supplier,
        };
    }

}

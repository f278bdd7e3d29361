/*
 * Builds an internal-transfer cart from the backend cart. Each line is converted with its parent
 * cart, and the cart's identity, status, creator and destination store are copied. Lines are kept
 * in reverse backend order.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.InternalTransfer;

namespace InStoreApp.Models.InternalTransfer;

public class InternalTransferCartModel(IEnumerable<InternalTransferCartLineModel> lines) : ItemCartModel
{
    /// <summary>
    /// Lines are reversed once at construction, so the last backend line comes first.
    /// </summary>
    private readonly IReadOnlyList<InternalTransferCartLineModel> _lines = lines.Reverse().ToList();
    /// <summary>
    /// Overrides the base Lines with the transfer line type.
    /// </summary>
    public override IReadOnlyList<InternalTransferCartLineModel> Lines => _lines;
    public int DestinationStoreNumber { get; set; }

    public static InternalTransferCartModel FromBackendCart(InternalTransferCart cart)
    {
        return new InternalTransferCartModel(cart.Lines.Select(line => InternalTransferCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
            DestinationStoreNumber = cart.DestinationStoreNumber,
        };
    }
}

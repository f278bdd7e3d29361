/*
 * Holds a stock transaction cart as app models. FromBackendCart converts every backend line
 * together with its cart and copies the header fields, with the owner becoming CreatedBy.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.StockTransaction;

namespace InStoreApp.Models.StockTransaction;

public class StockTransactionCartModel : ItemCartModel
{
    private readonly IReadOnlyList<StockTransactionCartLineModel> lines;

    public StockTransactionCartModel(IEnumerable<StockTransactionCartLineModel> lines)
    {
        // Lines are stored in reverse backend order, so backend lines A, B, C appear as C, B, A.
        // ToList builds each line model once, here.
        this.lines = lines.Reverse().ToList();
    }

    public override IReadOnlyList<StockTransactionCartLineModel> Lines => lines;

    public static StockTransactionCartModel FromBackendCart(StockTransactionCart cart)
    {
        return new StockTransactionCartModel(cart.Lines.Select(line
            => StockTransactionCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
        };
    }
}

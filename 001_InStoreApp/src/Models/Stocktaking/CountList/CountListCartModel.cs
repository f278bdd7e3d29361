/*
 * Holds a count list cart as app models. FromBackendCart maps each backend line together with its
 * cart and copies id, type, status, creation date, and owner as CreatedBy.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;

namespace InStoreApp.Models.Stocktaking.CountList;

public class CountListCartModel : ItemCartModel
{
    private readonly IReadOnlyList<CountListCartLineModel> lines;

    public CountListCartModel(IEnumerable<CountListCartLineModel> lines)
    {
        // Lines are kept in reverse backend order and turned into a list once.
        this.lines = lines.Reverse().ToList();
    }

    public override IReadOnlyList<CountListCartLineModel> Lines => lines;

    public static CountListCartModel FromBackendCart(InStoreBackend.Contracts.CountList.CountListCart cart)
    {
        return new CountListCartModel(cart.Lines.Select(line => CountListCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
        };
    }
}

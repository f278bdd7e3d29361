/*
 * Holds a count group cart as app models, adding the backend external id and name to the shared
 * cart header fields.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;

namespace InStoreApp.Models.Stocktaking.CountGroup;

public class CountGroupCartModel : ItemCartModel
{
    private readonly IReadOnlyList<CountGroupCartLineModel> lines;

    public CountGroupCartModel(IEnumerable<CountGroupCartLineModel> lines)
    {
        // Reverses the incoming lines and copies them into a list, so the last backend line comes
        // first in Lines.
        this.lines = lines.Reverse().ToList();
    }

    public override IReadOnlyList<CountGroupCartLineModel> Lines => lines;

    public string ExternalId { get; set; }

    public string Name { get; set; }

    public static CountGroupCartModel FromBackendCart(InStoreBackend.Contracts.CountGroup.CountGroupCart cart)
    {
        // The owner maps to CreatedBy, and each line model is built with the whole cart for its
        // transaction type.
        return new CountGroupCartModel(cart.Lines.Select(line => CountGroupCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
            ExternalId = cart.ExternalId,
            Name = cart.Name,
        };
    }
}

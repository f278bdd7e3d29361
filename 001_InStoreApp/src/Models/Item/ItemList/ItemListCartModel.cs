/*
 * Builds an item-list cart from the backend cart. Each line is converted with its parent cart, and
 * the lines are kept in reverse backend order.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.ItemList;

namespace InStoreApp.Models.Item.ItemList;

public class ItemListCartModel(IEnumerable<ItemListCartLineModel> lines) : ItemCartModel
{
    /// <summary>
    /// Lines are materialized and reversed once, so later changes to the source sequence are not
    /// seen.
    /// </summary>
    private readonly IReadOnlyList<ItemListCartLineModel> _lines = lines.Reverse().ToList();
    public override IReadOnlyList<ItemListCartLineModel> Lines => _lines;

    public static ItemListCartModel FromBackendCart(ItemListCart cart)
    {
        return new ItemListCartModel(cart.Lines.Select(line => ItemListCartLineModel.FromBackendCartLine(line, cart)))
        {
            Id = cart.Id,
            TransactionType = cart.TransactionType,
            Status = cart.Status,
            CreatedDate = cart.CreatedDate,
            CreatedBy = cart.Owner,
        };
    }
}

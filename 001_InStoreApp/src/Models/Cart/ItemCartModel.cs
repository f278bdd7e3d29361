/*
 * Cart whose Lines property is narrowed to item cart lines.
 */
namespace InStoreApp.Models.Cart;

public class ItemCartModel : CartModel
{
    private readonly IReadOnlyList<ItemCartLineModel> _lines = Array.Empty<ItemCartLineModel>();
    
    public override IReadOnlyList<ItemCartLineModel> Lines => _lines;
}

/*
 * Cart whose Lines property is narrowed to storage cart lines, defaulting to empty.
 */
namespace InStoreApp.Models.Cart;

public class StorageCartModel : CartModel
{
    private readonly IReadOnlyList<StorageCartLineModel> _lines = Array.Empty<StorageCartLineModel>();
    
    public override IReadOnlyList<StorageCartLineModel> Lines => _lines;
}

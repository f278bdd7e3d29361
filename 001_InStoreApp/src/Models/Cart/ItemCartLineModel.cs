/*
 * Adds item identity, quantity and prices to a cart line; quantity and both prices raise change
 * notifications, while ItemIdentifier and Item are plain properties.
 */
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Models.Cart;

public abstract class ItemCartLineModel : CartLineModel
{
    public ItemIdentifier ItemIdentifier { get; set; }

    public ItemModel Item { get; set; }
    
    private ItemQuantity _quantity;
    public ItemQuantity Quantity
    {
        get => _quantity;
        set
        {
            SetProperty(ref _quantity, value);
            // Raised after every assignment, even when SetProperty found no change, so bindings on
            // HasQuantitySet re-evaluate.
            OnPropertyChanged(nameof(HasQuantitySet));
        }
    }

    public bool HasQuantitySet => Quantity.Quantity != 0;

    private decimal? _price;
    public decimal? Price
    {
        get => _price;
        set => SetProperty(ref _price, value);
    }

    private decimal? _promotionprice;
    public decimal? PromotionPrice
    {
        get => _promotionprice;
        set => SetProperty(ref _promotionprice, value);
    }
}

/*
 * Declares the cart and cart-line types for item lists. ItemListCart fixes its transaction type to
 * TransactionType.ItemList and passes everything else to BaseCart. ItemListCartLine forwards to
 * ItemCartLine, so its quantity may be left null.
 */
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.ItemList;

public class ItemListCart : BaseCart<ItemListCartLine>
{
    public ItemListCart(Guid id, int storeNumber, string? owner, byte[] rowVersion) : base(TransactionType.ItemList, id, storeNumber, owner, rowVersion)
    {
    }
}

public class ItemListCartLine : ItemCartLine
{
    public ItemListCartLine(Guid id, Item item, ItemQuantity? quantity = null) : base(id, item, quantity)
    {
    }
}

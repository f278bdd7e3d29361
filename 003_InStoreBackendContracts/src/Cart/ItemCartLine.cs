/*
 * Cart line for a single item, with its quantity and optional regular and promotion prices.
 */
using System;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.Cart
{
    public abstract class ItemCartLine : BaseCartLine
    {
        protected ItemCartLine(Guid id, Item item, ItemQuantity? quantity = default, decimal? price = default, decimal? promotionPrice = default) : base(id)
        {
            Item = item;
            // When no quantity is passed, the line defaults to one piece, so Quantity is never
            // null after construction.
            Quantity = quantity ?? new ItemQuantity { Quantity = decimal.One, UnitOfMeasure = UnitOfMeasure.Piece };
            Price = price;
            PromotionPrice = promotionPrice;
        }

        public Item Item { get; set; }

        public ItemQuantity Quantity { get; set; }

        public decimal? Price { get; set; }

        public decimal? PromotionPrice { get; set; }
    }
}

/*
 * An item amount paired with its unit of measure.
 */
namespace InStoreBackend.Contracts.Common
{
    public class ItemQuantity
    {
        public decimal Quantity { get; set; }

        public UnitOfMeasure UnitOfMeasure { get; set; }
    }
}

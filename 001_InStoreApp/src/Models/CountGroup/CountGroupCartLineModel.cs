/*
 * Maps a backend count-group cart line into the app's line model, copying the shared line fields
 * and two count-group flags unchanged.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Models.CountGroup
{
    public class CountGroupCartLineModel : CartLineModel
    {
        public bool IsCounted { get; set; }

        public bool IsExternal { get; set; }

        /// <summary>
        /// A null line throws, as its members are read without checks.
        /// </summary>
        public static CountGroupCartLineModel FromBackendCartLine(CountGroupCartLine line)
        {
            return new CountGroupCartLineModel
            {
                Gtin = line.Gtin,
                Item = ItemModel.FromBackendItem(line.Item),
                Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity),
                IsCounted = line.IsCounted,
                IsExternal = line.IsExternal

            };
        }
    }
}

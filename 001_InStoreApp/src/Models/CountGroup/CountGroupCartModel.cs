/*
 * Builds the app's count-group cart from the backend cart, converting each backend line through
 * the line model's factory and copying header fields.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Models.CountGroup
{
    public class CountGroupCartModel : CartModel
    {
        /// <summary>
        /// Defaults to an empty list rather than null when the cart is built directly.
        /// </summary>
        public IList<CountGroupCartLineModel> Lines { get; set; } =
            new List<CountGroupCartLineModel>();

        public string ExternalId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Owner maps to CreatedBy, and ToList builds the lines eagerly into a new list.
        /// </summary>
        public static CountGroupCartModel FromBackendCart(CountGroupCart cart)
        {
            return new CountGroupCartModel
            {
                Id = cart.Id,
                TransactionType = cart.TransactionType,
                Status = cart.Status,
                CreatedDate = cart.CreatedDate,
                Lines = cart.Lines.Select(CountGroupCartLineModel.FromBackendCartLine).ToList(),
                CreatedBy = cart.Owner,
                ExternalId = cart.ExternalId,
                Name = cart.Name
            };
        }
    }
}

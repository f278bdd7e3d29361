/*
 * Builds the app's goods-receival order cart from the backend cart, converting each line through
 * GoodsReceivalOrderCartLineModel.FromBackendCartLine and copying the order number and header
 * fields.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStoreApp.Models.Procurement.GoodsReceivalOrder
{
    public class GoodsReceivalOrderCartModel : CartModel
    {
        /// <summary>
        /// No initializer, so null until assigned.
        /// </summary>
        public IList<GoodsReceivalOrderCartLineModel> Lines { get; set; }

        /// <summary>
        /// FromBackendCart turns a null backend order number into an empty string, matching this
        /// default.
        /// </summary>
        public string OrderNumber { get; set; } = string.Empty;

        public static GoodsReceivalOrderCartModel FromBackendCart(GoodsReceivalOrderCart cart)
        {
            return new GoodsReceivalOrderCartModel
            {
                Id = cart.Id,
                TransactionType = cart.TransactionType,
                Status = cart.Status,
                CreatedDate = cart.CreatedDate,
                Lines = cart.Lines.Select(GoodsReceivalOrderCartLineModel.FromBackendCartLine).ToList(),
                CreatedBy = cart.Owner,
                OrderNumber = cart.OrderNumber ?? string.Empty
            };
        }
    }
}

/*
 * Builds the app's manual goods-receival cart from the backend cart, converting each line with
 * GoodsReceivalManualCartLineModel.FromBackendCartLine and mapping Owner to CreatedBy.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreApp.Models.GoodsReceival
{
    public class GoodsReceivalManualCartModel : CartModel
    {
        /// <summary>
        /// Null until assigned; FromBackendCart sets it to a new list built eagerly with ToList.
        /// </summary>
        public IList<GoodsReceivalManualCartLineModel> Lines { get; set; }

        public static GoodsReceivalManualCartModel FromBackendCart(GoodsReceivalManualCart cart)
        {
            return new GoodsReceivalManualCartModel
            {
                Id = cart.Id,
                TransactionType = cart.TransactionType,
                Status = cart.Status,
                CreatedDate = cart.CreatedDate,
                Lines = cart.Lines.Select(GoodsReceivalManualCartLineModel.FromBackendCartLine).ToList(),
                CreatedBy = cart.Owner
            };
        }
    }
}

/*
 * Builds the app's count-list cart from the backend cart, converting each line with
 * CountListCartLineModel.FromBackendCartLine and mapping Owner to CreatedBy.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.CountList;

namespace InStoreApp.Models.CountList
{
    public class CountListCartModel : CartModel
    {
        /// <summary>
        /// Has no initializer, so it stays null unless set, unlike the count-group cart's list.
        /// </summary>
        public IList<CountListCartLineModel> Lines { get; set; }

        public static CountListCartModel FromBackendCart(CountListCart cart)
        {
            return new CountListCartModel
            {
                Id = cart.Id,
                TransactionType = cart.TransactionType,
                Status = cart.Status,
                CreatedDate = cart.CreatedDate,
                Lines = cart.Lines.Select(CountListCartLineModel.FromBackendCartLine).ToList(),
                CreatedBy = cart.Owner
            };
        }
    }
}

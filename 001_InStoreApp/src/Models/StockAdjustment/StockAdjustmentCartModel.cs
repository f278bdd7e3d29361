/*
 * Builds the stock-adjustment cart model from a backend cart, converting each line with the whole
 * cart as context and keeping the lines in reverse of backend order.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.StockAdjustment;


namespace InStoreApp.Models.StockAdjustment
{
    public class StockAdjustmentCartModel : ItemCartModel
    {
        private readonly IReadOnlyList<StockAdjustmentCartLineModel> _lines;

        public StockAdjustmentCartModel(IEnumerable<StockAdjustmentCartLineModel> lines)
        {
            // Reverse then ToList runs the line conversion once; for example, backend lines A, B,
            // C are stored as C, B, A.
            _lines = lines.Reverse().ToList();
        }

        public override IReadOnlyList<StockAdjustmentCartLineModel> Lines => _lines;

        public ReasonCode ReasonCode { get; set; }

        public static StockAdjustmentCartModel FromBackendCart(StockAdjustmentCart cart)
        {
            return new StockAdjustmentCartModel(cart.Lines.Select(line =>
                StockAdjustmentCartLineModel.FromBackendCartLine(line, cart)))
            {
                Id = cart.Id,
                TransactionType = cart.TransactionType,
                Status = cart.Status,
                CreatedDate = cart.CreatedDate,
                CreatedBy = cart.Owner
            };
        }
    }
}

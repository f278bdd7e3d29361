/*
 * Adds no logic of its own; all behaviour comes from DoneTransactionPage.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockDone
{
    public partial class AdjustStockDonePage : DoneTransactionPage
    {
        /// <summary>
        /// Builds the controls declared in the paired XAML markup.
        /// </summary>
        public AdjustStockDonePage() =>
            InitializeComponent();
    }
}

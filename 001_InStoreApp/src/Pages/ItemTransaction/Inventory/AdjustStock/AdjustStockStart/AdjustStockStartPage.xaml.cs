/*
 * Plain MAUI ContentPage whose only code loads its XAML-defined layout.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockStart
{
    public partial class AdjustStockStartPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent is generated from the XAML file.
        /// </summary>
        public AdjustStockStartPage() =>
            InitializeComponent();
    }
}

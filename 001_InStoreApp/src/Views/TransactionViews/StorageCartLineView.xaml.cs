/*
 * MAUI content view code-behind; its constructor builds the XAML-declared layout through
 * InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Views.TransactionViews {
    
    
    public partial class StorageCartLineView : ContentView {
        public StorageCartLineView() {
            InitializeComponent();
        }
    }
}

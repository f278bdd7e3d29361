namespace InStoreApp.CustomControls
{
    public partial class OrSeparator : Microsoft.Maui.Controls.ContentView
    {
        public OrSeparator()
        {
            // Builds the child views declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}

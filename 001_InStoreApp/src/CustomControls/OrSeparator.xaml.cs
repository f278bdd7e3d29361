namespace InStoreApp.CustomControls
{
    [Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("CustomControls/OrSeparator.xaml")]
    public partial class OrSeparator : Microsoft.Maui.Controls.ContentView
    {
        /// <summary>
        /// Markup sets theme colours and the translated "or" text, not this class.
        /// </summary>
        public OrSeparator()
        {
            // Builds the tree from OrSeparator.xaml; nothing exists until this runs.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a content view whose layout comes entirely from its XAML.
 */
using InStoreApp.Bottomsheets.SelectCountGroup;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace InStoreApp.Views.Search
{
    public partial class SelectCountGroupView : ContentView
    {
        public SelectCountGroupView()
        {
            // Must run first so elements named in the XAML exist.
            InitializeComponent();
        }
    }
}

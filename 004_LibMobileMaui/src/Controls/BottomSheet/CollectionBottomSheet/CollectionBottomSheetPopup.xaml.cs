/*
 * A bottom-sheet popup that places a caller-supplied collection view and filter bar under a search
 * bar. It exposes these views and its search settings as bindable properties that default to
 * two-way binding. The frame around the search bar changes its stroke colour when the bar gains
 * focus and restores it when focus is lost. The bar can take focus automatically once the sheet
 * has loaded. Pressing the search button drops focus, which runs the unfocus handler and returns
 * the frame to its resting stroke.
 */
namespace LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet
{
    public partial class CollectionBottomSheetPopup : BottomSheetPopup
    {
        /// <summary>
        /// Both view properties default to null, so their slots show nothing until a view is
        /// assigned or bound.
        /// </summary>
        public static global::Microsoft.Maui.Controls.BindableProperty CollectionProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("Collection", typeof(global::Microsoft.Maui.Controls.View), typeof(global::LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.CollectionBottomSheetPopup), null, global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public static global::Microsoft.Maui.Controls.BindableProperty FilterBarProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FilterBar", typeof(global::Microsoft.Maui.Controls.View), typeof(global::LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.CollectionBottomSheetPopup), null, global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        /// <summary>
        /// Only the Loaded handler reads this flag, so changing it after the sheet has loaded does
        /// not move focus.
        /// </summary>
        public static global::Microsoft.Maui.Controls.BindableProperty FocusEntryProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FocusEntry", typeof(bool), typeof(global::LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.CollectionBottomSheetPopup), false, global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        /// <summary>
        /// Defaults to an empty string rather than null, so a binding reads a string even when
        /// nothing has been set.
        /// </summary>
        public static global::Microsoft.Maui.Controls.BindableProperty PlaceholderProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("Placeholder", typeof(string), typeof(global::LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.CollectionBottomSheetPopup), string.Empty, global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public static global::Microsoft.Maui.Controls.BindableProperty FocusColorProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FocusColor", typeof(global::Microsoft.Maui.Graphics.Color), typeof(global::LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.CollectionBottomSheetPopup), global::Microsoft.Maui.Graphics.Colors.Transparent, global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public global::Microsoft.Maui.Graphics.Color FocusColor
        {
            get => (global::Microsoft.Maui.Graphics.Color)GetValue(FocusColorProperty);
            set => SetValue(FocusColorProperty, value);
        }
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }
        public bool FocusEntry
        {
            get => (bool)GetValue(FocusEntryProperty);
            set => SetValue(FocusEntryProperty, value);
        }
        public global::Microsoft.Maui.Controls.View FilterBar
        {
            get => (global::Microsoft.Maui.Controls.View)GetValue(FilterBarProperty);
            set => SetValue(FilterBarProperty, value);
        }
        public global::Microsoft.Maui.Controls.View Collection
        {
            get => (global::Microsoft.Maui.Controls.View)GetValue(CollectionProperty);
            set => SetValue(CollectionProperty, value);
        }

        /// <summary>
        /// InitializeComponent builds the XAML tree and assigns the named SearchFrame and SearchBar
        /// elements that the handlers below use. Those handlers depend on it having run first.
        /// </summary>
        public CollectionBottomSheetPopup()
        {
            InitializeComponent();
        }

        private void SearchBar_Focused(object sender, global::Microsoft.Maui.Controls.FocusEventArgs e)
        {
            // Sets the highlighted stroke while the search bar holds focus. SearchBar_Unfocused
            // puts back the resting stroke.
            SearchFrame.Stroke = global::Microsoft.Maui.Graphics.Color.FromArgb("#2C7763");
        }

        private void SearchBar_Unfocused(object sender, global::Microsoft.Maui.Controls.FocusEventArgs e)
        {
            SearchFrame.Stroke = global::Microsoft.Maui.Graphics.Color.FromArgb("#424242");
        }

        private void CollectionBottomSheetView_Loaded(object sender, global::System.EventArgs e)
        {
            // Focus is requested only after the sheet has loaded, so the search bar is already
            // attached when asked to focus. If FocusEntry is false, the sheet opens without an
            // active search field.
            if (FocusEntry)
            {
                SearchBar.Focus();
            }
        }

        private void SearchBar_SearchButtonPressed(object sender, global::System.EventArgs e)
        {
            // Dropping focus after a search is submitted raises Unfocused, so SearchBar_Unfocused
            // also resets the frame stroke.
            SearchBar.Unfocus();
        }
    }
}

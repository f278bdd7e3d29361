namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets.CollectionBottomSheet;

using CommunityToolkit.Maui.Behaviors;

using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

/// <summary>
/// Represents a bottom sheet popup that displays a collection with search functionality.
/// </summary>
public partial class CollectionBottomSheetPopup : BottomSheetPopup
{
    #region Properties

    /// <summary>
    /// Gets or sets the surface color for the bottom sheet.
    /// </summary>
    public Color SurfaceColor { get => (Color)GetValue(SurfaceColorProperty); set => SetValue(SurfaceColorProperty, value); }

    /// <summary>
    /// Gets or sets the filter bar view for the bottom sheet.
    /// </summary>
    public View FilterBar { get => (View)GetValue(FilterBarProperty); set => SetValue(FilterBarProperty, value); }

    /// <summary>
    /// Gets or sets the collection view for the bottom sheet.
    /// </summary>
    public View Collection { get => (View)GetValue(CollectionProperty); set => SetValue(CollectionProperty, value); }

    /// <summary>
    /// The bindable property for the collection view.
    /// </summary>
    public static BindableProperty CollectionProperty = BindableProperty.Create(nameof(Collection), typeof(View), typeof(CollectionBottomSheetPopup));

    /// <summary>
    /// The bindable property for the filter bar.
    /// </summary>
    public static BindableProperty FilterBarProperty = BindableProperty.Create(nameof(FilterBar), typeof(View), typeof(CollectionBottomSheetPopup));

    /// <summary>
    /// The bindable property for the surface color.
    /// </summary>
    public static BindableProperty SurfaceColorProperty = BindableProperty.Create(nameof(SurfaceColor), typeof(Color), typeof(CollectionBottomSheetPopup));

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionBottomSheetPopup"/> class.
    /// </summary>
    public CollectionBottomSheetPopup()
    {
        // Must run before any focus event fires: it assigns searchframe, which both handlers
        // dereference, and builds the bindings that read SurfaceColor, FilterBar and Collection
        // from this instance.
        InitializeComponent();
    }

    /// <summary>
    /// Handles the search bar focused event to change the border color.
    /// </summary>
    private void SearchBar_Focused(object sender, FocusEventArgs e)
    {
        // Six-digit hex gives an opaque colour. The XAML sets no BorderColor, so the frame keeps
        // its default border until the first focus.
        searchframe.BorderColor = Color.FromArgb("#2C7763");
    }

    /// <summary>
    /// Handles the search bar unfocused event to reset the border color.
    /// </summary>
    private void SearchBar_Unfocused(object sender, FocusEventArgs e)
    {
        // Sets a fixed grey rather than restoring the earlier border, so after the first focus
        // change any other BorderColor is lost.
        searchframe.BorderColor = Color.FromArgb("#424242");
    }
}

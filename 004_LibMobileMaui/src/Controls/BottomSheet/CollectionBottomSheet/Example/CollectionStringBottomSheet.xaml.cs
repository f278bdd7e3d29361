using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.Example;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.Example;

/// <summary>
/// XAML page demonstrating popup with collection of strings
/// </summary>
public partial class CollectionStringBottomSheet : CollectionBottomSheetPopup
{
    public CollectionStringBottomSheet()
    {
        // This builds the FilterBar and Collection content declared in the paired XAML.
        InitializeComponent();
    }
}

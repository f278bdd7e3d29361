/*
 * Bottom-sheet popup that builds its XAML-defined layout and handles an entry losing focus.
 */
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Bottomsheets.Packaging;

public partial class PackagingBottomsheet : BottomSheetPopup
{
    public PackagingBottomsheet()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Calls Unfocus on the entry that raised the event and ignores senders that are not an Entry.
    /// </summary>
    void Entry_OnUnfocused(object sender, FocusEventArgs e)
    {
        if(sender is Entry senderEntry)
            senderEntry.Unfocus();
    }
}

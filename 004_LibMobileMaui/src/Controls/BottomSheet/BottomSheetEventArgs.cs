/*
 * Event data carrying the bottom-sheet content view that was pushed or popped.
 */
using System;
namespace LibMobileMaui.Controls.BottomSheet;

public class BottomSheetEventArgs : EventArgs
{
    public BottomSheetContentView View { get; private set; }

    public BottomSheetEventArgs(BottomSheetContentView view)
    {
        View = view;
    }
}

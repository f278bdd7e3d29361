using AsyncAwaitBestPractices;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.KeyboardManager;

namespace InStoreApp.Bottomsheets.ReasonActionCode;

/// <summary>
/// The sheet's layout is built in code by InitializeComponent (ReasonActionCodeBottomsheet.Layout.cs);
/// its bindings expect a ReasonActionCodeBottomsheetModel.
/// </summary>
public partial class ReasonActionCodeBottomsheet : BottomSheetPopup
{
    /// <summary>
    /// The sheet itself, as the root name of the layout.
    /// </summary>
    private ReasonActionCodeBottomsheet ReasonActionBottomsheet;

    /// <summary>
    /// The main quantity field.
    /// </summary>
    private NoUnderlineEntry Entry;

    public ReasonActionCodeBottomsheet()
    {
        InitializeComponent();
    }

    private void Entry_OnLoaded(object? sender, EventArgs e)
    {
        // The main quantity field takes the focus as soon as the sheet shows, so a quantity can
        // be typed at once.
        if (sender == Entry)
        {
            Entry.Focus();
        }
    }

    private void NoUnderlineEntry_Focused(object? sender, FocusEventArgs e)
    {
        if (sender is NoUnderlineEntry entry)
        {
            // Selection runs through the dispatcher so it is applied after the focus change
            // completes; typing then replaces the whole value.
            SelectText(entry).SafeFireAndForget();
        }
    }

    private void NoUnderlineEntry_Unfocused(object? sender, FocusEventArgs e)
    {
        if (sender is NoUnderlineEntry entry)
        {
            KeyboardManager.HideKeyboard(entry);
        }
    }

    private async Task SelectText(NoUnderlineEntry entry)
    {
        await Dispatcher.DispatchAsync(() =>
        {
            entry.CursorPosition = 0;
            entry.SelectionLength = entry.Text?.Length ?? 0;
        });
    }
}

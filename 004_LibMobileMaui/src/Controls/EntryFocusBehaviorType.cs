namespace LibMobileMaui.Controls;

/// <summary>
/// Where the cursor goes when a NoUnderlineEntry gets focus.
/// </summary>
public enum EntryFocusBehaviorType
{
    Start,
    End,
    SelectAll
}

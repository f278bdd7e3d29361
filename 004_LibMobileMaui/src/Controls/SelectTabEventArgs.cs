namespace LibMobileMaui.Controls;

/// <summary>
/// Args to select a tab.
/// </summary>
public class SelectTabEventArgs
{
    /// <summary>
    /// Page model.
    /// </summary>
    public required Type PageModel { get; set; }

    /// <summary>
    /// Page lifecycle en-/disabled state.
    /// </summary>
    public bool PageLifecycleEnabled { get; set; } = true;
}

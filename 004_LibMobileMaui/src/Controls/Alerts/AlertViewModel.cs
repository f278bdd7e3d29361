/*
 * Abstract base holding an alert's title, message and footer text, plus two closing options.
 */
namespace LibMobileMaui.Controls.Alerts;

public abstract class AlertViewModel
{
    public string TitleText { get; set; }
    public string MessageText { get; set; }
    public string FooterText { get; set; }

    /// <summary>
    /// Both closing options default to true.
    /// </summary>
    public bool CanCloseByClickingOnBackground { get; set; } = true;
    public bool IsCloseButtonVisible { get; set; } = true;
}

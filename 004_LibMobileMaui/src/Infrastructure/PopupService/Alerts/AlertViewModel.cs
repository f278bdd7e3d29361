/*
 * Base data for alerts: title, message and footer text, and whether a background tap may close it
 * (on by default).
 */
namespace LibMobileMaui.Infrastructure.PopupService.Alerts
{
    public abstract class AlertViewModel
    {
        public bool CanCloseByClickingOnBackground { get; set; } = true;
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        public string FooterText { get; set; }
    }
}

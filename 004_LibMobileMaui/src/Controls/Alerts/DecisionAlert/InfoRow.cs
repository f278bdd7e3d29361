namespace LibMobileMaui.Controls.Alerts.DecisionAlert;

/// <summary>
/// One "label: value" line of a decision alert.
/// </summary>
public record InfoRow(string Label, string Value);

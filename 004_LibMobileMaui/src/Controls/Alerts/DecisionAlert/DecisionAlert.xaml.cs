/*
 * Builds the alert's controls, then colors Secondary's text with Primary's background.
 */
using System.Diagnostics.CodeAnalysis;

namespace LibMobileMaui.Controls.Alerts.DecisionAlert;

public partial class DecisionAlert
{
	public DecisionAlert()
	{
		InitializeComponent();
        Secondary.TextColor = Primary.BackgroundColor;
    }
}

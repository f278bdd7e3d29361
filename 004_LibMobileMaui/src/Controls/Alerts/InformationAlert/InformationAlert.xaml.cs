/*
 * Code-behind for a XAML-defined alert, whose constructor only builds the markup-declared content.
 */
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls.Shapes;
using Mopups.Interfaces;

namespace LibMobileMaui.Controls.Alerts.InformationAlert;
public partial class InformationAlert
{
	public InformationAlert()
	{
		InitializeComponent();
	}
}

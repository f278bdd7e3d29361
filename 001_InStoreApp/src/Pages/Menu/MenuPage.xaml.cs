/*
 * Flyout menu page whose constructor builds its layout from the paired XAML.
 */
using CommunityToolkit.Maui.Behaviors;

namespace InStoreApp.Pages.Menu;

public partial class MenuPage : FlyoutPage
{
	public MenuPage()
	{
		InitializeComponent();
	}
}

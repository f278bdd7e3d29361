/*
 * Code-behind for a content view whose constructor only builds the layout declared in its XAML
 * markup.
 */
using InStoreApp.Bottomsheets;
using InStoreApp.Bottomsheets.ShelfLocations;
using InStoreApp.Models.ShelfLocation;

namespace InStoreApp.Views.TransactionViews;

public partial class ShelfLocationSearchView : ContentView
{
	public ShelfLocationSearchView()
	{
		InitializeComponent();
	}
}

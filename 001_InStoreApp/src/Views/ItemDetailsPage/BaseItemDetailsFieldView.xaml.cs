/*
 * Code-behind for a content view whose constructor loads its XAML-defined layout.
 */
using LibMobileMaui.Controls;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class BaseItemDetailsFieldView : ContentView
{
	public BaseItemDetailsFieldView()
	{
		InitializeComponent();
	}
}

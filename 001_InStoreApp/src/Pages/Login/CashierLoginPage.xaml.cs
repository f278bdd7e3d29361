/*
 * Page code-behind; construction only loads the XAML-declared layout.
 */
namespace InStoreApp.Pages.Login;
 
public partial class CashierLoginPage : ContentPage
{
	public CashierLoginPage()
	{
		// Creates the XAML-declared controls; named elements are null before this.
		InitializeComponent();
	}
}

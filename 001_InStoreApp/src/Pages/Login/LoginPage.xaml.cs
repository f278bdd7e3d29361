/*
 * Backs a MAUI content page whose constructor only builds its XAML-declared controls.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.Login;

public partial class LoginPage : ContentPage
{
	public LoginPage()
	{
		InitializeComponent();
	}
}

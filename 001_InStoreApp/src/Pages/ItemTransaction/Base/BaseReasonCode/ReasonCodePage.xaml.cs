/*
 * Code-behind for a XAML content page; its constructor only calls InitializeComponent.
 */
using InStoreApp.Pages.RegistrationPages.CreatePassword;
using InStoreApp.Resources;
using InStoreApp.Services.Language;
using InStoreApp.Models;
using InStoreApp.Models.Enums;
using InStoreApp.Options;
using InStoreApp.Message;

namespace InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;

public partial class ReasonCodePage : ContentPage
{
	public ReasonCodePage()
	{
		// Builds the elements declared in the page's XAML, so it must run before code touches
		// them.
		InitializeComponent();
	}
}

/*
 * A content view whose constructor only builds the controls declared in its XAML markup.
 */
namespace InStoreApp.Views.TransactionViews
{
	public partial class LineSectionButton : ContentView
	{
		public LineSectionButton()
		{
			this.InitializeComponent();
		}
	}
}

/*
 * Defines a content page whose constructor only sets up its declared components.
 */
namespace InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

public partial class DoneTransactionPage : ContentPage
{
    public DoneTransactionPage()
    {
        InitializeComponent();
    }
}

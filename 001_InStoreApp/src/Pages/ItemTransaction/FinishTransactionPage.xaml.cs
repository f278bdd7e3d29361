namespace InStoreApp.Pages.ItemTransaction;

/// <summary>
/// Shared finish step: the template shows the summary, the comment and the confirm button of a
/// FinishTransactionPageModel; a derived page's own content goes below the comment.
/// </summary>
public partial class FinishTransactionPage : ContentPage
{
    public FinishTransactionPage()
    {
        InitializeComponent();
    }
}

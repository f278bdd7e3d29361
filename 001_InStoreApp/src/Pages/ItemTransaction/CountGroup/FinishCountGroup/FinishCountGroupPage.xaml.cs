namespace InStoreApp.Pages.ItemTransaction.CountGroup.FinishCountGroup;

public partial class FinishCountGroupPage : FinishTransactionPage
{
    public FinishCountGroupPage()
    {
        // The XAML root must stay InStoreApp.Pages.ItemTransaction.FinishTransactionPage, matching
        // the base type.
        InitializeComponent();
    }
}

namespace InStoreApp.Pages.ItemTransaction.CountGroup.FinishCountGroup;

public partial class FinishCountGroupPage : FinishTransactionPage
{
    public FinishCountGroupPage()
    {
        // The XAML root must stay FinishTransactionPage from this namespace, matching the base
        // type.
        InitializeComponent();
    }
}

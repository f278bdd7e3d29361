namespace InStoreApp.Pages.ItemTransaction.CountList.FinishCountList;

public partial class FinishCountListPage : FinishTransactionPage
{
    public FinishCountListPage()
    {
        // The XAML root must stay FinishTransactionPage, matching this class's base type.
        InitializeComponent();
    }
}

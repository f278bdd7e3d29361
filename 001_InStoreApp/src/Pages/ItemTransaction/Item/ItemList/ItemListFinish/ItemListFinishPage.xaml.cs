namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListFinish;

public partial class ItemListFinishPage : FinishTransactionPage
{
    public ItemListFinishPage()
    {
        // The XAML root must stay FinishTransactionPage, matching this class's base type.
        InitializeComponent();
    }
}

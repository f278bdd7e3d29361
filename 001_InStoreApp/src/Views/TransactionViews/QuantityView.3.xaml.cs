namespace InStoreApp.Views.TransactionViews;

public partial class QuantityView : ContentView
{
}

/*
 * Swallows the back-button press and, on the main thread after a short delay, runs the bound page
 * model's back command instead.
 */
using System.Threading.Tasks;
using AsyncAwaitBestPractices;

namespace InStoreApp.Pages.Transaction.Base.BaseTransaction;

public partial class TransactionPage : ContentPage
{
    public TransactionPage()
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
    {
        // Not awaited, because the override must return its bool synchronously.
        MainThread.BeginInvokeOnMainThread(() => HandleBackButton().SafeFireAndForget());
        return true; // Zawsze anuluj domyślną nawigację
    }
    
    private async Task HandleBackButton()
    {
        await Task.Delay(100);
        
        // With any other binding context, the press is simply swallowed.
        if (BindingContext is TransactionPageModel model)
        {
            await model.BackCommand.ExecuteAsync();
        }
    }
}

/*
 * Code-behind for a quantity entry on a cart line. Focusing highlights the frame, selects the
 * whole text and records the keyboard as visible in app state. Losing focus collapses the line,
 * discards the pending quantity and restores the frame colour. A messenger registration lets other
 * code force the entry to lose focus.
 */
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Models.Cart;
using InStoreApp.Resources.Styles;
using LibMobileMaui.Controls;
using LibMobileMaui.Infrastructure.KeyboardManager;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Globalization;
using System.Threading.Tasks;

namespace InStoreApp.Views.TransactionViews;

public partial class QuantityView : ContentView
{
    public QuantityView()
    {
        InitializeComponent();
        // Each NoUnderlineEntryUnfocusMessage hides the keyboard before unfocusing, and the
        // unfocus in turn runs the Unfocused handler below.
        WeakReferenceMessenger.Default.Register<QuantityView, NoUnderlineEntryUnfocusMessage>(this, (r, m) =>
        {
            KeyboardManager.HideKeyboard(NoUnderlineEntry);
            NoUnderlineEntry.Unfocus();
        });
    }

    private void NoUnderlineEntry_Unfocused(object? sender, FocusEventArgs e)
    {
        // BindingContext must be an ItemCartLineModel; any other type throws on this cast.
        ItemCartLineModel dataContext = (ItemCartLineModel)BindingContext;
        dataContext.Expanded = false;
        // Resetting NewQuantity to the committed Quantity drops any unconfirmed edit.
        dataContext.Quantity.NewQuantity = dataContext.Quantity.Quantity;
        if (sender is Entry entry)
        {
            var formatted = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#}", dataContext.Quantity.Quantity);
            Task.Run(async () =>
            {
                await Task.Yield();
            }).SafeFireAndForget();
            EntryFrame.Stroke = AppColors.ContrastDefault;
        }
    }

    private void NoUnderlineEntry_Focused(object? sender, FocusEventArgs e)
    {
        if (sender is Entry entry)
        {
            EntryFrame.Stroke = AppColors.PrimaryDefault;
            // The selection is dispatched so the whole text is highlighted once focus settles, and
            // typing then replaces it.
            SelectText(entry).SafeFireAndForget();
        }
        // The state update runs even when sender is not an Entry, and is skipped if no IAppState
        // service is registered.
        var state = IPlatformApplication.Current.Services.GetService<InStoreApp.Infrastructure.State.IAppState>();
        if (state != null)
        {
            var value = new InStoreApp.Infrastructure.State.KeyboardVisibility() { IsKeyboardVisible = true };
            state.KeyboardVisibility.Set(value);
        }
    }

    public async Task SelectText(Entry entry)
    {
        await Dispatcher.DispatchAsync(() =>
        {
            entry.CursorPosition = 0;
            // Null text gives a zero-length selection.
            entry.SelectionLength = entry.Text == null ? 0 : entry.Text.Length;
        });
    }

    private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
    {
        // Tapping the surrounding area focuses the entry only when it is enabled.
        if (NoUnderlineEntry.IsEnabled)
            NoUnderlineEntry.Focus();
    }
}

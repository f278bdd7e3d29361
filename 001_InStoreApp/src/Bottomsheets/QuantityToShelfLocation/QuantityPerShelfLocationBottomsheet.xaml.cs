/*
 * Keeps the view model in step with focus changes on the quantity entries of a bottom sheet popup.
 * On focus, a blank entry gets "0", its text is selected, the model rechecks saving and records
 * the focused shelf location. On unfocus it rechecks and clears that record. The first loaded
 * entry is remembered.
 */
using AsyncAwaitBestPractices;
using InStoreApp.Models.Stocktaking;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using Microsoft.Maui.Controls.Xaml;
using Mopups.Pages;

namespace InStoreApp.Bottomsheets.QuantityToShelfLocation;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class QuantityPerShelfLocationBottomsheet : BottomSheetPopup
{
  /// <summary>
  /// Set by the first entry whose Loaded event fires; later entries leave it unchanged.
  /// </summary>
  private Entry? _firstEntry;

  public QuantityPerShelfLocationBottomsheet()
  {
    InitializeComponent();
  }

  private void NoUnderlineEntry_Focused(object sender, FocusEventArgs e)
  {
    Entry entry = (Entry)sender;
    if (string.IsNullOrWhiteSpace(entry.Text))
    {
      // Blank text becomes "0" before selection, so the selection covers a value.
      entry.Text = "0";
    }
    SelectText(entry).SafeFireAndForget();

    if (BindingContext is not QuantityPerShelfLocationBottomsheetModel viewModel)
    {
      return;
    }
    viewModel.CheckSave();

    // Only entries bound to a QuantityPerShelfLocation change the focused record.
    if (entry.BindingContext is QuantityPerShelfLocation focusedLocation)
    {
      viewModel.CurrentlyFocusedShelfQuantity = focusedLocation;
    }
  }

  public async Task SelectText(Entry entry)
  {
    // Without dispatching, then this would be executed before the focus was given to the entry, so no text would be selected.
    await Dispatcher.DispatchAsync(() =>
      {
        entry.CursorPosition = 0;
        // Selects all text, e.g. "12" gives length 2; null text gives 0.
        entry.SelectionLength = entry.Text == null ? 0 : entry.Text.Length;
      }
    );
  }

  private void NoUnderlineEntry_Unfocused(object sender, FocusEventArgs e)
  {
    if (BindingContext is QuantityPerShelfLocationBottomsheetModel viewModel)
    {
      viewModel.CheckSave();
      if (((Entry)sender).BindingContext is QuantityPerShelfLocation)
      {
        // Cleared so the record only lasts while a shelf entry has focus.
        viewModel.CurrentlyFocusedShelfQuantity = null;
      }
    }
  }

  private void NoUnderlineEntry_Loaded(object sender, EventArgs e)
  {
    if (_firstEntry != null)
    {
      return;
    }
    _firstEntry = (Entry)sender;
  }
}

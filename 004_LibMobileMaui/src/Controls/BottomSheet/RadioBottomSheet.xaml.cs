/*
 * Copies a radio button's displayed content and value, as strings, into the popup's view model
 * when its checked state changes.
 */
using LibMobileMaui.Controls;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class RadioBottomSheet : BottomSheetPopup
{
    public RadioBottomSheet()
    {
        InitializeComponent();
    }

    private void RadioButtonOnChecked(object sender, CheckedChangedEventArgs e)
    {
        if (sender is not RadioButton radioButton)
            return;

        // Without a RadioBottomSheetViewModel as binding context, the event is ignored.
        if (BindingContext is not RadioBottomSheetViewModel vm)
            return;

        if (radioButton.Content != null)
        {
            vm.SelectedText = radioButton.Content.ToString();
            // The notification is raised on this popup, under the view model property's name.
            OnPropertyChanged(nameof(vm.SelectedText));
        }

        if (radioButton.Value != null)
        {
            vm.SelectedItem = radioButton.Value.ToString();
            OnPropertyChanged(nameof(vm.SelectedItem));
        }
    }
}

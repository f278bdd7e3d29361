/*
 * Holds the state behind a bottom sheet popup of radio buttons: the buttons, selected text and
 * item, font family and separator visibility. Assigning SelectedItem runs SelectionChangeCommand
 * with the new value when SetProperty returns true.
 */
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using System.Windows.Input;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class RadioBottomSheetViewModel : BottomSheetPopupViewModel
{
    private string _fontFamily = "RobotoMedium";

    /// <summary>
    /// Starts as a command that does nothing, so the SelectedItem setter can run it before a caller
    /// assigns a real handler.
    /// </summary>
    public ICommand SelectionChangeCommand
    {
        get;
        set;
    } = new Command(() => { });

    public RadioBottomSheetViewModel(IPopupService popupService, ILibConfig libConfig) : base(popupService, libConfig)
    {

    }

    public List<RadioButton> RadioButtons { get; set; }

    public string SelectedText { get; set; }

    private object _selected;
    public object SelectedItem
    {
        get
        {
            return _selected;
        }
        set
        {
            // Assigning the same value again leaves SetProperty false, so the command does not run
            // twice.
            if (SetProperty(ref _selected, value))
            {
                SelectionChangeCommand?.Execute(value);
            }
        }
    }

    public string FontFamily 
    { 
        get => _fontFamily;
        set => SetProperty(ref _fontFamily, value);
    }

    private bool _isSeparatorVisible = false;
    public bool IsSeparatorVisible
    {
        get => _isSeparatorVisible;
        set => SetProperty(ref _isSeparatorVisible, value);
    }
}

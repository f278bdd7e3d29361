/*
 * A bottom-sheet view model holding items that each pair a text with a flag, passing its two
 * services to the base constructor.
 */
using CommunityToolkit.Mvvm.Input;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using System.Collections.Generic;

namespace LibMobileMaui.Controls.BottomSheet;

public class CheckBoxBottomSheetViewModel : BottomSheetPopupViewModel
{
    /// <summary>
    /// Null until a caller assigns it, since there is no initializer.
    /// </summary>
    public List<CheckBoxButtonModel> CheckBoxButtons { get; set; }

    public CheckBoxBottomSheetViewModel(IPopupService popupService,
                                        ILibConfig libConfig) 
        : base(popupService, libConfig)
    {
    }
}

public class CheckBoxButtonModel
{
    public string Text { get; set; }

    /// <summary>
    /// Defaults to false when an item is created without setting it.
    /// </summary>
    public bool IsActive { get; set; }
}

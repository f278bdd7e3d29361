/*
 * A bottom-sheet view model that adds a settable list of button models and only forwards its popup
 * service and configuration to the base constructor.
 */
using CommunityToolkit.Mvvm.Input;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using System.Collections.Generic;

namespace LibMobileMaui.Controls.BottomSheet;

public class ButtonsBottomSheetViewModel : BottomSheetPopupViewModel
{
    /// <summary>
    /// Has no initializer, so it stays null until a caller assigns a list.
    /// </summary>
    public List<BottomSheetButtonModel> Buttons { get; set; }

    public ButtonsBottomSheetViewModel(IPopupService popupService,
                                       ILibConfig libConfig)
        : base(popupService, libConfig)
    {
    }
}

/*
 * Holds the state for an actions bottom sheet. The constructor copies the display flags and the
 * image size from the library configuration once. The view model also keeps the list of action
 * buttons and the empty-state content. Only ActionButtons raises change notifications, through
 * SetProperty. Every other property is a plain auto-property, so later changes to those are not
 * announced to bindings.
 */
using CommunityToolkit.Mvvm.Input;
using LibMobileMaui;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Graphics;
using Mopups.Services;
using MopupService = Mopups.Services.MopupService;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class ActionsBottomSheet : BottomSheetPopup
{
}

public class ActionsBottomSheetViewModel : BottomSheetPopupViewModel
{
    /// <summary>
    /// The config values are copied here rather than read live, so changing ILibConfig after
    /// construction does not affect this instance.
    /// </summary>
    public ActionsBottomSheetViewModel(IPopupService popupService, ILibConfig libConfig) : base(popupService, libConfig)
    {
        ShowSeparator = libConfig.ShowSeparatorActionsBottomSheet;
        ShowChevronRight = libConfig.ShowChevronRightActionsBottomSheet;
        IsFooterSeparatorVisible = libConfig.IsFooterSeparatorVisible;
        ImageSize = libConfig.ImageSize;
    }

    private List<BottomSheetButtonModel> _actionButtons;
    public List<BottomSheetButtonModel> ActionButtons
    {
        get => _actionButtons;
        set => SetProperty(ref _actionButtons, value);
    }

    public BottomSheetButtonModel SpecialActionButton { get; set; }

    public ImageSource? EmptyImageSource { get; set; }

    public string EmptyMessageText { get; set; }

    public int HeightPercentage { get; set; }
    
    public bool ShowSeparator { get; set; }
    
    public bool ShowChevronRight { get; set; }
    
    public bool IsFooterSeparatorVisible { get; set; }
    
    public double ImageSize { get; set; }
}

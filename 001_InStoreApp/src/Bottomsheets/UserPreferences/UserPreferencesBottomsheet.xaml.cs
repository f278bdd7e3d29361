/*
 * A bottom sheet popup whose content is defined in its XAML markup.
 */
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Bottomsheets.UserPreferences;

public partial class UserPreferencesBottomsheet : BottomSheetPopup
{
    #region Constructor

    /// <summary>
    /// InitializeComponent builds the XAML-declared content; skipping it leaves the sheet without
    /// that content.
    /// </summary>
    public UserPreferencesBottomsheet() => InitializeComponent();

    #endregion
}

/*
 * Empty class with no members, so it holds no button data.
 */
namespace LibMobileMaui.Controls.BottomSheet;

public class RadioButtonModel
{

}

/*
 * ScrollView subclass that adds no members, so it behaves exactly like ScrollView.
 */
namespace LibMobileMaui.Controls;

public class NoAdjustmentScrollView : ScrollView
{
    
}

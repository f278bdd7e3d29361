/*
 * Example subclass that keeps all the base bottom-sheet behaviour, adding no members.
 */
namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets.CollectionBottomSheet.Example
{
    public class CollectionStringBottomSheetViewModel : CollectionBottomSheetViewModel { }


}

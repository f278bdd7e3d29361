namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets.CollectionBottomSheet.Example
{
    public class BottomsheetCollectionItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Adds nothing; all behaviour comes from CollectionBottomSheetViewModel.
    /// </summary>
    public class CollectionStringBottomSheetViewModel : CollectionBottomSheetViewModel { }


}

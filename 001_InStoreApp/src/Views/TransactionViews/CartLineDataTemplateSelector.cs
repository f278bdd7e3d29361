/*
 * Chooses a row template for each cart line in a CollectionView from whether that line or its
 * neighbours are expanded, so rows next to an expanded row can look different. The list of lines
 * is copied from ItemsSource on the first call and reused until ResetItems clears it. Callers
 * should reset it after the source changes, or indexes go stale.
 */
using InStoreApp.Models.Cart;

namespace InStoreApp.Views.TransactionViews
{
    public class CartLineDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedTemplate { get; set; }
        public DataTemplate NotSelectedTemplate { get; set; }
        public DataTemplate TopSectionTemplate { get; set; }
        public DataTemplate BottomSectionTemplate { get; set; }
        public DataTemplate SingleSelectedTemplate { get; set; }
        public DataTemplate SingleNotSelectedTemplate { get; set; }


        private List<CartLineModel>? _items;

        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not CartLineModel itemModel
                || container is not CollectionView itemsView)
                return NotSelectedTemplate;

            // Copied only once, so lines added to the source later are not found.
            _items ??= [.. itemsView.ItemsSource.Cast<CartLineModel>()];

            var i = _items.IndexOf(itemModel);
            // A line missing from the copied list falls back to the plain template.
            if (i == -1)
                return NotSelectedTemplate;

            // when there is a single item
            else if (_items.Count == 1)
                return itemModel.Expanded
                    ? SingleSelectedTemplate
                    : SingleNotSelectedTemplate;

            // default when selected
            else if (itemModel.Expanded)
                return SelectedTemplate;

            // selected is first of top two
            else if (i == 0)
                return _items[1].Expanded
                    ? SingleNotSelectedTemplate
                    : TopSectionTemplate;

            // selected is first of bottom two
            else if (i == _items.Count - 1)
                return _items[i - 1].Expanded
                    ? SingleNotSelectedTemplate
                    : BottomSectionTemplate;

            // seleced is secont of top two
            else if (_items[i - 1].Expanded)
                return TopSectionTemplate;

            // selected is second of bottom two
            else if (_items[i + 1].Expanded)
                return BottomSectionTemplate;

            return NotSelectedTemplate;
        }

        public void ResetItems()
        {
            // The next template selection rebuilds the list from the current ItemsSource.
            _items = null;
        }
    }
}

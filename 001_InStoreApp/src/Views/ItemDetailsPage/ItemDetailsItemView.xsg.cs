/*
 * Builds the visual for one item-details section: a grid with a 25-unit top margin holding a
 * section view in its first row. The bound item serves as both the section's fields and, through
 * its Key, the source of the title and icon, converted by converters looked up by name in
 * application resources.
 */
namespace InStoreApp.Views.ItemDetailsPage {
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    
    
    public partial class ItemDetailsItemView : Microsoft.Maui.Controls.ContentView {
        
        private sealed partial class SectionTemplate {
            
            internal object LoadDataTemplate() {
                ItemDetailsSectionView sectionView = new ItemDetailsSectionView();
                Grid grid = new Grid();
                grid.Margin = new Thickness(0D, 25D, 0D, 0D);
                // The second row is fixed at height 1, and nothing is added to it here.
                grid.RowDefinitions = new RowDefinitionCollection(new RowDefinition[] {
                                new RowDefinition(GridLength.Auto),
                                new RowDefinition(new GridLength(1D))});
                sectionView.SetBinding(ItemDetailsSectionView.TitleProperty, new Binding("Key", BindingMode.OneTime, FindConverter("SectionTitleConverter")));
                Grid.SetRow(sectionView, 0);
                // The "." path binds the whole context object, not one of its properties.
                sectionView.SetBinding(ItemDetailsSectionView.FieldsProperty, new Binding("."));
                sectionView.SetBinding(ItemDetailsSectionView.IconSourceProperty, new Binding("Key", BindingMode.OneTime, FindConverter("SectionIconSourceConverter")));
                grid.Children.Add(sectionView);
                return grid;
            }
            
            private static IValueConverter FindConverter(string key) {
                // Returns null when there is no current application, the key is missing, or the
                // resource is not a converter.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value)) {
                    return value as IValueConverter;
                }
                return null;
            }
        }
    }
}

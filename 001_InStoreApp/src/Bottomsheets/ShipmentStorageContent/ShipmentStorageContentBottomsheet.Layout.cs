/*
 * Builds in code a bottom sheet body with three bordered sections: storage details, creation and
 * modification dates, and the stored items list. Values bind to paths under StorageDetails on the
 * binding context, and captions bind to the language service's indexer.
 */
using InStoreApp.Services.Language;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace InStoreApp.Bottomsheets.ShipmentStorageContent;


public partial class ShipmentStorageContentBottomsheet : LibMobileMaui.Controls.BottomSheet.BottomSheetPopup
{
    private void InitializeComponent()
    {
        var language = LanguageService.Instance;

        SetValue(LibMobileMaui.Controls.BottomSheet.BottomSheetPopup.HeightPercentageProperty, 80);

        var stackLayout = new VerticalStackLayout
        {
            Margin = new Thickness(10),
            Spacing = 10
        };

        var storageBorder = new Border
        {
            Margin = new Thickness(10),
            Padding = new Thickness(10),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20) }
        };

        var storageGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Star)),
            RowSpacing = 10
        };

        var categoryLabel = LanguageLabel("Category");
        categoryLabel.HorizontalOptions = LayoutOptions.Start;
        storageGrid.Add(categoryLabel, 0, 0);

        var categoryBorder = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            Stroke = Brush.Transparent,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15) }
        };
        categoryBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("StorageDetails.Storage.StorageCategory.Color"));

        var categoryNameLabel = new Label
        {
            Padding = new Thickness(5, 2),
            FontSize = 13,
            HorizontalOptions = LayoutOptions.Center
        };
        categoryNameLabel.SetBinding(Label.TextProperty, new Binding("StorageDetails.Storage.StorageCategory.Name"));
        categoryNameLabel.SetAppTheme(Label.TextColorProperty, GetResource("TextInverted"), GetResource("TextInvertedDark"));
        categoryBorder.Content = categoryNameLabel;
        storageGrid.Add(categoryBorder, 1, 0);

        AddSeparator(storageGrid, 1);

        var descriptionLabel = LanguageLabel("Description");
        descriptionLabel.HorizontalOptions = LayoutOptions.Start;
        storageGrid.Add(descriptionLabel, 0, 2);
        storageGrid.Add(ValueLabel("StorageDetails.Storage.Description"), 1, 2);

        AddSeparator(storageGrid, 3);

        var itemCountLabel = LanguageLabel("NoOfItems");
        itemCountLabel.HorizontalOptions = LayoutOptions.Start;
        storageGrid.Add(itemCountLabel, 0, 4);
        storageGrid.Add(ValueLabel("StorageDetails.Storage.ItemsCount"), 1, 4);

        AddSeparator(storageGrid, 5);

        var quantityLabel = LanguageLabel("Quantity");
        quantityLabel.HorizontalOptions = LayoutOptions.Start;
        storageGrid.Add(quantityLabel, 0, 6);
        storageGrid.Add(ValueLabel("StorageDetails.Storage.Quantity"), 1, 6);

        storageBorder.Content = storageGrid;
        stackLayout.Children.Add(storageBorder);

        var datesBorder = new Border
        {
            Margin = new Thickness(10),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20) }
        };

        var datesGrid = new Grid
        {
            Margin = new Thickness(10),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Star)),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)),
            RowSpacing = 10
        };

        datesGrid.Add(LanguageLabel("Created"), 0, 0);
        datesGrid.Add(DateLabel("StorageDetails.Storage.CreatedDate"), 1, 0);

        AddSeparator(datesGrid, 1);

        datesGrid.Add(LanguageLabel("LastModified"), 0, 2);
        datesGrid.Add(DateLabel("StorageDetails.Storage.LastModifiedDateUtc"), 1, 2);

        datesBorder.Content = datesGrid;
        stackLayout.Children.Add(datesBorder);

        var itemsBorder = new Border
        {
            Margin = new Thickness(10),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20) }
        };

        var itemsView = new CollectionView
        {
            MinimumHeightRequest = 10
        };
        itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("StorageDetails.ItemsInStorage"));

        itemsView.ItemTemplate = CreateItemInStorageTemplate();

        itemsBorder.Content = itemsView;
        stackLayout.Children.Add(itemsBorder);

        var scrollView = new ScrollView
        {
            Content = stackLayout
        };

        SetValue(LibMobileMaui.Controls.BottomSheet.BottomSheetPopup.BodyProperty, scrollView);

        Label LanguageLabel(string key)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding($"[{key}]", source: language));
            return label;
        }
    }

    private static Label ValueLabel(string path)
    {
        var label = new Label { HorizontalOptions = LayoutOptions.End };
        label.SetBinding(Label.TextProperty, new Binding(path));
        label.SetAppTheme(Label.TextColorProperty, GetResource("TextMedium"), GetResource("TextMediumDark"));
        return label;
    }

    private static Label DateLabel(string path)
    {
        var label = new Label { HorizontalOptions = LayoutOptions.End };
        // The single date binding is wrapped in a MultiBinding so StringFormat applies, giving
        // day.month.year, two spaces, then hours:minutes.
        var dateBinding = new MultiBinding { StringFormat = "{0:dd.MM.yyyy  HH:mm}" };
        dateBinding.Bindings.Add(new Binding(path));
        label.SetBinding(Label.TextProperty, dateBinding);
        return label;
    }

    private static void AddSeparator(Grid grid, int row)
    {
        var separator = new LibMobileMaui.Controls.Separator();
        grid.Add(separator, 0, row);
        // Spans both columns so the separator runs across the grid's full width.
        Grid.SetColumnSpan(separator, 2);
    }

    private static object GetResource(string key)
    {
        // Yields null when there is no current application or the key is missing.
        return Application.Current?.Resources.TryGetValue(key, out var value) == true ? value : null;
    }
}

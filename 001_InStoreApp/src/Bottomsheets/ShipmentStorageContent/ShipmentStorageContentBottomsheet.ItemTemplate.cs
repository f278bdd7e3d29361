/*
 * Builds the per-item view for the shipment storage content bottom sheet in code, plus a helper
 * that turns a hex string into a color. CreateItemInStorageTemplate wraps CreateItemInStorageView
 * in a DataTemplate, so each item gets its own fresh view tree whose bindings resolve against that
 * item (paths such as Item.Name and ItemQuantity.Quantity). Converters and styles are fetched by
 * key through GetResource, which checks the popup's resources before the application's. The
 * separator's visibility depends on both the item and the ItemsInStorage collection of the
 * enclosing ShipmentStorageContentBottomsheetModel.
 */
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using Microsoft.Maui.Controls.Shapes;
using System.Diagnostics;

namespace InStoreApp.Bottomsheets.ShipmentStorageContent;

public partial class ShipmentStorageContentBottomsheet : BottomSheetPopup
{
    #region methods

    /// <summary>
    /// Get the value by hex color.
    /// </summary>
    /// <param name="value">The color hex</param>
    /// <returns>The matching system color</returns>
    public static Color ToColor(in string value)
    {
        // Null or empty input returns gray without parsing, and any exception thrown while parsing
        // is caught below and also yields gray, so callers get a usable color either way.
        try
        {
            if (!string.IsNullOrEmpty(value))
            {
                return Color.FromArgb(value);
            }

            return Colors.Gray;
        }
        catch
        {
            Debug.WriteLine($"ShipmentStorageContentBottomsheet.ToColor - An error has occurred - {value ?? string.Empty}");
            return Colors.Gray;
        }
    }
    #endregion

    #region templates

    /// <summary>
    /// Build the template of an item stored in the shipment storage.
    /// </summary>
    /// <returns>The item template</returns>
    private DataTemplate CreateItemInStorageTemplate() => new DataTemplate(CreateItemInStorageView);

    /// <summary>
    /// Each call builds a new tree. The photo goes in column 0, the details in the star-sized
    /// column 1 that takes the leftover width, and the quantity in column 2, all in row 0.
    /// </summary>
    private View CreateItemInStorageView()
    {
        var grid = new Grid
        {
            Margin = new Thickness(10),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)),
        };

        // Item photo, or a placeholder when the item has none
        var photo = new Image { Aspect = Aspect.Fill, HeightRequest = 70, WidthRequest = 70 };
        // The photo and the placeholder share cell (0,0). Their visibility is bound to the same
        // MainPhotoUrl path through opposite converters, so which image shows depends on whether
        // the URL is empty.
        photo.SetBinding(VisualElement.IsVisibleProperty, new Binding("Item.MainPhotoUrl", converter: GetResource<IValueConverter>("IsStringNotNullOrEmptyConverter")));
        photo.SetBinding(Image.SourceProperty, new Binding("Item.MainPhotoUrl", BindingMode.OneWay));
        grid.Add(photo, 0, 0);

        var placeholder = new Image { Aspect = Aspect.Fill, HeightRequest = 70, WidthRequest = 70, Source = ImageSource.FromFile("placeholder.png") };
        placeholder.SetBinding(VisualElement.IsVisibleProperty, new Binding("Item.MainPhotoUrl", converter: GetResource<IValueConverter>("IsStringNullOrEmptyConverter")));
        grid.Add(placeholder, 0, 0);

        // Quantity with its unit of measure
        var quantityLabel = new Label { FontAttributes = FontAttributes.Bold };
        // The "0.#" format drops a zero fraction and keeps at most one decimal. For example, 3
        // shows as "3" and 2.46 as "2.5".
        quantityLabel.SetBinding(Label.TextProperty, new Binding("ItemQuantity.Quantity", stringFormat: "{0:0.#}"));

        var unitSpan = new Span();
        unitSpan.SetBinding(Span.TextProperty, new Binding("Item.UnitOfMeasure", converter: GetResource<IValueConverter>("UnitOfMeasureConverter")));
        // The literal " " span keeps the quantity and the converted unit apart, giving text such
        // as "3 kg".
        var unitLabel = new Label { FormattedText = new FormattedString { Spans = { new Span { Text = " " }, unitSpan } } };

        var quantityBorder = new Border
        {
            Padding = new Thickness(6),
            VerticalOptions = LayoutOptions.End,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
            Content = new HorizontalStackLayout { quantityLabel, unitLabel },
        };

        var quantityStack = new VerticalStackLayout
        {
            Spacing = 10,
            VerticalOptions = LayoutOptions.End,
            Children = { quantityBorder },
        };
        // The quantity badge sits in the right column, aligned to the bottom of the row.
        grid.Add(quantityStack, 2, 0);

        // Item details
        var titleLabel = new Label { FontAttributes = FontAttributes.Bold, Style = GetResource<Style>("CartLineTitle") };
        titleLabel.SetBinding(Label.TextProperty, new Binding("Item.Name"));

        var colorSpan = new Span();
        colorSpan.SetBinding(Span.TextProperty, new Binding("Item.Color"));
        var sizeSpan = new Span();
        sizeSpan.SetBinding(Span.TextProperty, new Binding("Item.Size"));
        var brandSpan = new Span();
        brandSpan.SetBinding(Span.TextProperty, new Binding("Item.Brand"));

        // Color, size and brand are joined by fixed ", " spans, so an empty value still leaves its
        // separators, as in "Red, , Acme". Text longer than 150 units is cut at the tail.
        var detailsLabel = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            MaximumWidthRequest = 150,
            Style = GetResource<Style>("CartLineDetails"),
            FormattedText = new FormattedString
            {
                Spans = { colorSpan, new Span { Text = ", " }, sizeSpan, new Span { Text = ", " }, brandSpan },
            },
        };

        var shelfLocationLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaximumWidthRequest = 150,
            Style = GetResource<Style>("CartLineDetails"),
        };
        // The "." path hands the whole item to the converter, so the shelf location text is
        // derived from the item object rather than from a single property.
        shelfLocationLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("LineShelfLocationNameConverter")));

        // Besides the title, details and shelf location, the stack holds four identifier rows.
        // Each row is shown or hidden separately by CreateIdentifierLabel.
        var detailsStack = new VerticalStackLayout
        {
            Margin = new Thickness(20, 0, 20, 0),
            Children =
            {
                titleLabel,
                new HorizontalStackLayout { detailsLabel },
                CreateIdentifierLabel("GTIN", "Item.ItemIdentifier.Gtin"),
                CreateIdentifierLabel("SKU", "Item.ItemIdentifier.Sku"),
                CreateIdentifierLabel("ItemNumber", "Item.ItemIdentifier.ItemNumber"),
                CreateIdentifierLabel("SalesCode", "Item.ItemIdentifier.SalesCode"),
                shelfLocationLabel,
            },
        };
        grid.Add(detailsStack, 1, 0);

        // Separator between the items
        var separator = new Separator { Margin = new Thickness(2, 10, 0, 10) };
        // The converter receives the item itself and the ancestor model's ItemsInStorage
        // collection. The ancestor is found by walking up to the first element whose
        // BindingContext is a ShipmentStorageContentBottomsheetModel.
        separator.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
        {
            Converter = GetResource<IMultiValueConverter>("CollectionSeparatorVisibilityConverter"),
            Bindings =
            {
                new Binding("."),
                new Binding("StorageDetails.ItemsInStorage", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ShipmentStorageContentBottomsheetModel))),
            },
        });

        // The separator sits outside the grid so that it spans below the whole row.
        return new VerticalStackLayout { grid, separator };
    }

    private Label CreateIdentifierLabel(string identifier, string path)
    {
        var label = new Label { Style = GetResource<Style>("CartLineDetails") };
        // Visibility receives the whole item as its value and the identifier name (for example
        // "SKU") as the converter parameter, while the text binds only to that identifier's value
        // path.
        label.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: GetResource<IValueConverter>("ShowIdentifierConverter"), converterParameter: identifier));
        label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.OneWay));
        return label;
    }

    private T? GetResource<T>(string key) where T : class
    {
        // The popup's own Resources are searched first and the application's resources second.
        // When Application.Current is null, the ?? false ends the search.
        if (Resources.TryGetValue(key, out var value) || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
        {
            // A key that exists but holds some other type yields null through the as cast, the
            // same result as a missing key.
            return value as T;
        }

        return null;
    }
    #endregion
}

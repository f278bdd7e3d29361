namespace InStoreApp.Bottomsheets.ReasonActionCode;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Mopups.Pages;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using InStoreApp.Services.Language;

public partial class ReasonActionCodeBottomsheet : BottomSheetPopup
{
    private const string IconFontFamily = "MaterialIconsRegular";
    private const string MinusIcon = "\uE15B";
    private const string PlusIcon = "\uE145";

    [MemberNotNull(nameof(ReasonActionBottomsheet))]
    [MemberNotNull(nameof(Entry))]
    private void InitializeComponent()
    {
        ReasonActionBottomsheet = this;
        SetValue(PopupPage.CloseWhenBackgroundIsClickedProperty, false);
        SetValue(BottomSheetPopup.HeightPercentageProperty, 80);

        var body = new VerticalStackLayout
        {
            Margin = new Thickness(20d, 10d),
            Spacing = 20d
        };

        var headerLabel = new Label
        {
            Margin = new Thickness(0d, 0d, 0d, 20d),
            FontSize = 18d,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        headerLabel.SetBinding(Label.TextProperty, new Binding("Header"));
        body.Children.Add(headerLabel);

        var reasonCodeBorder = CreateRoundedBorder(new Thickness(5d));
        var reasonCodesPicker = new Picker { ItemDisplayBinding = new Binding("Name") };
        reasonCodesPicker.SetBinding(Picker.TitleProperty, Translation("ReasonCode"));
        reasonCodesPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("ReasonCodes"));
        reasonCodesPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedReasonCode", BindingMode.TwoWay));
        reasonCodeBorder.Content = reasonCodesPicker;
        body.Children.Add(reasonCodeBorder);

        var actionCodeBorder = CreateRoundedBorder(new Thickness(5d));
        actionCodeBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowActionCode"));
        var actionCodesPicker = new Picker { ItemDisplayBinding = new Binding("Name") };
        actionCodesPicker.SetBinding(Picker.TitleProperty, Translation("ActionCode"));
        actionCodesPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("ActionCodes"));
        actionCodesPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedActionCode", BindingMode.TwoWay));
        actionCodeBorder.Content = actionCodesPicker;
        body.Children.Add(actionCodeBorder);

        var stockAdjustmentConverter = (IValueConverter)GetResource("IsStockAdjustmentTransactionConverter");
        var breakageIngredientConverter = (IValueConverter)GetResource("IsBreakageAndIngredientTransactionConverter");

        var quantityHolder = new StackLayout();

        var adjustWithLabel = new Label
        {
            Margin = new Thickness(5d),
            FontAttributes = FontAttributes.Bold
        };
        adjustWithLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentTransaction", converter: stockAdjustmentConverter));
        adjustWithLabel.SetBinding(Label.TextProperty, Translation("StockAdjustment_AdjustWith"));
        quantityHolder.Children.Add(adjustWithLabel);

        var supplierPackagesLabel = new Label
        {
            Margin = new Thickness(5d),
            FontAttributes = FontAttributes.Bold
        };
        supplierPackagesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: breakageIngredientConverter));
        supplierPackagesLabel.SetBinding(Label.TextProperty, Translation("SupplierPackages"));
        quantityHolder.Children.Add(supplierPackagesLabel);

        var quantityEntry = CreateQuantityEntry("ItemQuantity.NewQuantityString");
        Entry = quantityEntry;
        var quantityRow = CreateQuantityRow(quantityEntry, "DecreaseCartLineQuantityCommand", "IncreaseCartLineQuantityCommand");
        Grid.SetRow(quantityRow, 1);
        quantityHolder.Children.Add(quantityRow);

        var innerUnitsHolder = new HorizontalStackLayout { Spacing = 5d };
        innerUnitsHolder.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: breakageIngredientConverter));
        var innerUnitsLabel = new Label
        {
            Margin = new Thickness(5d),
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center
        };
        innerUnitsLabel.SetBinding(Label.TextProperty, Translation("InnerUnits"));
        innerUnitsHolder.Children.Add(innerUnitsLabel);

        var baseQuantitySpan = new Span();
        baseQuantitySpan.SetBinding(Span.TextProperty, new Binding("Item.BaseIngredientQuantity", stringFormat: "{0:F2}"));
        var formattedBaseQuantity = new FormattedString();
        formattedBaseQuantity.Spans.Add(new Span { Text = "(" });
        formattedBaseQuantity.Spans.Add(baseQuantitySpan);
        formattedBaseQuantity.Spans.Add(new Span { Text = ")" });
        var baseQuantityLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            FormattedText = formattedBaseQuantity
        };
        innerUnitsHolder.Children.Add(baseQuantityLabel);
        quantityHolder.Children.Add(innerUnitsHolder);

        var sublevelEntry = CreateQuantityEntry("SublvlQty");
        var sublevelRow = CreateQuantityRow(sublevelEntry, "DecreaseSublvlQuantityCommand", "IncreaseSublvlQuantityCommand");
        sublevelRow.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: breakageIngredientConverter));
        Grid.SetRow(sublevelRow, 2);
        quantityHolder.Children.Add(sublevelRow);

        body.Children.Add(quantityHolder);

        var stockAdjustmentHolder = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star))
        };
        stockAdjustmentHolder.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentTransaction", converter: stockAdjustmentConverter));

        var availableStockHolder = new VerticalStackLayout { HorizontalOptions = LayoutOptions.Start };
        Grid.SetColumn(availableStockHolder, 0);
        var availableStockLabel = new Label { FontAttributes = FontAttributes.Bold };
        availableStockLabel.SetBinding(Label.TextProperty, Translation("StockAdjustment_AvailableStock"));
        availableStockHolder.Children.Add(availableStockLabel);
        var availableStockValue = new Label();
        availableStockValue.SetBinding(Label.TextProperty, new Binding("AvailableStock"));
        availableStockHolder.Children.Add(availableStockValue);
        stockAdjustmentHolder.Children.Add(availableStockHolder);

        var newValueHolder = new VerticalStackLayout { HorizontalOptions = LayoutOptions.Start };
        Grid.SetColumn(newValueHolder, 1);
        var newValueLabel = new Label { FontAttributes = FontAttributes.Bold };
        newValueLabel.SetBinding(Label.TextProperty, Translation("StockAdjustment_NewValue"));
        newValueHolder.Children.Add(newValueLabel);
        var newValueValue = new Label();
        newValueValue.SetBinding(Label.TextProperty, new Binding("NewAvailableStock"));
        newValueHolder.Children.Add(newValueValue);
        stockAdjustmentHolder.Children.Add(newValueHolder);

        body.Children.Add(stockAdjustmentHolder);

        var saveLineButton = new Button
        {
            CornerRadius = 20,
            HorizontalOptions = LayoutOptions.Center,
            Style = (Style)GetResource("PrimaryButton"),
            WidthRequest = 140d
        };
        saveLineButton.SetBinding(Button.CommandProperty, new Binding("SaveLineCommand", BindingMode.OneTime));
        saveLineButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("GoNext"));
        saveLineButton.SetBinding(Button.TextProperty, Translation("Save"));
        body.Children.Add(saveLineButton);

        SetValue(BottomSheetPopup.BodyProperty, body);
    }

    private NoUnderlineEntry CreateQuantityEntry(string textPath)
    {
        var entry = new NoUnderlineEntry
        {
            FontSize = 16d,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.Center,
            Keyboard = Keyboard.Numeric
        };
        entry.Focused += NoUnderlineEntry_Focused;
        entry.Loaded += Entry_OnLoaded;
        entry.Unfocused += NoUnderlineEntry_Unfocused;
        entry.SetValue(NoUnderlineEntry.SelectionColorProperty, GetResource("PrimaryDefault"));
        entry.SetBinding(NoUnderlineEntry.TextProperty, new Binding(textPath, BindingMode.TwoWay));
        return entry;
    }

    private Grid CreateQuantityRow(NoUnderlineEntry entry, string decreaseCommandPath, string increaseCommandPath)
    {
        var row = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)),
            ColumnSpacing = 10d
        };

        var entryBorder = CreateRoundedBorder(new Thickness(10d, 0d));
        Grid.SetColumn(entryBorder, 0);
        var entryHolder = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star))
        };
        entryHolder.Children.Add(entry);

        var unitLabel = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(unitLabel, 1);
        unitLabel.SetBinding(Label.TextProperty, new Binding("ItemQuantity.UnitOfMeasure", converter: (IValueConverter)GetResource("UnitOfMeasureConverter")));
        entryHolder.Children.Add(unitLabel);
        entryBorder.Content = entryHolder;
        row.Children.Add(entryBorder);

        var decreaseBorder = CreateRoundedBorder(new Thickness(0d));
        Grid.SetColumn(decreaseBorder, 1);
        decreaseBorder.GestureRecognizers.Add(CreateTapRecognizer(decreaseCommandPath));
        decreaseBorder.Content = CreateIconLabel(MinusIcon);
        row.Children.Add(decreaseBorder);

        var increaseBorder = CreateRoundedBorder(new Thickness(0d));
        Grid.SetColumn(increaseBorder, 2);
        increaseBorder.GestureRecognizers.Add(CreateTapRecognizer(increaseCommandPath));
        var increaseLabel = CreateIconLabel(PlusIcon);
        increaseLabel.SetAppTheme(VisualElement.BackgroundColorProperty, GetResource("ContrastDefault"), GetResource("ContrastDefaultDark"));
        increaseLabel.SetAppTheme(Label.TextColorProperty, GetResource("TextInverted"), GetResource("TextInvertedDark"));
        increaseBorder.Content = increaseLabel;
        row.Children.Add(increaseBorder);

        return row;
    }

    private static Border CreateRoundedBorder(Thickness padding)
    {
        return new Border
        {
            Padding = padding,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) }
        };
    }

    private static TapGestureRecognizer CreateTapRecognizer(string commandPath)
    {
        var tapRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, BindingMode.OneTime));
        tapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        return tapRecognizer;
    }

    private Label CreateIconLabel(string glyph)
    {
        return new Label
        {
            FontFamily = IconFontFamily,
            FontSize = 20d,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            Style = (Style)GetResource("IconSize"),
            Text = glyph,
            WidthRequest = 50d
        };
    }

    private static Binding Translation(string key)
    {
        return new Binding($"[{key}]", source: LanguageService.Instance);
    }

    private object GetResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}

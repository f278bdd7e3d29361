/*
 * Builds in code the template for one row of an actions bottom sheet: a grid with an icon, a
 * title, an optional badge, secondary text or a chevron, and a thin separator underneath. Values
 * for each action, such as text, icons and the click command, bind against the row's own binding
 * context. Settings shared by all rows, such as image size, chevron and separator visibility, come
 * from the ancestor ActionsBottomSheetViewModel through CreateViewModelBinding. Resources resolve
 * through FindStaticResource, which checks the sheet's resources before the application's.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class ActionsBottomSheet : BottomSheetPopup
{
    /// <summary>
    /// Columns are icon (Auto), title (Star, so it absorbs leftover width), badge (Auto) and a
    /// fixed 50-unit column shared by the secondary text and the chevron. Rows are a 50-unit
    /// content row and a 1-unit separator row with no spacing, so each item is 51 units tall.
    /// </summary>
    private Grid CreateActionItemView()
    {
        var root = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(new GridLength(50))
            },
            ColumnSpacing = 10,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(50)),
                new RowDefinition(new GridLength(1))
            },
            RowSpacing = 0
        };

        // The gesture sits on the whole grid, so a tap anywhere on the row runs the item's
        // ClickCommand with ClickCommandParameter, both resolved against the row's binding
        // context.
        var tapGesture = new TapGestureRecognizer();
        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "ClickCommand");
        tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ClickCommandParameter");
        root.GestureRecognizers.Add(tapGesture);

        // Icon host: shown when any kind of icon is set
        var iconHost = new ContentView { IsVisible = false };
        Grid.SetRow(iconHost, 0);
        Grid.SetColumn(iconHost, 0);
        // Each path gets its own trigger that only ever sets IsVisible to true, so any one
        // non-empty icon value shows the host. When all three are empty, the host keeps its
        // initial false.
        foreach (var path in new[] { "IconFont", "IconFile", "TextIcon" })
        {
            var visibleTrigger = CreateNotEmptyTrigger(typeof(ContentView), path);
            visibleTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            iconHost.Triggers.Add(visibleTrigger);
        }

        var fileImage = new Image();
        fileImage.SetBinding(VisualElement.HeightRequestProperty, CreateViewModelBinding("ImageSize"));
        fileImage.SetBinding(VisualElement.WidthRequestProperty, CreateViewModelBinding("ImageSize"));
        fileImage.SetBinding(Image.SourceProperty, "IconFile");
        fileImage.HorizontalOptions = LayoutOptions.Start;
        fileImage.VerticalOptions = LayoutOptions.Center;

        // Active while IconFile is a non-empty string, and swaps the host's content to the file
        // image.
        var imageTrigger = CreateNotEmptyTrigger(typeof(ContentView), "IconFile");
        imageTrigger.Setters.Add(new Setter { Property = ContentView.ContentProperty, Value = fileImage });

        var textIconLabel = new Label { FontSize = 13 };
        textIconLabel.SetBinding(Label.TextProperty, "TextIcon");
        textIconLabel.SetAppTheme<object>(Label.TextColorProperty, FindStaticResource("TextDefault"), FindStaticResource("TextDefaultDark"));

        var textIconBorder = new Border
        {
            Padding = new Thickness(5, 3),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(3) },
            Content = textIconLabel
        };
        textIconBorder.SetValue(Border.StrokeProperty, FindStaticResource("PositiveColor"));

        var textIconLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(5),
            Children = { textIconBorder }
        };

        // Active while TextIcon is non-empty, and swaps the host's content to the bordered text
        // badge.
        var textIconTrigger = CreateNotEmptyTrigger(typeof(ContentView), "TextIcon");
        textIconTrigger.Setters.Add(new Setter { Property = ContentView.ContentProperty, Value = textIconLayout });

        var fontIcon = new FontImageSource();
        fontIcon.SetBinding(FontImageSource.FontFamilyProperty, "IconFontFamily");
        fontIcon.SetBinding(FontImageSource.GlyphProperty, "IconFont");
        fontIcon.SetBinding(FontImageSource.ColorProperty, "IconColor");

        var fontImage = new Image();
        fontImage.SetBinding(VisualElement.HeightRequestProperty, CreateViewModelBinding("ImageSize"));
        fontImage.SetBinding(VisualElement.WidthRequestProperty, CreateViewModelBinding("ImageSize"));
        fontImage.HorizontalOptions = LayoutOptions.Start;
        fontImage.VerticalOptions = LayoutOptions.Center;
        fontImage.Source = fontIcon;

        // The setters live in a style rather than on the view so that the style's default content,
        // the font glyph image, comes back whenever the file and text triggers deactivate.
        var iconStyle = new Style(typeof(ContentView));
        iconStyle.Triggers.Add(imageTrigger);
        iconStyle.Triggers.Add(textIconTrigger);
        iconStyle.Setters.Add(new Setter { Property = ContentView.ContentProperty, Value = fontImage });
        iconHost.Style = iconStyle;
        root.Children.Add(iconHost);

        // Title
        var textLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
        Grid.SetRow(textLabel, 0);
        Grid.SetColumn(textLabel, 1);
        textLabel.SetBinding(Label.TextProperty, "Text");
        textLabel.SetAppTheme<object>(Label.TextColorProperty, FindStaticResource("TextDefault"), FindStaticResource("TextDefaultDark"));
        textLabel.VerticalOptions = LayoutOptions.Center;
        // With OneTime, visibility is worked out when the binding context is set and is not
        // re-evaluated if Text later changes on the same item.
        textLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("Text", BindingMode.OneTime, (IValueConverter)FindStaticResource("IsStringNotNullOrEmptyConverter")));
        root.Children.Add(textLabel);

        // Secondary text, dimmed when the action has no command
        var secondaryHost = new Grid();
        // No row is set, so this host sits in row 0 and shares the 50-unit column with the
        // chevron.
        Grid.SetColumn(secondaryHost, 3);
        // When the converter reports that ClickCommand is null, the whole secondary block drops to
        // 0.5 opacity. It returns to full opacity once a command is bound.
        var disabledTrigger = new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("ClickCommand", converter: (IValueConverter)FindStaticResource("IsNullConverter")),
            Value = "True"
        };
        disabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
        secondaryHost.Triggers.Add(disabledTrigger);

        var secondaryLabel = new Label
        {
            FontFamily = "RobotoMedium",
            FontSize = 14,
            HorizontalTextAlignment = TextAlignment.End
        };
        secondaryLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("TextSecondary", BindingMode.OneTime, (IValueConverter)FindStaticResource("IsStringNotNullOrEmptyConverter")));
        // The properties set directly on this label are local values, so they take precedence over
        // the same properties in the BottomSheetItem style.
        secondaryLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("BottomSheetItem"));
        secondaryLabel.SetBinding(Label.TextProperty, "TextSecondary");
        // Both themes use the same SecondaryText resource, so this label's color does not change
        // between light and dark.
        secondaryLabel.SetAppTheme<object>(Label.TextColorProperty, FindStaticResource("SecondaryText"), FindStaticResource("SecondaryText"));
        secondaryHost.Children.Add(secondaryLabel);
        root.Children.Add(secondaryHost);

        // Label badge
        var badge = new Border
        {
            Margin = new Thickness(3, 1),
            Padding = new Thickness(4, 2)
        };
        Grid.SetRow(badge, 0);
        Grid.SetColumn(badge, 2);
        badge.SetBinding(VisualElement.BackgroundProperty, "LabelBackground");
        // Unlike the title, this uses a null check rather than the empty-string converter, and the
        // binding is not OneTime, so the badge tracks later changes to Label.
        badge.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("Label", converter: (IValueConverter)FindStaticResource("IsNotNullConverter")));
        badge.Stroke = Brush.Transparent;
        badge.VerticalOptions = LayoutOptions.Center;

        var badgeLabel = new Label { FontSize = 14 };
        badgeLabel.SetBinding(Label.TextProperty, "Label");
        badgeLabel.SetBinding(Label.TextColorProperty, "LabelTextColor");
        badgeLabel.VerticalOptions = LayoutOptions.Center;
        badge.Content = badgeLabel;
        root.Children.Add(badge);

        // Chevron
        var chevron = new Image
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(chevron, 0);
        Grid.SetColumn(chevron, 3);
        // Bound to the ancestor view model, so the chevron is shown or hidden for every row at
        // once rather than per item.
        chevron.SetBinding(VisualElement.IsVisibleProperty, CreateViewModelBinding("ShowChevronRight"));

        var chevronIcon = new FontImageSource
        {
            FontFamily = "MaterialIconsRegular",
            Glyph = "\uE5CC",
            Size = 20
        };
        chevronIcon.SetAppTheme<object>(FontImageSource.ColorProperty, FindStaticResource("TextDefault"), FindStaticResource("TextDefaultDark"));
        chevron.Source = chevronIcon;
        root.Children.Add(chevron);

        // Separator
        var separator = new BoxView();
        Grid.SetRow(separator, 1);
        Grid.SetColumn(separator, 0);
        // The separator spans all four columns in the 1-unit second row, so it runs the full width
        // under the content.
        Grid.SetColumnSpan(separator, 4);
        separator.SetBinding(VisualElement.IsVisibleProperty, CreateViewModelBinding("ShowSeparator"));
        separator.Margin = new Thickness(0);
        separator.HeightRequest = 1;
        separator.HorizontalOptions = LayoutOptions.Fill;
        // An explicit source ties the color to the sheet element instead of the item, so one
        // property colors every separator.
        separator.SetBinding(BoxView.ColorProperty, new Binding("SeparatorColor", source: ActionsBottomSheetRoot));
        root.Children.Add(separator);

        return root;
    }

    /// <summary>
    /// The condition holds while the converter reports that the string at the path is not null or
    /// empty. Callers add their own setters.
    /// </summary>
    private DataTrigger CreateNotEmptyTrigger(Type targetType, string path)
    {
        return new DataTrigger(targetType)
        {
            Binding = new Binding(path, converter: (IValueConverter)FindStaticResource("IsStringNotNullOrEmptyConverter")),
            Value = "True"
        };
    }

    /// <summary>
    /// The binding walks up the visual tree to the first ancestor whose BindingContext is an
    /// ActionsBottomSheetViewModel and resolves the path there. It has no source until the row is
    /// attached under such an ancestor.
    /// </summary>
    private static Binding CreateViewModelBinding(string path)
    {
        return new Binding(path, source: new RelativeBindingSource(
            RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ActionsBottomSheetViewModel)));
    }

    /// <summary>
    /// The sheet's own dictionary wins over the application's dictionary for the same key. If
    /// neither holds the key, null is returned, and that null passes through the callers'
    /// IValueConverter casts unchanged.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}

/*
 * Builds a resource dictionary of named styles in code: InitializeComponent creates each Style,
 * adds its setters and stores it under a key. Order matters, because BasedOn and theme setters
 * look keys up through Resource, which searches this dictionary first and then the application's
 * resources. Theme setters wrap a light and a dark value in an AppThemeBinding aimed at the
 * setter's Value property.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace __XamlGeneratedCode__ {

    public partial class __Type2747B8A40121A15E : ResourceDictionary {
        /// <summary>
        /// Setter.Value, fetched by reflection once and passed as the target property for theme
        /// bindings on setters.
        /// </summary>
        private static readonly PropertyInfo SetterValueProperty = typeof(Setter).GetRuntimeProperty("Value");

        private void InitializeComponent() {
            var bottomSheetItem = new Style(typeof(Label));
            bottomSheetItem.Setters.Add(CreateSetter(Label.FontFamilyProperty, "RobotoMedium"));
            bottomSheetItem.Setters.Add(CreateSetter(Label.FontSizeProperty, 14d));
            bottomSheetItem.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.Center));
            bottomSheetItem.Setters.Add(CreateSetter(Label.VerticalTextAlignmentProperty, Microsoft.Maui.TextAlignment.Center));
            Add("BottomSheetItem", bottomSheetItem);

            var headlineStyle = new Style(typeof(Label));
            headlineStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 30d));
            headlineStyle.Setters.Add(CreateSetter(View.HorizontalOptionsProperty, LayoutOptions.Center));
            headlineStyle.Setters.Add(CreateSetter(Label.HorizontalTextAlignmentProperty, Microsoft.Maui.TextAlignment.Center));
            Add("HeadlineStyle", headlineStyle);

            var headlineSecondaryStyle = new Style(typeof(Label));
            headlineSecondaryStyle.BasedOn = (Style)Resource("HeadlineStyle");
            headlineSecondaryStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 24d));
            Add("HeadlineSecondaryStyle", headlineSecondaryStyle);

            var titleStyle = new Style(typeof(Label));
            titleStyle.Setters.Add(CreateSetter(Label.FontAttributesProperty, FontAttributes.Bold));
            titleStyle.Setters.Add(CreateSetter(Label.LineBreakModeProperty, Microsoft.Maui.LineBreakMode.TailTruncation));
            Add("TitleStyle", titleStyle);

            var headerText = new Style(typeof(Label));
            headerText.BasedOn = (Style)Resource("TitleStyle");
            headerText.Setters.Add(CreateSetter(Label.FontSizeProperty, 17d));
            headerText.Setters.Add(CreateSetter(Label.LineBreakModeProperty, Microsoft.Maui.LineBreakMode.TailTruncation));
            Add("HeaderText", headerText);

            var itemTitleStyle = new Style(typeof(Label));
            itemTitleStyle.BasedOn = (Style)Resource("TitleStyle");
            itemTitleStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 24d));
            Add("ItemTitleStyle", itemTitleStyle);

            var mediumText = new Style(typeof(Label));
            mediumText.Setters.Add(CreateSetter(Label.FontSizeProperty, 16d));
            Add("MediumText", mediumText);

            var cartLineTitle = new Style(typeof(Label));
            cartLineTitle.Setters.Add(CreateSetter(Label.FontSizeProperty, 17d));
            Add("CartLineTitle", cartLineTitle);

            var cartLineDetails = new Style(typeof(Label));
            cartLineDetails.Setters.Add(CreateSetter(Label.FontSizeProperty, 15d));
            cartLineDetails.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "TextMedium", "TextMediumDark"));
            Add("CartLineDetails", cartLineDetails);

            var mediumButtonText = new Style(typeof(Label));
            mediumButtonText.BasedOn = (Style)Resource("MediumText");
            mediumButtonText.Setters.Add(CreateSetter(Label.TextColorProperty, Microsoft.Maui.Graphics.Colors.White));
            Add("MediumButtonText", mediumButtonText);

            var boldButtonText = new Style(typeof(Label));
            boldButtonText.BasedOn = (Style)Resource("MediumButtonText");
            boldButtonText.Setters.Add(CreateSetter(Label.FontAttributesProperty, FontAttributes.Bold));
            Add("BoldButtonText", boldButtonText);

            var iconSize = new Style(typeof(Label));
            iconSize.Setters.Add(CreateSetter(Label.FontSizeProperty, 22d));
            Add("IconSize", iconSize);

            var primaryButtonIcon = new Style(typeof(Label));
            primaryButtonIcon.BasedOn = (Style)Resource("IconSize");
            primaryButtonIcon.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "TextInverted", "TextInvertedDark"));
            Add("PrimaryButtonIcon", primaryButtonIcon);

            var primaryIcon = new Style(typeof(Label));
            primaryIcon.BasedOn = (Style)Resource("IconSize");
            primaryIcon.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "TextDefault", "TextDefaultDark"));
            Add("PrimaryIcon", primaryIcon);

            var smallMediumText = new Style(typeof(Label));
            smallMediumText.Setters.Add(CreateSetter(Label.FontSizeProperty, 14d));
            Add("SmallMediumText", smallMediumText);

            var initials = new Style(typeof(CommunityToolkit.Maui.Views.AvatarView));
            initials.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "TextInverted", "TextInvertedDark"));
            initials.Setters.Add(CreateThemeSetter(CommunityToolkit.Maui.Views.AvatarView.TextColorProperty, "PrimaryDefault", "PrimaryDefaultDark"));
            initials.Setters.Add(CreateSetter(CommunityToolkit.Maui.Views.AvatarView.FontSizeProperty, 14d));
            Add("Initials", initials);

            var commentStyle = new Style(typeof(Label));
            commentStyle.BasedOn = (Style)Resource("SmallMediumText");
            commentStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 12d));
            commentStyle.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "TextMedium", "TextMediumDark"));
            Add("CommentStyle", commentStyle);

            var lightSeparatorStyle = new Style(typeof(LibMobileMaui.Controls.Separator));
            lightSeparatorStyle.Setters.Add(CreateThemeSetter(LibMobileMaui.Controls.Separator.BorderColorProperty, "BorderLight", "BorderLightDark"));
            lightSeparatorStyle.Setters.Add(CreateSetter(VisualElement.OpacityProperty, 0.5));
            Add("LightSeparatorStyle", lightSeparatorStyle);

            var quantityButton = new Style(typeof(Border));
            quantityButton.Setters.Add(CreateSetter(Border.StrokeProperty, Brush.LightGray));
            quantityButton.Setters.Add(CreateSetter(VisualElement.WidthRequestProperty, 70d));
            quantityButton.Setters.Add(CreateSetter(Border.PaddingProperty, new Microsoft.Maui.Thickness(0d)));
            quantityButton.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "SurfaceDefault", "SurfaceDefaultDark"));
            Add("QuantityButton", quantityButton);

            var subtitleStyle = new Style(typeof(Label));
            subtitleStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 15d));
            subtitleStyle.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "TextDefault", "TextDefaultDark"));
            subtitleStyle.Setters.Add(CreateSetter(Label.LineBreakModeProperty, Microsoft.Maui.LineBreakMode.TailTruncation));
            Add("SubtitleStyle", subtitleStyle);

            var secondaryButton = new Style(typeof(Button));
            secondaryButton.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "SurfaceDefault", "SurfaceDefaultDark"));
            secondaryButton.Setters.Add(CreateThemeSetter(Button.BorderColorProperty, "BorderDefault", "BorderDefaultDark"));
            secondaryButton.Setters.Add(CreateSetter(Button.BorderWidthProperty, 1d));
            secondaryButton.Setters.Add(CreateSetter(Button.CornerRadiusProperty, 45));
            secondaryButton.Setters.Add(CreateSetter(Button.PaddingProperty, new Microsoft.Maui.Thickness(0d, 12d)));
            secondaryButton.Setters.Add(CreateThemeSetter(Button.TextColorProperty, "TextDefault", "TextDefaultDark"));
            Add("SecondaryButton", secondaryButton);

            var secondaryButtonBottomsheet = new Style(typeof(Button));
            secondaryButtonBottomsheet.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "SurfaceDefault", "SurfaceDefaultDark"));
            secondaryButtonBottomsheet.Setters.Add(CreateThemeSetter(Button.BorderColorProperty, "BorderDefault", "BorderDefaultDark"));
            secondaryButtonBottomsheet.Setters.Add(CreateSetter(Button.BorderWidthProperty, 1d));
            secondaryButtonBottomsheet.Setters.Add(CreateSetter(Button.CornerRadiusProperty, 20));
            secondaryButtonBottomsheet.Setters.Add(CreateThemeSetter(Button.TextColorProperty, "TextDefault", "TextDefaultDark"));
            secondaryButtonBottomsheet.Setters.Add(CreateSetter(Button.FontAttributesProperty, FontAttributes.Bold));
            Add("SecondaryButtonBottomsheet", secondaryButtonBottomsheet);

            var itemDetailsSection = new Style(typeof(Label));
            itemDetailsSection.Setters.Add(CreateSetter(Label.FontSizeProperty, 16d));
            itemDetailsSection.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "TextDefault", "TextDefaultDark"));
            Add("ItemDetailsSection", itemDetailsSection);

            var buttonChangeQuantity = new Style(typeof(Button));
            buttonChangeQuantity.BasedOn = (Style)Resource("SecondaryButton");
            buttonChangeQuantity.Setters.Add(CreateSetter(VisualElement.WidthRequestProperty, 50d));
            buttonChangeQuantity.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 50d));
            buttonChangeQuantity.Setters.Add(CreateSetter(Button.CornerRadiusProperty, 10));
            buttonChangeQuantity.Setters.Add(CreateSetter(Button.FontSizeProperty, 20d));
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            var pressedState = new VisualState { Name = "Pressed" };
            pressedState.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "ContrastDefault", "ContrastDefaultDark"));
            pressedState.Setters.Add(CreateThemeSetter(Button.TextColorProperty, "TextInverted", "TextInvertedDark"));
            commonStates.States.Add(pressedState);
            var normalState = new VisualState { Name = "Normal" };
            normalState.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "SurfaceDefault", "SurfaceDefaultDark"));
            commonStates.States.Add(normalState);
            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            buttonChangeQuantity.Setters.Add(CreateSetter(VisualStateManager.VisualStateGroupsProperty, visualStateGroups));
            Add("ButtonChangeQuantity", buttonChangeQuantity);

            var buttonFrameDefault = new Style(typeof(Border));
            buttonFrameDefault.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, Resource("SurfaceDefault")));
            buttonFrameDefault.Setters.Add(CreateSetter(Border.StrokeProperty, Resource("BorderField")));
            Add("ButtonFrameDefault", buttonFrameDefault);

            var buttonLabelDefault = new Style(typeof(Label));
            buttonLabelDefault.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, Resource("SurfaceDefault")));
            buttonLabelDefault.Setters.Add(CreateSetter(Label.TextColorProperty, Resource("TextDefault")));
            Add("ButtonLabelDefault", buttonLabelDefault);

            var buttonContrast = new Style(typeof(Button));
            buttonContrast.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "ContrastDefault", "ContrastDefaultDark"));
            buttonContrast.Setters.Add(CreateThemeSetter(Button.TextColorProperty, "TextInverted", "TextInvertedDark"));
            buttonContrast.Setters.Add(CreateSetter(Button.PaddingProperty, new Microsoft.Maui.Thickness(0d, 12d)));
            buttonContrast.Setters.Add(CreateSetter(Button.FontAttributesProperty, FontAttributes.Bold));
            buttonContrast.Setters.Add(CreateSetter(Button.CornerRadiusProperty, 45));
            Add("ButtonContrast", buttonContrast);

            var buttonPrimary = new Style(typeof(Button));
            buttonPrimary.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "PrimaryDefault", "PrimaryDefaultDark"));
            buttonPrimary.Setters.Add(CreateThemeSetter(Button.TextColorProperty, "TextInverted", "TextInvertedDark"));
            Add("ButtonPrimary", buttonPrimary);

            var startTransactionLabel = new Style(typeof(Label));
            startTransactionLabel.Setters.Add(CreateSetter(View.MarginProperty, new Microsoft.Maui.Thickness(80d, 0d)));
            startTransactionLabel.Setters.Add(CreateSetter(View.HorizontalOptionsProperty, LayoutOptions.Center));
            startTransactionLabel.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.Center));
            startTransactionLabel.Setters.Add(CreateSetter(Label.HorizontalTextAlignmentProperty, Microsoft.Maui.TextAlignment.Center));
            startTransactionLabel.Setters.Add(CreateSetter(Label.LineBreakModeProperty, Microsoft.Maui.LineBreakMode.WordWrap));
            Add("StartTransactionLabel", startTransactionLabel);

            var sectionBorder = new Style(typeof(Border));
            var roundRectangle = new Microsoft.Maui.Controls.Shapes.RoundRectangle();
            roundRectangle.SetValue(Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new Microsoft.Maui.CornerRadius(16d));
            sectionBorder.Setters.Add(CreateSetter(Border.StrokeShapeProperty, roundRectangle));
            var shadow = new Shadow();
            shadow.SetBinding(Shadow.BrushProperty, CreateThemeBinding(shadow, Shadow.BrushProperty, Resource("TextDefault"), Resource("TextDefaultDark")));
            shadow.SetValue(Shadow.OpacityProperty, 0.04f);
            shadow.SetValue(Shadow.RadiusProperty, 2f);
            shadow.SetValue(Shadow.OffsetProperty, new Microsoft.Maui.Graphics.Point(0d, 2d));
            sectionBorder.Setters.Add(CreateSetter(VisualElement.ShadowProperty, shadow));
            sectionBorder.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "SurfaceDefault", "SurfaceDefaultDark"));
            Add("SectionBorder", sectionBorder);

            var sectionHeader = new Style(typeof(Label));
            sectionHeader.Setters.Add(CreateSetter(Label.FontAttributesProperty, FontAttributes.Bold));
            sectionHeader.Setters.Add(CreateSetter(Label.FontSizeProperty, 17d));
            sectionHeader.Setters.Add(CreateSetter(View.MarginProperty, new Microsoft.Maui.Thickness(10d, 0d, 0d, 10d)));
            Add("SectionHeader", sectionHeader);

            var illustrationBackground = new Style(typeof(Microsoft.Maui.Controls.Shapes.Ellipse));
            illustrationBackground.Setters.Add(CreateSetter(VisualElement.WidthRequestProperty, 150d));
            illustrationBackground.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 150d));
            illustrationBackground.Setters.Add(CreateThemeValueSetter(VisualElement.BackgroundColorProperty, Microsoft.Maui.Graphics.Colors.Black, Microsoft.Maui.Graphics.Colors.White));
            illustrationBackground.Setters.Add(CreateThemeValueSetter(VisualElement.OpacityProperty, 0.04d, 0.06d));
            Add("IllustrationBackground", illustrationBackground);
        }

        private object Resource(string key) {
            if (TryGetValue(key, out var value))
                return value;
            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out value))
                return value;
            // A key that is defined later in InitializeComponent, or nowhere, ends up here.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static Setter CreateSetter(BindableProperty property, object value) {
            return new Setter { Property = property, Value = value };
        }

        private Setter CreateThemeSetter(BindableProperty property, string lightKey, string darkKey) {
            var light = Resource(lightKey);
            var dark = Resource(darkKey);
            return CreateThemeValueSetter(property, light, dark);
        }

        private static Setter CreateThemeValueSetter(BindableProperty property, object light, object dark) {
            var setter = new Setter { Property = property };
            // The binding is stored as the setter's value, not applied to a control.
            setter.Value = CreateThemeBinding(setter, SetterValueProperty, light, dark);
            return setter;
        }

        private static BindingBase CreateThemeBinding(object target, object targetProperty, object light, object dark) {
            var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
            var serviceProvider = new XamlServiceProvider();
            // ProvideValue reads the target object and its property from this provider.
            serviceProvider.Add(typeof(IProvideValueTarget), new ValueTargetProvider(target, targetProperty));
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(serviceProvider);
        }
    }
}

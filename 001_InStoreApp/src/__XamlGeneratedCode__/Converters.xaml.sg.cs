#pragma warning disable
namespace __XamlGeneratedCode__ {
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Graphics;
    using System.ComponentModel;
    
    
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Resources/Converters.xaml")]
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class __TypeA9D42B644E0D9D28 : Microsoft.Maui.Controls.ResourceDictionary {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        public __TypeA9D42B644E0D9D28() {
            this.InitializeComponent();
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent() {
            global::CommunityToolkit.Maui.Converters.IsNotNullConverter __Inflator4 = new global::CommunityToolkit.Maui.Converters.IsNotNullConverter();
            global::CommunityToolkit.Maui.Converters.IsNullConverter __Inflator53 = new global::CommunityToolkit.Maui.Converters.IsNullConverter();
            global::CommunityToolkit.Maui.Converters.IsStringNullOrEmptyConverter __Inflator19 = new global::CommunityToolkit.Maui.Converters.IsStringNullOrEmptyConverter();
            global::CommunityToolkit.Maui.Converters.IsStringNotNullOrEmptyConverter __Inflator20 = new global::CommunityToolkit.Maui.Converters.IsStringNotNullOrEmptyConverter();
            global::CommunityToolkit.Maui.Converters.InvertedBoolConverter __Inflator52 = new global::CommunityToolkit.Maui.Converters.InvertedBoolConverter();
            global::CommunityToolkit.Maui.Converters.IsListNullOrEmptyConverter __Inflator23 = new global::CommunityToolkit.Maui.Converters.IsListNullOrEmptyConverter();
            global::CommunityToolkit.Maui.Converters.IsListNotNullOrEmptyConverter __Inflator24 = new global::CommunityToolkit.Maui.Converters.IsListNotNullOrEmptyConverter();
            global::LibMobileMaui.Converters.IsExpandedToGlyphConverter __Inflator25 = new global::LibMobileMaui.Converters.IsExpandedToGlyphConverter();
            global::LibMobileMaui.Converters.CollectionSeparatorVisibilityConverter __Inflator26 = new global::LibMobileMaui.Converters.CollectionSeparatorVisibilityConverter();
            global::InStoreApp.Converters.UnitOfMeasureShortNameConverter __Inflator27 = new global::InStoreApp.Converters.UnitOfMeasureShortNameConverter();
            global::InStoreApp.Converters.StatusToColorConverter __Inflator28 = new global::InStoreApp.Converters.StatusToColorConverter();
            global::InStoreApp.Converters.CountItemVisibleConverter __Inflator29 = new global::InStoreApp.Converters.CountItemVisibleConverter();
            global::InStoreApp.Converters.IsTwoListTransactionConverter __Inflator30 = new global::InStoreApp.Converters.IsTwoListTransactionConverter();
            global::InStoreApp.Converters.IsOneListTransactionConverter __Inflator31 = new global::InStoreApp.Converters.IsOneListTransactionConverter();
            global::InStoreApp.Converters.IsTransactionWithDefinedQuantityConverter __Inflator32 = new global::InStoreApp.Converters.IsTransactionWithDefinedQuantityConverter();
            global::InStoreApp.Converters.LabelSelectedConverter __Inflator33 = new global::InStoreApp.Converters.LabelSelectedConverter();
            global::InStoreApp.Converters.BorderSelectedConverter __Inflator34 = new global::InStoreApp.Converters.BorderSelectedConverter();
            global::InStoreApp.Converters.BorderVisibleConverter __Inflator35 = new global::InStoreApp.Converters.BorderVisibleConverter();
            global::InStoreApp.Converters.IsThisCultureConverter __Inflator36 = new global::InStoreApp.Converters.IsThisCultureConverter();
            global::InStoreApp.Converters.CountGroupStatusConverter __Inflator37 = new global::InStoreApp.Converters.CountGroupStatusConverter();
            global::InStoreApp.Converters.GoodsReceivalStatusConverter __Inflator38 = new global::InStoreApp.Converters.GoodsReceivalStatusConverter();
            global::InStoreApp.Converters.QuantityToPickConverter __Inflator39 = new global::InStoreApp.Converters.QuantityToPickConverter();
            global::InStoreApp.Converters.GoodsReceivalPickedConverter __Inflator40 = new global::InStoreApp.Converters.GoodsReceivalPickedConverter();
            global::InStoreApp.Converters.CheckAllShouldBeVisible __Inflator41 = new global::InStoreApp.Converters.CheckAllShouldBeVisible();
            global::InStoreApp.Converters.ShowIdentifierConverter __Inflator42 = new global::InStoreApp.Converters.ShowIdentifierConverter();
            global::InStoreApp.Converters.LineHasShelfLocationConverter __Inflator43 = new global::InStoreApp.Converters.LineHasShelfLocationConverter();
            global::InStoreApp.Converters.DisplayPriceConverter __Inflator44 = new global::InStoreApp.Converters.DisplayPriceConverter();
            global::InStoreApp.Converters.IsTrueIfValueIsNotZeroConverter __Inflator45 = new global::InStoreApp.Converters.IsTrueIfValueIsNotZeroConverter();
            global::InStoreApp.Converters.IsTrueIfValueIsZeroConverter __Inflator46 = new global::InStoreApp.Converters.IsTrueIfValueIsZeroConverter();
            global::InStoreApp.Converters.RemoveIconConverter __Inflator47 = new global::InStoreApp.Converters.RemoveIconConverter();
            global::InStoreApp.Converters.LineHasMultipleShelfLocationConverter __Inflator48 = new global::InStoreApp.Converters.LineHasMultipleShelfLocationConverter();
            global::InStoreApp.Converters.CheckIconVisibilityConverter __Inflator49 = new global::InStoreApp.Converters.CheckIconVisibilityConverter();
            global::InStoreApp.Converters.IsQuantityTransactionConverter __Inflator50 = new global::InStoreApp.Converters.IsQuantityTransactionConverter();
            global::InStoreApp.Converters.IsTransactionWithInformationButtonConverter __Inflator51 = new global::InStoreApp.Converters.IsTransactionWithInformationButtonConverter();
            global::InStoreApp.Converters.DisplayBackgroundForCountGroupConverter __Inflator54 = new global::InStoreApp.Converters.DisplayBackgroundForCountGroupConverter();
            global::InStoreApp.Converters.DisplayBackgroundForTransactionConverter __Inflator55 = new global::InStoreApp.Converters.DisplayBackgroundForTransactionConverter();
            global::InStoreApp.Converters.ShowInitialBackgroundBeforeSearchConverter __Inflator56 = new global::InStoreApp.Converters.ShowInitialBackgroundBeforeSearchConverter();
            global::InStoreApp.Converters.ShowNoResultBackgroundAfterSearchConverter __Inflator57 = new global::InStoreApp.Converters.ShowNoResultBackgroundAfterSearchConverter();
            global::InStoreApp.Converters.PriceCultureFormatConverter __Inflator58 = new global::InStoreApp.Converters.PriceCultureFormatConverter();
            global::InStoreApp.Converters.IsStockAdjustmentTransactionConverter __Inflator0 = new global::InStoreApp.Converters.IsStockAdjustmentTransactionConverter();
            global::InStoreApp.Converters.IsNotStocktakingTransactionConverter __Inflator1 = new global::InStoreApp.Converters.IsNotStocktakingTransactionConverter();
            global::InStoreApp.Converters.ColorBrandSizeTextConverter __Inflator3 = new global::InStoreApp.Converters.ColorBrandSizeTextConverter();
            global::InStoreApp.Converters.LineShelfLocationNameConverter __Inflator9 = new global::InStoreApp.Converters.LineShelfLocationNameConverter();
            global::InStoreApp.Converters.CanQuantityBeEditedConverter __Inflator14 = new global::InStoreApp.Converters.CanQuantityBeEditedConverter();
            global::InStoreApp.Converters.IsStocktakingTransactionConverter __Inflator16 = new global::InStoreApp.Converters.IsStocktakingTransactionConverter();
            global::InStoreApp.Converters.StockQuantityConverter __Inflator17 = new global::InStoreApp.Converters.StockQuantityConverter();
            global::InStoreApp.Converters.QuantityFormatConverter __Inflator18 = new global::InStoreApp.Converters.QuantityFormatConverter();
            global::InStoreApp.Converters.ListHasMoreThanOneElementConverter __Inflator21 = new global::InStoreApp.Converters.ListHasMoreThanOneElementConverter();
            global::InStoreApp.Converters.ListHasNoMoreThanOneElementConverter __Inflator22 = new global::InStoreApp.Converters.ListHasNoMoreThanOneElementConverter();
            global::InStoreApp.Converters.IsBreakageAndIngredientTransactionConverter __Inflator59 = new global::InStoreApp.Converters.IsBreakageAndIngredientTransactionConverter();
            global::Microsoft.Maui.Controls.Internals.NameScope __nsScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter IsNotNullConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator4)).ProvideValue(null);
            this.Add("IsNotNullConverter", IsNotNullConverter);
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter IsNullConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator53)).ProvideValue(null);
            this.Add("IsNullConverter", IsNullConverter);
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter IsStringNullOrEmptyConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator19)).ProvideValue(null);
            this.Add("IsStringNullOrEmptyConverter", IsStringNullOrEmptyConverter);
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter IsStringNotNullOrEmptyConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator20)).ProvideValue(null);
            this.Add("IsStringNotNullOrEmptyConverter", IsStringNotNullOrEmptyConverter);
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter InvertedBoolConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator52)).ProvideValue(null);
            this.Add("InvertedBoolConverter", InvertedBoolConverter);
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter IsListNullOrEmptyConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator23)).ProvideValue(null);
            this.Add("IsListNullOrEmptyConverter", IsListNullOrEmptyConverter);
            global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter IsListNotNullOrEmptyConverter = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::CommunityToolkit.Maui.Converters.ICommunityToolkitValueConverter>)(__Inflator24)).ProvideValue(null);
            this.Add("IsListNotNullOrEmptyConverter", IsListNotNullOrEmptyConverter);
            this.Add("IsExpandedToGlyphConverter", __Inflator25);
            this.Add("CollectionSeparatorVisibilityConverter", __Inflator26);
            this.Add("UnitOfMeasureConverter", __Inflator27);
            this.Add("StatusToColorConverter", __Inflator28);
            this.Add("CountItemVisible", __Inflator29);
            this.Add("IsTwoListTransactionConverter", __Inflator30);
            this.Add("IsOneListTransactionConverter", __Inflator31);
            this.Add("IsTransactionWithDefinedQuantityConverter", __Inflator32);
            this.Add("LabelSelectedConverter", __Inflator33);
            this.Add("BorderSelectedConverter", __Inflator34);
            this.Add("BorderVisibleConverter", __Inflator35);
            this.Add("IsThisCultureConverter", __Inflator36);
            this.Add("CountGroupStatusConverter", __Inflator37);
            this.Add("GoodsReceivalStatusConverter", __Inflator38);
            this.Add("QuantityToPickConverter", __Inflator39);
            this.Add("GoodsReceivalPickedConverter", __Inflator40);
            this.Add("CheckAllShouldBeVisible", __Inflator41);
            this.Add("ShowIdentifierConverter", __Inflator42);
            this.Add("LineHasShelfLocationConverter", __Inflator43);
            this.Add("DisplayPrice", __Inflator44);
            this.Add("IsTrueIfValueIsNotZeroConverter", __Inflator45);
            this.Add("IsTrueIfValueIsZeroConverter", __Inflator46);
            this.Add("RemoveIconConverter", __Inflator47);
            this.Add("LineHasMultipleShelfLocationConverter", __Inflator48);
            this.Add("CheckIconVisibilityConverter", __Inflator49);
            this.Add("IsQuantityTransactionConverter", __Inflator50);
            this.Add("IsTransactionWithInformationButtonConverter", __Inflator51);
            this.Add("DisplayBackgroundForCountGroupConverter", __Inflator54);
            this.Add("DisplayBackgroundForTransactionConverter", __Inflator55);
            this.Add("ShowInitialBackgroundBeforeSearchConverter", __Inflator56);
            this.Add("ShowNoResultBackgroundAfterSearchConverter", __Inflator57);
            this.Add("PriceCultureFormatConverter", __Inflator58);
            this.Add("IsStockAdjustmentTransactionConverter", __Inflator0);
            this.Add("IsNotStocktakingTransactionConverter", __Inflator1);
            this.Add("ColorBrandSizeTextConverter", __Inflator3);
            this.Add("LineShelfLocationNameConverter", __Inflator9);
            this.Add("CanQuantityBeEditedConverter", __Inflator14);
            this.Add("IsStocktakingTransactionConverter", __Inflator16);
            this.Add("StockQuantityConverter", __Inflator17);
            this.Add("QuantityFormatConverter", __Inflator18);
            this.Add("ListHasMoreThanOneElementConverter", __Inflator21);
            this.Add("ListHasNoMoreThanOneElementConverter", __Inflator22);
            this.Add("IsBreakageAndIngredientTransactionConverter", __Inflator59);
        }
    }
}
#pragma warning restore

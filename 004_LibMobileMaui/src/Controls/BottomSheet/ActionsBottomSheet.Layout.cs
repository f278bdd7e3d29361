/*
 * Builds the sheet's body in code: an empty-state view or the action list, then a themed footer.
 */
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class ActionsBottomSheet : BottomSheetPopup
{
	private ActionsBottomSheet ActionsBottomSheetRoot;

	/// <summary>
	/// The empty state and the list share grid row 0, and opposite converters on ActionButtons keep
	/// only one visible.
	/// </summary>
	private void InitializeComponent()
	{
		var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("ActionsBottomSheetRoot", this);
		ActionsBottomSheetRoot = this;
		StyleId ??= "ActionsBottomSheetRoot";

		this.SetBinding(HeightPercentageProperty, "HeightPercentage");

		var isListNullOrEmptyConverter = new IsListNullOrEmptyConverter();
		var isNotNullConverter = new IsNotNullConverter();
		var isListNotNullOrEmptyConverter = new IsListNotNullOrEmptyConverter();
		Resources.Add("IsListNullOrEmptyConverter", isListNullOrEmptyConverter);
		Resources.Add("IsNotNullConverter", isNotNullConverter);
		Resources.Add("IsListNotNullOrEmptyConverter", isListNotNullOrEmptyConverter);

		var emptyImage = new Image
		{
			HorizontalOptions = LayoutOptions.Center
		};
		emptyImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("EmptyImageSource", converter: isNotNullConverter));
		emptyImage.SetBinding(Image.SourceProperty, "EmptyImageSource");

		var emptyMessageLabel = new Label
		{
			FontSize = 16,
			HorizontalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center
		};
		emptyMessageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("EmptyMessageText", converter: isNotNullConverter));
		emptyMessageLabel.SetBinding(Label.TextProperty, "EmptyMessageText");
		emptyMessageLabel.SetAppTheme(Label.TextColorProperty, FindStaticResource("MediumText"), FindStaticResource("MediumTextDark"));

		var emptyStateLayout = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center,
			Children = { emptyImage, emptyMessageLabel }
		};
		Grid.SetRow(emptyStateLayout, 0);
		emptyStateLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionButtons", converter: isListNullOrEmptyConverter));

		var actionsCollectionView = new CollectionView();
		Grid.SetRow(actionsCollectionView, 0);
		actionsCollectionView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionButtons", converter: isListNotNullOrEmptyConverter));
		actionsCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "ActionButtons");
		actionsCollectionView.SetBinding(VisualElement.MaximumHeightRequestProperty, new Binding("MaxHight", source: this));
		actionsCollectionView.ItemTemplate = new DataTemplate(CreateActionItemView);

		var contentGrid = new Grid
		{
			Padding = new Thickness(25, 0, 25, 0),
			Children = { emptyStateLayout, actionsCollectionView }
		};

		var footer = new BottomSheetFooter();
		footer.SetAppTheme(BottomSheetFooter.TextColorProperty, FindStaticResource("TextDefault"), FindStaticResource("TextDefaultDark"));
		footer.SetBinding(BottomSheetFooter.IsSeparatorVisibleProperty, new Binding(
			"IsFooterSeparatorVisible",
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ActionsBottomSheetViewModel))));

		var bodyLayout = new VerticalStackLayout
		{
			VerticalOptions = LayoutOptions.Start,
			Children = { contentGrid, footer }
		};

		SetValue(BodyProperty, bodyLayout);
	}
}

/*
 * Popup with three bindable colours for its arrow icon, separators and text, which callers or
 * styles can override and the XAML loaded by the constructor can bind to.
 */
using CommunityToolkit.Maui.Behaviors;

namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets;

public partial class ActionsBottomSheet : BottomSheetPopup
{
	/// <summary>
	/// Each wrapper property reads and writes this stored value, so bindings, styles and code all
	/// see the same colour; the default applies until one of them sets it.
	/// </summary>
	public static readonly BindableProperty ArrowIconColorProperty =
		BindableProperty.Create(nameof(ArrowIconColor), typeof(Color), typeof(ActionsBottomSheet),
			Color.FromArgb("#222222"));
	public Color ArrowIconColor
	{
		get => (Color)GetValue(ArrowIconColorProperty);
		set => SetValue(ArrowIconColorProperty, value);
	}

	public static readonly BindableProperty SeparatorColorProperty =
		BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ActionsBottomSheet),
			Color.FromArgb("#E0E0E0"));
	public Color SeparatorColor
	{
		get => (Color)GetValue(SeparatorColorProperty);
		set => SetValue(SeparatorColorProperty, value);
	}

	public static readonly BindableProperty TextColorProperty =
		BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ActionsBottomSheet),
			Color.FromArgb("#222222"));
	public Color TextColor
	{
		get => (Color)GetValue(TextColorProperty);
		set => SetValue(TextColorProperty, value);
	}

	public ActionsBottomSheet()
	{
	    // Builds the content declared in the XAML markup.
	    InitializeComponent();
	}
}

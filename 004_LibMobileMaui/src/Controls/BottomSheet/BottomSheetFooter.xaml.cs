/*
 * Bottom sheet footer view that exposes its text color and separator visibility as bindable
 * properties, so they can be set or data-bound.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class BottomSheetFooter : ContentView
{
	/// <summary>
	/// Unset footers use the color #222222.
	/// </summary>
	public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color),
		typeof(BottomSheetPopup), Color.FromArgb("#222222"));

	/// <summary>
	/// The separator stays hidden unless set to true.
	/// </summary>
	public static readonly BindableProperty IsSeparatorVisibleProperty =
		BindableProperty.Create(nameof(IsSeparatorVisible), typeof(bool), typeof(BottomSheetPopup), false);

	public BottomSheetFooter()
	{
		// Builds the view from its XAML part.
		InitializeComponent();
	}

	public Color TextColor
	{
		get => (Color)GetValue(TextColorProperty);
		set => SetValue(TextColorProperty, value);
	}

	public bool IsSeparatorVisible
	{
		get => (bool)GetValue(IsSeparatorVisibleProperty);
		set => SetValue(IsSeparatorVisibleProperty, value);
	}
}

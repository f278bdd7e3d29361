/*
 * A Button with a bindable string Icon property, stored through IconProperty so it can be bound
 * and styled from XAML.
 */
using LibMobileMaui.Converters;
using LibMobileMaui.Infrastructure;
using CommunityToolkit.Maui.Converters;

namespace LibMobileMaui.Controls;

public partial class FontIconButton : Button
{
	public FontIconButton()
	{
		InitializeComponent();
	}

	public static readonly BindableProperty IconProperty =
		BindableProperty.Create(nameof(Icon), typeof(string), typeof(FontIconButton));

	public string Icon
	{
		get => (string)GetValue(IconProperty);
		set => SetValue(IconProperty, value);
	}
}

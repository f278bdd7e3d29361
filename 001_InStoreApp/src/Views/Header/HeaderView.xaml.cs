/*
 * A reusable header control that exposes its display options and button actions as bindable
 * properties, so a page can set them in markup or bind them to a view model. Each CLR property
 * only wraps GetValue and SetValue on its BindableProperty and keeps no state of its own.
 */
using InStoreApp.Services.Language;
using System.Windows.Input;

namespace InStoreApp.Views.Header;

public partial class HeaderView : ContentView
{
	#region CONSTRUCTOR
	/// <summary>
	/// Constructs a Header view
	/// </summary>
	public HeaderView()
	{
		// Builds the control's child elements from its markup. The bindable properties are
		// registered statically before this runs, so their defaults are already in place.
		InitializeComponent();
	} 
	#endregion
	/// <summary>
	/// Every flag except WithSeparator defaults to false, so the icon, back button, more button and
	/// side menu stay off unless a page turns them on.
	/// </summary>
	public static readonly BindableProperty IsHeaderIconVisibleProperty =
		BindableProperty.Create(nameof(IsHeaderIconVisible), typeof(bool), typeof(HeaderView), defaultValue: false);
	public static readonly BindableProperty HasBackButtonProperty =
		BindableProperty.Create(nameof(HasBackButton), typeof(bool), typeof(HeaderView), defaultValue: false);
	public static readonly BindableProperty HasMoreButtonProperty =
		BindableProperty.Create(nameof(HasMoreButton), typeof(bool), typeof(HeaderView), defaultValue: false);
	public static readonly BindableProperty HasSideButtonMenuProperty =
		BindableProperty.Create(nameof(HasSideButtonMenu), typeof(bool), typeof(HeaderView), defaultValue: false);
	public static readonly BindableProperty WithSeparatorProperty =
		BindableProperty.Create(nameof(WithSeparator), typeof(bool), typeof(HeaderView), defaultValue: true);
	public static readonly BindableProperty HeaderTextProperty =
		BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(HeaderView), defaultValue: string.Empty);
	public static readonly BindableProperty SideButtonTextProperty =
		BindableProperty.Create(nameof(SideButtonText), typeof(string), typeof(HeaderView), defaultValue: LanguageService.Instance["Back"]);
	public static readonly BindableProperty HeaderIconProperty =
		BindableProperty.Create(nameof(HeaderIcon), typeof(string), typeof(HeaderView), defaultValue: null);
	public static readonly BindableProperty SideButtonCommandProperty =
		BindableProperty.Create(nameof(SideButtonCommand), typeof(ICommand), typeof(HeaderView), defaultValue: null);
	public static readonly BindableProperty MoreButtonCommandProperty =
		BindableProperty.Create(nameof(MoreButtonCommand), typeof(ICommand), typeof(HeaderView), defaultValue: null);

	public bool IsHeaderIconVisible
	{
		get => (bool)GetValue(IsHeaderIconVisibleProperty);
		set => SetValue(IsHeaderIconVisibleProperty, value);
	}

	public bool HasBackButton
	{
		get => (bool)GetValue(HasBackButtonProperty);
		set => SetValue(HasBackButtonProperty, value);
	}

	public bool HasMoreButton
	{
		get => (bool)GetValue(HasMoreButtonProperty);
		set => SetValue(HasMoreButtonProperty, value);
	}
	public bool HasSideButtonMenu
	{
		get => (bool)GetValue(HasSideButtonMenuProperty);
		set => SetValue(HasSideButtonMenuProperty, value);
	}	
	public bool WithSeparator
	{
		get => (bool)GetValue(WithSeparatorProperty);
		set => SetValue(WithSeparatorProperty, value);
	}

	public string HeaderText
	{
		get => (string)GetValue(HeaderTextProperty);
		set => SetValue(HeaderTextProperty, value);
	}

	public string SideButtonText
	{
		get => (string)GetValue(SideButtonTextProperty);
		set => SetValue(SideButtonTextProperty, value);
	}

	/// <summary>
	/// This returns null until a page sets an icon, so callers must handle the unset case.
	/// </summary>
	public string HeaderIcon
	{
		get => (string)GetValue(HeaderIconProperty);
		set => SetValue(HeaderIconProperty, value);
	}

	public ICommand SideButtonCommand
	{
		get => (ICommand)GetValue(SideButtonCommandProperty);
		set => SetValue(SideButtonCommandProperty, value);
	}
	public ICommand MoreButtonCommand
	{
		get => (ICommand)GetValue(MoreButtonCommandProperty);
		set => SetValue(MoreButtonCommandProperty, value);
	}
}

/*
 * Shows an image chosen from a string that may be a web address or a file name, falling back to a
 * placeholder file. Changing ImageUrl runs a static callback that builds the source: a blank value
 * gives the placeholder, text containing "://" gives a remote source cached for ten days, and
 * anything else loads as a local file. The callback then raises change notification for
 * ImageSource, so bindings pick up the new value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace LibMobileMaui.Controls;

public partial class ImageLoader : Grid
{
    #region BindableProperties

    public static readonly BindableProperty ImageUrlProperty = BindableProperty.Create(
        nameof(ImageUrl), typeof(string), typeof(ImageLoader), propertyChanged: OnImageUrlPropertyChanged);
    
    public static readonly BindableProperty PlaceholderUrlProperty = BindableProperty.Create(
        nameof(PlaceholderUrl), typeof(string), typeof(ImageLoader), defaultValue: "placeholder.png");
    
    public static readonly BindableProperty AspectProperty = BindableProperty.Create(
        nameof(Aspect), typeof(Aspect), typeof(ImageLoader));
    
    public static readonly BindableProperty SuccessCommandProperty = BindableProperty.Create(
        nameof(SuccessCommand), typeof(ICommand), typeof(ImageLoader));

    #endregion

    #region Properties

    public string ImageUrl
    {
        get => (string)GetValue(ImageUrlProperty);
        set => SetValue(ImageUrlProperty, value);
    }

    public string PlaceholderUrl
    {
        get => (string)GetValue(PlaceholderUrlProperty);
        set => SetValue(PlaceholderUrlProperty, value);
    }

    public Aspect Aspect
    {
        get => (Aspect)GetValue(AspectProperty);
        set => SetValue(AspectProperty, value);
    }

    public ICommand SuccessCommand
    {
        get => (ICommand)GetValue(SuccessCommandProperty);
        set => SetValue(SuccessCommandProperty, value);
    }

    /// <summary>
    /// This is a plain property that raises no change event of its own; only the ImageUrl callback
    /// raises one for it.
    /// </summary>
    public ImageSource ImageSource { get; set; }

    #endregion

    public ImageLoader()
    {
        InitializeComponent();

        // PlaceholderUrl is read here during construction, while it still holds its default, so a
        // placeholder set later only appears once ImageUrl becomes blank.
        ImageSource = ImageSource.FromFile(PlaceholderUrl);
    }

    private static void OnImageUrlPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // A null ImageUrl fails the string pattern, so the current image stays unchanged.
        if (bindable is not ImageLoader control || newvalue is not string imageUrl)
            return;

        if (string.IsNullOrWhiteSpace(imageUrl))
            control.ImageSource = ImageSource.FromFile(control.PlaceholderUrl);
        else if (imageUrl.Contains("://"))
            control.ImageSource = new UriImageSource { Uri = new Uri(imageUrl), CacheValidity = TimeSpan.FromDays(10) };
        else
            control.ImageSource = ImageSource.FromFile(imageUrl);

        control.OnPropertyChanged(nameof(ImageSource));
    }
}

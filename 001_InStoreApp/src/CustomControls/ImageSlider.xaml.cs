/*
 * Drives an image carousel from a bound list of image strings by tracking the current index and
 * image and drawing one dot per image. Assigning ImagesSource resets to the first image and
 * rebuilds the dots. The next and previous commands move the index with wraparound, rebuild the
 * dots and then raise change notifications.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using InStoreApp.Resources.Styles;


namespace InStoreApp.CustomControls;

public partial class ImageSlider
{
    /// <summary>
    /// Only assigning a new list runs OnImageUrlPropertyChanged; adding items to the current list
    /// does not.
    /// </summary>
    public static readonly BindableProperty ImagesSourceProperty =
        BindableProperty.Create(nameof(ImagesSource), typeof(List<string>), typeof(ImageSlider), new List<string>(),
            defaultBindingMode: BindingMode.OneWay, propertyChanged: OnImageUrlPropertyChanged);
    public List<string> ImagesSource
    {
        get => (List<string>)GetValue(ImagesSourceProperty);
        set => SetValue(ImagesSourceProperty, value);
    }
    
    public int MaxImageIndex { get; set; }
    public int CurrentImageIndex { get; set; }
    /// <summary>
    /// These properties raise no change notification themselves, so code that changes them calls
    /// OnPropertyChanged afterwards.
    /// </summary>
    public string CurrentImage { get; set; }

    public ICommand NextImageCommand => new Command(() =>
    {
        if (ImagesSource.Count == 0)
        {
            return;
        }
        // With 3 images, index 2 becomes 3 and wraps back to 0.
        CurrentImageIndex++;
        if (CurrentImageIndex >= ImagesSource.Count)
        {
            CurrentImageIndex = 0;
        }
        CurrentImage = ImagesSource[CurrentImageIndex];
        RerenderDots();
        OnPropertyChanged(nameof(CurrentImageIndex));
        OnPropertyChanged(nameof(CurrentImage));
        
    });
    public ICommand PrevImageCommand => new Command(() =>
    {
        if (ImagesSource.Count == 0)
        {
            return;
        }
        // With 3 images, index 0 becomes -1 and wraps to 2.
        CurrentImageIndex--;
        if (CurrentImageIndex < 0)
        {
            CurrentImageIndex = ImagesSource.Count - 1;
        }
        CurrentImage = ImagesSource[CurrentImageIndex];
        RerenderDots();
        OnPropertyChanged(nameof(CurrentImageIndex));
        OnPropertyChanged(nameof(CurrentImage));
    });

    private static void OnImageUrlPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ImageSlider control)
        {
            return;
        }
        // With an empty list, the previous index, image and dots stay as they were, but
        // notifications are still raised.
        if (control.ImagesSource.Count > 0)
        {
            control.MaxImageIndex = control.ImagesSource.Count - 1;
            control.CurrentImageIndex = 0;
            control.CurrentImage = control.ImagesSource[control.CurrentImageIndex];
            control.RerenderDots();
        }
        
        control.OnPropertyChanged(nameof(control.CurrentImageIndex));
        control.OnPropertyChanged(nameof(control.CurrentImage));
    }
    
    /// <summary>
    /// Rebuilds every dot and highlights the one at CurrentImageIndex, so it must run after the
    /// index changes.
    /// </summary>
    private void RerenderDots()
    {
        DotsLayout.Children.Clear();
        if (ImagesSource.Count == 0)
        {
            return;
        }

        for (var i = 0; i < ImagesSource.Count; i++)
        {
            var dot = new Ellipse()
            {
                WidthRequest = 10,
                HeightRequest = 10,
                Margin = new Thickness(5),
                Fill = CurrentImageIndex == i ? AppColors.TextDefault : AppColors.BorderField
            };
            DotsLayout.Children.Add(dot);
        }
    }

    public ImageSlider()
    {
        InitializeComponent();
        CurrentImageIndex = 0;
        // This runs before any binding sets ImagesSource, so with the empty default list it is -1.
        MaxImageIndex = ImagesSource.Count - 1;
    }
}

// Stand-in for the CommunityToolkit.Maui package (not served here): only the members this project calls.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

/// <summary>A value converter that XAML can also use as a markup extension giving itself.</summary>
public interface ICommunityToolkitValueConverter : IValueConverter
{
}

/// <summary>Common base of the converters below; ConvertBack is not supported unless a converter says so.</summary>
public abstract class ToolkitConverter : ICommunityToolkitValueConverter, IMarkupExtension<ICommunityToolkitValueConverter>
{
    public abstract object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);

    public virtual object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException($"{GetType().Name} converts one way only.");

    public ICommunityToolkitValueConverter ProvideValue(IServiceProvider? serviceProvider) => this;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
}

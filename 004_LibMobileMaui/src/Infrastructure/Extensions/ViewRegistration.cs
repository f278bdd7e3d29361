namespace LibMobileMaui.Infrastructure.Extensions;

/// <summary>
/// Pairs a view type with the view model type it is shown for.
/// </summary>
public class ViewRegistration
{
    public required Type View { get; init; }

    public required Type ViewModel { get; init; }
}

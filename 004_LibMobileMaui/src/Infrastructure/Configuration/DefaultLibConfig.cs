namespace LibMobileMaui.Infrastructure.Configuration;

/// <summary>
/// Set <see cref="ILibConfig"/> only is the default configuration for the lib not enough
/// </summary>
public class DefaultLibConfig : ILibConfig
{
    /// <summary>
    /// Defaults apply unless the app registers its own ILibConfig before setup. Members are virtual
    /// so a subclass can override single values.
    /// </summary>
    public virtual bool ShowCloseButtonBottomSheet => false;
    public virtual bool ShowSeparatorActionsBottomSheet => false;
    public virtual bool ShowChevronRightActionsBottomSheet => false;
    public virtual bool IsFooterSeparatorVisible => false;
    public virtual double ImageSize => 30.0;
}

/*
 * Supplies this app's values to the shared library config: bottom-sheet close button, right
 * chevrons and action separators all on, and images sized 22.
 */
using LibMobileMaui.Infrastructure.Configuration;

namespace InStoreApp.Infrastructure.Configuration;

/// <summary>
/// InStore specific extension for DefaultLibConfig.
/// </summary>
public class InStoreLibConfig : DefaultLibConfig
{
    public override bool ShowCloseButtonBottomSheet => true;
    public override bool ShowChevronRightActionsBottomSheet => true;
    public override bool ShowSeparatorActionsBottomSheet => true;
    public override double ImageSize => 22;
}

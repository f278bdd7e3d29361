namespace LibMobileMaui.Infrastructure.Configuration;

/// <summary>
/// Display settings the library's bottom sheets read once, when their view model is created.
/// </summary>
public interface ILibConfig
{
    bool ShowCloseButtonBottomSheet { get; }

    bool ShowSeparatorActionsBottomSheet { get; }

    bool ShowChevronRightActionsBottomSheet { get; }

    bool IsFooterSeparatorVisible { get; }

    double ImageSize { get; }
}

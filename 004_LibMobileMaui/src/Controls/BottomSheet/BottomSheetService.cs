/*
 * Tracks the bottom-sheet host in use. When none was set, the getter falls back to searching from
 * the app's main page for an IBottomSheetNavigation handler. Setting a new host first hides the
 * previous one without animation.
 */
using System.Collections.Generic;
using System.Linq;
using AsyncAwaitBestPractices;
using LibMobileMaui.Infrastructure.Extensions;

namespace LibMobileMaui.Controls.BottomSheet;

public static class BottomSheetService
{
    static IBottomSheetNavigation _currentBottomSheetPage;

    public static IBottomSheetNavigation CurrentBottomSheetPage
    {
        get => _currentBottomSheetPage ?? Application.Current?.MainPage?.GetHandlerFromTop<IBottomSheetNavigation>();
        set
        {
            if (_currentBottomSheetPage != null)
                _currentBottomSheetPage.HideBottomSheet(false).SafeFireAndForget();

            _currentBottomSheetPage = value;
        }
    }

    /// <summary>
    /// Top of the current host's stack; null when there is no host, no stack or an empty stack.
    /// </summary>
    public static BottomSheetContentView CurrentBottomSheetView => CurrentBottomSheetPage?.Stack?.LastOrDefault();
}

/*
 * Contract for a host that keeps a stack of BottomSheetContentView instances, pushes and pops
 * them, and shows or hides the sheet, with events for push, pop, show and hide.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LibMobileMaui.Controls.BottomSheet;

public interface IBottomSheetNavigation
{
    event EventHandler BottomSheetShown;
    event EventHandler<BottomSheetEventArgs> BottomSheetPushed;

    event EventHandler BottomSheetHidden;
    event EventHandler<BottomSheetEventArgs> BottomSheetPopped;

    IReadOnlyCollection<BottomSheetContentView> Stack { get; }

    Task PushBottomSheetView(BottomSheetContentView bottomSheetView, bool animate = true);

    Task PopBottomSheetView(bool animate = true);

    Task PopBottomSheetToRoot(bool animate = true);

    Task ShowBottomSheet(bool animate = true);

    /// <summary>
    /// BottomSheetService passes only animate set to false, so clearStack keeps its default of
    /// true.
    /// </summary>
    Task HideBottomSheet(bool animate = true, bool clearStack = true);
}

/*
 * Code-behind for the open dropdown overlay: a background tap closes it through CloseCommand, and
 * a tap on a DropdownItem view selects that item on the owning Dropdown before closing.
 */
using Microsoft.Maui.Controls;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LibMobileMaui.Controls;

public partial class DropdownOpened : IDisposable
{
	public VisualElement DropdownItemsFrame => DropdownItems;
	public Dropdown Dropdown { get; private set; }
	public Command? CloseCommand { get; set; }

	public DropdownOpened(Dropdown dropdown)
	{
		Dropdown = dropdown;

		InitializeComponent();
	}

	private void Background_OnTapped(object sender, TappedEventArgs e)
	{
		CloseCommand?.Execute(null);
	}

	private void Item_OnTapped(object sender, TappedEventArgs e)
	{
		// Select item and close
		if (sender is ContentView cv && cv.BindingContext is DropdownItem item)
		{
			// Selection is set before closing, so the close handler already sees the new
			// SelectedItem.
			Dropdown.SelectedItem = item;
			CloseCommand?.Execute(null);
		}
	}

	public void Dispose()
	{
		// Clearing the command turns later taps into no-ops, because both handlers call it
		// null-conditionally.
		CloseCommand = null;
	}
}

/*
 * Holds the bindable display state of a button and wraps any command assigned to it so that a new
 * press is ignored while an earlier one is still pending. The Command setter stores the given
 * command as the inner command and exposes a wrapper. The wrapper checks the inner command, calls
 * the before-hook, runs the inner command through RunButtonCommand, then calls the after-hook.
 * RunButtonCommand keeps a TaskCompletionSource that stays incomplete until the inner command can
 * execute again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using LibMobileMaui.Interfaces;
using Microsoft.Maui.Controls;
using ImageSource = Microsoft.Maui.Controls.ImageSource;

namespace LibMobileMaui.Models;

public class ButtonModel : ObservableObject, IIsBusy
{
	private string _text;
	private string _textIcon;
	private ImageSource _icon;
	private string _textSecondary;
	private object _commandParameter;
	private ImageSource _imageSource;
	private string _id;
	private bool _isBusy;

	/// <summary>
	/// Pending run of the inner command; while its task is incomplete, the wrapper rejects further
	/// presses.
	/// </summary>
	private TaskCompletionSource<bool> _taskCompletionSource;
	private bool _isPrimaryButton;
	/// <summary>
	/// Raises CanExecuteChanged on the current wrapper so bound views re-query it; null until
	/// Command is first set.
	/// </summary>
	private Action _raiseCanExecuteChange;
	private ICommand _command = new Command(() => { });

	private ICommand _commandInternal = new Command(() => { });

	public ButtonModel() { }

	public virtual string Id
	{
		get => _id;
		set => SetProperty(ref _id, value);
	}

	public virtual string Text
	{
		get => _text;
		set => SetProperty(ref _text, value);
	}

	public virtual string TextIcon
	{
		get => _textIcon;
		set => SetProperty(ref _textIcon, value);
	}

	public virtual ImageSource Icon
	{
		get => _icon;
		set => SetProperty(ref _icon, value);
	}

	public virtual string TextSecondary
	{
		get => _textSecondary;
		set => SetProperty(ref _textSecondary, value);
	}

	public virtual bool IsPrimaryButton
	{
		get => _isPrimaryButton;
		set => SetProperty(ref _isPrimaryButton, value);
	}

	public virtual ICommand Command
	{
		get => _command;
		// Assigning null gives a no-op inner command, so the wrapper is never built around null.
		set => SetProperty(ref _command, CreateCommandWrapper(value));
	}

	private async Task RunButtonCommand(object param)
	{
		var commandInternal = _commandInternal;
		_taskCompletionSource = new TaskCompletionSource<bool>();
		commandInternal.CanExecuteChanged += CommandCanExecuteChanged;
		commandInternal.Execute(param);
		// A command that can execute right after Execute returns is treated as finished at once;
		// otherwise the run waits for CommandCanExecuteChanged.
		if (commandInternal.CanExecute(param))
		{
			_taskCompletionSource.TrySetResult(true);
		}
		_raiseCanExecuteChange?.Invoke();
		await _taskCompletionSource.Task;
		commandInternal.CanExecuteChanged -= CommandCanExecuteChanged;
		_raiseCanExecuteChange?.Invoke();
	}


	public virtual object CommandParameter
	{
		get => _commandParameter;
		set => SetProperty(ref _commandParameter, value);
	}
	public virtual ImageSource ImageSource
	{
		get => _imageSource;
		set => SetProperty(ref _imageSource, value);
	}

	public bool IsBusy
	{
		get => _isBusy;
		set => SetProperty(ref _isBusy, value);
	}

	private void CommandCanExecuteChanged(object sender, EventArgs e)
	{
		// Queries the wrapper, whose CanExecute delegate is bound to the inner command held when
		// the wrapper was built.
		if (Command.CanExecute(CommandParameter))
		{
			_taskCompletionSource?.TrySetResult(true);
			_commandInternal.CanExecuteChanged -= CommandCanExecuteChanged;
		}
	}

	protected virtual bool BeforeCommandInvokeAction()
	{
		return true;
	}

	protected virtual void AfterCommandInvokeAction()
	{
	}


	private Command CreateCommandWrapper(ICommand commandInternal)
	{
		_commandInternal = commandInternal ?? new Command(() => { });

		var command = new Command(
			async param =>
			{
				_raiseCanExecuteChange?.Invoke();

				// This early return happens outside the try, so neither hook runs.
				if (!_commandInternal.CanExecute(param)
					|| (_taskCompletionSource != null && !_taskCompletionSource.Task.IsCompleted))
				{
					return;
				}
				try
				{

					var allowInvoke = BeforeCommandInvokeAction();

					// Returning false skips the run, but AfterCommandInvokeAction still runs from
					// the finally block.
					if (!allowInvoke)
					{
						return;
					}

					await RunButtonCommand(param);
				}
				finally
				{
					AfterCommandInvokeAction();
				}
			},
			_commandInternal.CanExecute);

		_raiseCanExecuteChange = command.ChangeCanExecute;

		return command;
	}
}

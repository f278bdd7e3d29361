/*
 * Bottom-sheet popup view model that holds a typed text value, can validate it, and then hands it
 * to the primary footer button's command. A validator from either CreateValidator overload checks
 * the raw string or its culture-parsed decimal. The primary command runs that validator first,
 * shows the first error in ErrorText and stops, or otherwise executes the button's ClickCommand
 * with the text.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FluentValidation;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace LibMobileMaui.Controls.BottomSheet;

public class InputBottomSheetViewModel : BottomSheetPopupViewModel, IAwaitablePopup
{
    private bool _entryHasBorder;
    private string _userInputValue = string.Empty;
    public Keyboard Keyboard { get; set; } = Keyboard.Default;

    public InputBottomSheetViewModel(IPopupService popupService, ILibConfig libConfig)
        : base(popupService, libConfig)
    {
    }

    public string UserInputValue
    {
        get => _userInputValue;
        set => SetProperty(ref _userInputValue, value);
    }

    public bool EntryHasBorder
    {
        get => _entryHasBorder;
        set => SetProperty(ref _entryHasBorder, value);
    }

    private decimal? UserInputValueDecimal
    {
        get
        {
            // Parsing uses the current culture, so "1,5" gives 1.5 under a comma-decimal culture;
            // empty or unparsable text gives null, which decimal rules receive as no value.
            if (decimal.TryParse(UserInputValue, System.Globalization.CultureInfo.CurrentCulture, out var result)) return result;
            return null;
        }
    }
    
    public AbstractValidator<InputBottomSheetViewModel>? Validator { get; set; }
    
    /// <summary>
    /// The first button flagged IsPrimary; with none, the command below does nothing and reports it
    /// cannot execute.
    /// </summary>
    public BottomSheetButtonModel? PrimaryButton => FooterButtons.FirstOrDefault(btn => btn.IsPrimary);
    
    public ICommand ValidatePrimaryButtonCommand => new Command(
    execute: () =>
    {
        if (Validator is not null)
        {
            // Cleared before each validation so an old error disappears once the input passes.
            ErrorText = string.Empty;
            var result = Validator.Validate(this);
            if (!result.IsValid)
            {
                ErrorText = result.Errors.FirstOrDefault()?.ErrorMessage;
                return;
            }
        }
        
        PrimaryButton?.ClickCommand?.Execute(UserInputValue);
    },
    canExecute: () =>
    {
        var result = PrimaryButton?.ClickCommand?.CanExecute(UserInputValue);
        return result ?? false;
    });
    
    public static AbstractValidator<InputBottomSheetViewModel> CreateValidator(Action<IRuleBuilderInitial<InputBottomSheetViewModel, decimal?>>? rules = null)
    {
        var validator = new InlineValidator<InputBottomSheetViewModel>();
        // With no rules passed, the validator holds no rules and every input passes.
        rules?.Invoke(validator.RuleFor(x => x.UserInputValueDecimal));
        return validator;
    }
    
    public static AbstractValidator<InputBottomSheetViewModel> CreateValidator(Action<IRuleBuilderInitial<InputBottomSheetViewModel, string>>? rules = null)
    {
        var validator = new InlineValidator<InputBottomSheetViewModel>();
        rules?.Invoke(validator.RuleFor(x => x.UserInputValue));
        return validator;
    }

    public TaskCompletionSource<object> AwaitResult { get; set; } = null!;
}

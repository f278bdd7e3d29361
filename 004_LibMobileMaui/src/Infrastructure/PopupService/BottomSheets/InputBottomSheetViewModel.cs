/*
 * Holds the state of an input bottom sheet: its prompt text, keyboard, entered value, error text
 * and up to two buttons. The entered value, the error text and the border flag raise change
 * notifications through SetProperty. When the primary button is pressed, the optional Validator
 * checks this view model first. If validation fails, the first error message is shown and the
 * button's command does not run. Validators come from the static CreateValidator overloads, which
 * put rules either on the raw text or on its decimal parse.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using FluentValidation;
using Microsoft.Maui.Controls;

namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets;

public class InputBottomSheetViewModel : ObservableObject, IAwaitablePopup
{
    private string _errorText;

    private bool _entryHasBorder;

    public string MessageText { get; set; }

    public Keyboard Keyboard { get; set; } = Keyboard.Default;

    public string UserActionText { get; set; }

    public string ErrorText
    {
        get => _errorText;
        set => SetProperty(ref _errorText, value);
    }

    private string _userInputValue = string.Empty;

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

    /// <summary>
    /// Converted Value
    /// </summary>
    private decimal? UserInputValueDecimal => decimal.TryParse(UserInputValue, out decimal value) ? value : null;

    public AbstractValidator<InputBottomSheetViewModel> Validator { get; set; }

    public BottomSheetButtonModel PrimaryButton { get; set; }

    public BottomSheetButtonModel SecondaryButton { get; set; }

    /// <summary>
    /// The footer shows when at least one of the two buttons is set.
    /// </summary>
    public bool IsFooterVisible => PrimaryButton != null || SecondaryButton != null;

    public System.Windows.Input.ICommand ValidatePrimaryButtonCommand =>
        new Command(() =>
        {
            // Without a validator, any input, including empty text, goes straight to the primary
            // button.
            if (Validator != null)
            {
                // Cleared first so that an earlier message disappears once the input passes.
                ErrorText = string.Empty;

                // Rules run against this instance, so they see the current UserInputValue.
                FluentValidation.Results.ValidationResult validationResult = Validator.Validate(this);

                if (!validationResult.IsValid)
                {
                    // Only the first failing rule's message is shown, even when several rules
                    // fail.
                    ErrorText = validationResult.Errors.FirstOrDefault()?.ErrorMessage;

                    return;
                }
            }

            // The raw text is passed on, not its decimal parse.
            PrimaryButton?.ClickCommand?.Execute(UserInputValue);
        },
        () => PrimaryButton?.ClickCommand?.CanExecute(UserInputValue) ?? false);


    /// <summary>
    /// Creates a validator instance using <see cref="AbstractValidator"/> and FluentValidation extensions provided.
    /// </summary>
    /// <example>
    /// var validator = InputBottomSheetViewModel.CreateValidator(x => 
    ///{
    ///    x.NotEmpty()
    ///        .WithMessage("Value is required.")
    ///            .GreaterThanOrEqualTo(0.1m)
    ///        .WithMessage("Value must be greater than or equal to 0.1");
    ///});
    /// </example>
    /// <param name="rules"></param>
    /// <returns>InputBottomSheetViewModel type of AbstractValidator</returns>
    public static AbstractValidator<InputBottomSheetViewModel> CreateValidator(Action<IRuleBuilderInitial<InputBottomSheetViewModel, decimal?>> rules = null)
    {
        var validator = new InlineValidator<InputBottomSheetViewModel>();

        // Rules target the parsed value. Text that decimal.TryParse rejects, such as "abc", yields
        // null, so NotEmpty fails. "0.05" parses but fails the 0.1 minimum from the example.
        rules?.Invoke(validator.RuleFor(x => x.UserInputValueDecimal));

        return validator;
    }

    /// <summary>
    /// Creates a validator instance using <see cref="AbstractValidator"/> and FluentValidation extensions provided.
    /// </summary>
    /// <example>
    /// var validator = InputBottomSheetViewModel.CreateValidator(x => 
    ///{
    ///    x.NotEmpty()
    ///        .WithMessage("Value is required.");
    ///});
    /// </example>
    /// <param name="rules"></param>
    /// <returns>InputBottomSheetViewModel type of AbstractValidator</returns>
    public static AbstractValidator<InputBottomSheetViewModel> CreateValidator(Action<IRuleBuilderInitial<InputBottomSheetViewModel, string>> rules = null)
    {
        var validator = new InlineValidator<InputBottomSheetViewModel>();

        // Rules here apply to the text exactly as typed, with no parsing.
        rules?.Invoke(validator.RuleFor(x => x.UserInputValue));

        return validator;
    }

    /// <summary>
    /// Required by IAwaitablePopup; nothing in this class sets or completes it.
    /// </summary>
    public System.Threading.Tasks.TaskCompletionSource<object> AwaitResult { get; set; }
}

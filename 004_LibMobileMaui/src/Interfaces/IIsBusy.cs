namespace LibMobileMaui.Interfaces;

/// <summary>
/// Something that is busy while its work runs, e.g. a button whose command has not finished.
/// </summary>
public interface IIsBusy
{
    bool IsBusy { get; set; }
}

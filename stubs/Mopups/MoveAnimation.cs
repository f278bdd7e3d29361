// Stand-in for the Mopups package (not served here): only the members this project calls.
using Mopups.Interfaces;

namespace Mopups.Animations;

public enum MoveAnimationOptions
{
    Center,
    Left,
    Right,
    Top,
    Bottom
}

/// <summary>Slides the popup in from and out to an edge; here it only holds its settings.</summary>
public class MoveAnimation : IPopupAnimation
{
    public uint DurationIn { get; set; } = 200;

    public uint DurationOut { get; set; } = 200;

    public Easing EasingIn { get; set; } = Easing.Linear;

    public Easing EasingOut { get; set; } = Easing.Linear;

    public bool HasBackgroundAnimation { get; set; } = true;

    public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Bottom;

    public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Bottom;
}

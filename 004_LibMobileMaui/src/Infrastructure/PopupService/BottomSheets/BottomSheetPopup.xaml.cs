namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets;

public partial class BottomSheetPopup : Mopups.Pages.PopupPage
{
    public static BindableProperty BodyProperty = BindableProperty.Create(nameof(Body), typeof(View), typeof(BottomSheetPopup), defaultBindingMode: BindingMode.TwoWay);
    public View Body
    {
        get => (View)GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    public static BindableProperty HeightPercentageProperty = BindableProperty.Create(nameof(HeightPercentage), typeof(int), typeof(BottomSheetPopup), defaultBindingMode: BindingMode.TwoWay);
    public int HeightPercentage
    {
        get => (int)GetValue(HeightPercentageProperty);
        set => SetValue(HeightPercentageProperty, value);
    }

    double _closeYPosition;
    double _lastGestureY;

    public BottomSheetPopup()
    {
        InitializeComponent();
    }

    protected override void OnDisappearingAnimationBegin()
    {
        // Runs alongside the page's own exit animation without waiting, bringing the sheet back
        // from any drag offset.
        BottomSheet.TranslateTo(0, 0, 250);

        base.OnDisappearingAnimationBegin();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        //if height is negative, sizes are not yet correctly calculated
        if (height < 0)
        {
            return;
        }

        // Zero keeps the sheet at its content height and only recomputes the close distance.
        if (HeightPercentage != 0)
        {
            // Example: a 800 high page at 40 percent gives a 320 high sheet, so dragging past 64
            // closes it.
            int newHeight = (int)(height * (HeightPercentage / 100.0));

            //If height is the same as before do nothing, else set height to content
            if (newHeight == (int)BottomSheet.HeightRequest || BottomSheet.Content == null)
            {
                return;
            }

            // Resets any drag offset so a resized sheet starts fully open.
            BottomSheet.TranslationY = 0;
            BottomSheet.Content.HeightRequest = newHeight;
            BottomSheet.HeightRequest = newHeight;
        }

        //Close popup when moved by 20% of the total height
        _closeYPosition = 0.2 * BottomSheet.HeightRequest;
    }

    public async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        switch (e.StatusType)
        {
            case GestureStatus.Started:
                _lastGestureY = 0;
                break;
            case GestureStatus.Running:
               
                // Only downward drags, or upward drags while already pulled down, move the sheet,
                // so it never rises above its resting place.
                if(e.TotalY >= 0 || BottomSheet.TranslationY > 0)
                {

                    //On iOS e.TotalY total movement and not delta. This solves that. 
                    //On Android this does not work, not sure why.
                    double gestureDeltaY = e.TotalY;
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        gestureDeltaY -= _lastGestureY;

                        //coerce to 0 when moving up
                        if (e.TotalY < 0)
                        {
                            //compensate for transalation with the difference between the needed distance to close, 
                            //and the already used distance.
                            gestureDeltaY = _closeYPosition - BottomSheet.TranslationY;
                        }
                    }

                    //Coerce translationY
                    BottomSheet.TranslationY = Math.Max(0, Math.Min(
                        this.Height,
                        BottomSheet.TranslationY + gestureDeltaY));

                    // Remembered so the next iOS update can turn the running total into a step.
                    _lastGestureY = e.TotalY;
                }
                break;
            case GestureStatus.Completed:

                //If position is below min distance, close, else reopen.
                if (BottomSheet.TranslationY > _closeYPosition)
                {
                    await Mopups.Services.MopupService.Instance.PopAsync();
                }
                else
                {
                    await BottomSheet.TranslateTo(0, 0, 250);
                }
                break;
        }        
    }
}

/*
 * Shows a popup bottom sheet whose height is a percentage of the page height and which the user
 * can drag down to dismiss. The size is recomputed on each size allocation and whenever
 * HeightPercentage changes to a positive value. Each recompute also sets the dismiss threshold to
 * a fifth of the requested height. Pan updates move the BottomSheet element by changing its
 * TranslationY. On release, the sheet either pops the popup through the Mopups service or animates
 * back to rest.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Mopups.Pages;
using Mopups.Services;

namespace LibMobileMaui.Controls.BottomSheet
{
    public partial class BottomSheetPopup : PopupPage
    {
        public static BindableProperty BodyProperty = BindableProperty.Create(nameof(Body),
            typeof(View), typeof(BottomSheetPopup));

        /// <summary>
        /// Only positive values trigger a resize, so zero or negative values leave the sheet at its
        /// last size.
        /// </summary>
        public static BindableProperty HeightPercentageProperty = BindableProperty.Create(nameof(HeightPercentage), typeof(int), typeof(BottomSheetPopup),
            propertyChanged: (bindable, _, newValue) =>
            {
                var bottomSheet = (BottomSheetPopup) bindable;
                if (newValue is int heightPercentage)
                {
                    if (heightPercentage > 0)
                    {
                        bottomSheet.ChangeSizeOfBottomsheet(bottomSheet.Height, heightPercentage, bottomSheet);
                    }
                }
            });

        public static BindableProperty SurfaceColorProperty = BindableProperty.Create(nameof(SurfaceColor),
            typeof(Color), typeof(BottomSheetPopup), Colors.White);

        /// <summary>
        /// Downward offset past which releasing the drag dismisses the popup; with a HeightRequest
        /// of 500 it becomes 100.
        /// </summary>
        private double _closeYPosition;
        /// <summary>
        /// TotalY from the previous Running update, which iOS uses to turn cumulative totals into
        /// per-update deltas.
        /// </summary>
        private double _lastGestureY;
        private Command _goBackCommand;

        public BottomSheetPopup()
        {
            InitializeComponent();
        }

        public Color SurfaceColor
        {
            get => (Color) GetValue(SurfaceColorProperty);
            set => SetValue(SurfaceColorProperty, value);
        }

        public View Body
        {
            get => (View) GetValue(BodyProperty);
            set => SetValue(BodyProperty, value);
        }

        /// <summary>
        /// If it is &lt; 0 it will not take into account
        /// </summary>
        public int HeightPercentage
        {
            get => (int) GetValue(HeightPercentageProperty);
            set => SetValue(HeightPercentageProperty, value);
        }

        /// <summary>
        /// The GoBackCommand setter raises change notification for this property too, so bindings
        /// stay in step.
        /// </summary>
        public bool CanGoBack => GoBackCommand != null;

        public Command GoBackCommand
        {
            get => _goBackCommand;
            set
            {
                if (Equals(value, _goBackCommand))
                    return;

                _goBackCommand = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanGoBack));
            }
        }

        protected override void OnDisappearingAnimationBegin()
        {
            // The sheet offset is reset here without awaiting the animation, before the base
            // disappearing animation begins.
            BottomSheet.TranslateTo(0, 0);

            base.OnDisappearingAnimationBegin();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            ChangeSizeOfBottomsheet(height, HeightPercentage, this);
        }

        public void ChangeSizeOfBottomsheet(double height, int heightPercentage,
            BottomSheetPopup bottomSheetPopup)
        {
            // An unmeasured page reports a negative height, so no sizing is attempted.
            if (height < 0)
                return;

            if (heightPercentage > 0)
            {
                // For example, a height of 800 at 60 percent gives 480.
                var calculatedHeight = (int) (height * (heightPercentage / 100.0));
                // Skips redundant layout when the size is unchanged, and does nothing when there
                // is no content to resize.
                if (calculatedHeight == (int) bottomSheetPopup.HeightRequest ||
                    bottomSheetPopup.Content == null)
                    return;

                bottomSheetPopup.TranslationY = 0;
                bottomSheetPopup.Content.HeightRequest = calculatedHeight;
                bottomSheetPopup.HeightRequest = calculatedHeight;
            }

            // This runs even when the percentage is not positive, taking the popup's current
            // HeightRequest.
            _closeYPosition = 0.2 * bottomSheetPopup.HeightRequest;
        }

        public async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    _lastGestureY = 0;
                    break;
                case GestureStatus.Running:
                    // An upward drag is ignored while the sheet is already at rest.
                    if (e.TotalY < 0 && BottomSheet.TranslationY <= 0)
                        return;

                    var gestureDeltaY = e.TotalY;
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        // Suppose the threshold is 100 and the translation is 250. An upward drag
                        // then sets the delta so that the translation lands exactly on 100,
                        // snapping the sheet back to the threshold.
                        gestureDeltaY -= _lastGestureY;
                        if (e.TotalY < 0)
                        {
                            gestureDeltaY = _closeYPosition - BottomSheet.TranslationY;
                        }
                    }

                    // Caps the offset at the page height so the sheet cannot be dragged below the
                    // screen, nor above its resting position.
                    BottomSheet.TranslationY = Math.Max(0, Math.Min(Height, BottomSheet.TranslationY + gestureDeltaY));
                    _lastGestureY = e.TotalY;
                    break;
                case GestureStatus.Completed:
                    // With a threshold of 100, releasing at 150 closes the popup, while releasing
                    // at 80 animates the sheet back to 0.
                    if (BottomSheet.TranslationY > _closeYPosition)
                        await MopupService.Instance.PopAsync();
                    else
                        await BottomSheet.TranslateTo(0, 0);
                    break;
            }
        }
    }
}

/*
 * A user control that shows recording state with its own view model as data context. It builds a
 * storyboard that bobs each character of _text up and down in a staggered wave. It also resets the
 * elapsed-time text when the control is hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace DorriRo.Control.WPF
{
    /// <summary>
    /// VideoRecording.xaml 的交互逻辑
    /// </summary>
    public partial class VideoRecording : UserControl
    {
        /// <summary>
        /// This public field holds the same instance that is set as the DataContext.
        /// </summary>
        public VideoRecordingViewModel viewModel;

        public VideoRecording()
        {
            InitializeComponent();
            viewModel = new VideoRecordingViewModel();
            this.DataContext = viewModel;

            Storyboard storyboard = new Storyboard();
            _text.TextEffects = new TextEffectCollection();

            // One effect and one animation are made per character, using the text present at
            // construction. Characters added later are not animated.
            for (int j = 0; j < _text.Text.Length; j += 1)
            {
                TextEffect textEffect = new TextEffect();
#pragma warning disable CS0619
                textEffect.Transform = new TranslateTransform();
#pragma warning restore CS0619
                // Each effect covers exactly one character, so each letter moves on its own.
                textEffect.PositionStart = j;
                textEffect.PositionCount = 1;
                _text.TextEffects.Add(textEffect);

                DoubleAnimation animation = new DoubleAnimation();
                animation.To = 8;
                animation.AccelerationRatio = .2;
                animation.DecelerationRatio = .2;
                animation.RepeatBehavior = RepeatBehavior.Forever;
                animation.AutoReverse = true;
                animation.Duration = TimeSpan.FromSeconds(1);
                // Each character starts 250 ms after the previous one, so the fourth character
                // (j=3) begins at 750 ms. Each one rises to Y=8 over one second and returns,
                // repeating forever.
                animation.BeginTime = TimeSpan.FromMilliseconds(250 * j);

                // The index in this path must match the position of the effect just added, so
                // effects and animations must be created in the same order.
                Storyboard.SetTargetProperty(animation, new PropertyPath($"TextEffects[{j}].Transform.Y"));
                Storyboard.SetTargetName(animation, _text.Name);

                storyboard.Children.Add(animation);
            }

            // Passing this control lets the target name set above be resolved in the control's
            // name scope.
            storyboard.Begin(this);

            this.IsVisibleChanged += (e, arg) =>
            {
                // Only this control's own Visibility is checked, so hiding a parent does not
                // trigger the reset.
                if (this.Visibility == Visibility.Hidden || this.Visibility == Visibility.Collapsed)
                {
                    viewModel.RecordingTimes = "00:00:00";
                }
            };
        }
    }
}

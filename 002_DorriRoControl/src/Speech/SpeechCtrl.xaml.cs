/*
 * Toggles a speech tip on each button click. Every click publishes ShowSpeechWindow on
 * SpeechEvents. Turning on shows txtSpeechTip with its letters bobbing in a wave, and turning off
 * hides it and stops the wave. The storyboard is built on the first start and reused afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DorriRo.Core.Events;
using DorriRo.Model.Sys;

namespace DorriRo.Control.Speech
{
    /// <summary>
    /// SpeechCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class SpeechCtrl : UserControl
    {
        private bool isSpeeching = false;

        public SpeechViewModel Model { get; set; }
        public SpeechCtrl()
        {
            InitializeComponent();
        }

        Storyboard waveStoryboard = null;

        private void BtnSpeech_Click(object sender, RoutedEventArgs e)
        {
            isSpeeching = !isSpeeching;

            EventDataContext eventargs = new EventDataContext();
            eventargs.Code = MsgType.ShowSpeechWindow;
            eventargs.SourceModule = "SpeechModel";
            eventargs.ParameterData = "ShowSpeechWindow";
            SysStaticCache.EventAggregator.GetEvent<SpeechEvents>().Publish(eventargs);

            if (isSpeeching)
            {
                //begin
                if (waveStoryboard == null)
                {
                    waveStoryboard = new Storyboard();
                    txtSpeechTip.TextEffects = new TextEffectCollection();
                    // Adds one TextEffect per character, each moving its own letter. Animation i
                    // targets TextEffects[i].Transform.Y, rising 8 units and back each second
                    // forever. Each starts 250 ms after the one before, so the fourth letter
                    // starts at 750 ms and the letters ripple. The effects match the text length
                    // at the first start; a later text change keeps the old count.
                    for (int i = 0; i < txtSpeechTip.Text.Length; i++)
                    {
                        TextEffect effect = new TextEffect();
                        effect.Transform = new TranslateTransform();


                        effect.PositionStart = i;
                        effect.PositionCount = 1;

                        txtSpeechTip.TextEffects.Add(effect);

                        //动画
                        DoubleAnimation animation = new DoubleAnimation();

                        animation.To = 8;
                        animation.AccelerationRatio = 0.2;
                        animation.DecelerationRatio = 0.2;
                        animation.RepeatBehavior = RepeatBehavior.Forever;
                        animation.AutoReverse = true;
                        animation.Duration = TimeSpan.FromSeconds(1);
                        animation.BeginTime = TimeSpan.FromMilliseconds(250 * i);


                        Storyboard.SetTargetProperty(animation, new PropertyPath("TextEffects[" + i + "].Transform.Y"));
                        Storyboard.SetTarget(animation, txtSpeechTip);

                        waveStoryboard.Children.Add(animation);

                       
                    }
                    waveStoryboard.Begin();
                }
                else
                {
                    // Restarts the already built wave from the beginning.
                    waveStoryboard.Begin();
                }
                txtSpeechTip.Visibility = Visibility.Visible;

            }
            else
            {  //stop
                txtSpeechTip.Visibility = Visibility.Collapsed;
                // Stop is only reached after a start has run, so waveStoryboard has been built by
                // then.
                waveStoryboard.Stop();
            }
        }
    }
}

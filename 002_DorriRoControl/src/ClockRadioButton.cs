using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control
{
    /// <summary>
    /// A number button of CricleCtrl's dial; Num is the angle it stands for.
    /// </summary>
    public class ClockRadioButton : RadioButton
    {
        public static readonly DependencyProperty NumProperty = DependencyProperty.Register(
            "Num", typeof(int), typeof(ClockRadioButton), new PropertyMetadata(0));

        public int Num
        {
            get { return (int)GetValue(NumProperty); }
            set { SetValue(NumProperty, value); }
        }
    }
}

// Stand-in for HandyControl (not served here): the animation factory DorriRo calls.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace HandyControl.Tools
{
    public static class AnimationHelper
    {
        /// <summary>
        /// A DoubleAnimation from the current value to toValue, lasting milliseconds.
        /// </summary>
        public static DoubleAnimation CreateAnimation(double toValue, double milliseconds)
        {
            return new DoubleAnimation(toValue, new Duration(TimeSpan.FromMilliseconds(milliseconds)));
        }
    }
}

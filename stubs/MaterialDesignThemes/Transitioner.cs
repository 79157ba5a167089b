// Stand-in for MaterialDesignThemes.Wpf (not served here): a selector that shows one slide at a time.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// One page of a Transitioner. Items that are not slides are wrapped in one.
    /// </summary>
    public class TransitionerSlide : ContentControl
    {
    }

    /// <summary>
    /// Stacks its slides in one cell and shows only the slide at SelectedIndex, fading it in.
    /// </summary>
    public class Transitioner : Selector
    {
        static Transitioner()
        {
            var panel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
            panel.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(Transitioner), new FrameworkPropertyMetadata(panel));
        }

        public Transitioner()
        {
            ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    UpdateSlides(false);
                }
            };
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TransitionerSlide;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TransitionerSlide();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is UIElement slide)
            {
                int index = ItemContainerGenerator.IndexFromContainer(element);
                slide.Visibility = index == SelectedIndex ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            UpdateSlides(true);
        }

        private void UpdateSlides(bool animate)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (ItemContainerGenerator.ContainerFromIndex(i) is UIElement slide)
                {
                    bool show = i == SelectedIndex;
                    bool wasHidden = slide.Visibility != Visibility.Visible;
                    slide.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
                    if (show && wasHidden && animate)
                    {
                        // The fade is fixed here. The library's Transitioner plays each slide's
                        // own opening effects instead.
                        slide.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(200)));
                    }
                }
            }
        }
    }
}

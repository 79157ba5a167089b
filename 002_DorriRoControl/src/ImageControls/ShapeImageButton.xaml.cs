/*
 * Provides a Button that draws a selectable shape glyph and a pair of converters for its template.
 * The button carries dependency properties for the shape kind, the stroke and fill brushes, the
 * thicknesses, the tooltip text and a checked flag that flips on each click. Its constructor loads
 * its style from a XAML resource dictionary by pack URI. ShapeTargetConvert turns the shape kind
 * into geometry for the style to draw.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DorriRo.Control.ImageControls
{
    public class ShapeImageButton:Button
    {
        /// <summary>
        /// Defaults to false and is flipped by OnClick.
        /// </summary>
        public static readonly DependencyProperty IsChekcedProperty = DependencyProperty.Register("IsChekced", typeof(bool),
          typeof(ShapeImageButton), new PropertyMetadata(false));
        public bool IsChekced
        {
            get
            {
                return (bool)GetValue(IsChekcedProperty);
            }
            set
            {
                SetValue(IsChekcedProperty, value);
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            // base.OnClick raises Click first, so Click handlers still see the value from before
            // this toggle.
            IsChekced = !IsChekced;
        }


        /// <summary>
        /// Defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty TipContentProperty = DependencyProperty.Register("TipContent",typeof(string),
           typeof(ShapeImageButton),new PropertyMetadata(""));
        public string TipContent
        {
            get
            {
                return (string)GetValue(TipContentProperty);
            }
            set
            {
                SetValue(TipContentProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public static readonly DependencyProperty StrokeThinkessProperty = DependencyProperty.Register("StrokeThinkess",
            typeof(double), typeof(ShapeImageButton), new PropertyMetadata(1d));

        public double StrokeThinkess
        {
            get
            {
                return (double)GetValue(StrokeThinkessProperty);
            }
            set
            {
                SetValue(StrokeThinkessProperty, value);
            }
        }

        /// <summary>
        /// Defaults to a zero thickness on all sides.
        /// </summary>
        public static readonly DependencyProperty ShapeBorderThinkessProperty = DependencyProperty.Register("ShapeBorderThinkess",
            typeof(Thickness), typeof(ShapeImageButton), new PropertyMetadata(new Thickness(0)));

        public Thickness ShapeBorderThinkess
        {
            get
            {
                return (Thickness)GetValue(ShapeBorderThinkessProperty);
            }
            set
            {
                SetValue(ShapeBorderThinkessProperty, value);
            }
        }

        /// <summary>
        /// The stroke and fill brushes both default to white.
        /// </summary>
        public static readonly DependencyProperty ShapeStrokeBrushProperty = DependencyProperty.Register("ShapeStrokeBrush",
            typeof(Brush), typeof(ShapeImageButton), new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush ShapeStrokeBrush
        {
            get
            {
                return (Brush)GetValue(ShapeStrokeBrushProperty);
            }
            set
            {
                SetValue(ShapeStrokeBrushProperty, value);
            }
        }

        public static readonly DependencyProperty ShapeFillBrushProperty = DependencyProperty.Register("ShapeFillBrush",
            typeof(Brush), typeof(ShapeImageButton), new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush ShapeFillBrush
        {
            get
            {
                return (Brush)GetValue(ShapeFillBrushProperty);
            }
            set
            {
                SetValue(ShapeFillBrushProperty, value);
            }
        }

        /// <summary>
        /// Defaults to None.
        /// </summary>
        public static readonly DependencyProperty ShapeTypeProperty = DependencyProperty.Register("ShapeType",
            typeof(ShapeDataEnum),typeof(ShapeImageButton), 
            new PropertyMetadata(ShapeDataEnum.None, new PropertyChangedCallback((d, e) => {
                var btn = d as ShapeImageButton;
            } )));

        public ShapeDataEnum ShapeType
        {
            get
            {
                return (ShapeDataEnum)GetValue(ShapeTypeProperty);
            }
            set
            {
                SetValue(ShapeTypeProperty, value);
            }
        }

        public ShapeImageButton()
        {
            // Each instance loads its own ResourceDictionary from the assembly's pack URI.
            var resourceDictionary = new ResourceDictionary();
            resourceDictionary.Source = new Uri(@"pack://application:,,,/DorriRo.Control;component/ImageControls/ShapeImageButton.xaml");

            // If the dictionary has no "shapeButtonStyle" entry, the as cast leaves Style null.
            this.Style = resourceDictionary["shapeButtonStyle"] as Style;
        }
    }

    /// <summary>
    /// Maps a ShapeDataEnum to the geometry that its name keys in the dictionary given as the
    /// parameter; None and unknown names give no geometry.
    /// </summary>
    public class ShapeTargetConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ResourceDictionary geometries = parameter as ResourceDictionary;
            // Works only when the parameter is a ResourceDictionary and the value is a
            // ShapeDataEnum; otherwise it returns Binding.DoNothing, which leaves the target
            // unchanged.
            if (geometries != null && value is ShapeDataEnum)
            {
                // The key is the enum member's name, so ShapeDataEnum.None looks up "None"; a
                // missing key or a non-Geometry entry gives null.
                return geometries[value.ToString()] as Geometry;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; nothing is ever written back to the source.
            return Binding.DoNothing;
        }
    }
}

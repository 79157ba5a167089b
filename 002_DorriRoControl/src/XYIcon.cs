/*
 * Shows an icon chosen by name. Kind holds text such as "Material:Home", UpdateData looks the key
 * up in one of the named IconFactory tables, and the string it finds goes into Data. The style
 * loaded in the constructor supplies the control's template. UpdateData runs whenever Kind changes
 * and again once the template is applied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DorriRo.Control {
    public class XYIcon : System.Windows.Controls.Control {
        public static readonly DependencyProperty DataProperty =
            System.Windows.DependencyProperty.Register(nameof(Data), typeof(string), typeof(XYIcon),
                new FrameworkPropertyMetadata(string.Empty));
        [TypeConverter(typeof(GeometryConverter))]
        public string Data {
            get {
                return (string)GetValue(DataProperty);
            }
            set {
                SetValue(DataProperty, value);
            }
        }

        public static readonly DependencyProperty KindProperty =
            System.Windows.DependencyProperty.Register(nameof(Kind), typeof(string), typeof(XYIcon), new PropertyMetadata(null,
                KindPropertyChangedCallback));
        /// <summary>
        /// Runs on every change to Kind, including a reset to null. In that case UpdateData returns
        /// early and Data keeps its last value.
        /// </summary>
        static void KindPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            (dependencyObject as XYIcon).UpdateData();
        }
        public string Kind {
            get {
                return (string)GetValue(KindProperty);
            }
            set {
                SetValue(KindProperty, value);
            }
        }

        public XYIcon() {
            // The dictionary must be merged before FindResource runs, because FindResource throws
            // when the key cannot be found.
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() {
                Source = new System.Uri("/DorriRo.Control;component/Style/XYStyle.xaml", System.UriKind.Relative)
            });
            this.Style = this.FindResource("XYIconStyle") as Style;
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // Repeats the lookup after templating, so a Kind set earlier in markup still ends up
            // in Data.
            UpdateData();
        }
        public void UpdateData() {
            if (Kind == null) {
                return;
            }
            // For example, "Awesome:star" gives type "Awesome" and key "star". An empty Kind, or
            // text with no colon or two colons, gives a count other than 2, so nothing changes.
            var kindNames = Kind.Split(':');
            if (kindNames.Length == 2) {
               string type = kindNames[0];
               string key = kindNames[1];
               Dictionary<string, string> dicList = null;
                if (type == "MaterialLight") {
                    dicList = IconFactory.MaterialLight;
                } else if (type == "Entypo") {
                    dicList = IconFactory.Entypo;
                } else if (type == "Awesome") {
                    dicList = IconFactory.Awesome;
                } else if (type == "Material") {
                    dicList = IconFactory.Material;
                } else if (type == "Modern") {
                    dicList = IconFactory.Modern;
                } else if (type == "Simple") {
                    dicList = IconFactory.Simple;
                } else if (type == "Octicons") {
                    dicList = IconFactory.Octicons;
                }
                // An unknown prefix or a missing key leaves Data unchanged, so the previous icon
                // stays.
                if (dicList !=null && dicList.ContainsKey(key)) {
                    this.Data = dicList[key];
                }
            }
        }
    }
}

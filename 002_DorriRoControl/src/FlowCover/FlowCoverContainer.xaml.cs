/*
 * Lays out a set of WPF elements as a cover-flow row inside the viewport3D declared in XAML.
 * AddItem wraps each element in a Border and puts it on a flat square mesh inside an
 * InteractiveVisual3D that has a rotate/translate/scale transform group. It then inserts that item
 * at the front of viewport3D. ReLayoutInteractiveVisual3D gives every item an angle and X/Z
 * offsets based on its distance from CurrentMidIndex, and animates the transform to them over 0.3
 * seconds. A change to any of the five dependency properties reruns that layout, so setting
 * CurrentMidIndex is how the row is scrolled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using _3DTools;

using DorriRo.Core.ViewModels;
using DorriRo.Model.Sys;
using System.Windows.Media.Animation;

namespace DorriRo.Control.FlowCover
{
    /// <summary>
    /// FlowCoverContainer.xaml 的交互逻辑
    /// </summary>
    public partial class FlowCoverContainer : UserControl
    {
        #region dependency properties
        /// <summary>
        /// Position in the item sequence that is placed at the centre; with no default given it
        /// starts at 0. Being a double, it can sit between two items: 0.5 leaves index 0 at offsetX
        /// -0.75 and index 1 at 0.75, both still turned.
        /// </summary>
        public static readonly DependencyProperty CurrentMidIndexProperty
            = DependencyProperty.Register("CurrentMidIndex", typeof(double), typeof(FlowCoverContainer)
                , new FrameworkPropertyMetadata(CurrentMidIndexPropertyChangedCallback));
        /// <summary>
        /// Each property in this region uses this same callback shape, forwarding the change to
        /// ReLayoutInteractiveVisual3D. WPF raises it only when the value actually changes.
        /// </summary>
        private static void CurrentMidIndexPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            FlowCoverContainer thisControl = sender as FlowCoverContainer;
            if (thisControl != null)
            {
                thisControl.ReLayoutInteractiveVisual3D();
            }

        }
        public double CurrentMidIndex
        {
            get
            {
                return (double)this.GetValue(CurrentMidIndexProperty);
            }
            set
            {
                this.SetValue(CurrentMidIndexProperty, value);
            }
        }
        //---
        public static readonly DependencyProperty ModelAngleProperty
            = DependencyProperty.Register("ModelAngle", typeof(double), typeof(FlowCoverContainer)
                , new FrameworkPropertyMetadata(70.0, ModelAnglePropertyChangedCallback));
        private static void ModelAnglePropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            FlowCoverContainer thisControl = sender as FlowCoverContainer;
            if (thisControl != null)
            {
                thisControl.ReLayoutInteractiveVisual3D();
            }

        }
        /// <summary>
        /// Degrees each non-centre item is turned about the vertical axis, default 70; items before
        /// the centre get +ModelAngle and items after get -ModelAngle.
        /// </summary>
        public double ModelAngle
        {
            get
            {
                return (double)this.GetValue(ModelAngleProperty);
            }
            set
            {
                this.SetValue(ModelAngleProperty, value);
            }
        }
        //---
        public static readonly DependencyProperty XDistanceBetweenModelsProperty
            = DependencyProperty.Register("XDistanceBetweenModels", typeof(double), typeof(FlowCoverContainer), new FrameworkPropertyMetadata(0.5, XDistanceBetweenModelsPropertyChangedCallback));

        private static void XDistanceBetweenModelsPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            FlowCoverContainer thisControl = sender as FlowCoverContainer;
            if (thisControl != null)
            {
                thisControl.ReLayoutInteractiveVisual3D();
            }

        }
        /// <summary>
        /// Extra horizontal spacing per index step for items more than one step from the centre,
        /// default 0.5.
        /// </summary>
        public double XDistanceBetweenModels
        {
            get
            {
                return (double)this.GetValue(XDistanceBetweenModelsProperty);
            }
            set
            {
                this.SetValue(XDistanceBetweenModelsProperty, value);
            }
        }
        //---
        public static readonly DependencyProperty ZDistanceBetweenModelsProperty
            = DependencyProperty.Register("ZDistanceBetweenModels", typeof(double), typeof(FlowCoverContainer), new FrameworkPropertyMetadata(0.5, ZDistanceBetweenModelsPropertyChangedCallback));

        private static void ZDistanceBetweenModelsPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            FlowCoverContainer thisControl = sender as FlowCoverContainer;
            if (thisControl != null)
            {
                thisControl.ReLayoutInteractiveVisual3D();
            }

        }
        /// <summary>
        /// Depth step per index away from the centre: items move to -|index - CurrentMidIndex|
        /// times this value on Z, default 0.5.
        /// </summary>
        public double ZDistanceBetweenModels
        {
            get
            {
                return (double)this.GetValue(ZDistanceBetweenModelsProperty);
            }
            set
            {
                this.SetValue(ZDistanceBetweenModelsProperty, value);
            }
        }
        //---
        public static readonly DependencyProperty MidModelDistanceProperty
            = DependencyProperty.Register("MidModelDistance", typeof(double), typeof(FlowCoverContainer), new FrameworkPropertyMetadata(1.5, MidModelDistancePropertyChangedCallback));

        private static void MidModelDistancePropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            FlowCoverContainer thisControl = sender as FlowCoverContainer;
            if (thisControl != null)
            {
                thisControl.ReLayoutInteractiveVisual3D();
            }

        }
        /// <summary>
        /// Horizontal gap between the centre and its nearest neighbours, default 1.5; items further
        /// out keep this gap and add XDistanceBetweenModels per step.
        /// </summary>
        public double MidModelDistance
        {
            get
            {
                return (double)this.GetValue(MidModelDistanceProperty);
            }
            set
            {
                this.SetValue(MidModelDistanceProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// InitializeComponent creates viewport3D from the XAML, and every other method here reads
        /// or changes it.
        /// </summary>
        public FlowCoverContainer()
        {
            InitializeComponent();
        }

        #region private functions
        //创建transform3dgroup
        private Transform3DGroup CreateEmptyTransform3DGroup()
        {
            // The order of the children is relied on: the storyboard paths in
            // ReLayoutInteractiveVisual3D treat Children[0] as the Y-axis rotation and Children[1]
            // as the translation. Reordering or inserting ahead of them breaks the animations.
            // Rotation 0, zero offset and the default scale of 1 leave a new item untransformed at
            // the origin until it is laid out.
            var tg = new Transform3DGroup();
            var rt3d = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0));
            tg.Children.Add(rt3d);

            var tt3d = new TranslateTransform3D(new Vector3D());

            tg.Children.Add(tt3d);

            var st3d = new ScaleTransform3D();
            tg.Children.Add(st3d);

            return tg;
        }

        //计算transform3dgroup
        private void GetTransformOfInteractiveVisual3D(int index, double midIndex,
            out double angle, out double offsetX, out double offsetZ)
        {
            // Signed distance from the centre: negative before it, positive after it, zero for the
            // centre item.
            var realCompareTo = index - midIndex;

            angle = 0.0;
            // Only the item exactly at the centre keeps angle 0. For every other item the sign
            // depends on which side it is on, not on how far away it is.
            if (realCompareTo < 0)
            {
                angle = ModelAngle;
            }
            else if (realCompareTo > 0)
            {
                angle = -ModelAngle;
            }

            offsetX = 0.0;
            // Within one step of the centre, the offset scales MidModelDistance. Beyond that, the
            // mid gap is kept and XDistanceBetweenModels is added per step. With the defaults and
            // CurrentMidIndex 1, index 0 gives -1.5 and index 2 gives 1.5. Index 3 gives 2*0.5+1.5
            // = 2.5 and index 4 gives 3.0.
            if (Math.Abs(realCompareTo) <= 1)
            {
                offsetX = realCompareTo * MidModelDistance;
            }
            else if (realCompareTo != 0)
            {
                offsetX = realCompareTo * XDistanceBetweenModels + (realCompareTo > 0 ? MidModelDistance : -MidModelDistance);
            }


            // With the defaults, index 3 with the centre at 1 gets offsetZ -1.0, so items further
            // from the centre sit deeper.
            offsetZ = Math.Abs(realCompareTo) * -ZDistanceBetweenModels;
        }

        /// <summary>
        /// Walks the viewport children in order and gives a position only to InteractiveVisual3D
        /// children, so any other child takes no index.
        /// </summary>
        private void ReLayoutInteractiveVisual3D()
        {
            int index = 0;
            for (int i = 0; i < viewport3D.Children.Count; i++)
            {
                var item = viewport3D.Children[i] as InteractiveVisual3D;
                if (item != null)
                {
                    // The Border's Tag receives the position used in this pass, so code reading
                    // the Tag sees the item's current index.
                    if (item.Visual is System.Windows.Controls.Border border)
                    {
                        border.Tag = index;
                    }
                    double angle = 0;
                    double offsetX = 0;
                    double offsetZ = 0;

                    // index advances only for InteractiveVisual3D children, so positions stay
                    // contiguous from 0.
                    GetTransformOfInteractiveVisual3D(index++, CurrentMidIndex, out angle, out offsetX, out offsetZ);

                    // A fresh name scope is set each pass, so "iv3d" can be registered again
                    // without a duplicate-name error. The storyboard starts in the same pass, so
                    // the name still refers to this item when it is resolved.
                    NameScope.SetNameScope(this, new NameScope());
                    RegisterName("iv3d", item);
                    var duration = new Duration(TimeSpan.FromSeconds(0.3));
                    // Only To values are given, so each animation starts from the property's
                    // current value. A relayout during a running animation therefore continues
                    // from where the item is rather than jumping.
                    var da1 = new DoubleAnimation(angle, duration);

                    var da2 = new DoubleAnimation(offsetX, duration);

                    var da3 = new DoubleAnimation(offsetZ, duration);

                    var sb = new Storyboard();
                    sb.Children.Add(da1);
                    sb.Children.Add(da2);
                    sb.Children.Add(da3);

                    Storyboard.SetTargetName(da1, "iv3d");
                    Storyboard.SetTargetName(da2, "iv3d");
                    Storyboard.SetTargetName(da3, "iv3d");

                    // These paths need the item's Transform to be the Transform3DGroup built by
                    // CreateEmptyTransform3DGroup, in that order.
                    Storyboard.SetTargetProperty(da1, new PropertyPath("(ModelVisual3D.Transform).(Transform3DGroup.Children)[0].(RotateTransform3D.Rotation).(AxisAngleRotation3D.Angle)"));
                    Storyboard.SetTargetProperty(da2, new PropertyPath("(ModelVisual3D.Transform).(Transform3DGroup.Children)[1].(TranslateTransform3D.OffsetX)"));
                    Storyboard.SetTargetProperty(da3, new PropertyPath("(ModelVisual3D.Transform).(Transform3DGroup.Children)[1].(TranslateTransform3D.OffsetZ)"));

                    // Passing this makes the storyboard look up "iv3d" in the name scope just set
                    // on this control.
                    sb.Begin(this);
                }
            }
        }
        //创建geometry3d
        private Geometry3D CreateGeometry3D()
        {
            // A flat 2 by 2 square in the Z = 0 plane, centred at the origin, on which each item's
            // Border is drawn.
            var result = new MeshGeometry3D();
            result.Positions = new Point3DCollection();
            result.Positions.Add(new Point3D(-1, 1, 0));
            result.Positions.Add(new Point3D(-1, -1, 0));
            result.Positions.Add(new Point3D(1, -1, 0));
            result.Positions.Add(new Point3D(1, 1, 0));
            // Triangles 0-1-2 and 0-2-3 are wound counter-clockwise as seen from +Z, which makes
            // that side the front face.
            result.TriangleIndices = new Int32Collection();
            //逆时针
            result.TriangleIndices.Add(0);
            result.TriangleIndices.Add(1);
            result.TriangleIndices.Add(2);
            result.TriangleIndices.Add(0);
            result.TriangleIndices.Add(2);
            result.TriangleIndices.Add(3);
            result.TextureCoordinates = new PointCollection();
            // Texture V grows downward, so (0,0) goes on the top-left vertex (-1,1); this keeps
            // the item upright rather than flipped.
            result.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            result.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            result.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            result.TextureCoordinates.Add(new System.Windows.Point(1, 0));
            return result;
        }
        //创建interactivevisual3d
        private InteractiveVisual3D CreateInteractiveVisual3D(int index, UIElement item)
        {
            // Combines the transform group, the Border-wrapped element and the square mesh into
            // one 3D item that ReLayoutInteractiveVisual3D can animate.
            var result = new InteractiveVisual3D();
            result.Transform = CreateEmptyTransform3DGroup();
            result.Visual = CreateVisual(index, item);
            result.Geometry = CreateGeometry3D();
            return result;
        }
        //创建border
        private Visual CreateVisual(int index, UIElement item)
        {
            var border = new Border();
            border.BorderThickness = new Thickness(0.5);
            // The element becomes the Border's child, so it must not already have another parent.
            border.Child = item;
            return border;
        }
        #endregion

        public void AddItem(UIElement item)
        {
            var interObj = CreateInteractiveVisual3D(0, item);
            // Inserting at 0 makes the newest item index 0 and shifts every existing item up one
            // index.
            viewport3D.Children.Insert(0, interObj);
            // This explicit relayout is needed because setting CurrentMidIndex to 0 triggers the
            // change callback only when it was not already 0; otherwise new and shifted items
            // would keep stale positions.
            ReLayoutInteractiveVisual3D();
            CurrentMidIndex = 0;
        }

        public void ClearItems()
        {
            // Items are collected first and removed afterwards, because removing while stepping
            // forward by index would skip the item after each removal. Only InteractiveVisual3D
            // children are removed; CurrentMidIndex is left unchanged.
            var toRemove = new List<InteractiveVisual3D>();
            for (int i = 0; i < viewport3D.Children.Count; i++)
            {
                var item = viewport3D.Children[i] as InteractiveVisual3D;
                if (item != null)
                {
                    toRemove.Add(item);
                }
            }
            foreach (var item in toRemove)
            {
                viewport3D.Children.Remove(item);
            }
        }
    }
}

/*
 * Edits a camera marker's ImageMarkerModel from three on-screen controls and raises a bubbling
 * ValueChanged routed event carrying the model after each edit. Init must run first, since it
 * supplies the model and the Canvas that hosts the panel. Closing puts back the values captured in
 * Init and raises the event with IsConfirm false, while saving sets IsNeedSave and raises it.
 * Pressing and dragging the panel moves it across that canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UserControl = System.Windows.Controls.UserControl;
using DorriRo.Model.Marker;

namespace DorriRo.Control.Marker
{
	/// <summary>
	/// Interaction logic for CameraMarkerEditCtrl.xaml
	/// </summary>
	public partial class CameraMarkerEditCtrl : UserControl
    {

        public static readonly RoutedEvent ValueChangedRoutedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(System.EventHandler<CameraMarkerRoutedEventArgs>), typeof(CameraMarkerEditCtrl));

        public event RoutedEventHandler ValueChanged
        {
            add
            {
                AddHandler(ValueChangedRoutedEvent, value);
            }
            remove
            {
                RemoveHandler(ValueChangedRoutedEvent, value);
            }
        }

        ImageMarkerModel model;
        int oldAngle;
        double oldDircetion;
        int oldVisibleArea;
        Canvas container;
        /// <summary>
        /// The press point and the panel's canvas position at press time are the base for every
        /// drag step.
        /// </summary>
        Point mouseStartPressPoint;
        double InitX = 0;
        double InitY = 0;

        public CameraMarkerEditCtrl()
		{
			this.InitializeComponent();
		}

        public void Init(ImageMarkerModel model, Canvas container)
        {
            this.model = model;
            this.container = container;

            // These values are captured so that closing can put them back; before the controls
            // are loaded, because loading them writes back through the change handlers.
            oldAngle = model.LineType;
            oldDircetion = model.Angle;
            oldVisibleArea = model.LineWidth;

            this.cameraDirect.Angle = model.Angle;
            this.cameraAngle.Angle = model.LineType;
            // The stored width is five times the slider value, and integer division drops the
            // remainder, so a width of 23 shows as 4.
            this.cameraVisibleArea.Value = model.LineWidth / 5;
        }

        private void BtnClosed_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            CameraMarkerRoutedEventArgs arg = new CameraMarkerRoutedEventArgs(CameraMarkerEditCtrl.ValueChangedRoutedEvent, this);
            // The model is restored before the event is raised, so handlers see the original
            // values.
            model.LineType = oldAngle;
            model.Angle = oldDircetion;
            model.LineWidth = oldVisibleArea;
            arg.Model = model;
            arg.IsConfirm = false;
            RaiseEvent(arg);
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            model.IsNeedSave = true;
            RaiseValueChanged();
        }

        private void cameraDirect_AngleChanged(object sender, CricleRoutedEventArgs e)
        {
            model.Angle = e.NewAngle;
            RaiseValueChanged();
        }

        private void cameraAngle_AngleChanged(object sender, CricleRoutedEventArgs e)
        {

            // The angle control's value is truncated into an integer, so 37.8 is stored as 37.
            model.LineType = (int)e.NewAngle;

            RaiseValueChanged();
        }

        private void cameraVisibleArea_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast happens before the multiply, so a slider value of 4.7 becomes 4 and is
            // stored as 20.
            model.LineWidth = (int)e.NewValue * 5;
            RaiseValueChanged();
        }

        void RaiseValueChanged()
        {
            CameraMarkerRoutedEventArgs arg = new CameraMarkerRoutedEventArgs(CameraMarkerEditCtrl.ValueChangedRoutedEvent, this);
            arg.Model = model;
            RaiseEvent(arg);
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Measured against the container so the press point and later moves share canvas
            // coordinates.
            mouseStartPressPoint = e.GetPosition(container);

            InitX = Canvas.GetLeft(this);
            InitY = Canvas.GetTop(this);

        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(container);
                // Pressing at (100,50) with the panel at (10,20) and moving to (130,45) places it
                // at left 40, top 15.
                double x = p.X - mouseStartPressPoint.X;
                double y = p.Y - mouseStartPressPoint.Y;
                Canvas.SetLeft(this, InitX + x);
                Canvas.SetTop(this, InitY + y);
            }
        }
    }
}

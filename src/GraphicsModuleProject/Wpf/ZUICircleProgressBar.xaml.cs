/*
 * Animates a busy spinner. Nine dots are placed around a circle when the control loads, and a
 * dispatcher timer turns the SpinnerRotate transform. Becoming visible starts the timer and hooks
 * its tick handler; becoming hidden or unloading stops it and unhooks the handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
	public partial class ZUICircleProgressBar : UserControl
	{
        private readonly DispatcherTimer animationTimer;

		/// <summary>
		/// ctor
		/// </summary>
		public ZUICircleProgressBar()
		{
            this.InitializeComponent();
            // ContextIdle priority lets rendering and input run before each tick.
            animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher);
            animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 75); // 75 milliseconds
		}

        private void Start()
        {
            // Start and Stop pair the subscription with the timer state; removing a handler that
            // is not attached does nothing, so a second Stop is harmless.
            animationTimer.Tick += HandleAnimationTick;
            animationTimer.Start();
        }

        private void Stop()
        {
            animationTimer.Stop();
            animationTimer.Tick -= HandleAnimationTick;
        }

        private void HandleAnimationTick(object sender, EventArgs e)
        {
            // Each 75 ms tick adds 36 degrees, the dot spacing, so the ring steps one slot at a
            // time; the modulo keeps the angle below 360, e.g. 324 + 36 becomes 0.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            // Dot k sits at angle π(1 + 0.2k) on a radius-50 circle centred at (50, 50): C0 gives
            // left 50, top 0, and C5 at 2π gives left 50, top 100. The nine 36-degree steps leave
            // one slot empty.
            C0.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI) * 50));
            C0.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI) * 50));

            C1.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 1.2) * 50));
            C1.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 1.2) * 50));

            C2.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 1.4) * 50));
            C2.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 1.4) * 50));

            C3.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 1.6) * 50));
            C3.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 1.6) * 50));

            C4.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 1.8) * 50));
            C4.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 1.8) * 50));

            C5.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 2.0) * 50));
            C5.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 2.0) * 50));

            C6.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 2.2) * 50));
            C6.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 2.2) * 50));

            C7.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 2.4) * 50));
            C7.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 2.4) * 50));

            C8.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI * 2.6) * 50));
            C8.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI * 2.6) * 50));
        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool visible = (bool)e.NewValue;
            if (visible)
                Start();
            else
                Stop();
        }
	}
}

/*
 * An attached Enabled property that, once set to true on a Window, makes it a splash window. The
 * window closes on double-click, drags with the left mouse button, and shuts down its own
 * dispatcher when closed.
 */
using System.Windows;

namespace Splash.Behaviours
{
    public class SplashBehaviour
    {
        public static readonly DependencyProperty EnabledProperty =
        DependencyProperty.RegisterAttached("Enabled",
            typeof(bool), typeof(SplashBehaviour),
                new PropertyMetadata(OnEnabledChanged));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        private static void OnEnabledChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Window splash = obj as Window;
            // Handlers are wired only when the new value is true. Setting it back to false does
            // not remove them.
            if (splash != null && args.NewValue is bool && (bool)args.NewValue)
            {
                splash.Closed += (s, e) =>
                {
                    splash.DataContext = null;
                    // Shutting down the window's dispatcher makes Dispatcher.Run return on the
                    // thread that owns it.
                    splash.Dispatcher.InvokeShutdown();
                };
                splash.MouseDoubleClick += (s, e) => splash.Close();
                splash.MouseLeftButtonDown += (s, e) => splash.DragMove();
            }
        }
    }
}

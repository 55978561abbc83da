/*
 * Behaves the same as CustomPopupView, as a separate window type that CustomPopup opens for
 * CustomPopupViewRequest2.
 */
using System;
using Prism.Interactivity.InteractionRequest;
using System.Windows;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public partial class CustomPopupView2 : Window, IInteractionRequestAware
    {
        public CustomPopupView2(Confirmation c)
        {
            this.DataContext = c;
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The null check makes the button a no-op unless CustomPopup.Show has set
            // FinishInteraction to Close.
            if (this.FinishInteraction != null)
                this.FinishInteraction();
        }

        public Action FinishInteraction
        {
            get; set;
        }

        INotification notification;
        public INotification Notification
        {
            get
            {
                return this.notification;
            }
            set
            {
                this.notification = value;
            }
        }
    }
}

using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for ConfirmationPopupView.xaml
    /// </summary>
    public partial class ConfirmationPopupView : Window, IInteractionRequestAware
    {
        /// <summary>
        /// ctor
        /// </summary>
        public ConfirmationPopupView(Confirmation c)
        {
            // Set before InitializeComponent so the Title and Content bindings resolve against the
            // confirmation at once.
            this.DataContext = c;
            InitializeComponent();
        }

        /// <summary>
        /// Yes confirms and closes; No closes leaving Confirmed false. ConfirmationPopupAction hands
        /// the confirmation back once the window has closed.
        /// </summary>
        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            ((Confirmation)DataContext).Confirmed = true;
            Close();
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region IInteractionRequestAware Members

        /// <summary>
        /// Interface members only; this class reads neither.
        /// </summary>
        public Action FinishInteraction { get; set; }

        public INotification Notification { get; set; }

        #endregion
    }
}

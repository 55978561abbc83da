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

        #region IInteractionRequestAware Members

        /// <summary>
        /// Interface members only; this class reads neither.
        /// </summary>
        public Action FinishInteraction { get; set; }

        public INotification Notification { get; set; }

        #endregion
    }
}

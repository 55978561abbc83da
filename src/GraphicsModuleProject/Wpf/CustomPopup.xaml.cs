using System.Security;
using System.Windows;
using System.Windows.Controls;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// CustomPopup.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomPopup : UserControl
    {
        /// <summary>
        /// Shows nothing itself: its CustomPopupViewModel's first request opens a CustomPopupView,
        /// the second a CustomPopupView2, each with the requested title and text.
        /// </summary>
        public CustomPopup()
        {
            this.InitializeComponent();
            var vm = (CustomPopupViewModel)this.DataContext;
            vm.CustomPopupViewRequest.Raised += (sender, e) => Show(new CustomPopupView(e.Context as Confirmation), e);
            vm.CustomPopupViewRequest2.Raised += (sender, e) => Show(new CustomPopupView2(e.Context as Confirmation), e);
        }

        /// <summary>
        /// The popup's button closes it (FinishInteraction), as does its window; the request is
        /// answered once it has closed.
        /// </summary>
        private static void Show<W>(W window, InteractionRequestedEventArgs e) where W : Window, IInteractionRequestAware
        {
            window.Notification = e.Context;
            window.FinishInteraction = window.Close;
            window.Closed += (sender, args) => e.Callback();
            window.ShowDialog();
        }
    }
}

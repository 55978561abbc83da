/*
 * Loads its XAML, then sets the DataContext to a new TCPClientViewModel, so each instance of the
 * view gets its own model.
 */
using VELRATOR.NetModuleProject.TCP.Client;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.TCPView
{
    /// <summary>
    /// Interaction logic for TCPClientView.xaml
    /// </summary>
    public partial class TCPClientView : UserControl
    {
        public TCPClientView()
        {
            InitializeComponent();
            this.DataContext = new TCPClientViewModel();
        }
    }
}

/*
 * Loads its XAML, then sets the DataContext to a new TCPServerViewModel, so each instance of the
 * view gets its own model.
 */
using VELRATOR.NetModuleProject.TCP.Server;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.TCPView
{
    /// <summary>
    /// Interaction logic for TCPServerView.xaml
    /// </summary>
    public partial class TCPServerView : UserControl
    {
        public TCPServerView()
        {
            InitializeComponent();
            this.DataContext = new TCPServerViewModel();
        }
    }
}

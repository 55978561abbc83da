using VELRATOR.ViewModuleProject.BranchView;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.BranchView
{
    /// <summary>
    /// Logika interakcji dla klasy Finish.xaml
    /// </summary>
    public partial class Finish : UserControl
    {
        /// <summary>
        /// Shares the name Finish with a dictionary page; only the namespaces differ.
        /// </summary>
        public Finish()
        {
            InitializeComponent();
        }
    }
}

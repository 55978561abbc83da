/*
 * Code-behind for a WPF user control that only loads its XAML content. The base type is written
 * fully qualified because both the WPF and Windows Forms control namespaces are imported.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;

namespace VELRATOR.ViewModuleProject.ClisWizardView
{
    /// <summary>
    /// Logika interakcji dla klasy ImportInfoPageView.xaml
    /// </summary>
    public partial class ImportInfoPageView : System.Windows.Controls.UserControl
    {
        public ImportInfoPageView()
        {
            InitializeComponent();
        }
    }
}

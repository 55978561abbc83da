/*
 * Code-behind for a user control whose content and behavior come wholly from its XAML; the
 * constructor only loads it.
 */
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CheckBoxControls
{
    /// <summary>
    /// Interaction logic for ControlOnRadioBtn.xaml
    /// </summary>
    public partial class ControlOnRadioBtn : UserControl
    {
        public ControlOnRadioBtn()
        {
            InitializeComponent();
        }
    }
}

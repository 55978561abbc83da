/*
 * Code-behind for a user control whose content and behavior come wholly from its XAML; the
 * constructor only loads it.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
{
    /// <summary>
    /// Interaction logic for SearchableComboBox1.xaml
    /// </summary>
    public partial class SearchableComboBox1 : System.Windows.Controls.UserControl
    {
        public SearchableComboBox1()
        {
            InitializeComponent();
        }
    }
}

/*
 * A window with no logic of its own beyond closing itself from the Button_Click handler.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.CommonResource
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>
    public partial class History : System.Windows.Window
    {
        public History()
        {
            // Builds the controls declared in History.xaml.
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}

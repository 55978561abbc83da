using System.Windows;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import {
    public partial class MapTypePageView : UserControl {
        public MapTypePageView() {
            // Loads the paired XAML layout; without this call the page shows nothing.
            InitializeComponent();
        }

        /// <summary>
        /// The file column picked in the list is assigned to the next database column, in the
        /// order of DbColumns (Reset empties the assignment).
        /// </summary>
        private void Assign_Click(object sender, RoutedEventArgs e) {
            if (FileColumnsList.SelectedItem != null)
                ((MapTypePageViewModel)DataContext).BusinessObject.AssignedFileColumns.Add((string)FileColumnsList.SelectedItem);
        }
    }
}

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Test columns (left) take the file columns beside them (middle): Reset empties the list, and Add puts the file column chosen on the right on the next test column (the first, "Ignoruj Pole", skips it).
    /// </summary>
    public partial class MapTestPageView : UserControl
    {
        public MapTestPageView()
        {
            InitializeComponent();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (FileColumnsList.SelectedItem != null)
                ((MapTestPageViewModel)DataContext).AssignedFileColumns.Add((string)FileColumnsList.SelectedItem);
        }
    }
}

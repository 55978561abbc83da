namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Sample columns (left) take the file columns beside them (middle): Reset empties the list, and Add puts the file column chosen on the right on the next sample column (the first, "Ignoruj Pole", skips it).
    /// </summary>
    public partial class MapSamplePageView : UserControl
    {
        public MapSamplePageView()
        {
            InitializeComponent();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (FileColumnsList.SelectedItem != null)
                ((MapSamplePageViewModel)DataContext).AssignedFileColumns.Add((string)FileColumnsList.SelectedItem);
        }
    }
}

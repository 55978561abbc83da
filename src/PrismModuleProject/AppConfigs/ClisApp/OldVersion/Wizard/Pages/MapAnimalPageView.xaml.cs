namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Animal columns (left) take the file columns beside them (middle): Reset empties the list, and Add puts the file column chosen on the right on the next animal column (the first, "Ignoruj Pole", skips it).
    /// </summary>
    public partial class MapAnimalPageView : UserControl
    {
        public MapAnimalPageView()
        {
            InitializeComponent();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (FileColumnsList.SelectedItem != null)
                ((MapAnimalPageViewModel)DataContext).AssignedFileColumns.Add((string)FileColumnsList.SelectedItem);
        }
    }
}

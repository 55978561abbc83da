namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.ClisModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System.Windows;
    using   System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SampleSheetDataView.xaml
    /// </summary>
    public partial class SampleSheetDataView : UserControl
    {
        /// <summary>
        /// Only loads the markup.
        /// </summary>
        public SampleSheetDataView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sheet grid's selection (not that of a row's sample details) is the animals chosen.
        /// </summary>
        private void Sheet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == Sheet.SampleSheetDataGrid)
                ((SampleSheetDataViewModel)DataContext).MultiSelectionService.AnimalSelectionChanged.Execute(Sheet.SampleSheetDataGrid.SelectedItems);
        }
    }
}

/*
 * Hosts a view whose XAML bindings resolve against a fresh AnimalDictConflictViewModel, created in
 * the constructor after InitializeComponent has loaded the layout.
 */
using System.Windows;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel.Import.DictionariesConflicts;

namespace VELRATOR.GraphicsModuleProject.Wpf.Controls.DataView.CopyPaste
{
    /// <summary>
    /// Interaction logic for DGV2Test.xaml
    /// </summary>
    public partial class DGV2Test : UserControl
    {
        public DGV2Test()
        {
            InitializeComponent();
            this.DataContext = new AnimalDictConflictViewModel();
        }
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Logika interakcji dla klasy AnimalConflictsPageView.xaml
    /// </summary>
    public partial class AnimalConflictsPageView : UserControl
    {
        public AnimalConflictsPageView()
        {
            InitializeComponent();
        }
    }
}

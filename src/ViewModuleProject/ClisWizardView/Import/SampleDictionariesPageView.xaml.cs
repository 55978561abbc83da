/*
 * Code-behind for the sample dictionaries import page; the constructor only loads the XAML and
 * sets no DataContext of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for SampleDictionariesPageView.xaml
    /// </summary>
    public partial class SampleDictionariesPageView : UserControl
    {
        public SampleDictionariesPageView()
        {
            InitializeComponent();
        }
    }
}

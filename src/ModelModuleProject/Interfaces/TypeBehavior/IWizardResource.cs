/*
 * Provides the WPF DataTemplate views a wizard shows.
 */
using System.Collections.Generic;
using System.Windows;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IWizardResource
    {
        List<DataTemplate> WizardViews { get; }
    }
}

/*
 * Holds the current import step and observable integer sequences for animals, samples and tests,
 * which a WPF view can bind to.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.ObjectModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IDbSequenceService
    {
        int Step { get; set; }

        ObservableCollection<int> AnimalSequence { get; }

        ObservableCollection<int> SampleSequence { get; }

        ObservableCollection<int> TestSequence { get; }
    }
}

/*
 * CSV import settings and header state: path, delimiter, current step, and observable header lists
 * for animals, samples and tests.
 */
using System.Collections.ObjectModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ICsvHeaderSequenceService
    {
        string Path { get; set; }

        string Delimiter { get; set; }

        int Step { get; set; }

        ObservableCollection<string> AnimalHeader { get; }

        ObservableCollection<string> SampleHeader { get; }

        ObservableCollection<string> TestHeader { get; }
    }
}

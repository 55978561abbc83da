/*
 * Settable Path and Delimiter describe the input file; read-only Animals, Samples and Tests lists
 * expose records taken from it.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ILabTypesFileDataService
    {
        string Path { get; set; }

        string Delimiter { get; set; }

        List<Animal> Animals { get; }

        List<Sample> Samples { get; }

        List<Test> Tests { get; }
    }
}

/*
 * Sample data service built from the shared generic, parent and file-versus-database contracts,
 * adding lab number helpers and a settable mean DNAC value.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISampleModelService : IGenericModelService<Sample, Test, Animal>, IGenericParentModelService<Sample>, ISharedModelService<Sample>
    {
        int? NextLabNr();

        double MeanDNAC { get; set; }

        int? NextLabNr2();

    }



}

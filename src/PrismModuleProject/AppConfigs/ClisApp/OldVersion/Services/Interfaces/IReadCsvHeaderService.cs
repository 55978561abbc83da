using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    /// <summary>
    /// Reads only the header row.
    /// </summary>
    public interface IReadCsvHeaderService
    {
         List<string> ReadCsvHeader(string path, string delimiter);
    }
}

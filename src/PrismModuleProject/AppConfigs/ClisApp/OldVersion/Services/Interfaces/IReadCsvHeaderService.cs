/*
 * Reads the header of a delimited file at the path and returns its column names as a list.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IReadCsvHeaderService
    {
         List<string> ReadCsvHeader(string path, string delimiter);
    }
}

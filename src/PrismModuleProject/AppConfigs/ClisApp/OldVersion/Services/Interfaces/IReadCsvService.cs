/*
 * Reads a delimited file and returns each row as an array of field strings.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IReadCsvService
    {
        List<string[]> ReadCsv(string path, string delimiter);
    }
}

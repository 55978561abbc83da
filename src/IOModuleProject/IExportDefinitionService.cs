/*
 * Export layout contract: header names, numbered sections, and SelectData, which picks values out
 * of a full row.
 */
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    public interface IExportDefinitionService
    {
        string[] Header { get; }
        Dictionary<int, string> Sections { get; }
        string[] SelectData(string[] fullRow);
    }
}

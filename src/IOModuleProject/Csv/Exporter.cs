using System.Windows;
using two;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.IOModuleProject.Csv.Dictionaries;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.SampleStructureModel;


namespace VELRATOR.IOModuleProject.Csv
{
	/// <summary>
	/// Writes to Path as already set. It throws if Path is null.
	/// </summary>
	public class Exporter : ExportCsv
    {
        public override void Export()
        {
            WriteToPath();
        }
    }
}

using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;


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

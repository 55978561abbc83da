/*
 * Reads a CSV like SimpleImporter with a ColumnMerge processor set at construction, which the
 * empty ConfigureProcesor leaves in place.
 */
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class MergingColumnImporter : SimpleImporter
    {
        public MergingColumnImporter()
        {
            Procesor = new ColumnMerge();
        }

        public override void ConfigureProcesor()
        {
        }
    }

}

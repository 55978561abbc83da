/*
 * Picks the file in a dialog and attaches ColumnMerge. The empty override stops DialogImporter's
 * ConfigureProcesor from setting Procesor to null.
 */
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class MergingColumnImporterWithDialog : DialogImporter
    {

        public MergingColumnImporterWithDialog()
        {
            Procesor = new ColumnMerge();

        }

        public override void ConfigureProcesor()
        {

        }
    }

}

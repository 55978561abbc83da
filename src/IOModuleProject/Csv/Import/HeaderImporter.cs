/*
 * Reads only the CSV header through ReadCsvHeader and sets no processor, so no row data goes
 * through a processor.
 */
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class HeaderImporter : ImportCsv
    {
        public HeaderImporter()
        {
        }

        public override void Import()
        {
            ReadCsvHeader();
        }

        public override void ConfigureProcesor()
        {
            Procesor = null;
        }
    }

}

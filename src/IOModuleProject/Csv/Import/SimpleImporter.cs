/*
 * Reads the CSV with ReadCsv and opens no dialog, so the file location must come from elsewhere.
 * Processor setup is left to subclasses through the empty ConfigureProcesor.
 */
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class SimpleImporter : ImportCsv
    {
        public SimpleImporter() : base()
        {
        }
        

        public override void Import()
        {
            ReadCsv();
        }

        public override void ConfigureProcesor()
        {
        }
    }

}

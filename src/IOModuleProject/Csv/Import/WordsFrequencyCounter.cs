/*
 * Adds nothing to SimpleImporter, so it imports exactly as SimpleImporter does.
 */
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class WordsFrequencyCounter : SimpleImporter
    {
        public WordsFrequencyCounter()
        {
        }
    }

}

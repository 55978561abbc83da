/*
 * Reads a delimited text file into rows of fields, dropping its first line as a header. An empty
 * file yields an empty list. For example, the line "a;b;;c" with ";" gives four fields, one of
 * them empty.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class ReadCsvService : IReadCsvService
    {
        public List<string[]> ReadCsv(string path, string delimiter)
        {
            List<string[]> retVal = new List<string[]>();
            using (StreamReader sw = new StreamReader(path, Encoding.Default))
            {
                string csvHeader = sw.ReadLine();
                string line;
                while ((line = sw.ReadLine()) != null)
                {
                    // char.Parse throws unless delimiter is exactly one character.
                    string[] lineElements = line.Split(char.Parse(delimiter));
                    retVal.Add(lineElements);
                }
            }
            return retVal;
        }
    }
}

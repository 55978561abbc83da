using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using CsvHelper;
using CsvHelper.Configuration;
using System.Linq;
using System.IO;
using System.Text;

using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// Only reads the csv header.
    /// </summary>
    public class ReadCsvHeaderService : IReadCsvHeaderService
    {
        /// <summary>
        /// Returns the trimmed header names from the first row. Encoding.Default is the machine's
        /// ANSI code page, so files in another encoding may read wrongly.
        /// </summary>
        public List<string> ReadCsvHeader(string path, string delimiter)
        {
            List<string> retVal = null;
            using (StreamReader sw = new StreamReader(path, Encoding.Default))
            {
                CsvReader csv = new CsvReader(sw);
                ConfigureCsvReader(csv, delimiter);
                // The header record is filled only by ReadHeader after the first Read, so these
                // calls must come before it.
                csv.Read();
                csv.ReadHeader();
                retVal = new List<string>();
                retVal.AddRange(csv.Context.HeaderRecord);
            }
            return retVal;
        }

        private static void ConfigureCsvReader(CsvReader csv, string delimiter)
        {
            // Needed because the header row is the only thing read from the file.
            csv.Configuration.HasHeaderRecord = true;
            csv.Configuration.TrimOptions = TrimOptions.Trim; //must specify this otherwise tab delimited column with spaces is not trimmed
            csv.Configuration.Delimiter = delimiter;
            csv.Configuration.Encoding = Encoding.Default;
            csv.Configuration.ShouldSkipRecord = record => record.All(string.IsNullOrEmpty);
        }

    }
}

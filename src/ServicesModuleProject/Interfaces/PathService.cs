/*
 * Offers path helpers: a syntax check for local paths, a timestamped CSV export path under a fixed
 * folder, a case-sensitive extension test, and the application base directory. Only ExportPath
 * uses the injected date service.
 */
using System;
using System.IO;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public class PathService : IPathService
    {
        private IDateService dateService;

        public PathService(IDateService dateService)
        {
            this.dateService = dateService;
        }

        public bool IsValid(string path)
        {
            // A null path throws at Replace and any exception from the path calls becomes false.
            try
            {
                path = path.Replace(@"\\", ":");
                string root = Path.GetPathRoot(path);
                // A root that starts with a backslash, as in "\folder\file", is rejected.
                if (root.StartsWith(@"\")) return false;

                // The result is discarded. The call is made only so that a path GetFullPath cannot
                // handle throws and yields false.
                string full = Path.GetFullPath(path);

            }
            catch
            {
                return false;
            }
            return true;
        }

        public string ExportPath(string filename = null)
        {
            var time = dateService.FormatNow(StringResources.DayMonthYearHourMinuteSecond);
            string fullPath = string.Format(@"c:\clis\exports\{0}.csv", time);
            // With time formatted as t and filename "orders", the result is
            // c:\clis\exports\orders_t.csv. Without a filename, it is c:\clis\exports\t.csv.
            string retStr = filename == null ? fullPath : string.Format(@"c:\clis\exports\{0}_{1}.csv", filename, time);
            return retStr;
        }

        public bool IsExpectedExtension(string fileName, string expectedExtension)
        {
            // The comparison is ordinal, so "a.CSV" does not match ".csv". A null name gives
            // false.
            return fileName != null && fileName.EndsWith(expectedExtension, StringComparison.Ordinal);
        }

        public string AppDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory.ToString();
        }
    }
}

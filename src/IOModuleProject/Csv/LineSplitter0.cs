/*
 * Splits a line with string.Split on the delimiter alone, so quotes have no effect. With ';', the
 * line a;"b;c" gives a, "b and c". Null or empty input gives null, and exceptions are shown in a
 * message box.
 */
using System;
using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	public class LineSplitter0 : ILineSplitter
    {
        public string[] Split(string line, char delimiter)
        {
            try
            {
                if (string.IsNullOrEmpty(line)) return null;
                var data = line.Split(delimiter);
                return data;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
    }
}

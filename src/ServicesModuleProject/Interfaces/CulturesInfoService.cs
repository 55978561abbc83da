using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    /// <summary>
    /// The names of all cultures .NET knows; ToFile writes them one a line to Cultures.txt in the
    /// program's folder.
    /// </summary>
    public class CulturesInfoService : ICulturesInfoService
    {
        public string[] Cultures => CultureInfo.GetCultures(CultureTypes.AllCultures).Select(c => c.Name).ToArray();

        public void ToFile()
        {
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cultures.txt"), Cultures);
        }
    }
}

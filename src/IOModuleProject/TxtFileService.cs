using System.IO;
using VELRATOR.IOModuleProject.Interfaces;

namespace VELRATOR.IOModuleProject
{
    /// <summary>
    /// Writes lines to a text file, appended to it or replacing it.
    /// </summary>
    public class TxtFileService : IFileOutService
    {
        public void FileOut(string path, string[] lines, bool append)
        {
            if (append)
                File.AppendAllLines(path, lines);
            else
                File.WriteAllLines(path, lines);
        }
    }
}

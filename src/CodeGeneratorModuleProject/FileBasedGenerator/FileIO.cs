/*
 * Reads and writes whole text files through System.IO.File using Encoding.Default, and filters
 * comment lines out when reading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public class FileIO : IFileIO
    {
        public List<string> Read(string path)
        {
            var stringData = File.ReadAllLines(path, Encoding.Default);
            // Drops every line that contains "//" anywhere, not only at its start, so a line such
            // as "a;b//c" is also removed.
            return stringData.Where(x => !x.Contains("//")).ToList();
        }

        public void Write(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.Default);
        }

        public void Append(string path, string text)
        {
            File.AppendAllText(path, text, Encoding.Default);
        }
    }
}

/*
 * Checks whether a file exists and reads it as text, either at a given path or at the stored Path
 * property. Reads use the system's default encoding. On a missing file or any other exception, a
 * message box shows the exception text and null is returned instead of throwing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.IOModuleProject.Interfaces;

namespace VELRATOR.IOModuleProject
{
    public class FileToolsService: IFileToolsService
    {
        /// <summary>
        /// The parameterless overloads use this path, so set it before calling them.
        /// </summary>
        public string Path { get; set; }
        public bool Exists(string path)
        {
            return File.Exists(path);
        }
        public bool Exists()
        {
            return Exists(Path);
        }

        public async Task<string> ReadTxt(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    throw new Exception("nie ma tu pliku");
                }

                string data =  null;
                using (var reader = new StreamReader(path,System.Text.Encoding.Default))
                {
                    data = await reader.ReadToEndAsync();
                }

                return data;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }

        public async Task<string> ReadTxt()
        {
            try
            {
                if (!File.Exists(Path))
                {
                    throw new Exception("nie ma tu pliku");
                }

                // Delegates to the path overload, which repeats the existence check and handles
                // its own errors, so a failed read there also returns null.
                string data = await ReadTxt(Path);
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

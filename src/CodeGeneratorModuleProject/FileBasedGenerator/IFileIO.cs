/*
 * Path-based text file contract: read lines, overwrite with text, or append text.
 */
using System.Collections.Generic;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public interface IFileIO
    {
        List<string> Read(string path);
        void Write(string path, string text);
        void Append(string path, string text);
    }
}

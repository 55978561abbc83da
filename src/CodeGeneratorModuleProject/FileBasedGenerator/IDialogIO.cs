/*
 * Contract for dialog-driven text I/O, where each load, save or append goes through a supplied
 * IFileIO.
 */
using System.Collections.Generic;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public interface IDialogIO
    {
        List<string> Load(IFileIO file);
        void Save(IFileIO file, string text);
        void Append(IFileIO file, string text);
    }
}

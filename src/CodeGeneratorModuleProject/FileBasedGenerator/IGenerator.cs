/*
 * Contract turning a list of input strings into one generated text, such as lines returned by
 * IFileIO.Read becoming text for IFileIO.Write or IDialogIO.Save.
 */
using VELRATOR.ServicesModuleProject;
using System.Collections.Generic;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.IOModuleProject.FileSystem;
using Microsoft.Win32;
using VELRATOR.ModelModuleProject.BranchModel;
using System.Windows;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public interface IGenerator
    {
        /// <summary>
        /// Generuje zawartość pliku
        /// </summary>
        string Generate(List<string> data);
    }
}

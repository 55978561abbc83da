/*
 * Reads from InputPath and writes or appends to OutputPath by passing the matching path to the
 * given IFileIO, so both paths must be set before Load, Save or Append is called.
 */
using System.Collections.Generic;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
      public class FixedDialog : IFixedDialog, IDialogIO
      {
            public string InputPath { get; set; }
            public string OutputPath { get; set; }

            public List<string> Load(IFileIO file)
            {
               List<string> input=null;
               input=  file.Read(InputPath);
               return input;
            }
            public void Save(IFileIO file,string text)
            {
                  file.Write(OutputPath, text);
            }
            public void Append(IFileIO file, string text)
            {
                  file.Append(OutputPath, text);
            }
      }
}

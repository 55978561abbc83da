/*
 * Holds the loaded input rows and swappable IO parts, and turns those rows into output text
 * through a named generator. LoadData fills Data through Dialog.Load(File). SaveData picks an
 * IGenerator by name, runs it over Data, and writes the result through Dialog, either overwriting
 * or appending depending on Append. Callers set Dialog's input and output paths, call LoadData,
 * and then call SaveData once per generator. DeleteFile clears the output file before a series of
 * appended saves.
 */
using System.Collections.Generic;
using System.IO;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
    public class CodeGenerator
    {
        public List<string> Data { get; set; }
        public IFileIO File { get; set; }
        public IFixedDialog Dialog { get; set; }
        public bool Append { get; set; }

        /// <summary>
        /// Defaults to an empty list, FileIO, FixedDialog and overwrite mode; callers swap these
        /// through the public properties.
        /// </summary>
        public CodeGenerator()
        {
            Data = new List<string>();
            File = new FileIO();
            Dialog = new FixedDialog();
            Append = false;
        }

        public void LoadData()
        {
            Data = Dialog.Load(File);
        }

        public void SaveData(string type)
        {
            IGenerator generator = null;
            // The null generator goes in and the chosen one comes back; a type name with no case
            // returns null.
            generator = FactoryMethod(type, generator);

            // With Append false each save replaces the file; with Append true successive generator
            // outputs stack up in call order.
            if(!Append)
                Dialog.Save(File, generator.Generate(Data));
            else
                Dialog.Append(File, generator.Generate(Data));
        }

        static private IGenerator FactoryMethod(string type, IGenerator generator)
        {
            switch (type)
            {
                case "FilterInit1":
                    generator = new FilterInit1();
                    break;

                case "FilterInit2":
                    generator = new FilterInit2();
                    break;

                case "FilterInit3":
                    generator = new FilterInit3();
                    break;

                case "FilterInit4":
                    generator = new FilterInit4();
                    break;

                case "FilterInit5":
                    generator = new FilterInit5();
                    break;

                case "FilterProperties":
                    generator = new FilterProperties();
                    break;

                case "FilterFunction":
                    generator = new FilterFunction();
                    break;

                case "FilterView":
                    generator = new DataGridTemplates.FilterView();
                    break;

                case "PropertyGenerator":
                    generator = new Properties.PropertyGenerator();
                    break;
            }
            return generator;
        }

        public void DeleteFile()
        {
            // Fully qualified because the File property of this class hides the System.IO.File
            // type. File.Delete does not throw when the file is already absent.
            System.IO.File.Delete(Dialog.OutputPath);
        }
    }
}

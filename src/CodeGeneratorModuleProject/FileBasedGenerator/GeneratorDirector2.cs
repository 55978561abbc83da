/*
 * Generates data grid XAML dictionaries and C# filter classes for model views from CSV input.
 * GeneratorDirector2.Generate prints a numbered menu of its static views, reads the selected
 * indices from the console, and for each selected view runs GenerateXaml and then GenerateCs.
 * GenerateXaml writes the FilterView output, overwriting the file. GenerateCs deletes the filter
 * file and then appends seven generator outputs to it. Every path starts from
 * Tool.RemoveFromString applied to the current directory with the "\Visualisation\bin\x86\Debug"
 * build-output part, and then joins fixed project folders. The three GeneratorDirector3Base
 * subclasses only supply a view list and four paths (scheme, input, resource output, filter
 * output), each with its own folder layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    /// <summary>
    /// Pairs a model folder name with a sub-model name; both are placed into file paths.
    /// </summary>
    public class View
    {
        public string Model { get; set; }
        public string SubModel { get; set; }
    }

    public static class GeneratorDirector2
    {
        /// <summary>
        /// Before generating, passes the DataGridTemplates Input.csv path to
        /// DataGridSchemeWriter.WriteScheme. inNumber and outNumber are suffixes: for
        /// Csnp/SampleStats with "2" the input is ...\Csnp\SampleStats\Input2.csv and the output is
        /// ...\ModelModuleProject\CsnpModel\ViewResources\SampleStats2DataGridDictionary.xaml.
        /// </summary>
        private static void GenerateXaml(string modelName, string subModelName, string inNumber, string outNumber)
        {
            var path1 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path1 = string.Format(@"{0}{1}Input.csv", path1, "\\VELRATOR\\CodeGeneratorModuleProject\\FileBasedGenerator\\DataGridTemplates\\");
            DataGridSchemeWriter.WriteScheme(path1, false);

            var path2 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            var inPath = string.Format(@"{0}{1}{2}\{3}\Input{4}.csv", path2, "\\ZENTABEX02377IntegrationTests\\CodeGeneratorModuleProject\\", modelName, subModelName, inNumber);

            var path3 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            var outPath = string.Format(@"{0}{1}{2}Model\ViewResources\{3}{4}DataGridDictionary.xaml", path3, "\\VELRATOR\\ModelModuleProject\\", modelName, subModelName, outNumber);

            var cg1 = new FileBasedGenerator.FilterCode.CodeGenerator();
            cg1.Dialog.InputPath = inPath;
            cg1.Dialog.OutputPath = outPath;
            cg1.LoadData();
            // A new CodeGenerator has Append false, so the dictionary file is replaced rather than
            // extended.
            cg1.SaveData("FilterView");
        }

        /// <summary>
        /// Argument {3} appears twice in the output format: for Clis/Animal the target is
        /// ...\ModelModuleProject\ClisModel\AnimalModel\AnimalFilter.cs, and the input is always
        /// Input.csv with no number suffix.
        /// </summary>
        private static void GenerateCs(string modelName, string subModelName)
        {
            var path4 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            var inPath1 = string.Format(@"{0}{1}{2}\{3}\Input.csv", path4, "\\ZENTABEX02377IntegrationTests\\CodeGeneratorModuleProject\\", modelName, subModelName);

            var path5 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            var outPath1 = string.Format(@"{0}{1}{2}Model\{3}Model\{3}Filter.cs", path5, "\\VELRATOR\\ModelModuleProject\\", modelName, subModelName);

            var cg2 = new FileBasedGenerator.FilterCode.CodeGenerator();

            cg2.Append = true;
            cg2.Dialog.InputPath = inPath1;
            cg2.Dialog.OutputPath = outPath1;
            // Clears the target first, because all seven saves below append to it in this order.
            cg2.DeleteFile();

            cg2.LoadData();
            cg2.SaveData("FilterInit1");
            cg2.SaveData("FilterInit2");
            cg2.SaveData("FilterInit3");
            cg2.SaveData("FilterInit4");
            cg2.SaveData("FilterInit5");
            cg2.SaveData("FilterProperties");
            cg2.SaveData("FilterFunction");
        }

        public static void Generate()
        {
            var message = Menu();
            Console.Beep();

            ApplicationModuleProject.ConsoleApp.IConsoleIntArgsReader reader = new ApplicationModuleProject.ConsoleApp.ConsoleIntArgsReader();

            // Each value returned here is used directly as an index into views, so it must lie
            // between 0 and views.Count - 1.
            var selection = reader.AquireIntArgs(views.Count, message, 1);
            
            foreach (var v in selection)
            {
                // Index 3 is Csnp/SampleStats, the only view whose XAML uses the "2" suffix for
                // both input and output; reordering views changes which entry gets it.
                if(v == 3)
                    GenerateXaml(views[v].Model, views[v].SubModel, "2", "2");
                else
                    GenerateXaml(views[v].Model, views[v].SubModel, "", "");

                // Runs for every selected view, after its XAML and independent of the suffix
                // chosen above.
                GenerateCs(views[v].Model, views[v].SubModel);
            }
        }

        /// <summary>
        /// The menu numbers shown to the user are these list positions, starting at 0.
        /// </summary>
        static List<View> views = new List<View>()
            {
                new View{Model = "Clis", SubModel = "Animal"},
                new View{Model = "Clis", SubModel = "Sample"},
                new View{Model = "Clis", SubModel = "Test"},

                new View{Model = "Csnp", SubModel = "SampleStats"},
                new View{Model = "Inventory", SubModel = "Container"}
            };

        /// <summary>
        /// Produces a header line and then one line per view, such as "0 for Clis-Animal" through
        /// "4 for Inventory-Container".
        /// </summary>
        private static string Menu()
        {
            System.Text.StringBuilder menu = new System.Text.StringBuilder();
            menu.AppendFormat("Please select :{0}", Environment.NewLine);

            for (int option = 0; option < views.Count; option++)
            {
                menu.AppendFormat("{0} for {1}-{2}{3}",
                    option, views[option].Model, views[option].SubModel, Environment.NewLine);
            }

            return menu.ToString();
        }
    }

    /// <summary>
    /// Handles the SpeciesIdentification views. Input comes from the integration-tests tree, for
    /// example ...\CodeGeneratorModuleProject\SpeciesIdentification\Sample\Input.csv.
    /// </summary>
    public class GeneratorDirector3SI:GeneratorDirector3Base
    {
        protected override List<View> DefineViews()
        {
            return new List<View>()
            {
                new View{Model = "SpeciesIdentification", SubModel = "Sample"},
                new View{Model = "SpeciesIdentification", SubModel = "Expertise"},
            };
        }

        protected override string SchemePath()
        {
            var path1 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path1 = string.Format(@"{0}{1}Input.csv", path1, "\\VELRATOR\\CodeGeneratorModuleProject\\FileBasedGenerator\\DataGridTemplates\\");
            return path1;
        }

        protected override string InPath()
        {
            var path2 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            var inPath = string.Format(@"{0}{1}{2}\{3}\Input.csv",path2,"\\ZENTABEX02377IntegrationTests\\CodeGeneratorModuleProject\\", ModelName, SubModelName);
            return inPath;
        }

        /// <summary>
        /// Unlike GeneratorDirector2, no "Model" is appended to the folder name: the result is
        /// ...\ModelModuleProject\SpeciesIdentification\ViewResources\SampleDataGridDictionary.xaml.
        /// </summary>
        protected override string ResourceOutPath()
        {
            var path3 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            var outPath = string.Format(@"{0}{1}{2}\ViewResources\{3}DataGridDictionary.xaml",path3,"\\VELRATOR\\ModelModuleProject\\",ModelName,SubModelName);
            return outPath;
        }

        protected override string FilterOutPath()
        {
            var path5 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            // Gives for example
            // ...\ModelModuleProject\SpeciesIdentification\Sample\SampleFilter.cs, with the
            // sub-model name used as both folder and file prefix.
            var outPath1 = string.Format(@"{0}{1}{2}\{3}\{3}Filter.cs", path5, "\\VELRATOR\\ModelModuleProject\\", ModelName, SubModelName);
            return outPath1;
        }
    }

    /// <summary>
    /// Handles the CommonModel views. Input and both outputs all sit under
    /// ModelModuleProject\&lt;Model&gt;\DbData\&lt;SubModel&gt;\, and the scheme file is
    /// GeneratorViewScheme.csv instead of Input.csv.
    /// </summary>
    public class GeneratorDirector4CM : GeneratorDirector3Base
    {
        protected override List<View> DefineViews()
        {
            return new List<View>()
            {
                new View{Model = "CommonModel", SubModel = "Address"},
                new View{Model = "CommonModel", SubModel = "Person"},
                new View{Model = "CommonModel", SubModel = "Institution"},
                new View{Model = "CommonModel", SubModel = "Note"},
            };
        }

        protected override string SchemePath()
        {
            var path1 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path1 += "\\VELRATOR\\CodeGeneratorModuleProject\\FileBasedGenerator\\DataGridTemplates\\GeneratorViewScheme.csv";
            return path1;
        }

        protected override string InPath()
        {
            var path2 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path2 += "\\VELRATOR\\ModelModuleProject\\";
            path2 += ModelName + "\\";
            path2 += "DbData\\";
            path2 += SubModelName + "\\";
            path2 += "Input.csv";
            return path2;
        }

        /// <summary>
        /// For Person this gives
        /// ...\CommonModel\DbData\Person\ViewResources\PersonDataGridDictionary.xaml.
        /// </summary>
        protected override string ResourceOutPath()
        {
            var path2 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path2 += "\\VELRATOR\\ModelModuleProject\\";
            path2 += ModelName + "\\";
            path2 += "DbData\\";
            path2 += SubModelName + "\\";
            path2 += "ViewResources\\";
            path2 += SubModelName + "DataGridDictionary.xaml";
            return path2;
        }

        /// <summary>
        /// For Person this gives ...\CommonModel\DbData\Person\PersonFilter.cs, beside that view's
        /// Input.csv.
        /// </summary>
        protected override string FilterOutPath()
        {
            var path3 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path3 += "\\VELRATOR\\ModelModuleProject\\";
            path3 += ModelName + "\\";
            path3 += "DbData\\";
            path3 += SubModelName + "\\";
            path3 += SubModelName + "Filter.cs";
            return path3;
        }
    }

    /// <summary>
    /// Writes its outputs with a "Generated" suffix, so they sit next to same-named files without
    /// replacing them. The model "CommonModel\\DbData" contains a subfolder, so ReportField
    /// resolves under CommonModel\DbData\ReportField\ while using the same path layout as the other
    /// views.
    /// </summary>
    public class GeneratorDirector3SI2 : GeneratorDirector3Base
    {
        protected override List<View> DefineViews()
        {
            return new List<View>()
            {
                new View{Model = "CommonModel\\DbData", SubModel = "ReportField"},
                new View{Model = "SpeciesIdentification", SubModel = "Sample"},
                new View{Model = "SpeciesIdentification", SubModel = "PersonAddressInstitutionAddress"},
                new View{Model = "SpeciesIdentification", SubModel = "InstitutionAddress"},
            };
        }

        protected override string SchemePath()
        {
            var path1 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path1 += "\\VELRATOR\\CodeGeneratorModuleProject\\FileBasedGenerator\\DataGridTemplates\\GeneratorViewScheme.csv";
            return path1;
        }

        /// <summary>
        /// Input files carry the sub-model prefix, for example
        /// ...\SpeciesIdentification\Sample\SampleInput.csv.
        /// </summary>
        protected override string InPath()
        {
            var path2 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path2 += "\\VELRATOR\\ModelModuleProject\\";
            path2 += ModelName + "\\";
            path2 += SubModelName + "\\";
            path2 += SubModelName + "Input.csv";
            return path2;
        }

        protected override string ResourceOutPath()
        {
            var path2 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path2 += "\\VELRATOR\\ModelModuleProject\\";
            path2 += ModelName + "\\";
            path2 += SubModelName + "\\";
            path2 += "ViewResources\\";
            // For Sample this gives
            // ...\SpeciesIdentification\Sample\ViewResources\SampleDataGridDictionaryGenerated.xaml.
            path2 += SubModelName + "DataGridDictionaryGenerated.xaml";
            return path2;
        }

        protected override string FilterOutPath()
        {
            var path3 = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug");
            path3 += "\\VELRATOR\\ModelModuleProject\\";
            path3 += ModelName + "\\";
            path3 += SubModelName + "\\";
            // For Sample this gives ...\SpeciesIdentification\Sample\SampleFilterGenerated.cs.
            path3 += SubModelName + "FilterGenerated.cs";
            return path3;
        }
    }
}

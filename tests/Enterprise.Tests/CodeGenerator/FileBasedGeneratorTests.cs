/*
 * Runs the file-based code generators end to end. Each test lays out input CSV files under a
 * temporary folder, runs a generator or writer, and compares what it writes with the expected
 * lines. The directors find their files from Environment.CurrentDirectory, so the tests that run
 * them switch into a work folder and switch back in a finally block. The other tests call the
 * scheme writers, a filter generator's input guard and a CodeDom unit directly, without changing
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Enterprise.Tests.Algorithms;
using VELRATOR.CodeGeneratorModuleProject.ACCDOMGenerator;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.Properties;
using Xunit;

namespace Enterprise.Tests.CodeGenerator
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. These tests need that because they
    /// change the process-wide current directory and drive the console through ConsoleRun.
    /// </summary>
    [Collection("Console")]
    public class FileBasedGeneratorTests
    {
        /// <summary>
        /// The directors build their paths as the working folder plus Windows-style tails; on
        /// Linux such a tail is part of one file name beside the working folder.
        /// </summary>
        static string Under(string workFolder, string tail)
        {
            string path = workFolder + tail;
            // On Windows the tail adds nested folders, and File.WriteAllText creates none, so they
            // are made here first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        [Fact]
        public void Director2_writes_the_scheme_the_view_dictionary_and_the_filter_class_of_the_chosen_view()
        {
            using (var dir = new TempDir())
            {
                // The directors treat this folder as the current directory, and every tail below
                // is appended to it.
                string work = Directory.CreateDirectory(Path.Combine(dir.Root, "work")).FullName;
                string input = @"\ZENTABEX02377IntegrationTests\CodeGeneratorModuleProject\Csnp\SampleStats\Input";
                // Each filter row is kind, label, short name and bound property. The Model row
                // names group Csnp and model SampleStats, which the menu later lists as
                // "Csnp-SampleStats".
                string rows = string.Join(Environment.NewLine, "//0-Model,1-GroupName,2-ModelName", "Model,Csnp,SampleStats",
                    "FilterString,Sample name,Name,SampleName", "FilterRangeDouble,Call rate,Rate,CallRate");
                File.WriteAllText(Under(work, input + ".csv"), rows);
                // Input2.csv repeats those rows and adds a TextBinding row, the only row that
                // names the CellText style the dictionary check looks for.
                File.WriteAllText(Under(work, input + "2.csv"), rows + Environment.NewLine + "TextBinding,Note,Remark,CellText");
                string scheme = Under(work, @"\VELRATOR\CodeGeneratorModuleProject\FileBasedGenerator\DataGridTemplates\Input.csv");
                string xamlPath = Under(work, @"\VELRATOR\ModelModuleProject\CsnpModel\ViewResources\SampleStats2DataGridDictionary.xaml");
                string codePath = Under(work, @"\VELRATOR\ModelModuleProject\CsnpModel\SampleStatsModel\SampleStatsFilter.cs");

                // CurrentDirectory is shared by the whole process, so it is put back in finally
                // even if Generate throws.
                string before = Environment.CurrentDirectory;
                Environment.CurrentDirectory = work;
                string menu;
                // The "3\n" answers the menu by choosing its third entry, Csnp-SampleStats.
                try { menu = ConsoleRun.With("3\n", GeneratorDirector2.Generate); }
                finally { Environment.CurrentDirectory = before; }

                Assert.Contains("3 for Csnp-SampleStats", menu);
                // The template scheme starts with the same header row followed by an empty Model
                // row.
                Assert.Equal(new[] { "//0-Model,1-GroupName,2-ModelName", "Model,," }, File.ReadAllLines(scheme).Take(2));
                Assert.Contains("FilterCombo,,,,,", File.ReadAllLines(scheme));

                string xaml = File.ReadAllText(xamlPath);
                // Worked example: the row FilterString,Sample name,Name,SampleName yields the
                // NameFilter template, whose text box binds SampleName.
                Assert.Contains("<DataTemplate x:Key=\"NameFilter\">", xaml);
                Assert.Contains("\t\t\t\tText=\"{Binding SampleName}\"", xaml);
                Assert.Contains("<DataTemplate x:Key=\"RateFilter\">", xaml);
                Assert.Contains("<TextBlock Style = \"{ StaticResource CellText }\"", xaml);
                Assert.EndsWith("</ResourceDictionary>" + Environment.NewLine, xaml);

                string code = File.ReadAllText(codePath);
                // The class gets a Name property reset to "" with ResetName, RateGreater and
                // RateLess with ResetRateRange and ResetRateEqual, and a test that casts to
                // SampleStats.
                foreach (string line in new[]
                {
                    "namespace VELRATOR.ModelModuleProject.CsnpModel", "\tpublic class SampleStatsFilter : AFilter, IFilter",
                    "\t\t\tName = \"\";", "\t\t\tResetName = new DelegateCommand(ResetNameFilter);",
                    "\t\t\tResetRateRange = new DelegateCommand(ResetRateRangeFilter);",
                    "\t\tpublic DelegateCommand ResetRateEqual { get; set; }",
                    "\t\tprivate void ResetRateRangeFilter()", "\t\t\tRateGreater = \"\"; RateLess =\"\";",
                    "\t\t#region SampleStatsFilterProperties", "\t\tpublic string RateLess",
                    "\t\t\tvar item = (SampleStats)obj;", "\t\t\tvar nameF = item.SampleName != null ? item.SampleName.Contains(Name) : true;",
                })
                    Assert.Contains(line + Environment.NewLine, code);
                // ResetAll must be set before the Filter Refresh region begins.
                Assert.True(code.IndexOf("ResetAll = new") < code.IndexOf("#region Filter Refresh"));
                Assert.EndsWith("}" + Environment.NewLine, code);
            }
        }

        /// <summary>
        /// Both scheme writers are expected to write the same file, one from its own table and one
        /// from PropertyMap.Map.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Scheme_writers_write_one_blank_row_per_property_type(bool propWriter)
        {
            using (var dir = new TempDir())
            {
                string path = dir.File("Input.csv");
                if (propWriter) PropSchemeWriter.WriteScheme(path);
                else SchemeWriter.WriteScheme(path, PropertyMap.Map);

                Assert.Contains("//0-PropertyStructure,1-VarType,2-FieldName,3-PropertyName", File.ReadAllLines(path));
                // FileIO.Read must leave out the // header line that ReadAllLines shows. Auto's
                // row has one comma fewer because an auto property has no field name.
                Assert.Equal(new[] { "PropertyStructure,,,", "CRL,,,", "BindableBase,,,", "Auto,," },
                    new FileIO().Read(path).Where(line => line != ""));
            }
        }

        [Fact]
        public void PropGenDirector_writes_a_property_of_each_kind_per_scheme_row()
        {
            using (var dir = new TempDir())
            {
                string work = Directory.CreateDirectory(Path.Combine(dir.Root, "work")).FullName;
                string folder = @"\VELRATOR\CodeGeneratorModuleProject\FileBasedGenerator\Properties\";
                // The PropertyStructure row and the Unknown kind produce no code, so the output
                // holds three properties only.
                File.WriteAllText(Under(work, folder + "Input.csv"), string.Join(Environment.NewLine,
                    "PropertyStructure,,,", "CRL,int,count,Count", "BindableBase,string,name,Name", "Auto,double,Price", "Unknown,int,x,X"));
                string output = Under(work, folder + "Output.txt");

                string before = Environment.CurrentDirectory;
                Environment.CurrentDirectory = work;
                try { PropGenDirector.Generate(); }
                finally { Environment.CurrentDirectory = before; }

                string T(int n) => new string('\t', n);
                // CRL writes a field with plain get and set, BindableBase sets through
                // SetProperty, and Auto writes an auto property with no field.
                Assert.Equal(new[]
                {
                    T(2) + "private int count;", T(2) + "public int Count", T(2) + "{", T(3) + "get", T(3) + "{", T(4) + "return this.count;", T(3) + "}",
                    T(3) + "set", T(3) + "{", T(4) + "this.count = value;", T(3) + "}", T(2) + "}",
                    T(2) + "private string name;", T(2) + "public string Name", T(2) + "{", T(3) + "get", T(3) + "{", T(4) + "return this.name;", T(3) + "}",
                    T(3) + "set", T(3) + "{", T(4) + "SetProperty(ref this.name, value);", T(3) + "}", T(2) + "}",
                    T(2) + "public double Price", T(2) + "{", T(3) + "get;", T(3) + "set;", T(2) + "}",
                }, File.ReadAllLines(output));
            }
        }

        [Fact]
        public void Generate_refuses_missing_or_empty_data()
        {
            // Assert.Throws matches the exact type, so both guards throw plain Exception: one for
            // null, one for an empty list.
            Assert.Equal("data is null", Assert.Throws<Exception>(() => new VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode.FilterInit1().Generate(null)).Message);
            Assert.Equal("Generator data assertion failed!", Assert.Throws<Exception>(() => new VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode.FilterInit1().Generate(new List<string>())).Message);
        }

        [Fact]
        public void CodeDom_unit_writes_a_public_sealed_class_in_its_namespace()
        {
            using (var dir = new TempDir())
            {
                new TestCodeUnit(new TestClassFactory()).GenerateCSharpCode(dir.File("TestCode.cs"));

                string code = File.ReadAllText(dir.File("TestCode.cs"));
                Assert.Contains("namespace TestNamespace", code);
                Assert.Contains("using System;", code);
                Assert.Contains("public sealed class TestClass", code);
            }
        }
    }
}

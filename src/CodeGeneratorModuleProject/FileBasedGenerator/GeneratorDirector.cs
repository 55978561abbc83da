/*
 * Generates the filter files for one database model and object type into a folder derived from the
 * current directory. It writes the FilterView output to Xaml.txt, overwriting it. It then clears
 * Code.txt and appends the output of seven generators to it in a fixed order: FilterInit1 to
 * FilterInit5, FilterProperties, then FilterFunction.
 */
using System;
using System.Windows.Forms;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public static class GeneratorDirector
    {
        public static void Generate(string dbModel, string objTypeName)
        {
            // TrimEnd removes trailing characters from a set, not a suffix: for
            // "C:\proj\bin\x86\Debug" it strips every trailing character found in "\binx86Debug"
            // and stops at "j", giving "C:\proj" before the project folder is added.
            string toPath = Environment.CurrentDirectory.TrimEnd("\\\\bin\\\\x86\\\\Debug".ToCharArray()) + "\\CodeGeneratorModuleProject\\" + dbModel + "\\";
             
            var cg = new FileBasedGenerator.FilterCode.CodeGenerator();
            var inPath = toPath + string.Format("{0}\\Input.csv", objTypeName);
            var outPath = toPath + string.Format("{0}\\Xaml.txt", objTypeName);
            var outPath2 = toPath + string.Format("{0}\\Code.txt", objTypeName);

            cg.Dialog.InputPath = inPath;
            cg.Dialog.OutputPath = outPath;

            // Append is still false here, so Xaml.txt is overwritten.
            cg.LoadData();
            cg.SaveData("FilterView");

            //FilterInit1
            cg.Append = true;
            cg.Dialog.InputPath = inPath;
            cg.Dialog.OutputPath = outPath2;
            // Clears Code.txt first, because the saves below only append and would otherwise add
            // to output from a previous run.
            cg.DeleteFile();

            // Reloads the same input before the appended series.
            cg.LoadData();
            cg.SaveData("FilterInit1");
            cg.SaveData("FilterInit2");
            cg.SaveData("FilterInit3");
            cg.SaveData("FilterInit4");
            cg.SaveData("FilterInit5");
            cg.SaveData("FilterProperties");
            cg.SaveData("FilterFunction");
        }
    }
}

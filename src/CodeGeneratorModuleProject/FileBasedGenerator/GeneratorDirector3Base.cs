/*
 * Shows a console menu of the views a subclass defines, then generates XAML and C# filter code for
 * each view the user picks. Subclasses supply the view list and the scheme, input and output
 * paths. For each chosen index Generate sets ModelName and SubModelName, so the path hooks can
 * read them, and runs the XAML pass before the C# pass.
 */
using VELRATOR.ApplicationModuleProject.ConsoleApp;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
      public abstract class GeneratorDirector3Base
      {
            List<View> views;
            public GeneratorDirector3Base()
            {
                  // DefineViews runs inside the base constructor, before the subclass constructor
                  // body, so it can rely only on the subclass's field initializers.
                  views = DefineViews();

            }
            string mn;
            string smn;
            protected string ModelName
            {
                  get { return this.mn; }
                  set { mn = value; }
            }
            protected string SubModelName
            {
                  get { return this.smn; }
                  set { smn = value; }
            }
            void GenerateXaml(string modelName, string subModelName)
            {
                  string ssp = SchemePath();
                  DataGridSchemeWriter.WriteScheme(ssp, false);
                  CodeGenerator gen6 = new CodeGenerator();
                  gen6.Dialog.InputPath = this.InPath();
                  gen6.Dialog.OutputPath = this.ResourceOutPath();
                  gen6.LoadData();
                  gen6.SaveData("FilterView");
            }
            void GenerateCs(string modelName, string subModelName)
            {
                  CodeGenerator gen6 = new CodeGenerator();
                  gen6.Append = true;
                  gen6.Dialog.InputPath = this.InPath();
                  gen6.Dialog.OutputPath = this.FilterOutPath();
                  // Append is on and the old output is deleted first, so the seven sections saved
                  // below build one file in the order of these calls.
                  gen6.DeleteFile();
                  gen6.LoadData();
                 
                  gen6.SaveData("FilterInit1");
                  gen6.SaveData("FilterInit2");
                  gen6.SaveData("FilterInit3");
                  gen6.SaveData("FilterInit4");
                  gen6.SaveData("FilterInit5");
                  gen6.SaveData("FilterProperties");
                  gen6.SaveData("FilterFunction");
            }
            protected abstract List<View> DefineViews(); 
            public void Generate()
            {
                  try
                  {
                        string msg = this.Menu();
                        System.Console.Beep();
                        IConsoleIntArgsReader reader = new ConsoleIntArgsReader();
                        // Each returned index is used directly on views, so a value outside 0 to
                        // views.Count - 1 throws and is caught below.
                        int[] indices = reader.AquireIntArgs(this.views.Count, msg, 1);
                        foreach (int i in indices)
                        {
                              this.ModelName = this.views[i].Model;
                              this.SubModelName = this.views[i].SubModel;
                              this.GenerateXaml(this.views[i].Model, this.views[i].SubModel);
                              this.GenerateCs(this.views[i].Model, this.views[i].SubModel);
                              
                        }
                  }
                  catch(Exception e)
                  {
                        // An exception ends the loop, so views after the failing one are skipped;
                        // the full exception text goes to a WPF message box.
                        MessageBox.Show(e.ToString());
                  }
            }
            string Menu()
            {
                  StringBuilder sb = new StringBuilder();
                  // With two views A-B and C-D the menu reads "Please select :", "0 for A-B", "1
                  // for C-D", one per line, matching the zero-based indices Generate uses.
                  sb.AppendFormat("Please select :{0}", Environment.NewLine);
                  for (int i = 0; i < this.views.Count; i++)
                        sb.AppendFormat("{0} for {1}-{2}{3}", i, this.views[i].Model, this.views[i].SubModel, Environment.NewLine);
                  return sb.ToString();
            }
            protected abstract string SchemePath();
            protected abstract string InPath();
            protected abstract string ResourceOutPath();
            protected abstract string FilterOutPath();
      }
}

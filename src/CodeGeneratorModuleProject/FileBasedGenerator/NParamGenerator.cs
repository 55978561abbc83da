/*
 * Supplies row handling for Generator: input lines become comma-split rows, and each row reaches
 * the generate steps as an argument array. Slot 0 of that array holds the row's index and the
 * later slots hold its columns. The helpers let subclasses look up a column through a
 * field-to-index map, falling back to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public abstract class NParamGenerator : Generator
    {
        public List<List<string>> Params { get; set; }

        protected override void ParseDataForParams(List<string> lines)
        {
            Params = new List<List<string>>();

            foreach (var item in lines)
            {
                // Skipped lines take no row index, so indices count only the kept lines.
                if (item.StartsWith(@"\\")) // skip commented line
                    continue;

                var p = item.Split(',').ToList();
                Params.Add(p);
            }
        }

        protected override bool AssertOnParams()
        {
            var a = Params != null && Params.Count > 0;
            return a;
        }

        protected override int ParamsCount()
        {
            return Params.Count;
        }

        protected override string[] ParseParamsForArguments(int i)
        {
            string[] args = null;
            // One extra slot holds the index; for example, row 2 "FilterCombo,Name" becomes ["2",
            // "FilterCombo", "Name"], so a map index of 2 selects Name.
            args = new string[Params[i].Count() + 1];

            args[0] = i.ToString();
            for (int j = 0; j < Params[i].Count(); j++)
            {
                args[j + 1] = Params[i][j];
            }

            return args;
        }

        #region Helpers
        protected void Append(StringBuilder sb, string format, int tabs = 0, bool newLine = true, params string[] args)
        {
            Tool.Append(sb, format, tabs, newLine, args);
        }

        protected int? MapIndex<T>(T field, Dictionary<T, int> map)
        {
            int? f = null;
            try
            {
                f = map[field];
            }
            catch (Exception)
            {
                return null;
            }

            return f;
        }

        protected string MapString(int? index, string[] args)
        {
            if (index == null)
                return "";

            if (index >= args.Length)
                return "";

            return args[(int)index];
        }

        protected string MapValue<T>(T field, Dictionary<T, int> map, string[] args)
        {
            return MapString(MapIndex(field, map), args);
        }
        #endregion
    }
}

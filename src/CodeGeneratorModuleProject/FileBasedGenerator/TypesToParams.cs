/*
 * Pairs a type with a map from fields to argument positions, and renders that pairing as a
 * one-line comment for a scheme file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public class TypesToParams<T, F>
    {
        public T Type { get; set; }
        public Dictionary<F, int> FieldsMap { get; set; }

        public string Comment
        {
            get
            {
                if (FieldsMap == null) return "";

                StringBuilder comment = new StringBuilder();

                // Numbering follows the dictionary's enumeration order, not its int values. For
                // example, type FilterString with the single key FilterProp gives
                // //0-FilterString,1-FilterProp, with no comma after the last field.
                Tool.Append(comment, "//0-{0},", 0, false, Type.ToString());

                var i = 1;
                foreach (var field in FieldsMap)
                {
                    if (i == FieldsMap.Count)
                        Tool.Append(comment, "{0}-{1}", 0, false, i.ToString(), field.Key.ToString());
                    else
                        Tool.Append(comment, "{0}-{1},", 0, false, i.ToString(), field.Key.ToString());

                    i++;
                }

                return comment.ToString();
            }
        }
    }
}

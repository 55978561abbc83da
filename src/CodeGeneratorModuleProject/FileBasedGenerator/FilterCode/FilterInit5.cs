/*
 * Generates one ResetAllFilter method that clears every filter property at once. The header opens
 * the method, and each data row appends one or more assignments of "" chosen by its filter type.
 * The footer closes the method and emits the #endregion that ends the Filter Reset region opened
 * by FilterInit3's header.
 */
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using System;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
    public class FilterInit5 : NParamGenerator
    {
        protected override void GenerateHeader(StringBuilder sb, params string[] args)
        {
            Append(sb, "private void ResetAllFilter()", 2);
            Append(sb, "{", 2);
        }

        protected override void GenerateBody(StringBuilder sb, params string[] args)
        {
            MyType type;
            // A row whose type column does not parse adds no lines, and neither does a parsed type
            // outside the three branches below.
            if (Enum.TryParse<MyType>(args[1], out type))
            {
                var map = DefaultMap.Map.FirstOrDefault(m => m.Type == type);

                var property = MapValue(MyField.FilterProp, map.FieldsMap, args);
                var property2 = MapValue(MyField.FilterProp2, map.FieldsMap, args);

                // Every type clears its base property here; range types also clear their
                // Equal/Greater/Less properties.
                if (type == MyType.FilterString || type == MyType.FilterStringFromInt || type == MyType.FilterCheckbox
                    || type == MyType.FilterConditionalCheckbox
                    || type == MyType.FilterString2 || type == MyType.FilterString3
                    || type == MyType.FilterCombo)
                {
                    ResetProp(sb, property);
                }
                else if (type == MyType.FilterFirstStringAndInt || type == MyType.FilterRangeDatePicker
                    || type == MyType.FilterRangeDouble)
                {
                    ResetProp(sb, property);
                    ResetPropRange(sb, property);
                }
                else if (type == MyType.FilterCheckboxAndText)
                {
                    // The second name comes from the FilterProp2 column; for example, with
                    // FilterProp naming Active and FilterProp2 naming Text, the row emits Active =
                    // ""; and Text = "";.
                    ResetProp(sb, property);
                    ResetProp(sb, property2);
                }
            }
        }

        protected override void GenerateFooter(StringBuilder sb, params string[] args)
        {
            Append(sb, "}", 2);
            Append(sb, "#endregion", 2);
            Append(sb, "", 0);
        }

        /// <summary>
        /// Writes one assignment at three tabs, inside the method that the header opens.
        /// </summary>
        private void ResetProp(StringBuilder sb, string property)
        {
            Append(sb, "{0} = \"\";", 3, true, property);
        }

        /// <summary>
        /// Clears the Equal, Greater and Less properties of a range filter.
        /// </summary>
        private void ResetPropRange(StringBuilder sb, string property)
        {
            Append(sb, "{0} = \"\"; {1} = \"\"; {2} = \"\";", 3, true, property + "Equal", property + "Greater", property + "Less");
        }
    }
}

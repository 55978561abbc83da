/*
 * Generates DelegateCommand property declarations for resetting filters from the rows that
 * Generator.Generate passes in. The header, built from row 0, emits a Refresh property region and
 * opens a Filter Reset region. Each later row adds one to three reset commands chosen by its
 * filter type, and the footer adds ResetAll. The Filter Reset region is not closed here;
 * FilterInit5's footer emits the matching #endregion.
 */
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using System;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
    public class FilterInit3 : NParamGenerator
    {
        protected override void GenerateHeader(StringBuilder sb, params string[] args)
        {
            Append(sb, "#region Filter Refresh", 2);
            Append(sb, "public Action Refresh { get; set; }", 2);
            Append(sb, "#endregion", 2);
            Append(sb, "", 0);

            Append(sb, "#region Filter Reset", 2);
        }

        protected override void GenerateFooter(StringBuilder sb, params string[] args)
        {
            Append(sb, "public DelegateCommand ResetAll{ get; set; }", 2);
        }

        protected override void GenerateBody(StringBuilder sb, params string[] args)
        {
            MyType type;
            // args[1] is the row's first CSV column, since args[0] holds the row index; a row
            // whose first column does not parse as a MyType emits nothing.
            if (Enum.TryParse<MyType>(args[1], out type))
            {
                var map = DefaultMap.Map.FirstOrDefault(m => m.Type == type);

                // MapValue yields an empty string when the field is missing from the type's map or
                // its index lies past the row's columns, so property2 is used only in the
                // FilterCheckboxAndText branch.
                var property = MapValue(MyField.FilterProp, map.FieldsMap, args);
                var property2 = MapValue(MyField.FilterProp2, map.FieldsMap, args);

                if (type == MyType.FilterFirstStringAndInt)
                {
                    CreateProperty(sb, property);
                    CreateProperty(sb, property, "Equal");
                    CreateProperty(sb, property, "Range");

                }
                else if (type == MyType.FilterRangeDatePicker || type == MyType.FilterRangeDouble)
                {
                    CreateProperty(sb, property, "Equal");
                    CreateProperty(sb, property, "Range");
                }
                else if (type == MyType.FilterString || type == MyType.FilterStringFromInt || type == MyType.FilterCheckbox
                    || type == MyType.FilterConditionalCheckbox || type == MyType.FilterString2 || type == MyType.FilterString3
                    || type == MyType.FilterCombo)
                {
                    CreateProperty(sb, property);
                }
                else if (type == MyType.FilterCheckboxAndText)
                {
                    CreateProperty(sb, property);
                    CreateProperty(sb, property2);
                }
            }

        }

        /// <summary>
        /// The command name joins Reset, the property name and the postfix; for example, property
        /// Price with postfix Range gives ResetPriceRange.
        /// </summary>
        private void CreateProperty(StringBuilder sb, string property, string postfix = "")
        {
            Append(sb, "public DelegateCommand Reset{0}{1} { get; set; }", 2, true, property, postfix);
        }

    }
}

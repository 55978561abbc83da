/*
 * Generates the private reset methods behind the filter commands, with nothing emitted for the
 * header or footer. Each row's first column selects the filter type, and the type's field map
 * locates the property name within the row. The branches follow the same type split as
 * FilterInit3, and each method is named after the matching command with a Filter suffix.
 */
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using System;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
    public class FilterInit4 : NParamGenerator
    {
        protected override void GenerateHeader(StringBuilder sb, params string[] args)
        {
           
        }

        protected override void GenerateFooter(StringBuilder sb, params string[] args)
        {
          
        }

        protected override void GenerateBody(StringBuilder sb, params string[] args)
        {
            MyType type;
            if (Enum.TryParse<MyType>(args[1], out type))
            {
                var map = DefaultMap.Map.FirstOrDefault(m => m.Type == type);

                var property = MapValue(MyField.FilterProp, map.FieldsMap, args);
                var property2 = MapValue(MyField.FilterProp2, map.FieldsMap, args);

                if (type == MyType.FilterFirstStringAndInt)
                {
                    CreateFunction(sb, property);
                    CreateFunction(sb, property, "Equal");
                    // A range gets one method that clears both bounds, next to the simple Equal
                    // setter emitted just above.
                    CreateFunctionRange(sb, property);
                }
                else if (type == MyType.FilterRangeDatePicker || type == MyType.FilterRangeDouble)
                {
                    CreateFunction(sb, property, "Equal");
                    CreateFunctionRange(sb, property);
                }
                else if (type == MyType.FilterString || type == MyType.FilterStringFromInt || type == MyType.FilterCheckbox
                    || type == MyType.FilterConditionalCheckbox || type == MyType.FilterString2 || type == MyType.FilterString3
                    || type == MyType.FilterCombo)
                {
                    CreateFunction(sb, property);
                }
                else if (type == MyType.FilterCheckboxAndText)
                {
                    // FilterCheckboxAndText has two independent properties, so each gets its own
                    // reset method; the second name comes from the FilterProp2 column.
                    CreateFunction(sb, property);
                    CreateFunction(sb, property2);
                }
            }

        }

        private void CreateProperty(StringBuilder sb, string property, string postfix = "")
        {
            Append(sb, "public DelegateCommand Reset{0}{1} { get; set; }", 2, true, property, postfix);
        }
        /// <summary>
        /// Emits a method that assigns "" to the property named by property plus postfix. For
        /// example, property Price with postfix Equal gives ResetPriceEqualFilter, which clears
        /// PriceEqual; with no postfix the method clears the base property itself.
        /// </summary>
        private void CreateFunction(StringBuilder sb, string property, string postfix = "")
        {
            Append(sb, "private void Reset{0}{1}Filter()", 2, true, property, postfix);
            Append(sb, "{", 2, true, property);
            Append(sb, "{0} = \"\";", 3, true, property + postfix);
            Append(sb, "}", 2, true);
        }
        /// <summary>
        /// The range has no property of its own, so the method clears the two bound properties; for
        /// example, property Price yields ResetPriceRangeFilter, which sets PriceGreater and
        /// PriceLess to "".
        /// </summary>
        private void CreateFunctionRange(StringBuilder sb, string property)
        {
            Append(sb, "private void Reset{0}RangeFilter()", 2, true, property);
            Append(sb, "{", 2, true, property);
            Append(sb, "{0} = \"\"; {1} =\"\";", 3, true, property + "Greater", property + "Less");
            Append(sb, "}", 2, true);
        }
    }
}

/*
 * Two generators write C# source text for a filter class into a StringBuilder. Each method parses
 * args[1] as a MyType, takes the first DefaultMap entry of that type, and resolves property, group
 * and model names from it with MapValue. FilterInit1 writes the usings, the namespace, the class
 * declaration and the opening of its constructor, then a line setting each text property to an
 * empty string. FilterInit2 writes reset-command assignments for each property and then closes the
 * constructor and its region. Neither class writes the closing braces of the class or the
 * namespace.
 */
using System;
using System.Linq;
using System.Text;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Data.SqlTypes;
using VELRATOR.ModelModuleProject.ClisModel.ViewResources;


namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
    public class FilterInit2 : NParamGenerator
    {
        protected override void GenerateHeader(StringBuilder sb, string[] args)
        {
        }

        protected override void GenerateFooter(StringBuilder sb, string[] args)
        {
            // ResetAll is assigned in the footer, after the body has written the per-property
            // commands. The third argument of Append follows brace nesting: 0 for namespace lines,
            // 1 for the class, 2 for the constructor and 3 inside it.
            Append(sb, "ResetAll = new DelegateCommand(ResetAllFilter);", 3, true);



            // This brace and #endregion close the constructor and the region that FilterInit1's
            // header opened.
            Append(sb, "}", 2, true);
            Append(sb, "#endregion", 2, true);
            Append(sb, "", 0, true);
        }

        protected override void GenerateBody(StringBuilder sb, string[] args)
        {
            MyType type;
            // If args[1] is not a MyType name, nothing is written for the body.
            if (!Enum.TryParse<MyType>(args[1], out type))
                return;
            
            var item = DefaultMap.Map.FirstOrDefault(m => (m.Type == type));
            string property = MapValue(MyField.FilterProp, item.FieldsMap, args);
            string property2 = MapValue(MyField.FilterProp2, item.FieldsMap, args);

            // The filter type decides which reset commands are written. For example, property
            // "Price" with FilterRangeDouble gives ResetPriceEqual and ResetPriceRange, while
            // FilterFirstStringAndInt also adds a plain ResetPrice.
            if (type == MyType.FilterFirstStringAndInt)
            {
                CreateCommand(sb, property);
                CreateCommand(sb, property, "Equal");
                CreateCommand(sb, property, "Range");
            }
            else if (type == MyType.FilterRangeDatePicker || type == MyType.FilterRangeDouble)
            {
                CreateCommand(sb, property, "Equal");
                CreateCommand(sb, property, "Range");
            }
            else if (type == MyType.FilterString ||
                     type == MyType.FilterStringFromInt ||
                     type == MyType.FilterCheckbox ||
                     type == MyType.FilterConditionalCheckbox ||
                     type == MyType.FilterString2 ||
                     type == MyType.FilterString3 || 
                     type == MyType.FilterCombo)
            {
                CreateCommand(sb, property);
            }
            else if (type == MyType.FilterCheckboxAndText)
            {
                // FilterCheckboxAndText has two properties, so it gets one reset command for each
                // of them.
                CreateCommand(sb, property);
                CreateCommand(sb, property2);
            }
        }

        private void CreateCommand(StringBuilder sb, string property, string postfix = "")
        {
            // Both placeholders appear in the field name and the method name. For example,
            // property "Name" with postfix "Range" gives "ResetNameRange = new
            // DelegateCommand(ResetNameRangeFilter);".
            Append(sb, "Reset{0}{1} = new DelegateCommand(Reset{0}{1}Filter);", 3, true, property, postfix);
        }
    }

    public class FilterInit1 : NParamGenerator
    {
        protected override void GenerateHeader(StringBuilder sb, string[] args)
        {
            MyType type;
            // If parsing fails, the method returns before the usings are written, so the header is
            // empty.
            if (!Enum.TryParse<MyType>(args[1], out type))
                return;

            Append(sb, "using Prism.Commands;", 0, true);
            Append(sb, "using Prism.Mvvm;", 0, true);
            Append(sb, "using VELRATOR.ModelModuleProject.ClisModel.ViewResources;", 0, true);
            Append(sb, "using VELRATOR.ModelModuleProject.CommonModel;", 0, true);
            Append(sb, "using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;", 0, true);
            Append(sb, "using VELRATOR.GraphicsModuleProject.Wpf.Filtering;", 0, true);
            Append(sb, "using System;", 0, true);
            Append(sb, "using System.Collections.Generic;", 0, true);
            Append(sb, "using System.Globalization;", 0, true);
            Append(sb, "using System.Linq;", 0, true);
            Append(sb, "using System.Text;", 0, true);
            Append(sb, "using System.Threading.Tasks;", 0, true);
            Append(sb, "using System.Windows;", 0, true);

            var item = DefaultMap.Map.FirstOrDefault(m=>(m.Type == type));
            // GroupName becomes the namespace suffix and ModelName the class name. For example,
            // "Clis" and "Order" give namespace VELRATOR.ModelModuleProject.ClisModel and class
            // OrderFilter : AFilter, IFilter.
            string name = MapValue(MyField.GroupName, item.FieldsMap, args);
            string name2 = MapValue(MyField.ModelName, item.FieldsMap, args);

            Append(sb, "namespace VELRATOR.ModelModuleProject.{0}Model", 0, true, name);
            Append(sb, "{", 0, true);

            Append(sb, "public class {0}Filter : AFilter, IFilter", 1, true, name2);
            Append(sb, "{", 1, true);
            Append(sb, "#region Filter Init", 2, true);

            Append(sb, "public {0}Filter()", 2, true, name2);
            Append(sb, "{", 2, true);
        }

        protected override void GenerateBody(StringBuilder sb, string[] args)
        {
            MyType type;
            if (!Enum.TryParse<MyType>(args[1], out type))
                return;

            var item = DefaultMap.Map.FirstOrDefault(m => (m.Type == type));
            string property = MapValue(MyField.FilterProp, item.FieldsMap, args);
            string property2 = MapValue(MyField.FilterProp2, item.FieldsMap, args);


            // FilterConditionalCheckbox gets its text set to empty here, and FilterInit2
            // creates its reset command.
            if(type == MyType.FilterFirstStringAndInt ||
               type == MyType.FilterString ||
               type == MyType.FilterCheckbox||
               type == MyType.FilterConditionalCheckbox||
               type == MyType.FilterString2 ||
               type == MyType.FilterString3 ||
               type == MyType.FilterCombo)
            {
                // FilterStringFromInt is handled in FilterInit2 but is not in this list, so it
                // gets a reset command but no empty-string line here. The range types get neither
                // here.
                StringFilterInit(sb, property);
            }
            else if (type == MyType.FilterCheckboxAndText)
            {
                StringFilterInit(sb, property);
                StringFilterInit(sb, property2);
            }

        }

        protected override void GenerateFooter(StringBuilder sb, string[] args)
        {
        }

        private void StringFilterInit(StringBuilder sb, string property)
        {
            // For example, property "Name" produces the line Name = ""; inside the constructor.
            Append(sb, "{0} = \"\";", 3, true, property);
        }
    }
}

/*
 * Generates the text of a WPF XAML ResourceDictionary that holds DataGrid filter and cell
 * DataTemplates, one generator call per row of string arguments. GenerateHeader opens the
 * dictionary, merges the style dictionaries, declares the converters the templates refer to, and
 * sets the filter object name. GenerateBody parses args[1] as a MyType, pulls the named fields out
 * of args through DefaultMap, and GenerateCode picks which templates to emit. GenerateFooter
 * closes the dictionary. The small helpers write one tag, attribute or binding at a time, so their
 * call order decides the shape of the output.
 */
using System;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates
{
    public class FilterView : NParamGenerator
    {
        /// <summary>
        /// Name of the filter object on the DataGrid's DataContext that every filter binding goes
        /// through, as in DataContext.Filter.Price. It is only assigned in GenerateHeader, so body
        /// templates that bind to it need the header to have run first on this instance.
        /// </summary>
        private string filter;
        /// <summary>
        /// Selects whether the filter object name is prefixed with the model name. Only the
        /// constructor assigns it, and it sets false.
        /// </summary>
        private bool modelNameOption;

        /// <summary>
        /// With modelNameOption false, GenerateHeader always sets filter to "Filter".
        /// </summary>
        public FilterView()
        {
            modelNameOption = false;
        }

        /// <summary>
        /// Writes the dictionary's opening element with its namespace aliases, the merged style
        /// dictionaries and the shared converter resources. It also fixes filter for the rest of
        /// the run.
        /// </summary>
        protected override void GenerateHeader(StringBuilder sb, string[] args)
        {
            // The map entry for MyType.Model tells which args index holds the model name. Other
            // rows are located by their own type in GetArgs.
            TypesToParams<MyType, MyField> map;
            map = DefaultMap.Map.FirstOrDefault(x => x.Type == MyType.Model);
            var model = args[map.FieldsMap[MyField.ModelName]];
            // For model "Order" this gives "OrderFilter" when modelNameOption is true, and
            // "Filter" otherwise.
            if (modelNameOption) filter = model + "Filter"; else filter = "Filter";


            // The tag stays open through the xmlns lines and is closed by the '>' at the end of
            // the last one. Any namespace added later must go before that line.
            Append(sb, "<ResourceDictionary ", 0, true);
            Append(sb, "xmlns:Filtering=\"clr-namespace:VELRATOR.GraphicsModuleProject.Wpf.Filtering\"", 1, true);
            Append(sb, "xmlns:FunctionBarGraph=\"clr-namespace:VELRATOR.GraphicsModuleProject.Wpf.FunctionBarGraph\"", 1, true);
            Append(sb, "xmlns:Converters=\"clr-namespace:VELRATOR.ModelModuleProject.ClisModel.ViewResources\"", 1, true);
            Append(sb, "xmlns:ItemsStatus=\"clr-namespace:VELRATOR.GraphicsModuleProject.Wpf.CustomizableStatus\"", 1, true);
            Append(sb, "xmlns:ItemStatus=\"clr-namespace:VELRATOR.GraphicsModuleProject.Wpf.CustomizableStatus.DataTrigger\"", 1, true);
            Append(sb, "xmlns:conv01=\"clr-namespace:VELRATOR.GraphicsModuleProject.Wpf.CheckBoxControls\"", 1, true);
            Append(sb, "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"", 1, true);
            Append(sb, "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">", 1, true);

            Append(sb, "<ResourceDictionary.MergedDictionaries>", 0, true);
            Append(sb, "<ResourceDictionary Source=\"/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml\" />", 1, true);
            // The model name picks a per-model style dictionary: model "Order" merges
            // "OrderStyles.xaml".
            Append(sb, "<ResourceDictionary Source=\"{0}Styles.xaml\" />", 1, true, model);
            Append(sb, "</ResourceDictionary.MergedDictionaries>", 0, true);

            // BindingWithConverter builds keys as prefix + "Converter". Converter prefixes "Water"
            // and "Date" therefore resolve to these resources.
            Append(sb, "<Converters:WaterConverter x:Key=\"WaterConverter\" />", 2, true);
            Append(sb, "<Converters:DateConverter x:Key=\"DateConverter\" />", 2, true);
            // ConditionalCheckbox refers to this key to drive the checkbox's Visibility.
            Append(sb, "<conv01:BoolToVisabilityConverter02 x:Key=\"chBoxVisConv\"/>", 2, true);

            // Marks the start of the model's templates. GenerateFooter writes the matching "End"
            // comment.
            Comment(sb, model, 2);
        }

        /// <summary>
        /// Emits nothing when args[1] does not parse as a MyType. Enum.TryParse also accepts
        /// numeric strings, so a number that falls within the enum's values takes that branch too.
        /// </summary>
        protected override void GenerateBody(StringBuilder sb, string[] args)
        {
            MyType type;
            if (Enum.TryParse(args[1], out type))
            {
                string label, label2;
                string filterProperty, filterProperty2;
                string dbProp1, dbProp2, dbProp3;
                string dictionary, style;
                string itemSource;
                string lib, ctrl;
                string colorSwitch, functionNr;
                string converter;
                string secType, text;
                // Reads every field the map defines, even though each MyType branch in
                // GenerateCode uses only a few of them.
                GetArgs(args, type,
                    out label, out label2,
                    out filterProperty, out filterProperty2,
                    out dbProp1, out dbProp2, out dbProp3,
                    out dictionary, out style,
                    out itemSource,
                    out lib, out ctrl,
                    out colorSwitch, out functionNr,
                    out converter,
                    out secType, out text);
                GenerateCode(sb, type, label, label2,
                    filterProperty, filterProperty2,
                    dbProp1, dbProp2, dbProp3,
                    dictionary, style,
                    itemSource,
                    lib, ctrl,
                    colorSwitch, functionNr,
                    converter,
                    secType, text);
            }
        }

        /// <summary>
        /// Writes a closing comment built from args[1] and closes the ResourceDictionary opened in
        /// GenerateHeader.
        /// </summary>
        protected override void GenerateFooter(StringBuilder sb, string[] args)
        {
            var arg1 = args[1];
            Comment(sb, arg1 + " End", 2);
            Append(sb, "</ResourceDictionary>", 0, true);
        }

        /// <summary>
        /// Resolves each named field to its argument. Each field goes through MapValue with the
        /// FieldsMap of the map entry whose Type matches the parsed type, so the same MyField can
        /// sit at different args positions for different row types.
        /// </summary>
        private void GetArgs(string[] args, MyType type,
            out string label, out string label2,
            out string filterProperty, out string filterProperty2,
            out string dbProp1, out string dbProp2, out string dbProp3,
            out string dictionary, out string style,
            out string itemSource,
            out string lib, out string ctrl,
            out string colorSwitch, out string functionNr,
            out string converter,
            out string secType, out string text)
        {
            TypesToParams<MyType, MyField> map;
            map = DefaultMap.Map.FirstOrDefault(m => m.Type == type);
            label = MapValue<MyField>(MyField.Label, map.FieldsMap, args);
            label2 = MapValue<MyField>(MyField.Label2, map.FieldsMap, args);
            filterProperty = MapValue<MyField>(MyField.FilterProp, map.FieldsMap, args);
            filterProperty2 = MapValue<MyField>(MyField.FilterProp2, map.FieldsMap, args);
            dbProp1 = MapValue<MyField>(MyField.DbField, map.FieldsMap, args);
            dbProp2 = MapValue<MyField>(MyField.DbField2, map.FieldsMap, args);
            dbProp3 = MapValue<MyField>(MyField.DbField3, map.FieldsMap, args);
            dictionary = MapValue<MyField>(MyField.Dictionary, map.FieldsMap, args);
            style = MapValue<MyField>(MyField.Style, map.FieldsMap, args);
            itemSource = MapValue<MyField>(MyField.ItemsSource, map.FieldsMap, args);
            lib = MapValue<MyField>(MyField.Lib, map.FieldsMap, args);
            ctrl = MapValue<MyField>(MyField.Ctrl, map.FieldsMap, args);
            colorSwitch = MapValue<MyField>(MyField.ColorSwitch, map.FieldsMap, args);
            functionNr = MapValue<MyField>(MyField.FuncNr, map.FieldsMap, args);
            converter = MapValue<MyField>(MyField.Converter, map.FieldsMap, args);
            // The field named KeyPostfix feeds secType. TextConstant uses it as the DataTemplate
            // key suffix.
            secType = MapValue<MyField>(MyField.KeyPostfix, map.FieldsMap, args);
            text = MapValue<MyField>(MyField.Text, map.FieldsMap, args);
        }

        /// <summary>
        /// Dispatches on the row type. Most filter types emit a "&lt;prop&gt;Filter" template and a
        /// "&lt;prop&gt;Cell" template, both keyed by filterProperty. FilterCombo and
        /// FilterRangeDouble emit only a filter template. StatusCell, TextBinding and
        /// FunctionBarGraph emit only a cell template. TextConstant emits one template whose suffix
        /// comes from the arguments. A type with no branch here writes nothing.
        /// </summary>
        private void GenerateCode(StringBuilder sb, MyType type, string label, string label2,
            string filterProperty, string filterProperty2,
            string dbProp1, string dbProp2, string dbProp3,
            string dictionary, string style,
            string itemSource,
            string lib, string ctrl,
            string colorSwitch, string functionNr,
            string converter,
            string secType, string text)
        {
            if (type == MyType.FilterFirstInt)
            {
                FilterFirstInt(sb, label,
                        filterProperty, filter);
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1);
            }
            else if (type == MyType.FilterFirstString)
            {
                FilterFirstString(sb, label,
                        filterProperty, filter);
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1);
            }
            else if (type == MyType.FilterFirstStringAndInt)
            {
                FilterFirstStringAndInt(sb, label,
                        filterProperty, filter);
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1);
            }
            else if (type == MyType.FilterString ||
                      type == MyType.FilterStringFromInt)
            {
                FilterStringTemplate(sb, label,
                        filterProperty, filter);
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1);
            }
            else if (type == MyType.FilterString2)
            {
                FilterStringTemplate(sb, label,
                        filterProperty, filter);
                // The database fields are joined into a binding path: "Customer" and "City" give
                // Text="{Binding Customer.City}".
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1 + "." + dbProp2);
            }
            else if (type == MyType.FilterString3)
            {
                FilterStringTemplate(sb, label,
                        filterProperty, filter);
                // Three fields give a three-step path, for example "Order.Customer.City".
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1 + "." + dbProp2 + "." + dbProp3);
            }
            else if (type == MyType.FilterCombo)
            {
                FilterCombo(sb, label,
                        dictionary, filterProperty, filter, style);
            }
            else if (type == MyType.StatusCell)
            {
                // itemSource is used as the name of the attribute that binds to dbProp1, on the
                // control ctrl from alias lib.
                StatusCell(sb,
                        filterProperty, "Cell", ctrl, lib, itemSource, dbProp1);
            }
            else if (type == MyType.TextBinding)
            {
                // Has no filter template. The optional style goes onto the TextBlock.
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1, "", style);
            }
            else if (type == MyType.FilterRangeDatePicker)
            {
                FilterRange(sb,
                        "FilterRangeWithDatePicker", label,
                        filterProperty, filter);
                // The "Date" converter prefix makes the cell bind through the DateConverter
                // resource declared in the header.
                TextBindingTemplate(sb,
                        filterProperty, "Cell", dbProp1, "Date");
            }
            else if (type == MyType.FilterRangeDouble)
            {
                FilterRange(sb,
                        "FilterRange", label,
                        filterProperty, filter);
            }
            else if (type == MyType.FunctionBarGraph)
            {
                // The only branch that passes colorSwitch, functionNr and converter.
                FunctionBarGraph(sb, filterProperty, colorSwitch, functionNr, dbProp1, converter);
            }
            else if (type == MyType.FilterCheckbox)
            {
                FilterCheckbox(sb, label,
                        filterProperty, filter);
                Checkbox(sb,
                        filterProperty, "Cell", dbProp1);
            }
            else if (type == MyType.FilterConditionalCheckbox)
            {
                FilterCheckbox(sb, label,
                        filterProperty, filter);
                ConditionalCheckbox(sb,
                        filterProperty, "Cell", dbProp1);
            }
            else if (type == MyType.FilterCheckboxAndText)
            {
                // Uses both property pairs. The cell binds the checkbox to dbProp1 and the text to
                // dbProp2.
                FilterCheckboxAndTextTemplate(sb, label, label2,
                        filterProperty, filterProperty2, filter);
                CheckboxAndText(sb,
                        filterProperty, "Cell", dbProp1, dbProp2);
            }
            else if (type == MyType.TextConstant)
            {
                TextConstant(sb, filterProperty, secType, text);
            }
        }

        /// <summary>
        /// Wraps text in an XML comment at the given tab count.
        /// </summary>
        private void Comment(StringBuilder sb, string text, int tabs = 2)
        {
            Append(sb, "<!-- {0} -->", tabs, true, text);
        }
        /// <summary>
        /// The key is keyPrefix + keyPostfix, for example "Price" + "Filter" gives
        /// x:Key="PriceFilter". Each template must be closed with CloseDataTemplate.
        /// </summary>
        private void BeginDataTemplate(StringBuilder sb,
                string keyPrefix, string keyPostfix, int tabs = 2)
        {
            Append(sb, "<DataTemplate x:Key=\"{0}\">", tabs, true, keyPrefix + keyPostfix);
        }
        /// <summary>
        /// Writes the opening of a control tag without '&gt;', so the attribute helpers can add
        /// lines and CloseCtrl can finish it with "/&gt;". There are four cases, depending on
        /// whether a namespace alias and a style are given. For example, type "FilterText" with
        /// alias "Filtering" and no style writes "&lt;Filtering:FilterText".
        /// </summary>
        private void BeginCtrl(StringBuilder sb,
                string type, string libAlias = "", string style = "", int tabs = 3)
        {
            if (libAlias == "")
            {
                if (style == "")
                {
                    Append(sb, "<{0}", tabs, true, type);
                }
                else
                {
                    Append(sb, "<{0} Style = \"{ StaticResource {1} }\"", tabs, true, type, style);
                }
            }
            else
            {
                if (style == "")
                {
                    Append(sb, "<{0}:{1}", tabs, true, libAlias, type);
                }
                else
                {
                    Append(sb, "<{0}:{1} Style = \"{ StaticResource {2} }\"", tabs, true, type, style);
                }
            }
        }

        /// <summary>
        /// Writes a literal attribute such as FCLabel="Price", not a label element.
        /// </summary>
        private void Label(StringBuilder sb, string variable, string value, int tabs = 4)
        {
            Append(sb, "{0}=\"{1}\"", tabs, true, variable, value);
        }

        /// <summary>
        /// One-way style binding to a path on the row item, for example Text="{Binding Price}".
        /// </summary>
        private void Binding(StringBuilder sb, string variable, string value, int tabs = 4)
        {
            Append(sb, "{0}=\"{Binding {1}}\"", tabs, true, variable, value);
        }

        /// <summary>
        /// Two-way binding that updates the source on every property change. CheckboxAndText uses
        /// it so that toggling the cell checkbox writes straight back to the item.
        /// </summary>
        private void Binding2(StringBuilder sb, string variable, string value, int tabs = 4)
        {
            Append(sb, "{0}=\"{Binding {1}, Mode=TwoWay, UpdateSourceTrigger=PropertyChanged}\"", tabs, true, variable, value);
        }

        /// <summary>
        /// The converter key is converterPrefix + "Converter", and the result is formatted with two
        /// decimals. Prefix "Water" resolves to the WaterConverter resource.
        /// </summary>
        private void BindingWithConverter(StringBuilder sb, string variable, string value,
                                string converterPrefix, int tabs = 4)
        {
            Append(sb, "{0}=\"{Binding {1}, Converter={StaticResource {2}Converter}, StringFormat=N2 }\"",
                    tabs, true, variable, value, converterPrefix);
        }

        /// <summary>
        /// Spreads one binding over three lines that reaches past the row to the enclosing
        /// DataGrid's DataContext. For filterObj "Filter" and property "Price" the path is
        /// DataContext.Filter.Price, bound two-way with PropertyChanged updates so filter input
        /// reaches the filter object as the user types.
        /// </summary>
        private void FilterParamBinding(StringBuilder sb,
                string variable, string propertyObject, string property, int tabs = 4)
        {
            Append(sb, "{0}=\"{Binding DataContext.{1}.{2},", tabs, true, variable, propertyObject, property);
            Append(sb, "RelativeSource={RelativeSource AncestorType={x:Type DataGrid}},", tabs + 1, true);
            Append(sb, "Mode=TwoWay,UpdateSourceTrigger=PropertyChanged}\"", tabs + 1, true);
        }

        /// <summary>
        /// Like FilterParamBinding, but binds to a property directly on the DataGrid's DataContext,
        /// not inside the filter object, and uses the default binding mode.
        /// </summary>
        private void PropertyBinding(StringBuilder sb,
                string variable, string property, int tabs = 4)
        {
            Append(sb, "{0}=\"{Binding DataContext.{1},", tabs, true, variable, property);
            Append(sb, "RelativeSource={RelativeSource AncestorType={x:Type DataGrid}}}\"", tabs + 1, true);
        }

        private void StaticResource(StringBuilder sb, string variable, string resourceKey, int tabs = 4)
        {
            Append(sb, "{0}=\"{StaticResource {1}}\"", tabs, true, variable, resourceKey);
        }

        /// <summary>
        /// Ends a tag started by BeginCtrl. Every BeginCtrl call needs exactly one of these.
        /// </summary>
        private void CloseCtrl(StringBuilder sb, int tabs = 3)
        {
            Append(sb, "/>", tabs, true);
        }

        private void CloseDataTemplate(StringBuilder sb, int tabs = 2)
        {
            Append(sb, "</DataTemplate>", tabs, true);
        }

        /// <summary>
        /// Writes a TextBlock with fixed text. The "&lt;prefix&gt;&lt;postfix&gt;" key lets it act
        /// as either a filter or a cell template, and the section comment is written only when the
        /// suffix is "Filter".
        /// </summary>
        private void TextConstant(StringBuilder sb, string keyPrefix, string keyPostfix, string text, string style = "")
        {
            if (keyPostfix == "Filter") Comment(sb, keyPrefix);
            BeginDataTemplate(sb, keyPrefix, keyPostfix);
            BeginCtrl(sb, "TextBlock", tabs: 3, style: style);
            Append(sb, "Text=\"{0}\"", 4, true, text);
            CloseCtrl(sb);
            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Emits a complete cell template: a DataTemplate that wraps the TextBlock produced by the
        /// same logic as TextBinding.
        /// </summary>
        private void TextBindingTemplate(StringBuilder sb,
                string keyPrefix, string keyPostfix,
                string text, string converter = "", string style = "")
        {
            BeginDataTemplate(sb, keyPrefix, keyPostfix);

            BeginCtrl(sb, "TextBlock", tabs: 3, style: style);
            // An empty converter means a plain binding. Otherwise the converter prefix is resolved
            // as described in BindingWithConverter.
            if (converter == "")
            {
                Binding(sb, "Text", text, 4);
            }
            else
            {
                BindingWithConverter(sb, "Text", text, converter);
            }
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// The same TextBlock as TextBindingTemplate but without a DataTemplate around it, so it
        /// can sit inside a larger template such as CheckboxAndText's StackPanel. The key arguments
        /// do not affect the output.
        /// </summary>
        private void TextBinding(StringBuilder sb,
                string keyPrefix, string keyPostfix,
                string text, string converter = "", string style = "")
        {
            BeginCtrl(sb, "TextBlock", tabs: 3, style: style);
            if (converter == "")
            {
                Binding(sb, "Text", text, 4);
            }
            else
            {
                BindingWithConverter(sb, "Text", text, converter);
            }
            CloseCtrl(sb);
        }

        /// <summary>
        /// Cell template with a CheckBox bound to the item's value and styled by the CellCheckBox
        /// resource.
        /// </summary>
        private void Checkbox(StringBuilder sb,
                string keyPrefix, string keyPostfix, string value)
        {
            BeginDataTemplate(sb, keyPrefix, keyPostfix);

            BeginCtrl(sb, "CheckBox");
            Binding(sb, "IsChecked", value);
            StaticResource(sb, "Style", "CellCheckBox");
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Cell checkbox that ignores mouse input, since IsHitTestVisible is False in WPF. It is
        /// named "&lt;prefix&gt;chck1", and its Visibility binds to its own IsChecked through the
        /// chBoxVisConv resource from the header, so what is shown follows the bound value.
        /// </summary>
        private void ConditionalCheckbox(StringBuilder sb,
                string keyPrefix, string keyPostfix, string value)
        {
            BeginDataTemplate(sb, keyPrefix, keyPostfix);

            BeginCtrl(sb, "CheckBox");
            Append(sb, "IsHitTestVisible=\"False\"", 2, true);
            Binding(sb, "IsChecked", value);
            StaticResource(sb, "Style", "CellCheckBox");
            Append(sb, "Name=\"{0}chck1\"", 4, true, keyPrefix);
            Append(sb, "Visibility=\"{Binding ElementName={0}chck1, Path=IsChecked, Converter={StaticResource chBoxVisConv}}\"", 4, true, keyPrefix);

            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Stacks a two-way bound CheckBox over a TextBlock bound to text, both in one
        /// "&lt;prefix&gt;&lt;postfix&gt;" template.
        /// </summary>
        private void CheckboxAndText(StringBuilder sb,
                string keyPrefix, string keyPostfix, string value, string text)
        {
            BeginDataTemplate(sb, keyPrefix, keyPostfix);
            Append(sb, "<StackPanel>", 2, true);

            BeginCtrl(sb, "CheckBox");
            Binding2(sb, "IsChecked", value);
            CloseCtrl(sb);

            TextBinding(sb, keyPrefix, keyPostfix, text);

            Append(sb, "</StackPanel>", 2, true);
            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Cell template for a FunctionBarGraphView from the FunctionBarGraph alias. Its value,
        /// color switch and function number come from the row arguments.
        /// </summary>
        private void FunctionBarGraph(StringBuilder sb, string filterProperty,
                string colorSwitch, string functionNr, string dbProperty, string converter = "")
        {
            BeginDataTemplate(sb, filterProperty, "Cell");

            BeginCtrl(sb, "FunctionBarGraphView", "FunctionBarGraph");
            // A colorSwitch that Tool.GetInt32 turns into -1 is treated as a property name and
            // bound on the DataGrid's DataContext. Any other result writes colorSwitch as a
            // literal attribute value.
            var csvalue = Tool.GetInt32(colorSwitch, -1);
            if (csvalue == -1)
            {
                PropertyBinding(sb, "ColorSwitchValue", colorSwitch);
            }
            else
            {
                Append(sb, "ColorSwitchValue=\"{0}\"", 3, true, colorSwitch);
            }
            // Unlike TextBindingTemplate, this also treats a whitespace-only converter as no
            // converter.
            if (string.IsNullOrWhiteSpace(converter))
            {
                Binding(sb, "Value", dbProperty, 3);
            }
            else
            {
                BindingWithConverter(sb, "Value", dbProperty, converter);
            }
            Append(sb, "FunctionNr=\"{0}\"", 3, true, functionNr);
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Cell template for any control: ctrl from namespace alias lib, with one attribute named
        /// by property bound to dbProperty.
        /// </summary>
        private void StatusCell(StringBuilder sb,
                string keyPrefix, string keyPostfix, string ctrl, string lib, string property, string dbProperty)
        {
            BeginDataTemplate(sb, keyPrefix, keyPostfix);

            BeginCtrl(sb, ctrl, lib);
            Binding(sb, property, dbProperty);
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Filter template with a two-column grid. Column 0 holds the text filter for the property,
        /// column 1 holds the ResetAll label and close button. Both bind through filterObj.
        /// </summary>
        private void FilterFirstString(StringBuilder sb, string label,
                string filterProperty, string filterObj)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            Append(sb, "<Grid>", 3, true);
            Append(sb, "<Grid.ColumnDefinitions>", 4, true);
            Append(sb, "<ColumnDefinition/>", 5, true);
            Append(sb, "<ColumnDefinition/>", 5, true);
            Append(sb, "</Grid.ColumnDefinitions>", 4, true);

            Append(sb, "<StackPanel Grid.Column=\"0\" Orientation=\"Horizontal\">", 5, true);
            BeginCtrl(sb, "FilterText", "Filtering", tabs: 6);
            Label(sb, "FCLabel", label, 7);
            FilterParamBinding(sb, "FCValue", filterObj, filterProperty, 7);
            // The delete command is found by prefixing "Reset" to the property, for example
            // ResetPrice on the filter object.
            FilterParamBinding(sb, "FCDeleteCmd", filterObj, "Reset" + filterProperty, 7);
            CloseCtrl(sb, 6);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "<StackPanel Grid.Column=\"1\" Orientation=\"Horizontal\">", 5, true);
            Append(sb, "<TextBlock Text=\"ResetAll\" Margin=\"10,0,0,0\"/>", 6, true);
            BeginCtrl(sb, "CloseFilterButton", "Filtering", tabs: 6);
            FilterParamBinding(sb, "FBDeleteCmd", filterObj, "ResetAll", 7);
            CloseCtrl(sb, 6);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "</Grid>", 5, true);
            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Filter template with one column and two rows. Row 0 holds the ResetAll button, and row 1
        /// holds a range filter on the numeric part of the property.
        /// </summary>
        private void FilterFirstInt(StringBuilder sb, string label,
                string filterProperty, string filterObj)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            Append(sb, "<Grid>", 3, true);
            Append(sb, "<Grid.ColumnDefinitions>", 4, true);
            Append(sb, "<ColumnDefinition/>", 5, true);
            Append(sb, "</Grid.ColumnDefinitions>", 4, true);
            Append(sb, "<Grid.RowDefinitions>", 4, true);
            Append(sb, "<RowDefinition/>", 5, true);
            Append(sb, "<RowDefinition/>", 5, true);
            Append(sb, "</Grid.RowDefinitions>", 4, true);

            Append(sb, "<StackPanel Grid.Column=\"0\" Grid.Row=\"0\" Orientation=\"Horizontal\">", 5, true);
            Append(sb, "<TextBlock Text=\"ResetAll\" Margin=\"10,0,0,0\"/>", 6, true);
            BeginCtrl(sb, "CloseFilterButton", "Filtering", tabs: 6);
            FilterParamBinding(sb, "FBDeleteCmd", filterObj, "ResetAll", 7);
            CloseCtrl(sb, 6);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "<StackPanel Grid.ColumnSpan=\"2\" Grid.Row=\"1\" Orientation=\"Horizontal\">", 5, true);
            BeginCtrl(sb, "FilterRange", "Filtering");
            // The range label is the caption plus " nr part", for example "Code nr part".
            Label(sb, "RangeLabel", label + " nr part", 4);
            // The range properties are derived from the property name. "Code" gives CodeEqual,
            // CodeGreater and CodeLess, with reset commands ResetCodeEqual and ResetCodeRange.
            FilterParamBinding(sb, "RangeFilterValue", filterObj, filterProperty + "Equal", 4);
            FilterParamBinding(sb, "RangeFilterFrom", filterObj, filterProperty + "Greater", 4);
            FilterParamBinding(sb, "RangeFilterTo", filterObj, filterProperty + "Less", 4);
            FilterParamBinding(sb, "FRDeleteCmd", filterObj, "Reset" + filterProperty + "Equal", 4);
            FilterParamBinding(sb, "FRDeleteRangeCmd", filterObj, "Reset" + filterProperty + "Range", 4);
            CloseCtrl(sb);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "</Grid>", 5, true);
            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Merges the two layouts above. Row 0 holds the text filter and the ResetAll button in two
        /// columns, and row 1 spans both columns with the range filter on the property's numeric
        /// part, using the same derived names as FilterFirstInt.
        /// </summary>
        private void FilterFirstStringAndInt(StringBuilder sb, string label,
                string filterProperty, string filterObj)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            Append(sb, "<Grid>", 3, true);
            Append(sb, "<Grid.ColumnDefinitions>", 4, true);
            Append(sb, "<ColumnDefinition/>", 5, true);
            Append(sb, "<ColumnDefinition/>", 5, true);
            Append(sb, "</Grid.ColumnDefinitions>", 4, true);
            Append(sb, "<Grid.RowDefinitions>", 4, true);
            Append(sb, "<RowDefinition/>", 5, true);
            Append(sb, "<RowDefinition/>", 5, true);
            Append(sb, "</Grid.RowDefinitions>", 4, true);

            Append(sb, "<StackPanel Grid.Column=\"0\" Grid.Row=\"0\" Orientation=\"Horizontal\">", 5, true);
            BeginCtrl(sb, "FilterText", "Filtering", tabs: 6);
            Label(sb, "FCLabel", label, 7);
            FilterParamBinding(sb, "FCValue", filterObj, filterProperty, 7);
            FilterParamBinding(sb, "FCDeleteCmd", filterObj, "Reset" + filterProperty, 7);
            CloseCtrl(sb, 6);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "<StackPanel Grid.Column=\"1\" Grid.Row=\"0\" Orientation=\"Horizontal\">", 5, true);
            Append(sb, "<TextBlock Text=\"ResetAll\" Margin=\"10,0,0,0\"/>", 6, true);
            BeginCtrl(sb, "CloseFilterButton", "Filtering", tabs: 6);
            FilterParamBinding(sb, "FBDeleteCmd", filterObj, "ResetAll", 7);
            CloseCtrl(sb, 6);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "<StackPanel Grid.ColumnSpan=\"2\" Grid.Row=\"1\" Orientation=\"Horizontal\">", 5, true);
            BeginCtrl(sb, "FilterRange", "Filtering");
            Label(sb, "RangeLabel", label + " nr part", 4);
            FilterParamBinding(sb, "RangeFilterValue", filterObj, filterProperty + "Equal", 4);
            FilterParamBinding(sb, "RangeFilterFrom", filterObj, filterProperty + "Greater", 4);
            FilterParamBinding(sb, "RangeFilterTo", filterObj, filterProperty + "Less", 4);
            FilterParamBinding(sb, "FRDeleteCmd", filterObj, "Reset" + filterProperty + "Equal", 4);
            FilterParamBinding(sb, "FRDeleteRangeCmd", filterObj, "Reset" + filterProperty + "Range", 4);
            CloseCtrl(sb);
            Append(sb, "</StackPanel>", 5, true);

            Append(sb, "</Grid>", 5, true);
            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Filter template holding only a FilterText control bound to the filter object's property
        /// and its Reset command.
        /// </summary>
        private void FilterStringTemplate(StringBuilder sb, string label,
                string filterProperty, string filterObj)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            BeginCtrl(sb, "FilterText", "Filtering");
            Label(sb, "FCLabel", label, 4);
            FilterParamBinding(sb, "FCValue", filterObj, filterProperty, 4);
            FilterParamBinding(sb, "FCDeleteCmd", filterObj, "Reset" + filterProperty, 4);
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// The FilterText control without a DataTemplate around it, used inside
        /// FilterCheckboxAndTextTemplate's StackPanel.
        /// </summary>
        private void FilterString(StringBuilder sb, string label, string filterProperty, string filterObj)
        {
            BeginCtrl(sb, "FilterText", "Filtering");
            Label(sb, "FCLabel", label, 4);
            FilterParamBinding(sb, "FCValue", filterObj, filterProperty, 4);
            FilterParamBinding(sb, "FCDeleteCmd", filterObj, "Reset" + filterProperty, 4);
            CloseCtrl(sb);
        }

        /// <summary>
        /// Filter template for a range control. type picks the control name, for example
        /// FilterRange or FilterRangeWithDatePicker. The value, from, to and reset bindings use the
        /// Equal, Greater, Less and Range names derived from filterProperty.
        /// </summary>
        private void FilterRange(StringBuilder sb, string type, string label,
                string filterProperty, string filterObj)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            BeginCtrl(sb, type, "Filtering");
            Label(sb, "RangeLabel", label, 4);
            FilterParamBinding(sb, "RangeFilterValue", filterObj, filterProperty + "Equal", 4);
            FilterParamBinding(sb, "RangeFilterFrom", filterObj, filterProperty + "Greater", 4);
            FilterParamBinding(sb, "RangeFilterTo", filterObj, filterProperty + "Less", 4);
            FilterParamBinding(sb, "FRDeleteCmd", filterObj, "Reset" + filterProperty + "Equal", 4);
            FilterParamBinding(sb, "FRDeleteRangeCmd", filterObj, "Reset" + filterProperty + "Range", 4);
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Combo filter whose choices bind to dictionaryProperty on the DataGrid's DataContext,
        /// while the selected value and reset command go through filterObj.
        /// </summary>
        private void FilterCombo(StringBuilder sb, string label, string dictionaryProperty,
                string filterProperty, string filterObj, string style)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            BeginCtrl(sb, "FilterCombo", "Filtering");
            Label(sb, "CFLabel", label, 4);
            PropertyBinding(sb, "CFFilterSource", dictionaryProperty, 4);
            FilterParamBinding(sb, "CFFilterValue", filterObj, filterProperty, 4);
            FilterParamBinding(sb, "CFDeleteCmd", filterObj, "Reset" + filterProperty, 4);
            // The style key is the style argument plus "Triggers", for example "Status" gives
            // StatusTriggers.
            StaticResource(sb, "FilterComboStyle", style + "Triggers");
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Checkbox filter bound to the filter object's property, with a "Reset" + property delete
        /// command.
        /// </summary>
        private void FilterCheckbox(StringBuilder sb, string label,
                string filterProperty, string filterObj)
        {
            Comment(sb, filterProperty);
            BeginDataTemplate(sb, filterProperty, "Filter");

            BeginCtrl(sb, "FilterCheckbox", "Filtering");
            Label(sb, "FCBLabel", label);
            FilterParamBinding(sb, "FCBFilter", filterObj, filterProperty);
            FilterParamBinding(sb, "FCBDeleteCmd", filterObj, "Reset" + filterProperty);
            CloseCtrl(sb);

            CloseDataTemplate(sb);
        }

        /// <summary>
        /// Two filters in one StackPanel: a checkbox for filterProperty and a text filter for
        /// filterProperty2. The template key uses only the first property, for example
        /// "ActiveFilter", while the comment names both.
        /// </summary>
        private void FilterCheckboxAndTextTemplate(StringBuilder sb, string label,
                string label2, string filterProperty, string filterProperty2, string filterObj)
        {
            Comment(sb, filterProperty + " " + filterProperty2);
            BeginDataTemplate(sb, filterProperty, "Filter");

            Append(sb, "<StackPanel>", 2, true);

            BeginCtrl(sb, "FilterCheckbox", "Filtering");
            Label(sb, "FCBLabel", label);
            FilterParamBinding(sb, "FCBFilter", filterObj, filterProperty);
            FilterParamBinding(sb, "FCBDeleteCmd", filterObj, "Reset" + filterProperty);
            CloseCtrl(sb);

            FilterString(sb, label2, filterProperty2, filterObj);

            Append(sb, "</StackPanel>", 2, true);
            CloseDataTemplate(sb);
        }
    }
}

/*
 * Enums for data-grid template generation: MyField names twenty field slots and MyType names
 * twenty-three template kinds. No member has an explicit value, so members count from 0 in
 * declaration order, and inserting one mid-list renumbers every member after it.
 */
using VELRATOR.ServicesModuleProject;
using System;
using System.Collections.Generic;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.IOModuleProject.FileSystem;
using Microsoft.Win32;
using VELRATOR.ModelModuleProject.BranchModel;
using System.Windows;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates
{
    public enum MyField
    {
        GroupName, 
        ModelName, 
        Label, 
        Label2, 
        FilterProp, 
        FilterProp2, 
        DbField, 
        DbField2, 
        DbField3, 
        Dictionary, 
        ItemsSource, 
        Style, 
        Lib, 
        Ctrl, 
        KeyPostfix, 
        Text, 
        FuncNr, 
        Converter, 
        ColorSwitch, 
        XLetters
    };

    public enum MyType
    {
        Model, 
        FilterFirstInt, 
        FilterFirstString, 
        /// <summary>
        /// Two members share this line: FilterFirstStringAndInt is 3 and FilterString is 4.
        /// </summary>
        FilterFirstStringAndInt, FilterString, 
        FilterStringFromInt, 
        FilterString2, 
        FilterString3, 
        FilterCombo, 
        StatusCell, 
        TextBinding, 
        FilterRangeDatePicker, 
        FilterRangeDouble, 
        FunctionBarGraph, 
        FilterCheckbox, 
        FilterConditionalCheckbox, 
        /// <summary>
        /// Two members share this line too: FilterCheckboxAndText is 16 and TextConstant is 17.
        /// </summary>
        FilterCheckboxAndText, TextConstant, 
        LongFilter, 
        FilterComboFunction, 
        FilterRangeDoubleFunction, 
        FilterRangeDoubleFunctionConverter, 
        FilterRangeDecimalFunction
    };
}

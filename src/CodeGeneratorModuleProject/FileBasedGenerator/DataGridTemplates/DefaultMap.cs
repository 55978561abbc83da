/*
 * Holds the column layout for each data-grid template type. Every MyType entry maps its MyField
 * slots to positions in the args array, which generators such as FilterProperties read through
 * MapValue after parsing args[1] as the type, so positions start at 2. Several types share
 * commonMap by reference. Others start from a fresh dictionary filled from commonMap and then
 * extend it, and the rest declare their own layout.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates
{
	public static class DefaultMap
	{
		/// <summary>
		/// Label, filter property and database field sit at positions 2, 3 and 4. Entries assigned
		/// this object directly share it, so adding or changing a key here changes all of them at
		/// once.
		/// </summary>
		public static Dictionary<MyField,int> commonMap = new Dictionary<MyField, int>
		{
			{ MyField.Label, 2 },{ MyField.FilterProp, 3 },{ MyField.DbField, 4 }
		};

		/// <summary>
		/// Holds one entry per MyType. The static constructor fills it, so it is populated before
		/// any static member of the class is first used.
		/// </summary>
		public static List<TypesToParams<MyType, MyField>> Map = new List<TypesToParams<MyType, MyField>>();

		/// <summary>
		/// Static field initializers run before this body, so commonMap already exists when the
		/// entries below read it.
		/// </summary>
		static DefaultMap()
		{
			// Entries that pass a new dictionary to Tool.AddRange get their own dictionary object,
			// so the DbField2 and DbField3 keys added for FilterString2 and FilterString3 go into
			// it and not into commonMap. For FilterString3 the result is Label 2, FilterProp 3,
			// DbField 4, DbField2 5, DbField3 6.
			Map.AddRange( new List<TypesToParams<MyType, MyField>>()
			{
				new TypesToParams<MyType, MyField>()
				{
					// Model rows carry the group name and the model name. FilterProperties reads
					// ModelName through the entry of whatever type args[1] names, and this is the
					// only entry that maps that field.
					Type = MyType.Model,
					FieldsMap = new Dictionary<MyField,int>
					{ { MyField.GroupName,2 }, {MyField.ModelName,3 } }
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterFirstInt,
					FieldsMap = DefaultMap.commonMap
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterFirstStringAndInt,
					FieldsMap = DefaultMap.commonMap
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterString,
					FieldsMap =  Tool.AddRange(new Dictionary<MyField, int>(), DefaultMap.commonMap)
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterStringFromInt,
					FieldsMap =  Tool.AddRange(new Dictionary<MyField, int>(), DefaultMap.commonMap)
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterString2,
					FieldsMap = Tool.AddOne(Tool.AddRange(new Dictionary<MyField, int>(), DefaultMap.commonMap), MyField.DbField2, 5)
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterString3,
					FieldsMap = Tool.AddOne(Tool.AddOne(Tool.AddRange(new Dictionary<MyField, int>(), DefaultMap.commonMap), MyField.DbField2, 5), MyField.DbField3, 6)
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterCombo,
					FieldsMap = new Dictionary<MyField,int>
					{ { MyField.Label,2 }, { MyField.Dictionary,3 },  {MyField.FilterProp,4 }, { MyField.DbField, 5 },   { MyField.Style, 6 }  }
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.StatusCell,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.FilterProp,2 }, { MyField.DbField, 3 },{ MyField.ItemsSource, 4 },  { MyField.Lib, 5 }, { MyField.Ctrl, 6 } }
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.TextBinding,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.FilterProp,2 }, { MyField.DbField, 3 },{ MyField.Style, 4 }  }
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterRangeDatePicker,
					FieldsMap = DefaultMap.commonMap
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterRangeDouble,
					FieldsMap = DefaultMap.commonMap
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FunctionBarGraph,
					FieldsMap = new Dictionary<MyField,int>
					{ { MyField.FilterProp,2 }, {MyField.ColorSwitch,3 }, {MyField.FuncNr,4 }, { MyField.DbField,5 }, { MyField.Converter, 6 }}
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterCheckbox,
					FieldsMap = DefaultMap.commonMap
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterConditionalCheckbox,
					FieldsMap = DefaultMap.commonMap
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterCheckboxAndText,
					FieldsMap = new Dictionary<MyField,int>
					{ { MyField.Label,2} , { MyField.Label2,3 }, { MyField.FilterProp,4}, { MyField.FilterProp2,5} , { MyField.DbField,6 }, { MyField.DbField2,7 } }
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.TextConstant,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.KeyPostfix,2 }, {MyField.Text,3 }, {MyField.FilterProp,4 } }
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.LongFilter,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.FilterProp,2 }, {MyField.DbField,3 }, {MyField.XLetters, 4 }}
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterComboFunction,
					FieldsMap = new Dictionary<MyField,int>
					{ { MyField.FilterProp,2 }, { MyField.DbField,3 },  {MyField.DbField2,4 }}
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterRangeDoubleFunction,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.FilterProp,2 }, {MyField.DbField,3 }}
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterRangeDoubleFunctionConverter,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.FilterProp,2 }, {MyField.DbField,3 }, { MyField.Converter, 4 }}
				},
				new TypesToParams<MyType, MyField>()
				{
					Type = MyType.FilterRangeDecimalFunction,
					FieldsMap = new Dictionary<MyField,int>
					{ {MyField.FilterProp,2 }, {MyField.DbField,3 }}
				}
			} );
		}
	}
}

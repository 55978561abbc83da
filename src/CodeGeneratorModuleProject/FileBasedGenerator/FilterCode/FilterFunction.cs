/*
 * Generates the source text of a `Filter(object obj)` predicate, plus a `RegisterNewFilter` stub,
 * for a model type chosen from `args[1]`. `GenerateHeader` opens the region, the method, a try
 * block and the cast of `obj` to the model. Each `GenerateBody` call writes the local boolean
 * variables for one filter kind and records an `Info` entry in `list`. `GenerateFooter` then joins
 * all recorded entries with `&&` into `result`, empties `list`, and writes the catch block and
 * closing braces. Because `list` is an instance field, the entries from every `GenerateBody` call
 * since the previous footer all end up in one expression.
 */
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
	public class FilterFunction : NParamGenerator
	{
		#region Props

		/// <summary>
		/// Pending result terms, added by `GenerateBody` and consumed and cleared by
		/// `GenerateFooter`.
		/// </summary>
		List<Info> list = new List<Info>();

		#endregion

		#region Methods

		/// <summary>
		/// Writes the opening of the generated method; nothing is written when `args[1]` does not
		/// parse as a `MyType` name.
		/// </summary>
		protected override void GenerateHeader(StringBuilder sb, string[] args)
		{
			MyType type;
			if (Enum.TryParse<MyType>(args[1], out type))
			{
				var row = DefaultMap.Map.FirstOrDefault(m => m.Type == type);
				// The model name is used both in the region title and as the cast target, e.g.
				// `Person` gives `#region PersonFilter` and `var item = (Person)obj;`.
				var name = MapValue(MyField.ModelName, row.FieldsMap, args);

				Append(sb, "#region " + name + "Filter", 2, true);

				Append(sb, "public bool Filter(object obj)", 2, true);
				Append(sb, "{", 2, true);

				Append(sb, "try", 2, true);
				Append(sb, "{", 2, true);

				// In the generated code a wrong object type makes this cast throw, which the catch
				// written by `GenerateFooter` turns into a message box and `false`.
				Append(sb, "var item = ({0})obj;", 3, true, name);
			}
		}

		/// <summary>
		/// Writes the local variables for one filter and records which result form (`Letter` or
		/// `Number`) the footer must emit for them.
		/// </summary>
		protected override void GenerateBody(StringBuilder sb, string[] args)
		{
			MyType type;
			if (Enum.TryParse<MyType>(args[1], out type))
			{
				//fill structure
				var row = DefaultMap.Map.FirstOrDefault(m => m.Type == type);
				var property = MapValue(MyField.FilterProp, row.FieldsMap, args);
				var property2 = MapValue(MyField.FilterProp2, row.FieldsMap, args);
				// Local names in the generated code come from the lowercased property, e.g. `Name`
				// gives `nameF`; the original casing stays as the filter value's identifier.
				string field = property != null ? property.ToLower() : null;
				string field2 = property2 != null ? property2.ToLower() : null;
				string dbProperty = MapValue(MyField.DbField, row.FieldsMap, args);
				string dbProperty2 = MapValue(MyField.DbField2, row.FieldsMap, args);
				string dbProperty3 = MapValue(MyField.DbField3, row.FieldsMap, args);
				string xLettersParam = MapValue(MyField.XLetters, row.FieldsMap, args);
				string converterParam = MapValue(MyField.Converter, row.FieldsMap, args);

				//generate
				if (type == MyType.FilterFirstString
					|| type == MyType.FilterString)
				{
					StringFilter(sb, field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
				}

				if (type == MyType.FilterStringFromInt)
				{
					ToStringFilter(sb, field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
				}

				// `LongFilter` adds two entries for the same field, so its result needs both
				// `nameF` and `nameE && nameL && nameG`.
				if (type == MyType.LongFilter)
				{
					StringFilter(sb, field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});

					LongFilter(sb, field, xLettersParam, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Number,
						Field = field,
					});
				}

				if (type == MyType.FilterFirstInt)
				{
					LongFilter2(sb, "FilterInt", field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Number,
						Field = field,
					});
				}

				if (type == MyType.FilterString2)
				{
					StringFilter2(sb, field, property, dbProperty, dbProperty2);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
				}

				// From here the branches form one else-if chain; the earlier `if` blocks are
				// tested separately, but each type matches only one branch.
				if (type == MyType.FilterString3)
				{
					StringFilter3(sb, field, property, dbProperty, dbProperty2, dbProperty3);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
				}
				else if (type == MyType.FilterComboFunction)
				{
					StringFilter2(sb, field, property, dbProperty, dbProperty2);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
				}
				else if (type == MyType.FilterCheckbox
					|| type == MyType.FilterConditionalCheckbox)
				{
					CheckboxFilter(sb, field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
				}
				else if (type == MyType.FilterCheckboxAndText)
				{
					// Writes two filters from two different properties, so both `field` and
					// `field2` get their own `...F` term in the result.
					CheckboxFilter(sb, field, property, dbProperty);
					ToStringFilter(sb, field2, property2, dbProperty2);
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field,
					});
					list.Add(new Info()
					{
						Type = FilterType.Letter,
						Field = field2,
					});
				}
				else if (type == MyType.FilterRangeDatePicker)
				{
					RangeFilter(sb, "FilterDate", field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Number,
						Field = field,
					});
				}
				else if (type == MyType.FilterRangeDoubleFunction)
				{
					RangeFilter(sb, "FilterDouble", field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Number,
						Field = field,
					});
				}
				else if (type == MyType.FilterRangeDoubleFunctionConverter)
				{
					RangeFilterConverter(sb, "FilterDouble", field, property, dbProperty, converterParam);
					list.Add(new Info()
					{
						Type = FilterType.Number,
						Field = field,
					});
				}
				else if (type == MyType.FilterRangeDecimalFunction)
				{
					RangeFilter(sb, "FilterDecimal", field, property, dbProperty);
					list.Add(new Info()
					{
						Type = FilterType.Number,
						Field = field,
					});
				}
			}
		}

		/// <summary>
		/// Builds `var result = t1 &amp;&amp; t2 ...;` from `list`. For example, entries `[Letter
		/// name, Number price]` give ` nameF`, then `&amp;&amp;`, then ` priceE &amp;&amp; priceL
		/// &amp;&amp; priceG`.
		/// </summary>
		protected override void GenerateFooter(StringBuilder sb, string[] args)
		{
			//generate result
			Append(sb, "var result = ", 3, true);
			// Only the first term is written at indent 5. Each later term is preceded by `&&` and
			// written with 0 tabs.
			bool isFirst = true;
			foreach (var item in list)
			{
				if (isFirst)
				{
					isFirst = false;
					Result(sb, item, 5);
				}
				else
				{
					And(sb, 5);
					Result(sb, item, 0);
				}
			}
			// Clearing here keeps the entries of this method from leaking into the next generated
			// filter.
			list.Clear();
			Append(sb, ";", 5);

			Append(sb, "return result;", 3, true);

			//generate footer
			Append(sb, "}", 2, true);

			Append(sb, "catch (Exception e)", 2, true);
			Append(sb, "{", 2, true);
			Append(sb, "MessageBox.Show(e.ToString());", 3, true);
			Append(sb, "return false;", 3, true);
			Append(sb, "}", 2, true);

			Append(sb, "}", 2, true);
			Append(sb, "#endregion", 2, true);

			// The generated `RegisterNewFilter` body only throws `NotImplementedException`.
			Append(sb, "public IFilter RegisterNewFilter()", 2, true);
			Append(sb, "{", 2, true);
			Append(sb, "throw new NotImplementedException();", 3, true);
			Append(sb, "}", 2, true);

			// These two closing braces, at indents 1 and 0, close the enclosing class and
			// namespace of the generated file.
			Append(sb, "}", 1, true);

			Append(sb, "}", 0, true);
		}

		/// <summary>
		/// Picks the result form from the entry kind: one `F` flag for `Letter`, three range flags
		/// for `Number`.
		/// </summary>
		private void Result(StringBuilder sb, Info item, int tabs)
		{
			switch (item.Type)
			{
				case FilterType.Letter:
					StringResult(sb, tabs, item.Field);
					break;

				case FilterType.Number:
					RangeResult(sb, tabs, item.Field);
					break;
			}
		}

		/// <summary>
		/// The generated test passes when the item's member is null, and otherwise checks whether
		/// it contains the filter value.
		/// </summary>
		private void StringFilter(StringBuilder sb, string field, string property, string dbProperty)
		{
			Append(sb, "var {0}F = item.{1} != null ? item.{1}.Contains({2}) : true;", 3, true, field, dbProperty, property);
		}

		private void ToStringFilter(StringBuilder sb, string field, string property, string dbProperty)
		{
			// Uses `ToString()` on the member, so numeric members can be matched as text.
			Append(sb, "var {0}F = item.{1}.ToString().Contains({2});", 3, true, field, dbProperty, property);
		}

		/// <summary>
		/// Converts the member to `long` with `StrIntConverter`, passing `cutXLetters` as the
		/// converter parameter. The `...Equal2`/`Less2`/`Greater2` filter values are then passed to
		/// `FilterLong`.
		/// </summary>
		private void LongFilter(StringBuilder sb, string field, string cutXLetters, string dbProperty)
		{
			Append(sb, "bool {0}E;", 2, true, field);
			Append(sb, "bool {0}L;", 2, true, field);
			Append(sb, "bool {0}G;", 2, true, field);

			Append(sb, "var converterStrInt = new StrIntConverter();", 0, true);

			Append(sb, "var {0}Int = (long)converterStrInt.Convert(item.{1},null,{2},CultureInfo.InvariantCulture);", 2, true, field, dbProperty, cutXLetters);
			Append(sb, "FilterLong({0}Int, {0}Equal2, {0}Less2, {0}Greater2,out {0}E, out {0}L, out {0}G);", 7, true, field);
		}

		/// <summary>
		/// Writes the same shape as `RangeFilter`: out flags E, L and G filled by the named helper
		/// from the item member and the `property`-prefixed Equal/Less/Greater values.
		/// </summary>
		private void LongFilter2(StringBuilder sb, string filterType, string field, string property, string dbProperty)
		{
			Append(sb, "bool {0}E;", 2, true, field);
			Append(sb, "bool {0}L;", 2, true, field);
			Append(sb, "bool {0}G;", 2, true, field);

			Append(sb, "{0}(item.{1},", 2, true, filterType, dbProperty);
			Append(sb, "{0}Equal, {0}Less, {0}Greater,", 7, true, property);
			Append(sb, "out {0}E, out {0}L, out {0}G);", 7, true, field);
		}

		private void StringFilter2(StringBuilder sb, string field, string property, string dbProp1, string dbProp2)
		{
			// Concatenating field and member name gives a distinct local, e.g. `city` + `Address`
			// gives `cityAddressEmpty`.
			string helper1 = field + dbProp1;

			// A blank filter value leaves `F` true. With a value and a null parent member, `F`
			// stays false. Otherwise it is true only when the nested member is non-null and its
			// text contains the value.
			Append(sb, "var {0}F = String.IsNullOrWhiteSpace({1}) ? true : false;", 3, true, field, property);
			Append(sb, "var {0}Empty = item.{1} == null ? true : false;", 3, true, helper1, dbProp1);

			Append(sb, "if(!{0}F && !{1}Empty)", 3, true, field, helper1);
			Append(sb, "{", 3);
			Append(sb, "{0}F = item.{1}.{2} != null ? item.{1}.{2}.ToString().Contains({3}) : false;", 4, true, field, dbProp1, dbProp2, property);
			Append(sb, "}", 3);
		}

		private void StringFilter3(StringBuilder sb, string field, string property, string dbProp1, string dbProp2, string dbProp3)
		{
			string helper1 = field + dbProp1;
			string helper2 = field + dbProp2;

			// `F` starts true and stays true if any link in `item.a.b.c` is null. Only a fully
			// present chain is tested with `Contains`.
			Append(sb, "var {0}F = true;", 3, true, field);
			Append(sb, "var {0}Empty = item.{1} == null ? true : false;", 3, true, helper1, dbProp1);

			Append(sb, "if(!{0}Empty)", 3, true, helper1);
			Append(sb, "{", 3);
			Append(sb, "var {0}Empty = item.{1}.{2} == null ? true : false;", 4, true, helper2, dbProp1, dbProp2);

			Append(sb, "if(!{0}Empty)", 4, true, helper2);
			Append(sb, "{", 4);
			Append(sb, "{0}F = item.{1}.{2}.{3} != null ? item.{1}.{2}.{3}.Contains({4}) : true;", 4, true, field, dbProp1, dbProp2, dbProp3, property);
			Append(sb, "}", 4);
			Append(sb, "}", 3);
		}

		/// <summary>
		/// Like `StringFilter`, but the member is converted with `ToString()` before matching, and
		/// a null member passes.
		/// </summary>
		private void CheckboxFilter(StringBuilder sb, string field, string property, string dbProperty)
		{
			Append(sb, "var {0}F = item.{1} != null ? item.{1}.ToString().Contains({2}) : true;", 3, true, field, dbProperty, property);
		}

		/// <summary>
		/// The named helper (`FilterDate`, `FilterDouble` or `FilterDecimal`) sets three out flags
		/// that `RangeResult` later ANDs together.
		/// </summary>
		private void RangeFilter(StringBuilder sb, string filterType, string field, string property, string dbProperty)
		{
			Append(sb, "bool {0}E;", 2, true, field);
			Append(sb, "bool {0}L;", 2, true, field);
			Append(sb, "bool {0}G;", 2, true, field);

			Append(sb, "{0}(item.{1},", 2, true, filterType, dbProperty);
			Append(sb, "{0}Equal, {0}Less, {0}Greater,", 7, true, property);
			Append(sb, "out {0}E, out {0}L, out {0}G);", 7, true, field);
		}

		private void RangeFilterConverter(StringBuilder sb, string filterType, string field, string property, string dbProperty, string converter)
		{
			Append(sb, "bool {0}E;", 2, true, field);
			Append(sb, "bool {0}L;", 2, true, field);
			Append(sb, "bool {0}G;", 2, true, field);

			// The converter class name is formed by appending `Converter` to the mapped value. Its
			// output is cast to `double` before the range check.
			Append(sb, "var converter = new {0}Converter();", 2, true, converter);
			Append(sb, "var value = (double)converter.Convert(item.{0},typeof(Double),null,CultureInfo.InvariantCulture);", 2, true, dbProperty);
			Append(sb, "{0}(value,", 2, true, filterType);
			Append(sb, "{0}Equal, {0}Less, {0}Greater,", 7, true, property);
			Append(sb, "out {0}E, out {0}L, out {0}G);", 7, true, field);
		}

		/// <summary>
		/// The final `false` argument is the only difference from the term calls, which pass
		/// `true`.
		/// </summary>
		private void And(StringBuilder sb, int tabs)
		{
			Append(sb, "&&", tabs, false);
		}

		private void StringResult(StringBuilder sb, int tabs, string field)
		{
			Append(sb, " {0}F", tabs, true, field);
		}

		private void RangeResult(StringBuilder sb, int tabs, string field)
		{
			Append(sb, " {0}E && {0}L && {0}G", tabs, true, field);
		}

		#endregion

		#region Class

		/// <summary>
		/// One pending result term: which local variable prefix to use and which form of test to
		/// emit.
		/// </summary>
		class Info
		{
			public FilterType Type { get; set; }
			public string Field { get; set; }
		}

		/// <summary>
		/// `Letter` stands for a single `...F` flag; `Number` stands for the `...E`, `...L` and
		/// `...G` flags.
		/// </summary>
		enum FilterType
		{
			Letter,
			Number
		}

		#endregion
	}
}

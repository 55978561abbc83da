/*
 * Turns one parsed input row into C# source text for string filter properties, with the row's type
 * in args[1] choosing the layout from DefaultMap. The header opens a region named after the
 * ModelName cell. The body emits one or more properties whose setters call SetProperty and then
 * Refresh, and the footer closes the region. A row whose type fails to parse adds nothing in the
 * header or body, but the footer still writes its lines.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode
{
	public class FilterProperties : NParamGenerator
	{
		protected override void GenerateHeader( StringBuilder sb, string[] args )
		{
			var type = MyType.FilterCombo;
			// TryParse always assigns its out value, so the initial FilterCombo is overwritten. It
			// also accepts numeric text and is case-sensitive.
			if( !Enum.TryParse( args[1], out type ) )
				return;
			var Map = DefaultMap.Map;
			var fieldsMap = Map.FirstOrDefault( m => m.Type == type );
			string ModelName = MapValue( MyField.ModelName, fieldsMap.FieldsMap, args );
			Append( sb, "#region " + ModelName + "FilterProperties", 2 );
		}
		protected override void GenerateFooter( StringBuilder sb, string[] args )
		{
			Append( sb, "#endregion", 2 );
			Append( sb, "" );
		}
		protected override void GenerateBody( StringBuilder sb, string[] args )
		{
			var type = MyType.FilterCombo;
			if( !Enum.TryParse( args[1], out type ) )
				return;
			var Map = DefaultMap.Map;
			var fieldsMap = Map.FirstOrDefault( m => m.Type == type );
			string filterProp = MapValue( MyField.FilterProp, fieldsMap.FieldsMap, args );
			string filterProp2 = MapValue( MyField.FilterProp2, fieldsMap.FieldsMap, args );
			// Only the backing field is lowered, and the whole name is lowered: a cell "PriceMax"
			// gives the field "pricemax" and the property "PriceMax".
			string lowerName = filterProp != null ? filterProp.ToLower() : null;
			string lowerName2 = filterProp2 != null ? filterProp2.ToLower() : null;
			string upperName = filterProp;
			string XLetters = MapValue( MyField.XLetters, fieldsMap.FieldsMap, args );

			// Types not named in this chain, such as Model or StatusCell, emit no body.
			if( type == MyType.FilterFirstString || type == MyType.FilterString || type == MyType.FilterStringFromInt || type == MyType.FilterString2 || type == MyType.FilterString3 || type == MyType.FilterCheckbox || type == MyType.FilterConditionalCheckbox || type == MyType.FilterCombo )
				FilterProp( sb, lowerName, upperName );
			else if( type == MyType.FilterCheckboxAndText )
			{
				FilterProp( sb, lowerName, upperName );
				FilterProp( sb, lowerName2, filterProp2 );
			}
			else if( type == MyType.FilterRangeDatePicker || type == MyType.FilterRangeDouble )
			{
				// Range types get the plain property plus Equal, Greater and Less variants, so
				// priceEqual backs PriceEqual.
				FilterProp( sb, lowerName, upperName );
				FilterProp( sb, lowerName, upperName, "Equal" );
				FilterProp( sb, lowerName, upperName, "Greater" );
				FilterProp( sb, lowerName, upperName, "Less" );
			}
			else if( type == MyType.LongFilter )
			{
				FilterProp( sb, lowerName, upperName );
				// The XLetters cell is pasted unquoted as the converter parameter, so it must be
				// valid C# at that spot.
				FilterPropWithTrim( sb, lowerName, upperName, XLetters, "Equal" );
				FilterPropWithTrim( sb, lowerName, upperName, XLetters, "Greater" );
				FilterPropWithTrim( sb, lowerName, upperName, XLetters, "Less" );
			}
			else if( type == MyType.FilterFirstInt )
			{
				FilterProp( sb, lowerName, upperName, "Equal" );
				FilterProp( sb, lowerName, upperName, "Greater" );
				FilterProp( sb, lowerName, upperName, "Less" );
			}
		}

		/// <summary>
		/// Emits one string property, with postfix appended to both names. The generated setter
		/// expects the target class to define SetProperty and a Refresh delegate.
		/// </summary>
		private void FilterProp( StringBuilder sb, string lowerName, string upperName, string postfix = "" )
		{
			Append( sb, "private string {0}{1};", 2, true, lowerName, postfix );
			Append( sb, "public string {0}{1}", 2, true, upperName, postfix );
			Append( sb, "{", 2 );
			Append( sb, "get", 3 );
			Append( sb, "{", 3 );
			Append( sb, "return this.{0}{1};", 4, true, lowerName, postfix );
			Append( sb, "}", 3 );
			Append( sb, "set", 3 );
			Append( sb, "{", 3 );
			Append( sb, "SetProperty(ref this.{0}{1}, value);", 4, true, lowerName, postfix );
			Append( sb, "if(Refresh != null)", 4 );
			Append( sb, "Refresh();", 5 );
			Append( sb, "}", 3 );
			Append( sb, "}", 2 );
		}

		/// <summary>
		/// Works like FilterProp but also emits a second backing field, suffixed 2. The generated
		/// setter fills that field with the value passed through StrStrConverter before storing the
		/// raw value.
		/// </summary>
		private void FilterPropWithTrim( StringBuilder sb, string lowerName, string upperName, string xLetters, string postfix = "" )
		{
			Append( sb, "private string {0}{1}2;", 2, true, lowerName, postfix );
			Append( sb, "private string {0}{1};", 2, true, lowerName, postfix );
			Append( sb, "public string {0}{1}", 2, true, upperName, postfix );
			Append( sb, "{", 2 );
			Append( sb, "get", 3 );
			Append( sb, "{", 3 );
			Append( sb, "return this.{0}{1};", 4, true, lowerName, postfix );
			Append( sb, "}", 3 );
			Append( sb, "set", 3 );
			Append( sb, "{", 3 );
			Append( sb, "var converter = new StrStrConverter();", 4 );
			Append( sb, "{0}{1}2 = (string)converter.Convert(value,null,{2},CultureInfo.InvariantCulture);", 4, true, lowerName, postfix, xLetters );
			Append( sb, "SetProperty(ref this.{0}{1}, value);", 4, true, lowerName, postfix );
			Append( sb, "if(Refresh != null)", 4 );
			Append( sb, "Refresh();", 5 );
			Append( sb, "}", 3 );
			Append( sb, "}", 2 );
		}
	}
}

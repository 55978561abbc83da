/*
 * Drives property generation. Generate builds the input and output paths from the working
 * directory, writes a blank template from PropertyMap when the input file is absent, and hands
 * both paths to CodeGenerator. PropertyGenerator, whose name matches the string passed to
 * SaveData, renders each row as a property declaration chosen by the type in args[1], and writes
 * no header or footer.
 */
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.FilterCode;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.Properties
{
	public static class PropGenDirector
	{
		public static void Generate()
		{
			// The build output subpath is stripped from the working directory so that the CSV
			// input and the text output sit in the source folder instead of the bin folder.
			string InputFile = Tool.RemoveFromString( Environment.CurrentDirectory, @"\Visualisation\bin\x86\Debug" );
			InputFile = string.Format( @"{0}{1}Input.csv", InputFile, @"\VELRATOR\CodeGeneratorModuleProject\FileBasedGenerator\Properties\" );

			// On the first run the template is created, and processing continues with it at
			// InputPath.
			if( !File.Exists( InputFile ) )
				SchemeWriter.WriteScheme<PropertyType, PropertyField>( InputFile, PropertyMap.Map );

			string OutputFile = Tool.RemoveFromString( Environment.CurrentDirectory, @"\Visualisation\bin\x86\Debug" );
			OutputFile = string.Format( @"{0}{1}Output.txt", OutputFile, @"\VELRATOR\CodeGeneratorModuleProject\FileBasedGenerator\Properties\" );

			CodeGenerator cg = new CodeGenerator();

			cg.Dialog.InputPath = InputFile;
			cg.Dialog.OutputPath = OutputFile;
			cg.LoadData();
			cg.SaveData( "PropertyGenerator" );
		}
	}

	public class PropertyGenerator : NParamGenerator
	{
		protected override void GenerateHeader( StringBuilder sb, string[] args )
		{
		}
		protected override void GenerateFooter( StringBuilder sb, string[] args )
		{
		}
		protected override void GenerateBody( StringBuilder sb, string[] args )
		{
			var type = PropertyType.PropertyStructure;
			if( !Enum.TryParse( args[1], out type ) )
				return;
			var Map = PropertyMap.Map;
			var fieldsMap = Map.FirstOrDefault( m => m.Type == type );
			string varType = MapValue( PropertyField.VarType, fieldsMap.FieldsMap, args );
			string fieldName = MapValue( PropertyField.FieldName, fieldsMap.FieldsMap, args );
			string propertyName = MapValue( PropertyField.PropertyName, fieldsMap.FieldsMap, args );


			// For a CRL row with the cells int, count and Count, the output is "private int
			// count;", then "public int Count", then a body whose get returns this.count and whose
			// set assigns this.count. PropertyStructure gives the same field with get; and set;,
			// and Auto leaves out the field.
			if( type == PropertyType.PropertyStructure )
				this.Prop( sb, varType, fieldName, propertyName, "", "" );

			else if( type == PropertyType.CRL )
				this.Prop( sb, varType, fieldName, propertyName, CLRGetBody( fieldName ), CLRSetBody( fieldName ) );

			else if( type == PropertyType.BindableBase )
				this.Prop( sb, varType, fieldName, propertyName, CLRGetBody( fieldName ), this.BindableBaseSetBody( fieldName ) );

			else if( type == PropertyType.Auto )
				this.Prop( sb, varType, null, propertyName, null, null );
		}

		/// <summary>
		/// An empty or whitespace fieldName skips the backing field, and an empty propName skips
		/// the declaration line while the braces are still written. Empty bodies become get; and
		/// set;.
		/// </summary>
		private void Prop( StringBuilder sb, string varType, string fieldName, string propName, string getBody, string setBody )
		{
			if( !string.IsNullOrWhiteSpace( fieldName ) )
				Append( sb, "private {0} {1};", 2, true, varType, fieldName );

			if( !string.IsNullOrWhiteSpace( propName ) )
				Append( sb, "public {0} {1}", 2, true, varType, propName );

			Append( sb, "{", 2 );

			if( string.IsNullOrWhiteSpace( getBody ) )
				Append( sb, "get;", 3 );
			else
			{
				Append( sb, "get", 3 );
				Append( sb, "{", 3 );
				Append( sb, getBody, 4 );
				Append( sb, "}", 3 );
			}

			if( string.IsNullOrWhiteSpace( setBody ) )
				Append( sb, "set;", 3 );
			else
			{
				Append( sb, "set", 3 );
				Append( sb, "{", 3 );
				Append( sb, setBody, 4 );
				Append( sb, "}", 3 );
			}


			Append( sb, "}", 2 );
		}

		private string CLRGetBody( string fieldName )
		{
			StringBuilder sb = new StringBuilder();
			Append( sb, "return this.{0};", 0, false, fieldName );
			return sb.ToString();
		}

		private string CLRSetBody( string fieldName )
		{
			StringBuilder sb = new StringBuilder();
			Append( sb, "this.{0} = value;", 0, false, fieldName );
			return sb.ToString();
		}

		private string BindableBaseSetBody( string fieldName )
		{
			StringBuilder sb = new StringBuilder();
			Append( sb, "SetProperty(ref this.{0}, value);", 0, false, fieldName );
			return sb.ToString();
		}




	}
}

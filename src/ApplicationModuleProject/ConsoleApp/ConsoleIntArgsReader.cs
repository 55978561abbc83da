/*
 * Prompts with a menu and rereads one line of comma-separated integers until their count lies
 * between minParamCount and maxParamCount and all of them parse, then returns them.
 */
using System;

namespace VELRATOR.ApplicationModuleProject.ConsoleApp
{
	public class ConsoleIntArgsReader : IConsoleIntArgsReader
	{
		private string line;

		public int[] AquireIntArgs( int maxParamCount, string menu, int minParamCount = 1 )
		{
			var loop = false;
			int[] ids = null;
			while( !loop )
			{
				Console.WriteLine( menu );
				string[] strId = this.ReadArgs();
				if( strId.Length < minParamCount || strId.Length > maxParamCount )
					Console.WriteLine( "Wrong number of arguments. Try again." );
				else
				{
					ids = new int[strId.Length];
					loop = ParseStringToInt( ids, strId );
				}
			}
			return ids;
		}


		private static bool ParseStringToInt( int[] ids, string[] args )
		{
			var parsed = true;
			for( var i = 0; i < args.Length; ++i )
			{
				// -1 is the failure value, so any entry that yields -1 is rejected.
				var id = Tool.GetInt32( args[i].Trim(), -1 );
				if( id == -1 )
				{
					Console.WriteLine( "Cannot parse argument as integer. Try again." );
					parsed = false;
				}
				else
					ids[i] = id;
			}
			return parsed;
		}

		private string[] ReadArgs()
		{
			line = Console.ReadLine();
			// Trimming first turns " 1, 2 ," into "1, 2", so a trailing comma adds no empty entry.
			line = line.Trim( ' ', ',' );
			string[] strId = line.Split( ',' );
			return strId;
		}
	}
}

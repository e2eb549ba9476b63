/*
 * Keeps string settings in a static key-value table. Initialize loads the table from an
 * isolated-storage file, and every SetValue rewrites the file in full. Initialize must be called
 * before GetValue or SetValue.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace RalveVio
{
	class Config
	{
		private static System.Collections.Hashtable table;
		private static string fileName;

		public static void Initialize( string fileName )
		{
			Config.fileName = fileName;
			table = new System.Collections.Hashtable();

			Read();
		}

		public static void UnInitialize()
		{
			table = null;
		}

		private static void Read()
		{
			using( var file = IsolatedStorageFile.GetUserStoreForApplication().OpenFile( fileName, FileMode.OpenOrCreate ) )
			{
				using( var sr = new System.IO.StreamReader( file ) )
				{
					// Each line is split on '=' into a key and a value, and for a duplicate key
					// the later line wins.
					while( sr.Peek() > 0 )
					{
						var data = sr.ReadLine().Split( '=' );
						table[data[0]] = data[1];
					}
				}
			}
		}

		private static void Write()
		{
			using( var file = IsolatedStorageFile.GetUserStoreForApplication().CreateFile( fileName ) )
			{
				using( var sw = new System.IO.StreamWriter( file ) )
				{
					// The whole table is written out again over the file's previous contents.
					foreach( string key in table.Keys )
					{
						sw.WriteLine( "{0}={1}", key, table[key] );
					}
				}
			}
		}

		public static void SetValue( string key, string value )
		{
			table[key] = value;
			Write();
		}
		public static string GetValue( string key, string defaultValue )
		{
			if( table.ContainsKey( key ) )
			{
				return (string)table[key];
			}
			return defaultValue;
		}
	}
}

/*
 * Reads a tab-separated text file into a Hashtable that maps each line's first field to its
 * second.
 */
using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;

namespace GraphLib
{
	/// <summary>
	/// 設定ファイルを解析する
	/// </summary>
	public class ParseConfigFileCommand : Command
	{
		private string filename;

		public ParseConfigFileCommand(String filename)
		{
			this.filename = filename;
		}

		public Hashtable execute()
		{
			FileStream fs = null;
			try
			{
				fs = File.Open(filename, FileMode.Open, FileAccess.Read);
				StreamReader reader = new StreamReader(fs);
				Hashtable table = new Hashtable();
				String line;
				while((line = reader.ReadLine()) != null)
				{
					// A run of tabs counts as one separator and fields past the second are
					// dropped, so "a\t\tb\tc" stores key a with value b. A repeated key overwrites
					// the earlier one.
					String[] items = Regex.Split(line, "\t+");
					if(items != null && items.Length >= 2)
					{
						table[items[0]] = items[1];
					}
				}
				reader.Close();
				fs.Close();
				return table;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.StackTrace);
				return null;
			}
			finally
			{
				if(fs != null)
				{
					fs.Close();
				}
			}
		}
	}
}

/*
 * Builds a TocDef-to-description lookup either by parsing the C header in a given directory and
 * saving a "code|text" cache file there, or by loading that cache once from the application's base
 * directory. Fetch loads lazily and returns "(missing)" for unknown codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LLTocDef = CalroVex.AresLink.Toc09Def.TocDef;

namespace CalroVex.AresLink.TartDBWrapper
{
	/// <summary>
	/// Utility class to map a TocDef value to a brief description.
	/// Descriptions are gathered from the comments in the file Toc09.h.
	/// </summary>
	public class TocDescript: Dictionary<LLTocDef, string>
	{
		readonly char[] ss = new char[] { ',', ';' };
		readonly char[] ws = new char[] { ' ', '\t' };
		readonly char[] wsc = new char[] { ' ', '\t', '/' };

		const string fileBase = "Toc09.h";
		const string fileOut = "TocDescript.txt";
		/// <summary>
		/// Set once by Create or Load, so later Load calls do nothing, even if the cache file was
		/// missing and nothing was read.
		/// </summary>
		bool loadFlag = false;

		public void Create(string dirName)
		{
			string fileName = Path.Combine(dirName, fileBase);
			using (StreamReader sr = File.OpenText(fileName))
			{
				string s;
				while ((s = sr.ReadLine()) != null)
				{
					readTocDefLine(s);
				}
			}
			writeText(dirName);
			loadFlag = true;
		}

		public void Load()
		{
			if (!loadFlag)
			{

				readText(AppDomain.CurrentDomain.BaseDirectory);
				loadFlag = true;
			}
		}

		public string Fetch(LLTocDef td)
		{
			Load();
			return ContainsKey(td) ? this[td] : "(missing)";

		}

		/// <summary>
		/// A line is kept only when it has more than seven comma- or semicolon-separated fields, is
		/// not itself a comment, has a defined integer code in the third field and ends with a "//"
		/// comment; that comment, stripped of leading spaces, tabs and slashes, is the description.
		/// Dictionary.Add throws if the same code appears twice.
		/// </summary>
		private bool readTocDefLine(string s)
		{
			string[] sa = s.Split(ss);
			if (sa.Length > 7)
			{
				if (!sa[0].StartsWith("//"))
				{
					int i;
					if (int.TryParse(sa[2], out i))
					{
						if (Enum.IsDefined(typeof(LLTocDef), i))
						{
							string descript = sa.Last().TrimStart(ws);
							if (descript.StartsWith("//"))
							{
								Add((LLTocDef)i, descript.TrimStart(wsc));
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		private bool writeText(string dirName)
		{
			string file = Path.Combine(dirName, fileOut);
			using (StreamWriter sw = File.CreateText(file))
			{
				foreach (var kvp in this)
					sw.WriteLine("{0}|{1}", (int)kvp.Key, kvp.Value);
			}

			return true;
		}

		private bool readText(string dirName)
		{
			string file = Path.Combine(dirName, fileOut);
			if (File.Exists(file))
			{
				using (StreamReader sr = File.OpenText(file))
				{
					string s;
					while ((s = sr.ReadLine()) != null)
						addLine(s);
				}
			}
			return true;
		}

		private bool addLine(string s)
		{
			// Only the first "|" splits the line, so a description may contain "|"; a non-numeric
			// code parses as 0 and is kept only if 0 is a defined TocDef.
			string[] sa = s.Split(new char[] { '|' }, 2);
			if (sa.Length == 2)
			{
				int i;
				int.TryParse(sa[0], out i);
				if (Enum.IsDefined(typeof(LLTocDef), i))
				{
					LLTocDef td = (LLTocDef)i;
					Add(td, sa[1]);
					return true;
				}
			}

			return false;
		}

	}
}

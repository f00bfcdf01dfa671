/*
 * Pairs a fixed name with a string-to-string override map, and substitutes an empty map when none
 * is supplied.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.General;

namespace CalroVex.Utils
{
	/// <summary>
	/// Container class for each ConverterOverride.
	/// </summary>
	public class ConverterOverride
	{
		public string Name { get; }
		public Dictionary<string, string> Overrides;
		public ConverterOverride(string name, Dictionary<string, string> overrides = null)
		{
			Name = name;
			// The caller's dictionary is stored by reference rather than copied.
			Overrides = overrides;
			if (Overrides == null)
			{
				Overrides = new Dictionary<string, string>();
			}
		}
	}
}

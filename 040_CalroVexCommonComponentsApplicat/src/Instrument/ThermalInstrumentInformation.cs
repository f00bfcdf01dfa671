using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
	/// <summary>
	/// Class collects information about thermal instrument from all available dlls using the motifs handler.
	/// </summary>
	public class ThermalInstrumentInformation
	{
		/// <summary>
		/// Legacy Module names registered in instrument dlls.
		/// </summary>
		private readonly List<string> _thermalLegacyModuleNames = new List<string>();
		/// <summary>
		/// Ng instrument names registered in instrument dlls.
		/// </summary>
		private readonly List<string> _thermalNgInstrumentNames = new List<string>();
		/// <summary>
		/// Instrument types of attached to embedded instrument "chains".
		/// </summary>
		private readonly List<string> _thermalEmbeddedInstrumentTypes = new List<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ThermalInstrumentInformation"/> class.
		/// </summary>
		/// <param name="dlls">The instrument dlls.</param>
		public ThermalInstrumentInformation(IEnumerable<InstrumentDllInfo> dlls)
		{
			foreach (var dll in dlls)
			{
				// Each list is kept sorted by key length, longest first, so the lookups below
				// prefer the most specific key.
				AddThermalStrings(dll.ThermalLegacyModuleNames, _thermalLegacyModuleNames);
				AddThermalStrings(dll.ThermalNgInstrumentNames, _thermalNgInstrumentNames);
				AddThermalStrings(dll.ThermalEmbeddedInstrumentTypes, _thermalEmbeddedInstrumentTypes);
			}
		}

		#region Converting
		/// <summary>
		/// Splits the thermal string.
		/// </summary>
		/// <param name="thermalString">The thermal string.</param>
		/// <returns>Split thermal strings.</returns>
		public static string[] SplitThermalString(string thermalString)
		{
			// Entries have the form "key|type": index 0 is the match key and index 1 is the
			// result.
			return thermalString.Split('|');
		}

		/// <summary>
		/// Determines if a thermal string is valid
		/// </summary>
		/// <param name="thermalString">The thermal string.</param>
		/// <returns><c>true</c> if a valid thermal string; <c>false</c> otherwise.</returns>
		public static bool IsValidThermalString(string thermalString)
		{
			// Requires at least one '|'. An entry without one makes the lookups throw
			// IndexOutOfRange when it is read at [1].
			return thermalString.Contains("|") && SplitThermalString(thermalString).Length > 1;
		}
		#endregion

		#region Histograms
		/// <summary>
		/// Finds the type from name.
		/// </summary>
		/// <param name="moduleName">Name of the module.</param>
		/// <returns></returns>
		public string FindTypeFromModuleName(string moduleName)
		{
			string result = null;
			foreach (string thermalString in _thermalLegacyModuleNames)
			{
				string[] stringsplit = SplitThermalString(thermalString);
				// Containment match anywhere in the module name; the first, and therefore longest,
				// key wins.
				if (moduleName.IndexOf(stringsplit[0], StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					result = stringsplit[1];
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Finds the type from instrument name.
		/// </summary>
		/// <param name="instrumentName">Name of the instrument.</param>
		/// <returns></returns>
		public string FindTypeFromNgInstrumentName(string instrumentName)
		{
			string result = null;
			foreach (string thermalString in _thermalNgInstrumentNames)
			{
				string[] stringsplit = SplitThermalString(thermalString);
				// Prefix match only, ignoring case in the current culture.
				if (instrumentName.IndexOf(stringsplit[0], StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					result = stringsplit[1];
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Finds the type from embedded instrument type.
		/// </summary>
		/// <param name="instrumentType">Type of the instrument.</param>
		/// <returns></returns>
		public string FindTypeFromEmbeddedInstrumentType(string instrumentType)
		{
			string result = null;
			foreach (string thermalString in _thermalEmbeddedInstrumentTypes)
			{
				string[] stringsplit = SplitThermalString(thermalString);
				// Prefix match only, ignoring case in the current culture.
				if (instrumentType.IndexOf(stringsplit[0], StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					result = stringsplit[1];
					break;
				}
			}
			return result;
		}

		#endregion

		#region Private Class Methods
		private void AddThermalStrings(List<string> thermalstrings, List<string> storedStrings)
		{
			if (thermalstrings != null && thermalstrings.Count > 0)
			{
				foreach (string thermalstring in thermalstrings)
				{
					string[] newStringsplit = SplitThermalString(thermalstring);
					bool added = false;
					for (int i = 0; i < storedStrings.Count; i++)
					{
						string[] storedStringsSplit = SplitThermalString(storedStrings[i]);
						// Inserts before the first stored key that is shorter. With keys "AB" and
						// "ABC", "ABC" comes first, and keys of equal length keep their insertion
						// order.
						if (newStringsplit[0].Length > storedStringsSplit[0].Length)
						{
							storedStrings.Insert(i, thermalstring);
							added = true;
							break;
						}
					}
					if (!added)
					{
						storedStrings.Add(thermalstring);
					}
				}
			}
		}
		#endregion
	}
}

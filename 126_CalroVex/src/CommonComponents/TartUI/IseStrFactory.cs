using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3 {
	/// <summary>
	/// This class manages the IseStr resources and the substitution of information (at locations determined by $i and $F
	/// specifiers) into the strings based on tart stat information. Added April 2011
	/// </summary>
	public class IseStrFactory {
		/// <summary>
		/// Get the string indicated by the stringName argument - after inserting the $F# and $I# information actually
		/// provided by the instrument into it
		/// </summary>
		///
		/// <param name="stringName">String id in StringTable.ISE</param>
		/// <param name="tart">instrument instance</param>
		///
		/// <returns>String with tart float and int numbers embedded</returns>
		/// 
		/// 
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.Replace(System.String,System.String)")]
		public static string GetString(string stringName, ISuperTartDB tart) {
			// A missing resource returns a visible "NotFound(...)" marker and does not throw.
			string retStr = Properties.Resources.ResourceManager.GetString(stringName);
			if (retStr == null) return "NotFound(" + stringName + ")";
			var iStat = (int[])tart.GetObject(TocDef.N4ISLIntegerVariables);
			var fStat = (float[])tart.GetObject(TocDef.N4ISLFloatVariables);
			//tie up any floats - reads $F1 or $F1{577f3065-15be-4189-8f25-40379c17af23} 
			for (int i = iStat.Length - 1; i >= 0; i--) {
				string searchFor = "$F" + i;
				if (retStr.Contains(searchFor)) {
					int endOfVarId = retStr.IndexOf(searchFor, StringComparison.Ordinal) + searchFor.Length;
					bool replacementMade = false;
					if (endOfVarId < retStr.Length && retStr[endOfVarId] == '{') {
						// A braced GUID is taken as exactly 38 characters. A shorter tail throws
						// from Substring.
						string uniqueVariableId = retStr.Substring(endOfVarId, 38);
						searchFor = searchFor + uniqueVariableId;
						var variable = VariablesManager.Instance.FindVariable(new Guid(uniqueVariableId));
						if (variable != null) {
							IVariablePreferences prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
							//cutting out a lot of precision for nicety in display needed here as per RSS-316
							var tempFormat = variable.Format(Math.Round(fStat[i], 1), prefs);
							// Cuts the value to one digit after the decimal point. For example,
							// "12.3456" becomes "12.3".
							int decPtIndex = tempFormat.IndexOf(Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
							if (decPtIndex != -1 && decPtIndex + 2 < tempFormat.Length) {
								tempFormat = tempFormat.Substring(0, decPtIndex + 2);
							}
							// Replace hits every occurrence of this token, but only the first
							// one's GUID was checked.
							retStr = retStr.Replace(searchFor, $"{tempFormat} {variable.GetCurrentUnits(prefs)}");
							replacementMade = true;
						}
					}
					// Without a known GUID variable, the bare value is used in G5 format. Any
					// trailing brace text is left in place.
					if (!replacementMade) {
						retStr = retStr.Replace(searchFor, floatStr(i, fStat));
					}
				}
				//tie up any ints 
				searchFor = "$I" + i;
				if (retStr.Contains(searchFor))
					retStr = retStr.Replace(searchFor, intStr(i, iStat));
			}
			return retStr;
		}

		private static string floatStr(int i, float[] fStat) {
			return i >= 0 && i < fStat.Length ?
					fStat[i].ToString("G5") :
					Properties.Resources.IseStrInvalid;
		}

		private static string intStr(int i, int[] iStat) {
			return i >= 0 && i < iStat.Length ?
					iStat[i].ToString() :
					Properties.Resources.IseStrInvalid;
		}

		/// <summary>
		/// Get the string corresponding to the IseStr ID in StringTable.ISE that is provided as the argument - after inserting
		/// the $F# and $I# information actually provided by the instrument into it
		/// </summary>
		///
		/// <param name="iseStrId">ID of string to look up in IseStr ID-String mapping</param>
		/// <param name="tart">instrument instance</param>
		///
		/// <returns>String with tart float and int numbers embedded</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "CalroVex.CommonComponents.TartUI.IseStrFactory.GetString(System.String,CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB)")]
		public static string GetString(int iseStrId, ISuperTartDB tart) {
			// Numeric ids map to resource names like "IseStr12".
			string retStr = "IseStr" + iseStrId;
			return GetString(retStr, tart);
		}
	}
}

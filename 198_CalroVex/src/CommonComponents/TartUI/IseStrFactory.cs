/*
 * Expands resource strings that embed run statistics, replacing $I<n> and $F<n> placeholders with
 * entries from the integer and float status arrays read from the tart database. A $F placeholder
 * followed by a braced GUID is formatted through the matching variable, to one decimal and with
 * its current units. Other floats use G5 and integers their default text. The integer-id overload
 * builds the resource name IseStr<n> and delegates to the string-name overload.
 */
using System;
using System.Globalization;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    public class IseStrFactory
    {
        /// <summary>
        ///     Retrieves the string from the given string name.  Referencing strings like $I0, $F0{a9bb7b23-38a0-46e7-8466-a67b360b0519}, etc.  This function replaces the integer and float string identifiers with their real values.
        /// </summary>
        public static string GetString(string stringName, ISuperTartDB tart)
        {
			string retString = Resources.ResourceManager.GetString(stringName);
            if (retString is null)
            {
                // A missing resource returns a visible marker naming the key rather than null.
                return "NotFound(" + stringName + ")";
            }

            var iStat = (int[])tart.GetObject(AresLink.Toc09Def.TocDef.P0Runinfo_Istat); //For optimization, grab the ID and call each parameter from it.
            var fStat = (float[])tart.GetObject(AresLink.Toc09Def.TocDef.P0Runinfo_Fstat);
            for (var i = iStat.Length - 1; i >= 0; i--)
            {
                var replaceStr = "$F" + i;
                if (retString.Contains(replaceStr))
                {
                    var bracketIndex = retString.IndexOf(replaceStr, StringComparison.Ordinal) + replaceStr.Length;
                    var v = false;
                    if (bracketIndex < retString.Length)
                    {
                        if (retString[bracketIndex] == '{')
                        {
                            // Takes exactly 38 characters (a 36-character GUID plus its two
                            // braces) and appends them to the placeholder, so the replace removes
                            // the GUID as well.
                            var varIdStr = retString.Substring(bracketIndex, 38);
                            replaceStr = replaceStr + varIdStr;
                            var var = VariablesManager.Instance.FindVariable(new Guid(varIdStr));
                            if (var != null)
                            {
                                var prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                                var formattedVarString = var.Format(Math.Round(fStat[i],1), prefs, null,false,0,false);
                                var indexOfDecimal = formattedVarString.IndexOf(Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                                if (indexOfDecimal != -1)
                                {
                                    // Keeps at most one digit after the separator, e.g. "12.345"
                                    // becomes "12.3", since the separator at index 2 leaves four
                                    // characters.
                                    if(indexOfDecimal + 2 < formattedVarString.Length) formattedVarString = formattedVarString.Substring(0, indexOfDecimal + 2);
                                }
                                retString = retString.Replace(replaceStr, $"{formattedVarString} {var.GetCurrentUnits(prefs, null)}");
                                v = true;
                            }
                        }
                    }
                    // Falls back to G5 text when no GUID follows or no variable matches it, e.g.
                    // 3.14159 becomes "3.1416".
                    if (!v)
                    {
                        retString = retString.Replace(replaceStr, floatStr(i, fStat));
                    }
                }

                replaceStr = "$I" + i;
                if (retString.Contains(replaceStr)) retString = retString.Replace(replaceStr, intStr(i, iStat));
            }

            return retString;
        }
        private static string floatStr(int i, float[] fStat)
        {
            // Out-of-range indices yield the IseStrInvalid resource instead of throwing.
            return i >= 0 && i < fStat.Length ? fStat[i].ToString("G5") : Resources.IseStrInvalid;
        }

        private static string intStr(int i, int[] iStat)
        {
            return i >= 0 && i < iStat.Length ? iStat[i].ToString() : Resources.IseStrInvalid;
        }

        public static string GetString(int iseStrId, ISuperTartDB tart)
        {
            var name = "IseStr" + iseStrId;
            return GetString(name, tart);
        }
    }
}

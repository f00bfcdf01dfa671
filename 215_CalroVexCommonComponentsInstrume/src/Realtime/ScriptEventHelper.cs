/*
 * Turns script event text into a display string, replacing it only for a recognised Param1 code.
 */
using System;

using CalroVex.CommonComponents.InstrumentAresG2.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    internal class ScriptEventHelper
    {
        private const int PauseStepDone = 0x1112;

        /// <summary>
        /// Only text of exactly three space-separated words, with "Param1=" and "Param2=" prefixes,
        /// is examined; any other text returns unchanged. For example, "Ev Param1=4370 Param2=0"
        /// parses 4370, which equals PauseStepDone, so the resource string is returned. A value
        /// that fails to parse leaves 0.
        /// </summary>
        internal static string ParseScriptEvent( string eventStr)
        {
            string outStr = eventStr;
            string[] splits = eventStr.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if( ( splits.Length == 3)  && splits[1].StartsWith( "Param1=") && splits[2].StartsWith( "Param2=")) {
                double value = 0.0;
                string str = splits[ 1].Substring( 7);
                Double.TryParse( str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                int param1 = (int) value;
                str = splits[ 2].Substring( 7);
                Double.TryParse( str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                int param2 = (int) value;
                switch( param1) {
                    default:
                        break;
                    case PauseStepDone:
                        outStr = Resources.ScriptEventString0x1112;
                        break;
                }
            }
            return outStr;
        }
    }
}

/*
 * Keeps the instrument's display units in step with the application's variable preferences: on
 * each preference change it packs the chosen unit systems into one bit field and pushes it to the
 * TartDB as DISP_TRIOS_UNITS. The constructor pushes nothing, so the word is first sent after a
 * change.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.Realtime
{
    internal class DisplayUnitsHandler
    {
        private readonly IVariablesHandler _variableHandler;
        private readonly ISuperTartDB _tart;

        /// <summary>
        /// Each entry's position in its list is the code written into the bit field, so reordering
        /// a list changes the values sent.
        /// </summary>
        private readonly List<string> _sicgsNames = new List<string> { "si", "cgs" };
        private readonly List<string> _forceNames = new List<string> { "newtons", "grams", "dynes" };
        private readonly List<string> _gapNames = new List<string> { "millimetres", "micro m" };
        private readonly List<string> _temperatureNames = new List<string> { "celsius", "kelvin", "fahrenheit", "rankine" };
        private readonly List<string> _torqueNames = new List<string> { "newton", "dyne", "gram", "fullnewton" };
       
        
        internal DisplayUnitsHandler(ISuperTartDB tart)
        {
            _variableHandler = AppVariablesHelper.VariablesHandler;
            _variableHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;
            _tart = tart;
        }

        private void VariablePreferences_PreferenceChanged(object sender,VariablePreferenceEventArgs e)
        {
            var units = BuildUnits();
            _tart.PushUIntObject(TocDef.DISP_TRIOS_UNITS, units);
        }

        private uint BuildUnits()
        {
            // Layout: bit 0 unit system, bits 1–2 force, bits 3–4 temperature, bit 5 gap, bits 6–7
            // torque; e.g. cgs, dynes, kelvin, micro m, gram give 1 | 4 | 8 | 32 | 128 = 0xAD.
            uint result = 0;
            //build up a uint to pass to tbwTart.
            result |= IndexOf("sicgs", _sicgsNames); 
            result |= IndexOf("force", _forceNames) << 1; 
            result |= IndexOf("temperature", _temperatureNames) << 3; 
            result |= IndexOf("gap", _gapNames) << 5; 
            result |= IndexOf("torque", _torqueNames) << 6;

            MainAppNotify.NotifyNoDialogDebug($"DisplayUnitsHandler sets DISP_TRIOS_UNITS = 0x{result:X}");
            return result;
        }


        private uint IndexOf(string keyName, List<string> valueList)
        {
            // An entry matches when it begins with the stored preference value, case-sensitively,
            // and the first match in list order wins.
            var prefs = AppVariablesHelper.VariablePreferences;
            // A missing key gives 0. A value that matches no entry (FindIndex -1) also gives 0,
            // so no higher bit in the word is set.
            return (uint)(prefs.KeyNames.Contains(keyName) ? Math.Max(0, valueList.FindIndex(x => x.StartsWith(prefs[keyName]))) : 0);
        }

    }
}

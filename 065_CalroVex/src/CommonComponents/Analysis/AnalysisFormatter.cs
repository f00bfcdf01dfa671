/*
 * Binds text boxes to double or int values, so typed text is parsed on validation and the box is
 * rewritten in a standard format. Add registers a box with its variable id and initial value,
 * fills a cache of variable display objects, formats the box from the initial value and hooks
 * Validating. The handler parses the text into Value and then reformats from Value. Doubles go
 * through the cached display object in both directions, while ints are parsed and printed
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisFormatter
    {
        private readonly Dictionary<Guid, IVariableDisplay> _variableCache;
        private readonly Dictionary<TextBox, DblValueStr> _dblDict = new Dictionary<TextBox, DblValueStr>();
        private readonly Dictionary<TextBox, IntValueStr> _intDict = new Dictionary<TextBox, IntValueStr>();
        private readonly IVariablePreferences _preferences;

        public AnalysisFormatter(IVariablePreferences prefs)
        {
            _preferences = prefs;
            _variableCache = new Dictionary<Guid, IVariableDisplay>();
        }

        public void Add(TextBox tb, Guid varId, double initValue)
        {
            AddVarId(varId);

            DblValueStr dblValueStr = new DblValueStr(initValue, varId);
            // Adding the same box twice throws from Dictionary.Add before a second handler is
            // attached. A double box needs MainApp.App to be an IVariablesApp, because
            // FormatFromInit reads the cache entry that AddVarId fills only in that case.
            _dblDict.Add(tb, dblValueStr);
            FormatFromInit(tb);
            tb.Validating += new CancelEventHandler(tb_Validating);
        }

        public void Add(TextBox tb, Guid varId, int initValue)
        {
            AddVarId(varId);

            IntValueStr intValueStr = new IntValueStr(initValue, varId);
            _intDict.Add(tb, intValueStr);
            FormatFromInit(tb);
            tb.Validating += new CancelEventHandler(tb_Validating);
        }

        public double GetValue(TextBox tb)
        {
            // NaN marks a box never registered as a double; GetIntValue returns 0 for an unknown
            // box, which is also a valid stored value.
            return _dblDict.ContainsKey(tb) ? _dblDict[tb].Value : double.NaN;
        }

        public int GetIntValue(TextBox tb)
        {
            return _intDict.ContainsKey(tb) ? _intDict[tb].Value : 0;
        }

        public void Disconnect()
        {
            foreach (TextBox tb in _dblDict.Keys)
                tb.Validating -= new CancelEventHandler(tb_Validating);

            foreach (TextBox tb in _intDict.Keys)
                tb.Validating -= new CancelEventHandler(tb_Validating);
        }

        private void AddVarId(Guid varId)
        {
            // Displays are cached per variable id, so several boxes for one variable share one
            // lookup, and nothing is cached when the app is not an IVariablesApp.
            IVariablesApp variablesApp = MainApp.App as IVariablesApp;
            if (variablesApp != null)
            {
                if (!_variableCache.ContainsKey(varId))
                {
                    IVariableDisplay display = variablesApp.VariablesHandler.GetVariable(varId);
                    _variableCache.Add(varId, display);
                }
            }
        }

        private void tb_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = sender as TextBox;

            Trace.WriteLine("tb_Validating");

            if (tb != null)
            {
                bool bSuccess = FromString(tb);

                // Reformatting runs whether or not parsing succeeded, so text that fails to parse
                // is replaced by the last good value, and the event is never cancelled. For
                // example, a double box holding 2.5 with "abc" typed keeps Value 2.5 and shows 2.5
                // formatted again.
                FormatFromValue(tb);
            }
        }

        private void FormatFromInit(TextBox tb)
        {
            Format(tb, true);
        }

        private void FormatFromValue(TextBox tb)
        {
            Format(tb, false);
        }

        private void Format(TextBox tb, bool bInitFlag)
        {
            if (_dblDict.ContainsKey(tb))
            {
                var dblValueStr = _dblDict[tb];

                var display = _variableCache[dblValueStr.VarId];

                // The init flag picks InitValue for the first formatting and Value after that.
                var value = bInitFlag == true ? dblValueStr.InitValue : dblValueStr.Value;

                string formattedValue = display.Format(value, _preferences);

                tb.Text = formattedValue;
            }
            else if (_intDict.ContainsKey(tb))
            {
                var intValueStr = _intDict[tb];

                var value = bInitFlag == true ? intValueStr.InitValue : intValueStr.Value;

                string formattedValue = value.ToString();

                tb.Text = formattedValue;
            }
        }

        private bool FromString(TextBox tb)
        {
            if (_dblDict.ContainsKey(tb))
            {
                var dblValueStr = _dblDict[tb];

                // Try to interpret as the variables current displayable value
                double value;
                bool bSuccess = double.TryParse(tb.Text, out value);
                if (bSuccess == true)
                {
                    var display = _variableCache[dblValueStr.VarId];

                    // The parsed number is taken as a display value and converted before it is
                    // stored, so Value holds the converted result rather than the typed number.
                    dblValueStr.Value = display.ConvertFromDisplay(value, _preferences);

                    return true;
                }
            }
            else if (_intDict.ContainsKey(tb))
            {
                var intValueStr = _intDict[tb];

                // Try to interpret as the variables current displayable value
                int value;
                bool bSuccess = int.TryParse(tb.Text, out value);
                if (bSuccess == true)
                {
                    intValueStr.Value = value;

                    return true;
                }
            }

            return false;
        }
    }

    class DblValueStr
    {
        /// <summary>
        /// Value starts equal to InitValue and is the only one of the two that validation changes.
        /// </summary>
        public DblValueStr(double initValue, Guid varId)
        {
            this.InitValue = initValue;
            this.Value = this.InitValue;
            this.VarId = varId;
        }

        public double Value
        {
            get;
            set;
        }

        public double InitValue
        {
            get;
            set;
        }

        public Guid VarId
        {
            get;
            set;
        }
    }

    class IntValueStr
    {
        public IntValueStr(int initValue, Guid varId)
        {
            this.InitValue = initValue;
            this.Value = this.InitValue;
            this.VarId = varId;
        }

        public int Value
        {
            get;
            set;
        }

        public int InitValue
        {
            get;
            set;
        }

        public Guid VarId
        {
            get;
            set;
        }
    }
}

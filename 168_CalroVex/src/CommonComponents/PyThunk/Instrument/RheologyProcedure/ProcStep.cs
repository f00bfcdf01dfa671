/*
 * Wraps one procedure step (an IProcedure) and exposes its scalar parameters by name, for reading,
 * display formatting, JSON export and update. Parameter names are resolved through ScalarManager2.
 * A lookup succeeds only when the resolved scalar id is in the step's main bucket. A wrapper built
 * without a procedure is invalid, and most members then return empty results, NaN or false.
 * ProcedureProxy creates these wrappers around the steps it adds or reads.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

using CalroVex.CommonComponents.General;

using Newtonsoft.Json;
using CalroVex.Utils;
using CalroVex.Common.PyThunk.Instrument.RheologyProcedure;

namespace CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure
{
    public class ProcStep
    {
         /// <summary>
         /// The wrapped step; null marks the wrapper as invalid.
         /// </summary>
         IProcedure procChild;

        public ProcStep()
        {
            // Invalid wrapper with no step type; ProcedureProxy.get_step returns one of these for
            // an out-of-range index.
            StepType = RheologyStepType.None;
        }

        public ProcStep(IProcedure proc)
        {
            procChild = proc;
            // The step type is derived from the pair of procedure type and ramp type via the
            // cross-reference table.
            StepType  = procStepCrossRef.FromProcRampType(proc.ProcedureType, 
                                                          proc.RampType);
        }
        public bool IsValid { get { return procChild != null; } }
        public RheologyStepType StepType { get; private set; }
        public System.Guid Id { get { if (!IsValid) return System.Guid.Empty; return procChild.Id; } }

        /// <summary>
        /// Names come from each scalar's definition, in the order the main bucket enumerates them.
        /// </summary>
        public string[] parameter_names      // return local name, not global name
        {
            get
            {
                List<string> rslt = new List<string>();
                if (IsValid)
                {
                    foreach (Scalar scalar in procChild.ScalarPool.MainBucket)
                    {
                        ScalarDefinition scDef = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);

                        rslt.Add(scDef.Name);
                    }
                }
                return rslt.ToArray();
            }
        }
        
        public Dictionary<string, object> parameter_dictionary
        {
            get
            {
                Dictionary<string, object> rslt = new Dictionary<string, object>();
                if (!IsValid)
                    return rslt;
                foreach (Scalar scalar in procChild.ScalarPool.MainBucket)
                {
                    ScalarDefinition    scalDef = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);

                    // A numeric scalar with no values (Count 0) is left out, so its name is absent
                    // rather than mapped to a value; non-numeric scalars are always added as
                    // strings. Two definitions with the same name would make Dictionary.Add throw.
                    if (scalar.IsNumeric)
                    {
                        if (scalar.Count > 0)
                            rslt.Add(scalDef.Name, scalar.GetNumericValue());
                    }
                    else
                    {
                        rslt.Add(scalDef.Name, scalar.GetString());
                    }
                }
                return rslt;
            }
        }

        /// <summary>
        /// Every value becomes a display string; "none" remains when no branch below supplies one.
        /// </summary>
        public Dictionary<string, object> parameter_dictionary_formatted
        {
            get
            {
                IVariablePreferences    varPref     = ((CalroVex.CommonComponents.Variables.IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler.VariablePreferences;
                Dictionary<string, object> rslt     = new Dictionary<string, object>();

                foreach (Scalar scalar in procChild.ScalarPool.MainBucket)
                {
                    ScalarDefinition    scalDef     = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);
                    Variable            var         = VariablesManager.Instance.FindVariable(scalDef.VariableId);
                    string              s           = "none";

                    if (var != null)
                    {
                        // For a variable list the scalar holds an index into the list's variable
                        // ids. For example, index 2 with three ids yields the third variable's
                        // name, while index 3 or -1 leaves "noneVar".
                        if (var.IsVariableList)
                        {
                            s = "noneVar";
                            int         index       = scalar.GetInt();
                            List<Guid>  els         = var.GetVariableIds();

                            if (els.Count > index && index >= 0)
                            {
                                Variable el = VariablesManager.Instance.FindVariable(els[index]);

                                if (el != null)
                                    s = el.Name;
                            }
                        }
                        else if (var.IsSwitchText)
                        {
                            // For switch text the scalar's integer selects an English label; an
                            // out-of-range value keeps "none".
                            string[]    en          = var.GetEnglishSwitchText();
                            int         iVal        = scalar.GetInt();
                            if (en.Length > iVal && iVal >= 0)
                                s = en[iVal];
                        }
                        else if (scalar.IsNumeric)
                        {
                            // Other numeric values are formatted at full precision using the
                            // application's variable preferences; a non-numeric scalar with a
                            // plain variable keeps "none".
                            s = var.FormatFullPrecision(scalar.GetNumericValue(), varPref, null);
                        }
                    }
                    else 
                    {
                        // No Variable
                        if (scalar.IsNumeric && scalar.Count > 0)
                            s = scalar.GetNumericValue().ToString();
                        else
                            s = scalar.GetString();
                    }

                    rslt.Add(scalDef.Name, s);
                }
                return rslt;
            }
        }

        /// <summary>
        /// Returns NaN for an unknown name, a non-numeric scalar or a numeric scalar holding no
        /// value.
        /// </summary>
        public double GetValue(string scalarName)
        {
            Scalar scalar = findScalar(scalarName);
            if (scalar != null && scalar.IsNumeric)
            {
                if (scalar.Count <= 0) return double.NaN;
                return scalar.GetNumericValue();
            }
            return double.NaN;
        }

        public bool SetValue(string scalarName, 
                             double scalarValue)
        {
            Scalar scalar = findScalar(scalarName);
            System.Diagnostics.Trace.WriteLine($"SetValue({scalarName} , {scalarValue.ToString()}) (double)");
            // Only numeric scalars accept a double; anything else is traced as a failure and
            // reports false.
            if (scalar != null && scalar.IsNumeric)
            {
                scalar.SetNumericValue(scalarValue);
                return true;
            }
            System.Diagnostics.Trace.WriteLine($"SetValue({scalarName}) failed");
            return false;
        }

        public bool SetValue(string scalarName, 
                             int    iScalarValue)
        {
            System.Diagnostics.Trace.WriteLine($"SetValue({scalarName} , {iScalarValue.ToString()}) (int)");
            Scalar scalar = findScalar(scalarName);
            // Accepts any scalar the name resolves to, without checking IsNumeric.
            if (scalar != null)
            {
                scalar.SetNumericValue(iScalarValue);
                return true;
            }
            System.Diagnostics.Trace.WriteLine($"SetValue({scalarName}) failed");
            return false;
        }

        public string ToJson()
        {
            // Serialises parameter_dictionary, so numeric scalars with no value do not appear in
            // the JSON.
            return JsonConvert.SerializeObject(parameter_dictionary);
        }

        public bool UpdateParameters(Dictionary<string, string> parameterDictionary)
        {
            // The returned flag reflects only the last scalar actually written. Unknown keys and
            // unparsable numbers leave it unchanged. For example, with numeric A and B,
            // {"A":"1.5","B":"x"} sets A, skips B, and returns true.
            bool rslt = false;
            foreach (KeyValuePair<string, string> item in parameterDictionary)
            {
                Scalar scalar = findScalar(item.Key);
                if (scalar != null)
                {
                    if (scalar.IsNumeric)
                    {
                        double value = double.NaN;
                        // double.TryParse uses the current culture, so the decimal separator must
                        // match it.
                        if (double.TryParse(item.Value, out value))
                        {
                            rslt = scalar.SetNumericValue(value);
                        }
                    }
                    else
                    {
                        rslt = scalar.SetValue(item.Value);
                    }
                }
            }
            return rslt;
        }

        public bool UpdateParameters(Dictionary<string, object> parameterDictionary)
        {
            bool rslt = false;
            foreach (KeyValuePair<string, object> item in parameterDictionary)
            {
                Scalar scalar = findScalar(item.Key);
                if (scalar != null)
                {
                    if (scalar.IsNumeric)
                    {
                        double value = Convert.ToDouble(item.Value);
                        rslt = scalar.SetNumericValue(value);
                    }
                    else
                    {
                        // A null value is passed on as a null string.
                        string value = item.Value?.ToString();
                        rslt = scalar.SetValue(value);
                    }
                }
            }
            return rslt;
        }

        public IProcedure ProcedureStep { get { return procChild; } }


        /// <summary>
        /// Returns the input unchanged.
        /// </summary>
        public String ToScalarName(string procOverrideStr)
        {
            return procOverrideStr;
        }

        /// <summary>
        /// Resolves a name to a global scalar id, then returns the scalar only if this step's main
        /// bucket holds that id; otherwise it returns null.
        /// </summary>
        Scalar findScalar(string scalarName)
        {
            if (!IsValid)
                return null;

            Guid scalarId = ScalarManager2.Instance.Lookup(scalarName);

            if (scalarId != Guid.Empty)
                if (procChild.ScalarPool.MainBucket.Contains(scalarId))
                    return procChild.ScalarPool.MainBucket[scalarId];

            return null;
        }
    }
}

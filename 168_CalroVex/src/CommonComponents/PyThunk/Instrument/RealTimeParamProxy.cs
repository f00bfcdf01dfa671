/*
 * Exposes real-time instrument signals to scripts by name. Signal ids come from the Equilibrate
 * procedure's available variables. Each id is mapped through its scalar definition to a display
 * variable, and the variable's name is the signal name. Lookups rebuild a lowercased name-to-id
 * dictionary on every call and read the current scalar from the Equilibrate bucket, so they ignore
 * case. When the proxy is built without parameters, every list is empty and lookups return
 * Guid.Empty, NaN or "Invalid".
 */
using System;
using System.Collections.Generic;

using CalroVex.Utils;
using CalroVex.Common.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    public class RealTimeParamProxy : IRealTimeParamProxy
    {
        /// <summary>
        /// Stays null when built with the parameterless constructor. Every reader checks it for
        /// null first, except RealTimeBucket, which getScalar reaches only after a name has
        /// matched.
        /// </summary>
        private IRealTimeParameters realtimeParams = null;

        public RealTimeParamProxy(IRealTimeParameters rtParams)
        {
            realtimeParams = rtParams;
        }
        public RealTimeParamProxy() { }

        public List<string> SignalNames
        {
            get
            {
                // Ids whose variable cannot be found are left out; names keep their original case.
                List<string> names = new List<string>();
                List<Guid> paramList = getParameterList();
                foreach (Guid id in paramList)
                {
                    ScalarDefinition sDef = ScalarManager2.Instance.GetScalarDefinition(id);
                    IVariableDisplay variable = VariablesManager.Instance.FindVariable(sDef.VariableId);
                    if (variable != null)
                    {
                        names.Add(variable.Name);
                    }
                }
                return names;
            }
        }

        public bool HasSignal(string signalName)
        {
            // Matches exactly, unlike the getters. With a variable named "Temperature",
            // HasSignal("temperature") is false while GetSignalValue("temperature") finds it.
            return SignalNames.Contains(signalName);
        }

        public Guid GetSignalNameGuid(string signalName)
        {
            Scalar s = getScalar(signalName);
            if (s == null)
            {
                // Unknown names give Guid.Empty rather than an error.
                return Guid.Empty;
            }
            return s.Id;
        }

        public void SetSignalString(string signalName, string signalValue)
        {
            Scalar s = getScalar(signalName);
            if (s != null)
            {
                // Unknown names are ignored; the string is handed to the scalar as is.
                s.SetValue(signalValue);
            }
        }

        public string GetSignalValueString(string signalName, bool bDisplayUnits = false)
        {
            Scalar s = getScalar(signalName);
            if (s != null)
            {
                double val = s.GetNumericValue();
                ScalarDefinition sDef = ScalarManager2.Instance.GetScalarDefinition(s.Id);
                IVariableDisplay variable = VariablesManager.Instance.FindVariable(sDef.VariableId);
                // Without display units, the number is formatted as stored. With them, Format
                // applies the preference conversion. Unknown names return the text "Invalid".
                if (!bDisplayUnits)
                {
                    return variable.FormatWithoutConvert(val, prefs, null);
                }
                return variable.Format(val, prefs, null);
            }
            return "Invalid";
        }

        public double GetSignalValue(string signalName, bool bDisplayUnits = false)
        {
            Scalar s = getScalar(signalName);
            if (s == null)
            {
                return double.NaN;
            }
            // The raw stored value is returned unless display units are requested, in which case
            // it is converted with the current variable preferences. Unknown names give NaN.
            if (bDisplayUnits)
            {
                IVariableDisplay variable = getVariable(s.Id);
                return variable.ConvertToDisplay(s.GetNumericValue(), this.prefs);
            }
            return s.GetNumericValue();
        }

        public bool WaitForRealTime()
        {
            // Blocks until the II_REALTIMESIGNALS notification arrives, but only while the
            // instrument is running; otherwise it returns false at once.
            if (instrument.IsRunning)
            {
                TANotificationCenter.NotificationCenter.Manager.waitFor("II_REALTIMESIGNALS");
                return true;
            }
            return false;
        }

        private ScalarBucket RealTimeBucket
        {
            // Every real-time read goes to the scalars of the Equilibrate procedure, the same
            // procedure type used for the available-variable list.
            get { return realtimeParams.ProcScalars(ProcedureType.Equilibrate); }
        }

        private List<Guid> getParameterList()
        {
            if (realtimeParams != null)
            {
                return realtimeParams.GetAvailableVariables(ProcedureType.Equilibrate);
            }
            return new List<Guid>();
        }

        private List<Guid> getParameterListAll()
        {
            List<Guid> paramList = new List<Guid>();
            if (realtimeParams != null)
            {
                // Collects the ids of visible scalars from each child bucket of the main bucket, a
                // wider set than the Equilibrate-only list. The result is empty when no parameters
                // were supplied.
                List<ScalarBucket> buckets = realtimeParams.Scalars.GetChildBuckets(realtimeParams.Scalars.MainBucket);
                foreach (ScalarBucket bucket in buckets)
                {
                    List<ScalarLocation> locs = bucket.VisibleScalars;
                    foreach (ScalarLocation loc in locs)
                    {
                        Scalar s = bucket.GetScalar(loc);
                        paramList.Add(s.Id);
                    }
                }
            }
            return paramList;
        }

        private Scalar getScalar(string sigName)
        {
            // Lowercasing the query pairs with the lowercased dictionary keys to make lookups
            // ignore case; sigName must not be null.
            sigName = sigName.ToLowerInvariant();
            Dictionary<string, Guid> paramDict = buildParamDict();
            if (paramDict.ContainsKey(sigName))
            {
                return this.RealTimeBucket[paramDict[sigName]];
            }
            return null;
        }

        private IVariableDisplay getVariable(Guid id)
        {
            ScalarDefinition sDef = ScalarManager2.Instance.GetScalarDefinition(id);
            return VariablesManager.Instance.FindVariable(sDef.VariableId);
        }

        private Dictionary<String, Guid> buildParamDict()
        {
            Dictionary<String, Guid> dict = new Dictionary<string, Guid>();
            List<Guid> paramList = getParameterList();
            foreach (Guid id in paramList)
            {
                ScalarDefinition sDef = ScalarManager2.Instance.GetScalarDefinition(id);
                IVariableDisplay variable = VariablesManager.Instance.FindVariable(sDef.VariableId);
                // Unnamed or unknown variables are skipped. Names must be unique after
                // lowercasing: Dictionary.Add throws ArgumentException on a repeat such as "Temp"
                // and "temp".
                if (variable != null && variable.Name != String.Empty)
                {
                    dict.Add(variable.Name.ToLowerInvariant(), id);
                }
            }
            return dict;
        }

        private IVariablePreferences prefs
        {
            // Preferences and the instrument are fetched from the application object on each
            // access.
            get { return (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences; }
        }

        private IInstrument instrument
        {
            get { return (MainApp.App as IHasInstrument).Instrument; }
        }
    }
}

using CommonServiceLocator;
using System;
using System.Collections.Generic;
using Unity;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using TANotificationCenter;
using CalroVex.Common.MercuryDeviceSupport;

using CalroVex.Utils;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// This class implements IRealTimeParamProxy for mercury instruments
    /// </summary>
    public class RealTimeParamProxyMercury : IRealTimeParamProxy
    {
        ISignalsService _signalService;
        private MercuryInstrumentTypes _instrType;
        private IMercuryInstrRunProxy _mercuryProxy;
        IExecutionService _executionService;

        /// <summary>
        /// constructor takes an instrument object in _iinstrument
        /// </summary>
        /// <param name="instr">Parent instrument</param>
        public RealTimeParamProxyMercury(IInstrument instr) 
        {
            // Both casts throw InvalidCastException if the instrument is not a control proxy or
            // its command proxy is not a run proxy.
            IInstrControlProxy _instrumentControlProxy = (IInstrControlProxy)instr;
            _mercuryProxy = (IMercuryInstrRunProxy)_instrumentControlProxy.command_proxy;

            // Services come from the shared container rather than from the instrument, so the
            // instrument type is read from the container's instrument, not from the instrument
            // passed in.
            var container = ServiceLocator.Current.GetInstance<Unity.IUnityContainer>();

            _signalService = container.Resolve<ISignalsService>();
            IMercuryInstrument _mercuryInstr = container.Resolve<IMercuryInstrument>();
            _instrType = _mercuryInstr.GetInstrumentType;

            _executionService = container.Resolve<IExecutionService>();
        }

        /// <summary>
        /// Gets a list of all signal names available for an instrument.
        /// </summary>
        public List<string> SignalNames
        {
            get
            {
                List<string> returnStrings = new List<string>();
                // Only the long display name is returned, and variables without display data are
                // left out, so every name listed can be resolved by the lookup below.
                foreach (int key in _signalService.Keys(_instrType))
                {
                    IMercuryVariable variable = _signalService.Find(_instrType, key);
                    if (variable.VariableDisplay == null)
                        continue;

                    string shortName = variable.VariableDisplay.ShortName;
                    string longName = variable.VariableDisplay.Name;

                    returnStrings.Add(longName);
                }
                return returnStrings;
            }
        }

        /// <summary>
        /// gets the guid that uniquely identifies the variable name
        /// </summary>
        /// <param name="signalName">singal name</param>
        /// <returns></returns>
        public Guid GetSignalNameGuid(string signalName)
        {
            // An unknown name yields key -1, which is still passed to the signal service below.
            int key = findKey(signalName);

            IMercuryVariable variable = _signalService.Find(_instrType, key);
            if (variable != null && variable.VariableDisplay != null)
                return variable.VariableDisplay.Id;

            // Empty Guid signals that the variable is unknown or has no display data.
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the current value for the given realtime parameter.
        /// </summary>
        /// <param name="signalName">Name of the parameter, as a string</param>
        /// <param name="bDisplayUnits">True for display units, false for SI</param>
        /// <returns></returns>
        public double GetSignalValue(string signalName, bool bDisplayUnits)
        {
            int key = findKey(signalName);

            IMercuryVariable variable = _signalService.Find(_instrType, key);

            // The raw proxy value is taken to be in display units; only the SI request converts
            // it.
            double value = _mercuryProxy.GetSignalValue(key);

            // Conversion happens in place through the ref argument.
            if (!bDisplayUnits)
                _signalService.Converter.FromDisplay(variable, ref value);

            return value;
        }


        /// <summary>
        /// Gets the current value for the given realtime parameter in engineering units.
        /// The value is taken from the signal value from instrument and formatted.
        /// </summary>
        /// <param name="signalName"></param>
        /// <param name="bDisplayUnits"></param>
        public string GetSignalValueString(string signalName, bool bDisplayUnits)
        {
            // The key is looked up a second time here because the value call does not expose it;
            // each lookup walks all keys.
            double realValue = GetSignalValue(signalName, bDisplayUnits);

            int key = findKey(signalName);
            IMercuryVariable variable = _signalService.Find(_instrType, key);

            // Formatting follows the global variable preferences, so the same value can render
            // differently when those preferences change.
            string convertedString = _signalService.Formatter.Format(prefs, variable, realValue);

            return convertedString;
        }

        /// <summary>
        /// Checks if the instrument has a realtime parameter calle signalName.
        /// </summary>
        /// <param name="signalName">the name of the realtime parameter</param>
        /// <returns></returns>
        public bool HasSignal(string signalName)
        {
            int key = findKey(signalName);
            // -1 is the not-found marker from the lookup, so names without display data also
            // report false.
            return ((key == -1) ? false : true);
        }

        /// <summary>
        /// Has no effect for mercury instruments.
        /// </summary>
        public void SetSignalString(string signalName, string signalValue)
        {
            // Intentionally empty so scripts written for other instruments can call it without
            // error.
            ;
        }

        /// <summary>
        /// wait for the instrument to refresh all real time values.
        /// </summary>
        /// <returns></returns>
        public bool WaitForRealTime()
        {
            // Returns false without blocking when nothing is running, since no fresh readings
            // would ever arrive and the wait could hang.
            if ((MainApp.App as IHasInstrument).Instrument.RunState == RunState.Idle && !_executionService.Started)
            {
                return false;
            }
            // Blocks until the next realtime-signals notification; there is no timeout here.
            NotificationCenter.Manager.waitFor("II_REALTIMESIGNALS");
            return true;
        }

        /// <summary>
        /// Find the variable name from the signal map
        /// </summary>
        /// <param name="signalName">name of the signal</param>
        /// <returns>variable name</returns>
        /// this method is not intented to be called from python code.
        private int findKey(string signalName)
        {
            // We don't have a direct lookup for name in this collection
            int keyReturn = -1;
            foreach (int key in _signalService.Keys(_instrType))
            {
                IMercuryVariable variable = _signalService.Find(_instrType, key);
                // Matches the long display name exactly and case-sensitively; the first match wins
                // if names repeat.
                if (variable.VariableDisplay != null && variable.VariableDisplay.Name == signalName)
                {
                    keyReturn = key;
                    break;
                }
            }
            return keyReturn;
        }

        /// <summary>
        /// Retrieve the global preferences
        /// </summary>
        /// <returns>global preferences</returns>
        /// this method is not intented to be called from python code.
        private IVariablePreferences prefs
        {
            get
            {
                return (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            }
        }

        /// <summary>
        /// For debugging
        /// </summary>
        private void dump()
        {
            int count = _signalService.Keys(_instrType).Count;

            // Assumes keys run from 0 to count-1, unlike the other methods, which enumerate the
            // actual keys.
            for (int key = 0; key < count; key++)
            {
                IMercuryVariable variable = _signalService.Find(_instrType, key);

                if (variable == null || variable.VariableDisplay == null)
                    continue;

                string longName = variable.VariableDisplay.Name;

                double rawValue = _mercuryProxy.GetSignalValue(key);

                // Each iteration repeats a full name lookup, so the loop is quadratic in the
                // number of signals.
                double displayValue = GetSignalValue(longName, true);
            }
        }
    }
}

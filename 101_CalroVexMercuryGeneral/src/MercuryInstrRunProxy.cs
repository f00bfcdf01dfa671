/*
 * Implements IMercuryInstrRunProxy over a generic IInstrument. Run state and online status are
 * read straight from that instrument, and signal values come from the real-time status of an
 * IMercuryInstrument. ISignalsService is resolved once in the constructor, while the
 * IMercuryInstrument is fetched from the Unity container on every access. Most command members
 * report "<name> is not supported on this instrument." through PyNotify and return false or a
 * default. A few throw NotSupportedException instead. Standby temperature is the only command that
 * acts: it sends a SetStandbyTemperature request to the instrument. Nearly all commands are
 * virtual, so instrument-specific subclasses can replace single commands.
 */
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils.PyThunk.Units;
using Unity;

namespace CalroVex.Mercury.General
{
    public class MercuryInstrRunProxy : IMercuryInstrRunProxy
    {
        /// <summary>
        /// Set by the constructor; it supplies RunState and IsOnline and receives the request built
        /// in SetIsoTemp.
        /// </summary>
        protected IInstrument _iinstrument;
        /// <summary>
        /// Used by SignalSet to turn a signal ID into its display variable for the current
        /// instrument type.
        /// </summary>
        protected ISignalsService _signalsService;


        /// <summary>
        /// The Variable ID constants for the DSC RealTime Variables we should be 
        /// exposing to the user
        /// </summary>
        private readonly Guid[] dscRealTimeVariables = new Guid[]
        {
            ThermalCommon.ThermalVariableConstants.SampleTC,
            CommonComponents.Variables.VariableConstants.HeatFlow,
            ThermalCommon.ThermalVariableConstants.DirectHeatCapacity,
            ThermalCommon.ThermalVariableConstants.Modulated_TotalHeatFlowFinal,
            ThermalCommon.ThermalVariableConstants.Modulated_ReversingHeatFlowFinal,
            ThermalCommon.ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal,
            ThermalCommon.ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal,
            ThermalCommon.ThermalVariableConstants.Modulated_HeatCapacityNonReversingFinal              
        };

        /// <summary>
        /// The Variable ID constants for the TGA RealTime Variables we should be 
        /// exposing to the user
        /// </summary>
        private readonly Guid[] tgaRealTimeVariables = new Guid[]
        {
            ThermalCommon.ThermalVariableConstants.SampleTemperature,
            ThermalCommon.ThermalVariableConstants.Weight,
        };





        /// <summary>
        /// Both resolutions use the global service locator, so it must be configured before a proxy
        /// is built; any exception from them propagates out of the constructor.
        /// </summary>
        public MercuryInstrRunProxy(IInstrument iinstrument)
        {
            _iinstrument =  iinstrument;



            var lContainer = ServiceLocator.Current.GetInstance<Unity.IUnityContainer>();

            // Grab SignalService
            _signalsService = lContainer.Resolve<ISignalsService>();

        }


   
        /// <summary>
        /// Read from the instrument on every access; nothing is cached here.
        /// </summary>
        public RunState InstrumentRunState
        {
            get
            {
                return _iinstrument.RunState;
            }
        }

        /// <summary>
        /// The enum member's name, such as it is produced by RunState.ToString().
        /// </summary>
        public string InstrumentRunStateString
        {
            get
            {
                return InstrumentRunState.ToString();
            }
        }

        public bool IsOnline
        {
            get
            {
                return _iinstrument.IsOnline;
            }
        }

        /// <summary>
        /// Lists display names in the order the instrument returns its IDs at the ThermalAnalyst
        /// level. Each name is also written to the console. The IMercuryInstrument is resolved
        /// again on each access inside the loop.
        /// </summary>
        public List<string> SignalSet
        {
            get
            {
                List<string> result = new List<string>();

                foreach(int variableID in mercuryInstrument.GetRealTimeSignalList(ApplicationUserLevel.ThermalAnalyst))
                {
                    var variable = _signalsService.Find(mercuryInstrument.GetInstrumentType, variableID);
                    Console.WriteLine(variable.VariableDisplay.Name);

                    result.Add(variable.VariableDisplay.Name);

                }

                return result;
            }
        }

        /// <summary>
        /// Returns a signal value based on its key id. For now this is sloppy
        /// implementation. We should eventually handle all values 
        /// by providing a query interface similar to qdata
        /// </summary>
        public double GetSignalValue(int key)
        {
            // Treats key as a 1-based position in the instrument's real-time SignalList. With five
            // values, key 1 reads SignalList[0], key 5 reads SignalList[4], and keys 0 or 6 return
            // NaN. NaN is also returned when the status is not a MercuryRealTimeSignalsStatus.
            var status = mercuryInstrument.Cortex.RealTimeSignalsStatus as CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryRealTimeSignalsStatus;

            //Note: this ia a hack!!!!!!!
            
            var name = mercuryInstrument.SignalIdToName(key);
            // The null test comes first, so with a missing status the || stops before SignalList
            // is touched.
            if (status == null || key < 1 || key > status.SignalList.Count())
                return double.NaN;
            return status.SignalList[key-1];
        }



        #region COMMANDS
        #region META


        /// <summary>
        /// Throws rather than notifying, unlike the gap and motor commands further down.
        /// </summary>
        public object GetCalibrationForm(string calFormName)
        {
            throw new NotSupportedException();
        }


        #endregion
        #region TEMPERATURE
        /// <summary>
        /// Both Soak overloads throw NotSupportedException.
        /// </summary>
        public void Soak(double waitTime)
        {            
            throw new NotSupportedException();
        }

        public void Soak(double waitTime, TimeUnits timeUnits)
        {
            throw new NotSupportedException();
        }



        
        public bool Equilibrate(double waitTime)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Converts waitTime to internal time units and passes it to the one-argument overload.
        /// That overload throws, so this call ends in NotSupportedException unless a subclass
        /// overrides this overload.
        /// </summary>
        public virtual bool Equilibrate(double waitTime, TimeUnits timeUnits)
        {
            return Equilibrate(UnitsHandlerBase.ToInternal(waitTime, timeUnits));
        }
        #endregion
        #region SETTINGS


        /// <summary>
        /// Settings commands throw, while the gap, motor and accessory commands notify and return
        /// false.
        /// </summary>
        public bool LoadInstrumentSettings(string fileName)
        {
            throw new NotSupportedException();
        }

        public bool Reset()
        {
            throw new NotSupportedException();
        }

        public bool SaveInstrumentSettings(string fileName)
        {
            throw new NotSupportedException();
        }


        #endregion
        #region GAP
        /// <summary>
        /// Same message and false result as NotifyNotSupported, written out inline.
        /// </summary>
        public virtual bool TareTransducer(bool tareFlag)
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, "TareTransducer is not supported on this instrument.");
            return false;
        }


        public virtual bool GapAutoTension(bool isTension, double force, double window, double maxDistDown, double maxDistUp, bool setInitial, bool returnToWindow)
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, "GapAutoTension is not supported on this instrument.");
            return false;
        }

        public virtual bool GapAutoTension(bool isTension, double force, double window, ForceUnits forceUnits, double maxDistDown, double maxDistUp, GapUnits gapUnits, bool setInitial, bool returnToWindow)
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, "GapAutoTension is not supported on this instrument.");
            return false;
        }

        public virtual bool MotorTareDisplacement()
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, "MotorTareDisplacement is not supported on this instrument.");
            return false;
        }


        public virtual bool GapCommand(GapCmdType gapCmd)
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, "GapCommand is not supported on this instrument.");
            return false;
        }


        /// <summary>
        /// From here on the commands use NotifyNotSupported, which posts a CommandFailure notice
        /// and returns false.
        /// </summary>
        public virtual bool GapZero()
        {
            return NotifyNotSupported("GapZero"); 
        }

        public virtual bool GapTare()
        {
                      return NotifyNotSupported("GapTare"); 
        }

        public virtual bool GapSet(double gapCmd, GapUnits gapUnits)
        {
                      return NotifyNotSupported("GapSet"); 
        }

        public virtual bool GapMoveRate(double rateCmd, double time, double forceLimit)
        {
                      return NotifyNotSupported("GapMoveRate"); 
        }

        public virtual bool GapMoveForce(double forceCmd, double time, double maxRate)
        {
                      return NotifyNotSupported("GapMoveForce"); 
        }

        public virtual bool GapHoldForce(double forceCmd, ForceUnits forceUnits)
        {
                      return NotifyNotSupported("GapHoldForce"); 
        }

        public virtual bool GapStop()
        {
                      return NotifyNotSupported("GapStop"); 
        }
        #endregion
        #region MECHANICAL

        public virtual bool SetTransducerMode(TransducerMode mode)
        {
                      return NotifyNotSupported("SetTransducerMode"); 
        }


        public virtual bool SetTranducerRange(TransducerRange range)
        {
                      return NotifyNotSupported("SetTranducerRange"); 
        }

        /// <summary>
        /// Delegates to SetTranducerRange, so a subclass that overrides that method changes both
        /// spellings.
        /// </summary>
        public virtual bool SetTransducerRange(TransducerRange range)
        {
            return SetTranducerRange(range);
        }

        /// <summary>
        /// Returns 0.0 after notifying; a caller can tell this from a real zero only through the
        /// notification.
        /// </summary>
        public virtual double StressConstant
        {
            get
            {
                return NotifyNotSupportedValue("StressConstant", 0.0);
            }
        }

        public virtual double StrainConstant
        {
            get
            {
                return NotifyNotSupportedValue("StrainConstant", 0.0);
            }
        }
        public virtual MotorCmdMode MotorStatus
        {
            get
            {
                // default(MotorCmdMode) is the enum's zero value.
                return NotifyNotSupportedValue("MotorStatus", default(MotorCmdMode));
            }
        }


        public virtual bool TareDisplacement()
        {
                      return NotifyNotSupported("TareDisplacement"); 
        }


        public virtual bool MotorStop(bool lockMotor)
        {
                      return NotifyNotSupported("MotorStop"); 
        }


        #endregion
        #region MOTOR MANUAL CONTROL COMMANDS

        public virtual bool MotorGotoStrain(double positionCmd, DisplacementUnits displUnits)
        {
            return NotifyNotSupported("MotorGotoStrain");
        }

        public virtual bool MotorGotoPosition(double positionCmd)
        {
            return NotifyNotSupported("MotorGotoPosition");
        }

        public virtual bool MotorStepPosition(double positionCmd)
        {
            return NotifyNotSupported("MotorStepPosition");
        }

        public virtual bool MotorStepStrain(double strainCmd, DisplacementUnits displUnits)
        {
            return NotifyNotSupported("MotorStepStrain");
        }
        public virtual bool MotorStepTorque(double torqueCmd)
        {
            return NotifyNotSupported("MotorStepTorque");
        }

        public virtual bool MotorStepStress(double stressCmd, CreepUnits creepUnits)
        {
            return NotifyNotSupported("MotorStepStress");
        }
        public virtual bool MotorStepRate(double rateCmd)
        {
            return NotifyNotSupported("MotorStepRate");
        }

        public virtual bool MotorStepShearRate(double rateCmd, AngularVelocityUnits rateUnits)
        {
            return NotifyNotSupported("MotorStepShearRate");
        }

        public virtual bool MotorOscDisplacement(double frequency, double displacement)
        {
            return NotifyNotSupported("MotorOscDisplacement");
        }

        public virtual bool MotorOscStrain(double frequency, FrequencyUnits freqUnits, double strain, DisplacementUnits displUnits)
        {
            return NotifyNotSupported("MotorOscStrain");
        }


        public virtual bool MotorOscTorque(double frequency, double torque)
        {
            return NotifyNotSupported("MotorOscTorque");
        }

        public virtual bool MotorOscStress(double frequency, double stress)
        {
            return NotifyNotSupported("MotorOscStress");
        }
        public virtual bool MotorGotoHomePostion()
        {
            return NotifyNotSupported("MotorGotoHomePostion");
        }

        public virtual bool MotorGotoAlignmentPosition()
        {
            return NotifyNotSupported("MotorGotoAlignmentPosition");
        }
        #endregion
        #region SAMPLE CHANGER

        /// <summary>
        /// An alternate to sending the raw bit field: SetAutoTension(double force, double sensitivity, double maxUp, double maxDown, int options)
        /// It should be overriden by proxies that require manipulating the options bit field to support gap auto tension 
        /// </summary>
        /// <param name="force"></param>
        /// <param name="sensitivity">The magntitude of the force change that must be sensed before moving the sample up.</param>
        /// <returns></returns>
        public virtual bool SetAutoTension(double force, double sensitivity, double maxUp, double maxDown, int options)
        {
            // Both SetAutoTension overloads report the same feature name, so their notifications
            // look identical.
            return NotifyNotSupported("SetAutoTension");
        }

        /// <summary>
        /// A special implementation of  SetAutoTension(double force, double sensitivity, double maxUp, double maxDown, int options) that doesn't require the options bit field and other params
        /// </summary>
        /// <param name="force"></param>
        /// <param name="sensitivity"></param>
        /// <returns></returns>
        public virtual bool SetAutoTension(double force, double sensitivity = double.NaN)
        {
            // sensitivity defaults to NaN when omitted; this implementation ignores both
            // arguments.
            return NotifyNotSupported("SetAutoTension");
        }


        /// <summary>
        /// Set/get whether smart swap is on.
        /// </summary>
        public virtual bool SmartSwapEnabled
        {
            get
            {
                return NotifyNotSupportedValue("SmartSwapEnabled", false);
            }
            set
            {
                // The assigned value is ignored; a later read still returns false.
                NotifyNotSupported("SmartSwapEnabled");
            }
        }

        public virtual bool SupportsSmartSwap
        {
            get
            {
                return NotifyNotSupportedValue("SupportsSmartSwap", false);
            }
        }

        /// <summary>
        /// Set whether smart swap is on.
        /// </summary>
        public virtual bool SetSmartSwap(bool bEnable)
        {
            return NotifyNotSupported("SetSmartSwap");
        }

        #endregion
        #region ACCESSORIES
        public virtual bool SetStandbyTemperature(double temperature, TemperatureUnits units)
        {
            // Units pass through unchanged; the actual work happens in SetIsoTemp.
            return SetIsoTemp(temperature, units);
        }

        public virtual bool SetCoolerOn()
        {
            return NotifyNotSupported("SetCoolerOn");
        }

        public virtual bool SetCoolerOff()
        {
            return NotifyNotSupported("SetCoolerOff");
        }

        public virtual bool EventOneOn()
        {
            return NotifyNotSupported("EventOneOn");
        }

        public virtual bool EventOneOff()
        {
            return NotifyNotSupported("EventOneOff");
        }

        public virtual bool EventTwoOn()
        {
            return NotifyNotSupported("EventTwoOn");
        }

        public virtual bool EventTwoOff()
        {
            return NotifyNotSupported("EventTwoOff");
        }

        public virtual bool AirCoolOn()
        {
            return NotifyNotSupported("AirCoolOn");
        }

        public virtual bool AirCoolOff()
        {
            return NotifyNotSupported("AirCoolOff");
        }

        public virtual bool OpenLid()
        {
            return NotifyNotSupported("OpenLid");
        }

        public virtual bool CloseLid()
        {
            return NotifyNotSupported("CloseLid");
        }

        public virtual bool AutosamplerReset()
        {
            return NotifyNotSupported("AutosamplerReset");
        }

        public virtual bool UnloadSample()
        {
            return NotifyNotSupported("UnloadSample");
        }

        public virtual bool UnloadReference()
        {
            return NotifyNotSupported("UnloadReference");
        }


        /// <summary>
        /// Sends a SetStandbyTemperature request with Facility "MercuryInstrRunProxy" and InfoEx
        /// entries "units" and "value". The value is cast to float, which keeps about seven
        /// significant digits, so 25.123456789 is sent as roughly 25.12346. It returns true
        /// whatever HandleRequest does, and it is not virtual.
        /// </summary>
        public bool SetIsoTemp(double value, TemperatureUnits units)
        {
            (this._iinstrument as CalroVex.AppCommonContainer.AppCommonInstrument).HandleRequest(new RequestCenter.Request

            {
                Facility = "MercuryInstrRunProxy",
                Command = "SetStandbyTemperature",
                InfoEx = new System.Collections.Generic.Dictionary<string, object>
                    {
                        { "units", units},
                        { "value", (float)value },
                    }

            });            
            return true;
        }




        #endregion
        #region LIMIT TESTS
        /// <summary>
        /// Reading this property throws NotSupportedException.
        /// </summary>
        public IInstrControlLimits limits_proxy => throw new NotSupportedException();
        #endregion LIMIT TESTS        
        #endregion COMMANDS

        #region Private Methods
        /// <summary>
        /// Shared by most command stubs; returning false lets a command end with a single return
        /// statement.
        /// </summary>
        private bool NotifyNotSupported(string feature)
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, feature + " is not supported on this instrument.");
            return false;
        }

        /// <summary>
        /// Same notice as NotifyNotSupported, but hands back the caller's fallback so properties of
        /// any type can use it.
        /// </summary>
        private T NotifyNotSupportedValue<T>(string feature, T value)
        {
            PyNotify.NotifyInfo(PyNotifyId.CommandFailure, feature + " is not supported on this instrument.");
            return value;
        }

        /// <summary>
        /// Resolved from the container on each access, so every call uses whatever
        /// IMercuryInstrument is registered at that moment.
        /// </summary>
        private IMercuryInstrument mercuryInstrument
        {
            get
            {
                var lContainer = ServiceLocator.Current.GetInstance<Unity.IUnityContainer>();

                return lContainer.Resolve<IMercuryInstrument>();
            }
        }




        #endregion
    }
}

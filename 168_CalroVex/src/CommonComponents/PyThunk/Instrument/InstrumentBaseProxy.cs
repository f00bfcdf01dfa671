using TANotificationCenter;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// This is for primary and common instrument features for Python.
    /// </summary>
    public abstract class InstrumentBaseProxy : IInstrumentProxy, IInstrControlProxy
    {
        /// <summary>
        /// Take in an IInstrument instance and then based on instrument type,
        /// return the correct specific proxy.  This happens at boot or when
        /// attaching a new proxy (i.e. switching tabs).
        /// </summary>
        /// <param name="instr"></param>
        /// <returns></returns>
        public static IInstrumentProxy GetInstrumentProxy( IInstrument instr )
        {
            // Only the type is examined, so a null instrument throws here before any proxy is
            // built; callers must pass a live instance.
            switch ( instr.InstrumentType )
            {
                // Each case group maps models to the one proxy family that handles them; adding a
                // model means adding its type to exactly one group.
                case InstrumentType.MercuryTGA:
                case InstrumentType.MercuryDSC:
                case InstrumentType.InstrumentTypeMercuryTGAAdvanced:
                case InstrumentType.InstrumentTypeMercuryTGAPremier:
                case InstrumentType.InstrumentTypeMercuryTGARCVacuum:
                    {
                        return new InstrumentMercuryProxy( instr );
                    }

                case InstrumentType.InstrumentTypeDTA:
                case InstrumentType.InstrumentTypeAres:
                case InstrumentType.InstrumentTypeRSA:
                case InstrumentType.AresG2:
                case InstrumentType.RSAG2:
                    {
                        return new InstrumentAresProxy( instr );
                    }

                case InstrumentType.InstrumentTypeAR:
                case InstrumentType.DHR1:
                case InstrumentType.DHR2:
                case InstrumentType.DHR3:
                case InstrumentType.HR10:
                case InstrumentType.HR20:
                case InstrumentType.HR30:
                    {
                        return new InstrumentDHRProxy( instr );
                    }

                case InstrumentType.InstrumentDiscoveryDSC:
                case InstrumentType.InstrumentDiscoveryDSCHighFlux:
                    {
                        return new InstrumentDiscoveryProxy( instr );
                    }

                case InstrumentType.DSC2500:
                case InstrumentType.InstrumentDiscoveryMultiHeadAutosampler:
                    {
                        return new DSCInstrumentProxy( instr );
                    }

                case InstrumentType.InstrumentDiscoveryTGA:
                    {
                        return new TGAInstrumentProxy( instr );
                    }

                // Any type not listed fails loudly instead of falling back to a generic proxy, so
                // new models must be added here before scripts can attach to them.
                default:
                    {
                        throw new NotImplementedException( "TriosProxy: unsupported instrument type" );
                    }
            }
        }
        /// <summary>
        /// Keep pointer to IInstrument object.
        /// </summary>
        /// <param name="instr"></param>
        public InstrumentBaseProxy( IInstrument instr )
        {
            // Null is accepted and stored; IsValid then reports false and the name, serial and
            // type getters return empty strings instead of throwing.
            _instrument = instr;
        }
        /// <summary>
        /// Primary common methods.
        /// </summary>
        /// 
        public abstract bool RunProcedureFile( string procFileName );
        public abstract bool LoadProcedureFile( string procedureName );	//loads and display procedure.

        public abstract bool RunTest();
        /// <summary>
        /// This is now moved into subclasses with their specific
        /// overloads to run specific procedures.  This is for backwards
        /// compatible API (like older scripts).
        /// </summary>
        public abstract void CreateNewExperiment();

        /// <summary>
        /// Base returns null rather than an empty dictionary, so callers must null-check when the
        /// subclass does not override this.
        /// </summary>
        public virtual Dictionary<string, string> GetExperimentProperties()
        {
            return null;
        }

        /// <summary>
        /// This returns if the instrument object is valid.
        /// This will also use the status of the instrument
        /// object to determine if the instrument is online
        /// (communicating).
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Validity is only a null check; whether the instrument communicates is reported
                // separately by IsOnline.
                return ( ( null != _instrument ) ? true : false );
            }
        }
        public bool IsOnline
        {
            get
            {
                if ( !IsValid )
                {
                    return false;
                }
                return _instrument.IsOnline;
            }
        }

        // show instrument name
        public string Name
        {
            get
            {
                if ( !IsValid )
                {
                    return "";
                }
                return _instrument.Name;
            }
        }
        /// <summary>
        /// show instrument serial Number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                if ( !IsValid )
                {
                    return "";
                }
                return _instrument.SerialNumber;
            }

        }
        // return instrument run state
        public RunState InstrRunState
        {
            // Unlike the other getters this does not check IsValid, so it throws on a proxy built
            // with a null instrument.
            get
            {
                return _instrument.RunState;
            }
        }
        // return instrument can run the procedure/test
        public bool CanRun
        {
            get
            {
                // All four conditions must hold: a valid instrument that can run, and an active
                // document that is a results document which itself agrees it can run. The is-check
                // guards the cast in the last clause.
                return IsValid
                    && _instrument.CanRun
                    && ( ( CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp ).ActiveDoc is IResultsDoc )
                    && ( ( CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp ).ActiveDoc as IResultsDoc ).CheckCanRun();
            }
        }
        // show instrument type name
        public string InstrumentTypeName
        {
            get
            {
                if ( !IsValid )
                {
                    return "";
                }
                return _instrument.InstrumentTypeName;
            }
        }
        //return embeded IInstrument object
        public IInstrument Instrument
        {
            get
            {
                return _instrument;
            }
        }
        public virtual string CurrentGeometryType
        {
            get
            {
                // Unsupported features notify the script and hand back a placeholder value so the
                // script keeps running instead of failing.
                return NotifyNotSupportedValue<string>( "CurrentGeometryType",
                                                        "Unknown" );
            }
        }
        public virtual string IsQueueEmptyAsYesNoString
        {
            get
            {
                return NotifyNotSupportedValue<string>( "IsQueueEmptyAsYesNoString",
                                          string.Empty );
            }
        }


        //check the instrument type name
        public bool IsInstrumentType( string instrumentTypeName )
        {
            // Comparison ignores case under the current culture, so "dhr" and "DHR" match.
            return ( String.Compare( instrumentTypeName,
                                     InstrumentTypeName,
                                     StringComparison.CurrentCultureIgnoreCase ) == 0 );
        }

        /// <summary>
        /// modify the parameters of step [stepIndex] in active procedure
        /// </summary>
        /// <param name="stepIndex">Zero based index of the step to be modified</param>
        /// <param name="paramName">Parameter name as defined for the particular parameter</param>
        /// <param name="paramValue">the new value of the parameter</param>
        /// <returns>true if success, false if the step index is out of range</returns>
        public virtual bool ModifyActiveProcedureStep( int stepIndex, string paramName, object paramValue )
        {
            // Throws rather than returning false, so scripts on instruments without an override
            // stop here unless they catch the exception.
            throw new NotImplementedException( "ModifyActiveProcedureStep in IInstrumentProxy is not implemented" );
        }
        /// <summary>
        /// This blocks the python script from completing until the instrument
        /// is finished with the test.  This is mostly for no user interaction
        /// processes.  If there is user interaction, then it would not
        /// complete ever.  Be careful.
        /// </summary>
        public virtual bool WaitForIdle()
        {
            // The loop body runs at least once, so every call waits at least 2 seconds even when
            // the instrument is already idle.
            do
            {
                System.Threading.Thread.Sleep( 2000 );
            } while ( RunState.RunStateIdle != InstrRunState );

            // The result is false whenever the loop ended on a state other than idle, so callers
            // can tell an idle finish from any other exit.
            return ( RunState.RunStateIdle == InstrRunState );
        }

        /// <summary>
        /// This is used to stop the current test.  This is
        /// non-blocking (goes on to the next py line and
        /// does not wait).
        /// </summary>
        public void StopTest()
        {
            if ( IsValid )
            {
                // False is passed straight through to the instrument and the call returns at once,
                // without waiting for the test to actually stop.
                _instrument.StopTest( false );
            }
        }

        /// <summary>
        /// Clears the current procedure (method) on the instrument
        /// by creating a new experiment.
        /// </summary>
        public virtual void NewExperiment()
        {
            this.CreateNewExperiment();
        }


        /// <summary>
        /// Setup the sample and pan information.
        /// </summary>
        /// <param name="sample_number"></param>
        /// <param name="sample_size"></param>
        /// <param name="sample_mass"></param>
        /// <param name="ref_number"></param>
        /// <param name="ref_mass"></param>
        public virtual void SetSamplePanInformation( int sample_number,
                                                     double sample_size,
                                                     double sample_mass,
                                                     int ref_number,
                                                     double ref_mass )
        {
            this.NotifyNotSupported( "SetSamplePanInformation" );
        }
        /// <summary>
        /// provides an interface to set and get real time parameters of specific methods
        /// e.g. set the furnace temperature during a TGA Isothermal procedure.
        /// </summary>
        public IRealTimeParamProxy RealTimeParameters { get; protected set; }

        /// <summary>
        /// Sets the sample information used for the test.
        /// </summary>
        /// <param name="sampleName">Name of sample</param>
        /// <param name="operatorsName">Name of operator</param>
        /// <param name="notes">Notes for the test.</param>
        /// <param name="project">Value for project name</param>
        public virtual bool SetSampleInformation( string sampleName, string operatorsName,
                                        string notes, string project )
        {
            // Delegates to the shared procedure helper of the application; the result of that
            // helper is returned unchanged.
            return ( (IHasPyThunkInterfaceFactory)CalroVex.Utils.MainApp.App ).PyThunkInterfaceFactory.ProcHelper.SetSampleInformation( sampleName,
                operatorsName, notes, project );
        }

        /// <summary>
        /// Interactively get sample information.
        /// Fires UI, gets update from user.
        /// </summary>
        public virtual bool QuerySampleInformation()
        {
            string sampleName = null;
            string operatorName = null;
            string notes = null;
            string project = null;

            bool bUpdate = false;

            // The dialog must run on the UI thread; the script thread blocks here until the lambda
            // sets bUpdate and the ref values.
            Utils.MainApp.App.InvokeForUI( new Action( () =>
            {
                bUpdate = this.FormHelper.QuerySampleName( ref sampleName, ref operatorName,
                    ref notes, ref project );
            } ) );

            // A cancelled or unchanged dialog leaves the sample information untouched and reports
            // false.
            if ( !bUpdate )
            {
                return false;
            }

            return SetSampleInformation( sampleName, operatorName, notes, project );
        }

        /// <summary>
        /// insert a step into procedure
        /// </summary>
        /// <param name="stepName">name of the method</param>
        /// <param name="parameters">custom object of parameters</param>
        public virtual void InsertStep( string stepName, object parameters )
        {
            // The base version does nothing, so the call silently has no effect on instruments
            // that do not override it.
            return;
        }

        //----------------------------------
        #region Geometry

        /// <summary>
        /// return a geometry parameter's value as a property to the caller.
        /// This is because different instrument will have different geometry
        /// parameters and system may already use them internally with index values.
        /// </summary>
        /// <param name="parameterIdText"></param>
        /// <returns></returns>
        public virtual string GetGeometryParameterValueText(string parameterIdText)
        {
            return NotifyNotSupportedValue<string>( "GetGeometryParameterValueText",
                                                    string.Empty );
        }
        /// <summary>
        /// Set a value to the parameter
        /// </summary>
        /// <param name="parameterIdText"></param>
        /// <param name="value"></param>
        public virtual void SetGeometryParameterValue(string parameterIdText, double value)
        {
            this.NotifyNotSupported( "SetGeometryParameterValue" );
        }

        /// <summary>
        /// This asks and lets user select a geometry from a list.
        /// Modal dialog and uses a property as this supports
        /// scripting to handle any situation.
        /// </summary>
        public virtual void SelectActiveGeometry()
        {
            this.NotifyNotSupported( "SelectActiveGeometry" );
        }
        /// <summary>
        /// Programmatically select a proper geometry by name
        /// </summary>
        /// <param name="geomFileName"></param>
        public virtual GeometryProxy SetActiveGeometry( string geomFileName )
        {
            this.NotifyNotSupported( "SetActiveGeometry" );
            // Callers get null after the notification and must check it before using the geometry.
            return null;
        }


        #endregion


        //---------------------------------------------------------------
        // This is to support the TriosDoc's access patterns to the instrument
        //---------------------------------------------------------------
        #region IInstrControlProxy interface
        public virtual IInstrRunProxy command_proxy
        {
            get
            {
                // These control proxies forward only if the wrapped instrument itself implements
                // the interface; otherwise they return null.
                IInstrControlProxy p = _instrument as IInstrControlProxy;
                if ( null != p )
                {
                    return p.command_proxy;
                }
                return null;
            }
        }
        public virtual IInstrStatusProxy status_proxy
        {
            get
            {
                IInstrControlProxy p = _instrument as IInstrControlProxy;
                if ( null != p )
                {
                    return p.status_proxy;
                }
                return null;
            }
        }
        public virtual ICalibrationProxyBase calibration_proxy
        {
            get
            {
                IInstrControlProxy p = _instrument as IInstrControlProxy;
                if ( null != p )
                {
                    return p.calibration_proxy;
                }
                return null;
            }
        }
        public IInstrControlLimits limits_proxy
        {
            get
            {
                // No null guard: if command_proxy is null this throws a NullReferenceException.
                return this.command_proxy.limits_proxy;
            }
        }

        public IInstrControlLimits Limits
        {
            get
            {
                return this.limits_proxy as IInstrControlLimits;
            }
        }
        /// <summary>
        /// Access to common PyThunk form helper
        /// </summary>

        protected IFormHandler FormHelper
        {
            get
            {
                return ( (IHasPyThunkInterfaceFactory)Utils.MainApp.App ).PyThunkInterfaceFactory.FormHandler;
            }
        }

        protected IProcedureHelper ProcHelper
        {
            get
            {
                return ( (IHasPyThunkInterfaceFactory)Utils.MainApp.App ).PyThunkInterfaceFactory.ProcHelper;
            }
        }

        #endregion
        //---------------------------------------------------------------
        // end This is to support the TriosDoc's access patterns to the instrument
        //---------------------------------------------------------------
        #region Protected methods
        /// <summary>
        /// This is the backing store for the actual instrument.
        /// Protected for common outside API help.
        /// It holds the TInstrument that backs this proxy.
        /// </summary>
        protected IInstrument _instrument;

        //---------------------------------------------------------------------------------
        public virtual bool Calibrate( int which )
        {
            throw new NotImplementedException( "Calibrate(int) in IInstrumentProxy is not implemented" );
        }

        public virtual bool Calibrate( string which )
        {
            throw new NotImplementedException( "Calibrate(string) in IInstrumentProxy is not implemented" );
        }

        protected bool NotifyNotSupported( string feature )
        {
            // Reported as information, not an error, so a script calling an unsupported feature
            // keeps running.
            PyNotify.NotifyInfo( PyNotifyId.NotImplemented,
                feature + " is not supported on this instrument." );
            return false;
        }

        protected T NotifyNotSupportedValue<T>( string feature, T value )
        {
            PyNotify.NotifyInfo( PyNotifyId.NotImplemented,
                feature + " is not supported on this instrument." );
            return value;
        }
        #endregion
    }

}

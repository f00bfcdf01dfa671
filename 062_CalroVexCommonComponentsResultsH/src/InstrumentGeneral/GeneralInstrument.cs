using System;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;


using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.Common.Variables;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Placeholder instrument for when none is connected. It cannot run, is never online, and its
    /// factories and identity members throw.
    /// </summary>
    public class GeneralInstrument : IInstrument
    {
        #region Fields

        IResultsFile _results;

        #endregion

        #region Construction


        /// <summary>
        /// Remote construction, needs default constructor for deserialize.
        /// </summary>
        public GeneralInstrument() { }

        /// <summary>
        /// The address is not stored, so this builds the same object as the default constructor.
        /// </summary>
        public GeneralInstrument(string ipAddr)
        {
            
        }
        #endregion

        #region Properties

        /// <summary>
        /// Instrument can have only one results.
        /// This is a little tricky if we are storing in our resout
        /// structure.
        /// </summary>
        public IResultsFile Results
        {
            get { return _results; }
            protected set
            {
                // Compares references, so setting the same results object again raises no event.
                // Setting null after real results does raise NewResults, with null results.
                bool newData = (value != _results);
                _results = value;

                // presently only time we want to fire is 
                // if we are new
                if (newData && NewResults != null)
                    NewResults(this, new NewResultsEventArgs(_results,
                        ResultsDocDefaultViewType.LastZoneSpreadsheetAndGraph));
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Generic Instrument
        /// </summary>
        public event EventHandler<NewResultsEventArgs> NewResults;
        #endregion


        public event EventHandler<RunStateEventArgs> RunStateChanged;


        #region Delegates
        public delegate void WaveformMatrixChange(ResultsMatrix rm, Guid id);
        #endregion

        public void SetUserLevel(UserLevels level)
        {
            
        }

        public object GetUIRequest()
        {
            return null;
        }

        #region Experimental document creation
        /// <summary>
        /// Can this instrument actually create an experiment document
        /// </summary>
        public bool CanCreateExperiments
        {
            get { return false; }
        }

        /// <summary>
        /// If supported, create an experimental document from http request.
        /// </summary>
        /// <returns>Experimetnal document.</returns>
        public IResultsFile CreateExperiment()
        {
            return null;
        }
        #endregion


        public void UpdateRibbonStates(object ribbonIn, int userlevel)
        {
            //not implemented
        }

        /// <summary>
        /// not implemented
        /// </summary>
        public IProcedureFactory ProcedureFactory
        {
            // Every factory getter throws, so callers must not ask this instrument to create
            // procedures, geometries, results files or views.
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public IGeometryFactory GeometryFactory
        {
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public IResultsFileFactory ResultsFileFactory
        {
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public virtual string Name
        {
            // Name and SerialNumber both return the unknown-instrument text. They are virtual so
            // subclasses can report real values.
            get { return CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.GeneralInstrument_Name_Unknown_Instrument; }
        }

       public virtual string SerialNumber
        {
            get { return CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.GeneralInstrument_Name_Unknown_Instrument; }
        }


        public CalroVex.Utils.IAppViewFactory AppViewFactory
        {
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public InstrumentType InstrumentType
        {
            // Throws instead of returning a type. InstrumentHelper's checks throw when this
            // instrument is the current one.
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public string InstrumentTypeName
        {
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public string ConnectionPoint
        {
            get { throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_); }
        }

        public void SendGeometry(IGeometry geometry)
        {
            throw new Exception(CalroVex.CommonComponents.ResultsHandler.Properties.ExceptionResources.LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_);
        }

        public void ProcedureGeometryChanged(IProcedure procedure)
        {
            //there is nothing to do here for a general instrument. 
            //We may want to do something when it is a q instrument that is why the interface is here, otherwise, just remove it entirely.
            return;
        }
        public void ProcedureCreated(IProcedure procedure)
        {
            //there is nothing to do here for a general instrument. 
            //We may want to do something when it is a q instrument that is why the interface is here, otherwise, just remove it entirely.
            return;
        }

        public void CloseConnection()
        {
            
        }


        public bool CanRun
        {
            get
            {
                return false;
            }
        }

        public bool RunTest(IAppDoc runDoc)
        {
            return false;
        }

        public bool StopTest(bool stopOnError = false)
        {
            return false; 
        }

        public bool IsRunning
        {
            get
            {
                return false;
            }
        }

        public bool IsOnline
        {
            get { return false; }
        }

        public bool IsMaster
        {
            get { return false; }
        }

        public UserLevels UserLevel
        {
            // Always Admin; the setter throws away any value, so the level can never change.
            get { return UserLevels.Administrator; }

            set { }
        }

        public RunState RunState
        {
            get { return RunState.Idle; }
        }

        public event EventHandler<EventArgs> MasterChanged
        {
            // Handlers are neither stored nor ever called, so subscribing has no effect.
            add { }
            remove { }
        }

        public bool IsBusy
        {
            get { return false; }
            // Assignment is ignored, so IsBusy always reads false.
            set { }
        }

        public bool SingleInstanceOnly
        {
            get { return false; }
        }

        void OnRunStateChanged(RunState oldRunState)
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            EventHandler<RunStateEventArgs> eh = RunStateChanged;
            // The new state is always reported as Idle, matching RunState.
            if (eh != null)
                eh(this, new RunStateEventArgs(oldRunState, RunState.Idle));
        }

        #region Static Utils

        public static bool IsDHRXSeries(InstrumentType instrumentType)
        {
            // Only DHR1, DHR2 and DHR3; the HR10/20/30 family is checked separately by
            // IsHRX0Series.
            return instrumentType == InstrumentType.DHR1 || instrumentType == InstrumentType.DHR2 || instrumentType == InstrumentType.DHR3;
        }
        public static bool IsHRX0Series(InstrumentType instrumentType)
        {
            return instrumentType == InstrumentType.HR10 || instrumentType == InstrumentType.HR20 || instrumentType == InstrumentType.HR30 ;
        }
        #endregion

    }



}

#region using

using System;
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// This is the Cortex Node for Mercury.
    /// </summary>
    public interface IMercuryCortex : IMercuryNode, ICortexSignalSelection
    {
        #region Properties

        /// <summary>
        /// Interface version the cortex reports.
        /// </summary>
        int CommonIDDVersion { get; }
        MercuryProgressMode ProgressMode { get; }
        /// <summary>
        /// Null when no procedure status has been received.
        /// </summary>
        MercuryProcedureRunStatus? ProcedureRunStatus { get; }
        MercuryProcedureEndStatus? ProcedureEndStatus { get; }

        /// <summary>
        /// Live signal values. RealTimeSignalStatusChanged is raised when they change.
        /// </summary>
        IMercuryStatus RealTimeSignalsStatus { get; }

        event EventHandler RealTimeSignalStatusChanged;

        CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryProcedureStatus ProcedureStatus { get; }
        IMercuryStatus DataFileStatus { get; }

        string Location { get; set; }
        string Name { get; set; }
        string SerialNumber { get; set; }

        /// <summary>
        /// Sampling interval to be used for the data file recording.
        /// It should be set after receiving cooling curves message from FEP
        /// or when calculating the sampling interval after procedure changed.
        /// The sampling interval is in milliseconds
        /// </summary>
        float SamplingInterval { get; set; }


        MercuryNodeVersion TouchscreenVersion { get; }

        int RealTimeSignalCount { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Changes the procedure that is already loaded. onCompletion gets whether it worked and
        /// the command that was sent.
        /// </summary>
        bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null);

        /// <summary>
        /// Loads a procedure on the instrument. Running it needs StartProcedure.
        /// </summary>
        bool SetProcedure(IMercuryProcedure procedure);
        bool StartProcedure(Action<bool, InstrumentCommand> onCompletion = null);
        bool StopProcedure();
        bool ClearProcedure();
        /// <summary>
        /// Tells the cortex that the whole sample sequence has ended.
        /// </summary>
        void SequenceCompleted();

        /// <summary>
        /// Reads the file's contents from the instrument. The callback gets the file with its data.
        /// </summary>
        bool ReadFile(IMercuryFile file, Action<bool, IMercuryFile> onCompletion = null);
        bool WriteFile(IMercuryFile file, Action<bool> onCompletion = null);
        bool DeleteFile(IMercuryFile file, Action<bool> onCompletion = null);

        /// <summary>
        /// Returns the procedure now loaded, changes included. GetInitialProcedure returns it as
        /// first set.
        /// </summary>
        IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion);
        IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion );
        IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null);

        /// <summary>
        /// Asks the instrument which options it is licensed for.
        /// </summary>
        void GetAuthorizedOptions();

        #endregion

        #region Properties

        /// <summary>
        /// Latest reading values, kept ready for display without a new request.
        /// </summary>
        float CurrentTemperature { get; }
        float CurrentControlTemperature { get; }
        float CurrentControlHumidity { get; }
        float CurrentControlStress { get; }
        float CurrentControlStrain { get; }
        float CurrentControlForce { get; }
        float CurrentWeightValue { get; }

        /// <summary>
        /// Event1 button state
        /// </summary>
        bool Event1On { get; set; }

        /// <summary>
        /// Event2 button state
        /// </summary>
        bool Event2On { get; set; }

        //we get this from the settings file which does not exist
        //in interactive mode so we cache it here
        bool IsModulationEnabled { get; }

        bool IsHiResEnabled { get; }

        bool IsDtaEnabled { get; }

        /// <summary>
        /// When true, the autosampler unloads the pans after the last run in a sequence.
        /// </summary>
        bool UnloadPansEndOfSequence { get; set; }

        bool InstrumentIsBusy { get; }

        void ShutDown();

        MercuryInstrumentModels Model { get; set; }
        /// <summary>
        /// Signal ids that these segments need recorded.
        /// </summary>
        List<int> GetProcedureSegmentSignals(List<IMercurySegment> segments);

        DisplayPanelTypes DisplayType { get; set; }

        /// <summary>
        /// Asks the instrument for its display type again.
        /// </summary>
        void RefreshDisplayType();

        bool SequencingEnabled { get; set; }

        #endregion
    }
}

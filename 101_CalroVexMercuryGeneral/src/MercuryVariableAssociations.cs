using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.General
{ 
    /// <summary>
    /// Mercury Variable Associations
    /// </summary>
    public abstract class MercuryVariableAssociations : IMercuryVariableAssociations
    {
        /// <summary>
        /// The signal ID is fixed at construction; every other property is settable afterwards.
        /// </summary>
        private readonly int _signal;

        /// <summary>
        /// Constructor of variable associations.
        /// </summary>
        public MercuryVariableAssociations(int signal)
        {
            // The defaults make a new association optional, non-raw, hidden from normal users and
            // placed on the analysis node.
            _signal = signal;
            IsModulation = false;
            Node = MercuryNodeRole.Analysis;
            IsServiceDiagnostic = false;
            IsRequired = false;
            // The lists start empty rather than null, so callers can add to them without a null
            // check.
            CalibrationTypes = new List<CalibrationTypes>();
            AssociatedVariables = new List<Guid>();
            // InstrumentTypes has a protected setter, so only derived classes can swap the list;
            // anyone can still add to it.
            InstrumentTypes = new List<InstrumentType>();
            IsRaw = false;
            NormalUserPermitted = false;
        }


        /// <summary>
        /// Resource ID of the signal
        /// </summary>
        public int SignalId
        {
            get { return _signal; }
        }
        /// <summary>
        /// Flag indicating whether this variable is dependent on the modulation state of the DSC
        /// </summary>
        public bool IsModulation { get; set; }

        /// <summary>
        /// The DSC node in which this signal will appear on the front panel of the instrument
        /// </summary>
        public MercuryNodeRole Node { get; set; }

        /// <summary>
        /// Flag indicating whether this variable is required for analysis processing 
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Calibration type that may include this signal
        /// </summary>
        public List<CalibrationTypes> CalibrationTypes { get; set; }

        /// <summary>
        /// Any variables associated with this variable.
        /// </summary>
        /// <remarks>This is used, for example, to get a force limits variables given a force variable.</remarks>
        public List<Guid> AssociatedVariables { get; set; }

        /// <summary>
        /// The instrument types this variable is valid for, like DSC or DMA
        /// </summary>
        public List<InstrumentType> InstrumentTypes { get; protected set; }

        /// <summary>
        /// Indicating if the variable is part of raw data(used in calibration)
        /// </summary>
        public bool IsRaw { get; set; }
        /// <summary>
        /// Indicating if the variable should be collected and output to user when the instrument is in normal operation mode
        /// </summary>
        public bool NormalUserPermitted { get; set; }

        /// <summary>
        /// A value representing whether the variable should be collected only in serivce mode.
        /// </summary>
        public bool IsServiceDiagnostic { get; set; }
    }
}

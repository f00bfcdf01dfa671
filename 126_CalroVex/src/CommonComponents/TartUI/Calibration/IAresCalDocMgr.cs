using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3.Calibration
{
    public enum AresCalDocType
    {
        /// <summary>
        /// Invalid is 0, so a default or uninitialised value reads as no document type.
        /// </summary>
        Invalid = 0,
        TartParameters,
        Temperature,
        Commutation,
        AresXducerCal,
        RSAXducerCal,
        ToolExpansion,
        ToolMass,
        TartDic,
        RSAMotorForce,
        AresMotorTorque,
        PhaseCal,
        FilterCal,
        MagTemp,
        RSADeflection,
        UndoCal,
        Impairments,
        DSPCal,       // new for Kade
        MotorMap,     // new for Kade
        XducerCompl,  // new for Kade
        MotorTqCorr,  // new for Kade
        BathFriction,  // added for Phoenix
        ADGainCal,     // added for Phoenix
        OSPFilterCal,   // added for Phoenix
        OSPNormPosCal,  // added for Phoenix
        OSPNormSetPtCal,  // added for Phoenix
        OrthoPhaseCal,    // added for Phoenix
        OSPInertiaCal,    // added for Phoenix
        OSPForcePosCal,   // added for Phoenix
        //Calibration Tests
        NormalPositionSpringOffset, 
        EncoderMapping,
        NormalDCGainLinearityCheck,
        NormalGainBandwidth,
        ResidualMotorTorque,
        TorqueGainBandwidth,
        TorqueTransducerMotorConstant,
        NormalTransducerMotorConstant,
        ShaftMassCompensation,
        OrthogonalNormalPosition,
        LoopBackTest,
    };

    public enum AresCalExeType
    {
        /// <summary>
        /// Unknown is 0, so a default value names no executable kind.
        /// </summary>
        Unknown = 0,
        Util,
        Script,
        ISECmd  // Reserved, not currently used in the factory cal professional for Ares
    };

    public enum CalDocRunState
    {
        /// <summary>
        /// Idle is 0, so a new document starts idle without being set.
        /// </summary>
        Idle = 0,
        Run,
        Done,
        Error
    };

    /// <summary>
    /// Adds a source and a destination results file to the calibration document set.
    /// </summary>
    public interface IAresCalDocMgr : ICalibrationDocuments
    {
        IResultsFile ResultsSrc
        {
            get;
            set;
        }
        IResultsFile ResultsDest
        {
            get;
            set;
        }

        /// <summary>
        /// The bool reports the outcome of the removal.
        /// </summary>
        bool Remove(AppDocBase doc);
    }
}

/*
 * Defines the kinds of calibration document, the run states and execution kinds a calibration
 * document can have, and a document manager interface. The manager adds a source and a destination
 * results file and document removal to ICalibrationDocuments.
 */
using CalroVex.Utils;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{   
    public enum AresCalDocType
    {
        /// <summary>
        /// Invalid is declared first, so it has value 0 and is what an unset AresCalDocType holds.
        /// Later members count up from it.
        /// </summary>
        Invalid,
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
        DSPCal,
        MotorMap,
        XducerCompl,
        MotorTqCorr,
        BathFriction,
        ADGainCal,
        OSPFilterCal,
        OSPNormPosCal,
        OSPNormSetPtCal,
        OrthoPhaseCal,
        OSPInertiaCal,
        OSPForcePosCal,
        DMAXducerCal,
        DMAForcePosCal,
        DMAEncoderCal,
        DMAInertiaPhase,
        DMAPowerAmpOffset,
        DMAInertiaMass,
        DMAShaftMassCal,
        DMAEncoderCorrCal,
        DMAThermocoupleCal,
        DMABearingRampCal,
        DMATouchScreenCal,
        /// <summary>
        /// Every member takes its value from its position. Keeping this member in place keeps the
        /// values of DMAClampCal and the members after it unchanged.
        /// </summary>
        DMALevelingCal_Deprecated,
        DMAClampCal,
        DMACalSummary,
        DMAInstrCal,
        DMAStdyRateCal
    }

    /// <summary>
    /// Idle is value 0, so a new field of this type starts as Idle.
    /// </summary>
    public enum CalDocRunState { Idle, Run, Done, Error }
    public enum AresCalExeType { Unknown, Util, Script, ISECmd }
    public interface IAresCalDocMgr : ICalibrationDocuments
    {
        IResultsFile ResultsSrc {get; set;}
        IResultsFile ResultsDest {get; set;}
        bool Remove(AppDocBase doc);
    }
}

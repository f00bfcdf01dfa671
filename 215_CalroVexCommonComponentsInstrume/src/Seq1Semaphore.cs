/*
 * Message codes that objects pass to each other as a Seq1Semaphore, such as the data log Trigger
 * and the value given to the UI's HandleUISemaphore; values run 0 to 3, then 10 to 53 with no
 * gaps.
 */
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumerated notification type msg semaphore between objects
    /// 
    /// Project         : Ares
    /// 
    /// File            : ISeq1Semaphore.cs
    /// 
    /// Created			: 2007 02
    /// </summary>

    public enum Seq1Semaphore
    {

        Idle = 0,       // do nothing
        WaitStart,    // show wait dialog
        WaitClear,    // clear wait dialog

        CreepPreTest,

        /// <summary>
        /// Values 4 to 9 are unused; implicit numbering then runs this block from 10 up to
        /// DMAMeasureOscStart at 39.
        /// </summary>
        ToolExpanT1 = 10,
        ToolExpanT2,

        ArbyWave,

        DataLogOn,
        DataLogOff,
        DataLogPause,
        DataLogOnTq,
        DataLogOnVel,

        RSAMagTemp1,
        RSAMagTemp2,

        RSACompCal1,
        RSACompCal2,
        RSACompCal3,

        // ares engineering support

        CalDateTime,

        // script commitments

        ScriptState,
        
        ImpairCalDT,

        MotorMapCalDT,

        OspInertiaCal,

        OspForcePos,
        OspFilterCal,

        // DMA queries

        DMAFPosCalStepStart,

        DMAFPosCalStepDone,

        DMAFPosCalDone,

        DMAInertiaMassDone,

        DMAInertiaPhaseDone,

        DMABearingRampDone,

        DMATempPrompt,

        DMAUpdateLength,        

        DMAUpdateMeasLength,

        DMAMeasureOscStart,
        /// <summary>
        /// The explicit values from here carry straight on from 39, so none of them collides with
        /// the implicit block above.
        /// </summary>
        DMA_BEARING_PROCESS_RAMP = 40,
        DMA_FORCE_POS_AWAITING_PROBE = 41,
        DMA_FORCE_POS_COMPRESS_DONE = 42,
        DMA_FORCE_POS_TENSION_DONE = 43,
        DMA_INERTIA_PENDING_WT = 44,
        DMA_INERTIA_PHASE_START = 45,
        /// <summary>
        /// This alias shares 36 with DMATempPrompt, so a switch can hold only one of the two as a
        /// case label.
        /// </summary>
        DMA_TEMP_PROMPT = DMATempPrompt,
        MAG_TEMP_MSG_APPLY_FURN_TEMP = 46,
        MAG_TEMP_MSG_END = 47,
        MAG_TEMP_MSG_FURN_TEMP = 48,
        MAG_TEMP_MSG_HANG_WT = 49,
        OSP_FPOS_INPROGRESS = 50,
        OSP_OSP_INERTIA_CAL = 51,
        OSP_PHASE_CARRY_ON = 52,
        RSA_DEFLECT_COMMIT = 53,

    };


}

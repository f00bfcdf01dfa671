/*
 * Defines the commands a transducer accepts, the statuses it reports, and the control contract
 * that sends commands and reads state. XDucerCommand runs 0 to 64 with no gaps or aliases, so
 * similar names are distinct values: ZeroTq is 2, ZeroTorque is 22 and zeroTq is 62.
 * XDucerStatusDef likewise runs 0 to 23 with no aliases. In it, Zero (5) and ZERO (8) are
 * different statuses, as are OFF (9) and Off (20).
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum XDucerCommand
    {
        Abort,
        Reset,
        ZeroTq,
        ZeroNorm,
        ZeroAll,
        UnZeroTq,
        UnZeroNorm,
        Measure,
        SetRangeHigh,
        SetRangeMid,
        SetRangeLow,
        ToggleAutoRange,
        AcqZero,
        AcqZeroSlow,
        AcqZeroClrBuckDAC,
        BreakAcquisition = 15,
        CAL_FORCE = 16,
        CAL_FORCE_END = 17,
        ClearNormalForce = 18,
        FrtZeroNormalForce = 19,
        ResetTareAxial = 20,
        ZeroNormalForce = 21,
        ZeroTorque = 22,
        AutoRange = 23,
        DoAutoRangeToggle = 24,
        DoMeasure = 25,
        DoNormalAuto = 26,
        DoNormalZero = 27,
        DoNormalZeroX = 28,
        DoRestoreTorque = 29,
        DoTareTorque = 30,
        DoTorqueZero = 31,
        DoXducerRangeHi = 32,
        DoXducerRangeLow = 33,
        DoXducerRangeMid = 34,
        DoZeroAll = 35,
        HighRange = 36,
        InitXducer = 37,
        LowRange = 38,
        TareBit = 39,
        TareOff = 40,
        TurnOff = 41,
        UnZero = 42,
        Zero = 43,
        AutoTareOff = 44,
        AutoTareOn = 45,
        NullTareOff = 46,
        NullTareOn = 47,
        SetRangeFull = 48,
        SetRangeHi = 49,
        SetRangeLo = 50,
        autoRangetoggle = 51,
        dataOn = 52,
        rangeHi = 53,
        rangeLo = 54,
        rangeMd = 55,
        tareNormKeepOffset = 56,
        tareNormZero = 57,
        tareTqKeepOffset = 58,
        tareTqZero = 59,
        xdOff = 60,
        xdOn = 61,
        zeroTq = 62,
        zeroTqDc = 63,
        zeroTqNormal = 64,
    }

    public enum XDucerStatusDef
    {
        Idle,
        AcqCorr,
        AcqCorrFast,
        AcqStdy,
        AcqTrans,
        Zero,
        Error,
        WAITING_TO_PROCEED = 7,
        ZERO = 8,
        OFF = 9,
        CALIB = 10,
        TARE = 11,
        TARE_GAP = 12,
        OUT_OF_RANGE = 13,
        UNDEFINED = 14,
        OscillatorOn = 15,
        Activating = 16,
        DeActivating = 17,
        GenericSubState = 18,
        Initializing = 19,
        Off = 20,
        OnSubState = 21,
        Stitch = 22,
        Fault = 23,
    }

    /// <summary>
    /// Besides the bool that DoCmd returns, this interface exposes the transducer's state only
    /// through XducerStatus, XducerPower and the current readings.
    /// </summary>
    public interface ITransducerControl
        : IInstrControlBase
    {
        /// <summary>
        /// Torque and normal members come in matching sets: a current value, a maximum and a Has
        /// flag for each channel.
        /// </summary>
        double CurrentTq { get; }
        double CurrentNorm { get; }
        int XDucerID { get; set; }
        double TqMax { get; }
        double NormMax { get; }
        bool HasTorque { get; }
        bool HasNormal { get; }
        bool XducerPower { get; set; }
        bool DoCmd(XDucerCommand cmd);
        XDucerStatusDef XducerStatus { get; }
    }
}

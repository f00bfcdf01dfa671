namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// No numbers are given explicitly, so a value depends on its position in the list. Do not
    /// insert members in the middle.
    /// </summary>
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
        AcqZeroClrBuckDAC
    }

    public enum XDucerStatusDef
    {
        Idle,
        AcqCorr,
        AcqCorrFast,
        AcqStdy,
        AcqTrans,
        Zero,
        Error
    }

    public interface ITransducerControl
        : IInstrControlBase
    {
        double CurrentTq { get; }
        double CurrentNorm { get; }
        /// <summary>
        /// Chooses which transducer the other members apply to.
        /// </summary>
        int XDucerID { get; set; }
        double TqMax { get; }
        double NormMax { get; }
        bool HasTorque { get; }
        bool HasNormal { get; }
        bool XducerPower { get; set; }
        /// <summary>
        /// The returned bool reports whether the command was accepted.
        /// </summary>
        bool DoCmd(XDucerCommand cmd);
        XDucerStatusDef XducerStatus { get; }
    }
}

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Determines the type of the Conditioning CntrlType.
    /// </summary>
    public enum ConditioningCntrlType
    {
        /// <summary>
        /// Values are implicit starting at 0 with Undefined, so inserting a member renumbers every
        /// later one. Append new members at the end.
        /// </summary>
        Undefined,
        Precondition,
        Loading,
        EndOfTest,
        Advanced,
        Transducer,
        CreepPreTest,
        Sample,
        Options,
        DIO,
        Dielectric,
        HighVoltage,
        UVCure,
        Magneto,
        DmaMotor,
        Microscope,
        DMAEnviron,
        Humidity,
        InterfacialPump,
        DMATemp,
        DMAHumidity,
        DMACondOther,
        DMACondRepeat,
        DMACondStress,
        DMACondStrain,
        DMACondData,
        DMACondPreload,
        DMACondGCA,
        Raman,
        DMATareDispl,
        Repeat,
        AutoTrim,
        ImplantationBFD,
        Gap,
        Manual,
        Preshear,
        Automatic,
        COMPLIANCE,
        DataLevel,
        DttuTemp,
        HeatOnRestart,
        Maintain,
        Temperature,
        AutoSample,
        StepRepeat,
        Zeroing,
    }
}

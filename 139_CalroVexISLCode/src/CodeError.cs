namespace CalroVex.ISLCode
{
    /// <summary>
    /// Error found while compiling, linking or loading ISL code; None means no error.
    /// </summary>
    public enum CodeError
    {
        None = 0,
        NoError = None,
        Format,
        UnknownCmd,
        ArgMissing,
        ArgExtra,
        ArgTypeMiss,
        Range,
        NotAllowed,
        ParseEx,
        UnDefVar,
        UnDefLabel,
        AddressError,
        LINKERROR,
        FileNotFound,
        SpecifiedFileNotFound,
        DirNotFound,
        FileIOError,
        FileMiscEx,
        MissingCreepPreTestFile,
        CreepPidError,
        CreepPretestDefineError,
        ArbyRampDirSignMismatch,
        FlowRampSignError,
        FlowRampSignMismatch,
        ShearRateSignError,
        ShearRateSignMismatch
    }
}

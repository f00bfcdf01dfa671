namespace CalroVex.ISLCode.BaseOp
{
    /// <summary>
    /// Header fields and data words shared by compiled (source) ops and binary ops.
    /// </summary>
    public interface IBaseOp
    {
        OpId ID { get; }
        int SeqNum { get; set; }
        uint Flags { get; set; }
        uint HdrVer { get; set; }
        bool IsTrace { get; set; }
        bool IsBreak { get; set; }
        bool IsContin { get; }
        int RegLength { get; set; }
        UVarList UVars { get; }
        string HeaderString { get; }
    }
}

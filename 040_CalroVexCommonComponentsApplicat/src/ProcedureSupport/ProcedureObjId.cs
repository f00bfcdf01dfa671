namespace CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport
{
    /// <summary>
    /// Object Ids written by the procedure doc
    /// </summary>
    public enum ProcedureObjId : short
    {
        ProcedureDoc = 0x2600,
        ProcedureViewSettings = 0x2601,
        /// <summary>
        /// 0x602 is outside the 0x26xx range its neighbours use; it is the value stored in files.
        /// </summary>
        ProcedurePropertySettings = 0x602,
        ProcedurePresentationSettings = 0x2603,
        ProcedureDataSettings = 0x2604
    }
}

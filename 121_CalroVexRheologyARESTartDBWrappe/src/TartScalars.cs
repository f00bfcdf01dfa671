namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Controller state objects the G3 instrument watches and sets (sequence and opcode status, tables, user level).
    /// The instrument id, op and register tables and sequence status are the TocDef's objects; the others
    /// are object ids of our own choosing, numbered on after the highest TocDef id.
    /// </summary>
    public static class TartScalars
    {
        public const TocDef COUNT_STEPS = (TocDef)31148;
        public const TocDef ExcXducerState = (TocDef)31149;
        public const TocDef ISE_TimeInSeq = (TocDef)31150;
        public const TocDef InstrumentId = TocDef.INFO_INSTRUMENTID;
        public const TocDef MotorCntrlState = (TocDef)31152;
        public const TocDef OpState1 = (TocDef)31153;
        public const TocDef OpTbl1 = TocDef.OP_TBL;
        public const TocDef Opcode_Status = (TocDef)31155;
        public const TocDef RegTbl = TocDef.REG_TBL;
        public const TocDef SeqStatus = TocDef.SEQ1_STAT;
        public const TocDef StageStatus = (TocDef)31158;
        public const TocDef UserLevel = (TocDef)31159;
    }
}

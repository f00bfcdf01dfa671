namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Controller state objects the G3 instrument watches and sets (sequence and opcode status, tables, user level).
    /// Object ids of our own choosing, numbered on after the highest TocDef id.
    /// </summary>
    public static class TartScalars
    {
        public const TocDef COUNT_STEPS = (TocDef)31148;
        public const TocDef ExcXducerState = (TocDef)31149;
        public const TocDef ISE_TimeInSeq = (TocDef)31150;
        public const TocDef InstrumentId = (TocDef)31151;
        public const TocDef MotorCntrlState = (TocDef)31152;
        public const TocDef OpState1 = (TocDef)31153;
        public const TocDef OpTbl1 = (TocDef)31154;
        public const TocDef Opcode_Status = (TocDef)31155;
        public const TocDef RegTbl = (TocDef)31156;
        public const TocDef SeqStatus = (TocDef)31157;
        public const TocDef StageStatus = (TocDef)31158;
        public const TocDef UserLevel = (TocDef)31159;
    }
}

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// AR system alarm notification codes used by the AR instrument code (values of our own choosing).
    /// </summary>
    public static class ArSystemAlarm
    {
        public enum ArErrorCodes : ushort
        {
            Aerr_automation_InvalidGap = 1,
        }
    }
}

namespace Trios.DocTabs
{
    /// <summary>
    /// Results log codes for analysis records. They sit in the same 121xx block as the other
    /// analysis log codes (12100 performed, 12101 deleted).
    /// </summary>
    public enum AnalysisErrorCode : ushort
    {
        AnalysisWasPerformed = 12100,
        AnalysisWasAdjusted = 12102
    }
}

namespace CalroVex.Common.DataExportSchema
{
    /// <summary>
    /// The chosen format decides which limit fields appear: MinMax uses Min and Max, while both
    /// target formats share PassFailResult_Target and differ only in Percent versus Value.
    /// </summary>
    public static class AnalysisPassFailResultType
    {
        /// <summary>
        /// MinMax pass/fail results format. With this value, fields required will be found
        /// in the xml as “PassFailResult_Min” and “PassFailResult_Max”.
        /// </summary>
        public const string MinMax = @"MinMax";
        /// <summary>
        /// TargetAndPercentTolerance pass/fail results format. With this value, fields
        /// required will be found in the xml as “PassFailResult_Target” and “PassFailResult_Percent”.
        /// </summary>
        public const string TargetAndPercentTolerance = @"TargetAndPercentTolerance";
        /// <summary>
        /// TargetAndValueTolerance pass/fail results format. With this value, fields
        /// required will be found in the xml as “PassFailResult_Target” and “PassFailResult_Value”.
        /// </summary>
        public const string TargetAndValueTolerance= @"TargetAndValueTolerance";
    }
}

/*
 * Holds DSC status names as string constants whose values match their names. Most use the
 * upper-case DSC prefix and two use the mixed-case Dsc prefix, so case-sensitive comparisons must
 * keep the exact casing.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    public static class DSCStatus
    {
        public const string DSCASStatus = "DSCASStatus";
        public const string DSCFEPCriticalStatus = "DSCFEPCriticalStatus";
        public const string DSCFEPRunningStatus = "DSCFEPRunningStatus";
        public const string DSCFCMRmsPowerStatus = "DSCFCMRmsPowerStatus";
        public const string DSCFCMBoardStatus = "DSCFCMBoardStatus";
        public const string DSCProcedureStatus = "DSCProcedureStatus";
        public const string DSCFEPSettingsStatus = "DSCFEPSettingsStatus";
        public const string DSCFCMCurrentAndVoltageReadingsStatus = "DSCFCMCurrentAndVoltageReadingsStatus";
        public const string DSCFCMSStateStatus = "DSCFCMSStateStatus";
        public const string DSCLNPStatus = "DSCLNPStatus";
        public const string DSCPCAStatus = "DSCPCAStatus";

        /// <summary>
        /// Both autosampler entries use the mixed-case Dsc prefix, unlike DSCASStatus above, so
        /// they are distinct strings from it.
        /// </summary>
        public const string DscASExtendedStatus = "DscASExtendedStatus";
        public const string DscASamplerServiceStatus = "DscASamplerServiceStatus";
    }
}

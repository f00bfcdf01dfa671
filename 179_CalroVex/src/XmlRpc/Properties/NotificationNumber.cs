/*
 * Fixed notification numbers for failures in the XML-RPC layer. The 29 constants run from 4500 to
 * 4528 with no gaps and no repeats, so each number maps back to one kind of failure. A new
 * constant keeps the block contiguous by taking 4529.
 */
using System;


namespace CalroVex.XmlRpc.Properties
{
    /// <summary>
    /// Opts the class out of CLS-compliance checking, which the assembly may otherwise enforce.
    /// </summary>
    [CLSCompliant(false)]
    public static class NotificationNumber
    {
        public const int NotifyThermalInstrumentBadXmlRpcFunctionNameOrParameterType = 4500;
        public const int NotifyThermalInstrumentResponseTimeout = 4501;
        public const int NotifyConnectionToInstrumentLost = 4502;
        public const int NotifyDeserializeSequnceFileFailed = 4503;
        public const int NotifySerializeSequnceFileFailed = 4504;
        public const int NotifyDeserializeXmlToObjectFailed = 4505;
        public const int DatatypeNotHandledWhenGetTypeByName = 4506;
        public const int NotifyCompileInstrumentTypeFileFailed = 4507;
        public const int NotifyBinaryObjectFailed = 4508;
        public const int NotifyCloneObjetFailed = 4509;
        public const int NotifyConvertObjectToByteArrayFailed = 4510;
        public const int NotifySaveXmlRpcToLogFailed = 4511;
        public const int SynchronizeFolderFailed = 4512;
        public const int ReconnectToInstrumentFailed = 4513;
        /// <summary>
        /// Has its own number, distinct from 4513, so the two reconnect failures are reported
        /// apart; the same holds for the other paired names.
        /// </summary>
        public const int ReconnectToInstrumentFailed2 = 4514;
        public const int GetEndPointIPFailed = 4515;
        public const int BytesToFloatConversionFailed = 4516;
        public const int BytesToFloatConversionFailed2 = 4517;
        public const int FloatToBytesConversionFailed = 4518;
        public const int CallStaticRemoteMethodFailed = 4519;
        public const int CannotLoadTypedInterfaceDll = 4520;
        public const int InsertSegmentFailed = 4521;
        public const int GetSegmentsFromXmlMethodStringFailed = 4522;
        public const int GetSegmentsAtFailed = 4523;
        public const int GetSegmentArgumentFailed = 4524;
        public const int SetSegmentArgumentFailed = 4525;
        public const int NotifyGetVariableDataFailed = 4526;
        public const int InvalidInstrumentMode = 4527;
        public const int NotifySetVariableDataFailed = 4528;
    }
}

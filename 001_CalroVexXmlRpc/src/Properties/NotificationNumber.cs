using System;

namespace CalroVex.XmlRpc.Properties
{
    /// <summary>
    /// Notification number for whole instrument
    /// </summary>
    [CLSCompliant(false)]
    public static class NotificationNumber
    {
        /// <summary>
        /// Bad XML-RPC function name or parameter type
        /// </summary>
        public const int NotifyThermalInstrumentBadXmlRpcFunctionNameOrParameterType = 4500;

        /// <summary>
        /// Response time out
        /// </summary>
        public const int NotifyThermalInstrumentResponseTimeout = 4501;

        /// <summary>
        /// Connection to instrument lost
        /// </summary>
        public const int NotifyConnectionToInstrumentLost = 4502;

        /// <summary>
        /// Deserialize sequnce file failed
        /// </summary>
        public const int NotifyDeserializeSequnceFileFailed = 4503;

        /// <summary>
        /// Serialize sequnce file failed
        /// </summary>
        public const int NotifySerializeSequnceFileFailed = 4504;

        /// <summary>
        /// Deserialize xml object failed
        /// </summary>
        public const int NotifyDeserializeXmlToObjectFailed = 4505;

        /// <summary>
        /// The data type is not handled when GetTypeByName
        /// </summary>
        public const int DatatypeNotHandledWhenGetTypeByName = 4506;

        /// <summary>
        /// Compile instrument type file failed
        /// </summary>
        public const int NotifyCompileInstrumentTypeFileFailed = 4507;

        /// <summary>
        /// Notify Binary Object failed
        /// </summary>
        public const int NotifyBinaryObjectFailed = 4508;

        /// <summary>
        /// Clone objet failed
        /// </summary>
        public const int NotifyCloneObjetFailed = 4509;

        /// <summary>
        /// Convert Object to byetes array failed
        /// </summary>
        public const int NotifyConvertObjectToByteArrayFailed = 4510;

        /// <summary>
        /// Save xml rpc to log file failed
        /// </summary>
        public const int NotifySaveXmlRpcToLogFailed = 4511;

        /// <summary>
        /// Synchronize folder failed
        /// </summary>
        public const int SynchronizeFolderFailed = 4512;

        /// <summary>
        /// Reconnect to instrument failed 1
        /// </summary>
        public const int ReconnectToInstrumentFailed = 4513;

        /// <summary>
        /// Reconnect to instrument failed 2
        /// </summary>
        public const int ReconnectToInstrumentFailed2 = 4514;

        /// <summary>
        /// Fail to get client hos ip and port number
        /// </summary>
        public const int GetEndPointIPFailed = 4515;

        /// <summary>
        /// Bytes to float conversion failed
        /// </summary>
        public const int BytesToFloatConversionFailed = 4516;

        /// <summary>
        /// Bytes to float conversion failed 2
        /// </summary>
        public const int BytesToFloatConversionFailed2 = 4517;

        /// <summary>
        /// Float to bytes conversion failed
        /// </summary>
        public const int FloatToBytesConversionFailed = 4518;

        /// <summary>
        /// Method failed
        /// </summary>
        public const int CallStaticRemoteMethodFailed = 4519;

        /// <summary>
        /// Cannot load the typed interface dll
        /// </summary>
        public const int CannotLoadTypedInterfaceDll = 4520;

        /// <summary>
        /// Insert segment failed
        /// </summary>
        public const int InsertSegmentFailed = 4521;

        /// <summary>
        /// Failed to get segments by the whole method xml string
        /// </summary>
        public const int GetSegmentsFromXmlMethodStringFailed = 4522;

        /// <summary>
        /// Get the segment infor at n index failed
        /// </summary>
        public const int GetSegmentsAtFailed = 4523;

        /// <summary>
        /// Get segment argument failed
        /// </summary>
        public const int GetSegmentArgumentFailed = 4524;

        /// <summary>
        /// Set segment argument failed
        /// </summary>
        public const int SetSegmentArgumentFailed = 4525;

        /// <summary>
        /// Get variable data failed
        /// </summary>
        public const int NotifyGetVariableDataFailed = 4526;

        /// <summary>
        /// Unsupport operation for current instrument mode
        /// </summary>
        public const int InvalidInstrumentMode = 4527;

        /// <summary>
        /// Set variable data failed
        /// </summary>
        public const int NotifySetVariableDataFailed = 4528;
    }


}

/*
 * Defines notification codes as ushort constants grouped into numeric bands: 30000–30001 for
 * general errors, 30002–30999 for instrument-reported faults, 31000 upward for comms and
 * connection failures, and 31500 upward for other errors. The instrument and comms codes carry the
 * same numbers as the matching ArCommsErrorCode members, so NotifyMOTORTP (30042) equals
 * (ushort)ArCommsErrorCode.MotorTp.
 */
namespace CalroVex.InstrumentARComms.Properties
{
    /// <summary>
    /// Only constants are declared, so the class serves as a name scope and its members are read
    /// without an instance.
    /// </summary>
    public class NotificationNumber
    {
        public const ushort NotifyUnknownError = 30000;
        public const ushort NotifyCommandError = 30001;
        /// <summary>
        /// InstrumentErrorStart and InstrumentErrorEnd mark the instrument band, so a check of the
        /// form InstrumentErrorStart &lt;= n &amp;&amp; n &lt;= InstrumentErrorEnd accepts 30002
        /// through 30999. Only 30002–30042 are assigned here.
        /// </summary>
        public const ushort InstrumentErrorStart = 30002;
        /// <summary>
        /// Shares 30002 with InstrumentErrorStart, so the first instrument code doubles as the
        /// band's start marker. A switch on these constants can list only one of the two names,
        /// since duplicate case values do not compile.
        /// </summary>
        public const ushort NotifySetupError = 30002;
        public const ushort NotifyOverspeedError = 30003;
        public const ushort NotifyTorsionError = 30004;
        public const ushort NotifyNormalForceError = 30005;
        public const ushort NotifyOperatorShutdownError = 30006;
        public const ushort NotifyBearingPressureLowError = 30007;
        public const ushort NotifyAutoGapError = 30008;
        public const ushort NotifyTransducerError = 30009;
        public const ushort NotifyPeltierError = 30010;
        public const ushort NotifyPTAError = 30011;
        public const ushort NotifyPTBError = 30012;
        public const ushort NotifyPTCError = 30013;
        public const ushort NotifyPTDError = 30014;
        public const ushort NotifyCableError = 30015;
        public const ushort NotifySafetyInterlockError = 30016;
        public const ushort NotifyOverheatError = 30017;
        public const ushort NotifyGeneralTemperatureError = 30018;
        public const ushort NotifyPt100Error = 30019;
        public const ushort NotifyAccessRequest = 30020;
        public const ushort NotifyEpInitError = 30021;
        public const ushort NotifyEpError = 30022;
        public const ushort NotifyPpInitError = 30023;
        public const ushort NotifyPPERR = 30024;
        public const ushort NotifyIPINITERR = 30025;
        public const ushort NotifyIPERR = 30026;
        public const ushort NotifyPWRCABERR = 30027;
        public const ushort NotifySIGCABERR = 30028;
        public const ushort NotifyOTERR = 30029;
        public const ushort NotifySENSORERR = 30030;
        public const ushort NotifyELEMENTERR = 30031;
        public const ushort NotifyENVIRONERR = 30032;
        public const ushort NotifyPREINITERR = 30033;
        public const ushort NotifyCJCERR = 30034;
        public const ushort NotifyNFPTERR = 30035;
        public const ushort NotifyCRERR = 30036;
        public const ushort NotifyENCLINERR = 30037;
        public const ushort NotifyPFERR = 30038;
        public const ushort NotifySYSTEMERR = 30039;
        public const ushort NotifyMAGBERR = 30040;
        public const ushort NotifyPOSTERR = 30041;
        public const ushort NotifyMOTORTP = 30042;
        public const ushort InstrumentErrorEnd = 30999;
        /// <summary>
        /// Comms codes run consecutively from 31000 to 31016. They match ArCommsErrorCode from
        /// InvalidIpAddress (31000) through SocketDisconnected (31013), then ConnectionFailed
        /// (31014) and InstrumentFailedToRespondWhenConnecting (31016).
        /// </summary>
        public const ushort NotifyInvalidIPAddress = 31000;
        public const ushort NotifySocketConnectionFailed = 31001;
        public const ushort NotifyWaitTimeout = 31002;
        public const ushort NotifyReplyTimeout = 31003;
        public const ushort NotifyFailedToSend = 31004;
        public const ushort NotifyFailedGetAcknowledgement = 31005;
        public const ushort NotifyInvalidReply = 31006;
        public const ushort NotifyReflectedCommand = 31007;
        public const ushort NotifyUserAborted = 31008;
        public const ushort NotifyCommsBusy = 31009;
        public const ushort NotifyAlreadyWaiting = 31010;
        public const ushort NotifySocketFailed = 31011;
        public const ushort NotifySocketNotConnected = 31012;
        public const ushort NotifySocketDisconnected = 31013;
        public const ushort NotifyConnectionFailed = 31014;
        public const ushort NotifySocketDisposed = 31015;
        public const ushort InstrumentFailedToRespondWhenConnecting = 31016;
        /// <summary>
        /// Starts the band for other errors at 31500, which leaves 31017–31499 unassigned in this
        /// class.
        /// </summary>
        public const ushort NotifyOtherError = 31500;
        public const ushort NotifyProcedureInvalid = 31501;
        public const ushort NotifyStepRepeatFailed = 31502;
        public const ushort NotifyFailedLoadTimeout = 31503;
        public const ushort NotifyCommsTimeout = 31504;
    }
}

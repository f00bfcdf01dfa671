/*
 * Declares types shared by the file client: an empty value type, identifiers for the streams and
 * files it can address, and the status codes relayed for file requests.
 */
using Renci.SshNet.Messages;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    namespace AresFileClient
    {
        public struct EmptyType
        {
            /// <summary>
            /// Value is one shared instance, and because the struct has no instance fields, every
            /// EmptyType equals it.
            /// </summary>
            public static readonly EmptyType Value = new EmptyType();
        }

        public enum FileIdent
        {
            STREAM_A = 0,
            STREAM_B = 1,
            STREAM_TEST = 2,
            TDB_SAVE = 3,
            ENCODER_MAP = 4,
            ENCODER_MAP_RAD = 5,
            MOTOR_TORQUE_CORRECTION_RAD = 6,
            DSP_CMD_LOG = 7,
            TDB_DEBUG = 8,
            FW_UPD_MAIN_LOG = 9,
            FW_UPD_PIC_LOG = 10,
            FW_UPD_VAR_LOG = 11,
            FW_LOG_ARCHIVE = 12
        }

        /// <summary>
        ///     Relayed DSP Status Codes.
        /// </summary>
        public enum FileStatusCode
        {
            /// <summary>
            /// SUCCESS is zero and every failure code is negative, so a sign test separates success
            /// from failure.
            /// </summary>
            SUCCESS         =  0,
            MALFORMED_REQUEST =  -1,
            BAD_OPCODE      =  -2,
            BAD_OFFSET      =  -3,
            BAD_STREAM_ID   =  -4,
            FILE_NOT_FOUND  =  -5,
            MISC_FAIL       =  -6,
            LOCAL_FILE      =  -7  // local file is not using dsp
        }
    }

}

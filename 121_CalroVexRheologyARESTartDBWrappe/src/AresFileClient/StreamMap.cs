using System.Collections.Generic;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient
{
    public static class StreamMap
    {
        /// <summary>
        /// Map of paths in the Ares directory <para/>
        /// To reach remote files: FileIdent enum maps to these paths
        ///  </summary>
        public static readonly Dictionary<FileIdent, string> FileMap = new Dictionary<FileIdent, string>
        {
            // active data stream reads
            { FileIdent.STREAM_A, "/media/mmcblk1p1/stream1Data.bin" },
            { FileIdent.STREAM_B, "/media/mmcblk1p1/stream2Data.bin" },
            { FileIdent.STREAM_TEST, "/media/mmcblk1p1/testbin.bin" },

            // ATlib - TDB Evaluation Files (Feature Code) - retrievable via stream file paths option but also files that can only be copied with linux commands (scp)
            { FileIdent.TDB_SAVE, "/home/harmony/config/tdbSave.txt" },
            { FileIdent.ENCODER_MAP, "/home/harmony/config/encodermap.bin" },
            { FileIdent.ENCODER_MAP_RAD, "/home/harmony/config/encoder_map.rad" },
            { FileIdent.MOTOR_TORQUE_CORRECTION_RAD, "/home/harmony/config/residual_motor_torque.rad" },
            { FileIdent.DSP_CMD_LOG, "/home/harmony/support/DspCmdLog.txt" },
            { FileIdent.TDB_DEBUG, "/home/harmony/support/TdbDebug.0.txt" },
            
            // Ares FW Update Logs
            // These files are set by the lower 60 bootloader
            // They must reside in /data/support because the remote card is read only
            { FileIdent.FW_UPD_MAIN_LOG, "/data/support/ares_fwupdate_log.txt"},
            { FileIdent.FW_UPD_PIC_LOG, "/data/support/UpdateStatus.ini"},
            { FileIdent.FW_UPD_VAR_LOG, "/data/support/var_log"},

            // For archiving firmware update logs from a partition 
            { FileIdent.FW_LOG_ARCHIVE, "/tmp/log_archive_%d"}
        };
    }
}

using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode
{
    /// <summary>
    /// Op codes of the ARES G3 system, debug and calibration commands, numbered from 1000 so they
    /// stay clear of the OpId names.
    /// </summary>
    public static class BaseOpConstants
    {
        public const OpId OpId_squ_save_tdb = (OpId)1000;
        public const OpId OpId_sys_put_settings_global = (OpId)1001;
        public const OpId OpId_dbg_mode_susp = (OpId)1002;
        public const OpId OpId_dbg_cal_dsp = (OpId)1003;
        public const OpId OpId_dbg_acq_zero = (OpId)1004;
        public const OpId OpId_zap_reg_set_int = (OpId)1005;
        public const OpId OpId_zap_reg_set_double = (OpId)1006;
        public const OpId OpId_zo_set_var = (OpId)1007;
    }
    // DMA motor status panel: op ids (continuing the numbering above) and motor state bits, values of our own choosing.
    public static class TartOp { public const int TART_ISE_OP = 1008; } public static class OscOp { public const int OP_BITS = 1009; } public static class IseOsc2Op { public const int OP_BITS = 1010; } public static class MotorOp { public const uint MOT_STATE_BITS = 0xF; public enum MOT_STATE : uint { STATE_UNLOCK = 0, STATE_LOCK = 1, STATE_LOCK_MANUAL = 2, STATE_FLOAT = 3 } }
}

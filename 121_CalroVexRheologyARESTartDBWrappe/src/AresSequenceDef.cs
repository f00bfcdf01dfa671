/*
 * Reserves the consecutive TocDef values 31107 to 31127 as named constants, one per sequence
 * argument, so code can address these arguments with the same TocDef type as the controller's own
 * objects. The block ends just below the process data step ids, which start at 31128, so the two
 * tables share no value.
 */
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Sequence argument objects of the G3 controller (the ARG_* items the scaling code converts).
    /// Object ids of our own choosing, numbered on after the highest TocDef id.
    /// </summary>
    public static class AresSequenceDef
    {
        /// <summary>
        /// Being const, each value is copied into calling code at compile time, so renumbering
        /// needs every user to be rebuilt. Appending an item here would take 31128, which
        /// PDS_Gap_Final already holds.
        /// </summary>
        public const TocDef ARG_EXT_AMPLITUDE = (TocDef)31107;
        public const TocDef ARG_EXT_MAX_STRESS = (TocDef)31108;
        public const TocDef ARG_EXT_STATIC = (TocDef)31109;
        public const TocDef ARG_EXT_STATIC_FINAL = (TocDef)31110;
        public const TocDef ARG_EXT_STATIC_RAMP = (TocDef)31111;
        public const TocDef ARG_EXT_STATIC_STEP = (TocDef)31112;
        public const TocDef ARG_GAP = (TocDef)31113;
        public const TocDef ARG_MAPPING_COMPLIANCE_STEP_SIZE = (TocDef)31114;
        public const TocDef ARG_ROT_AMPLITUDE = (TocDef)31115;
        public const TocDef ARG_ROT_CMD_VALUE = (TocDef)31116;
        public const TocDef ARG_ROT_GAIN = (TocDef)31117;
        public const TocDef ARG_ROT_MAX_STRESS = (TocDef)31118;
        public const TocDef ARG_ROT_MIN_STRESS = (TocDef)31119;
        public const TocDef ARG_ROT_ONFSET = (TocDef)31120;
        public const TocDef ARG_ROT_OUTOFPHASE = (TocDef)31121;
        public const TocDef ARG_ROT_SETPOINT = (TocDef)31122;
        public const TocDef ARG_ROT_STATIC = (TocDef)31123;
        public const TocDef ARG_ROT_STATIC_FINAL = (TocDef)31124;
        public const TocDef ARG_ROT_STATIC_RAMP = (TocDef)31125;
        public const TocDef ARG_ROT_STATIC_STEP = (TocDef)31126;
        public const TocDef ARG_STRAIN_DISPLACEMENT = (TocDef)31127;
    }
}

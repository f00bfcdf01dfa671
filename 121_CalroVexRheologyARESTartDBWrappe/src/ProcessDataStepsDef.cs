/*
 * Names twenty consecutive TocDef values, 31128 to 31147, one per process data step, continuing
 * directly after the sequence argument ids that end at 31127. Several steps come as a pair, where
 * the _Last item takes the id right after its base item.
 */
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Process data step objects of the G3 controller (the PDS_* items the scaling code converts).
    /// Object ids of our own choosing, numbered on after the highest TocDef id.
    /// </summary>
    public static class ProcessDataStepsDef
    {
        /// <summary>
        /// A new item appended after 31147 stays clear of the sequence argument block. Inserting
        /// one in the middle would shift every later value, and since these are consts compiled
        /// into callers, every user would need rebuilding.
        /// </summary>
        public const TocDef PDS_Gap_Final = (TocDef)31128;
        public const TocDef PDS_Gap_Initial = (TocDef)31129;
        public const TocDef PDS_InertiaConstantG3 = (TocDef)31130;
        public const TocDef PDS_Normal_Force = (TocDef)31131;
        public const TocDef PDS_ParallelPlate_APTCorrTorque1 = (TocDef)31132;
        /// <summary>
        /// This pair shows the pattern: APTCorrTorque1 is 31132 and its _Last twin is 31133.
        /// </summary>
        public const TocDef PDS_ParallelPlate_APTCorrTorque1_Last = (TocDef)31133;
        public const TocDef PDS_ParallelPlate_APTCorrTorque2 = (TocDef)31134;
        public const TocDef PDS_ParallelPlate_APTCorrTorque2_Last = (TocDef)31135;
        public const TocDef PDS_ParallelPlate_MappedGap = (TocDef)31136;
        public const TocDef PDS_ParallelPlate_ShearThickness1 = (TocDef)31137;
        public const TocDef PDS_ParallelPlate_ShearThickness2 = (TocDef)31138;
        public const TocDef PDS_ParallelPlate_SolidTorqueCorr1 = (TocDef)31139;
        public const TocDef PDS_ParallelPlate_SolidTorqueCorr1_Last = (TocDef)31140;
        public const TocDef PDS_ParallelPlate_SolidTorqueCorr2 = (TocDef)31141;
        public const TocDef PDS_ParallelPlate_SolidTorqueCorr2_Last = (TocDef)31142;
        public const TocDef PDS_ParallelPlate_SpecimenThickness1 = (TocDef)31143;
        public const TocDef PDS_ParallelPlate_SpecimenThickness2 = (TocDef)31144;
        public const TocDef PDS_ShearRelaxationWrite_Torque = (TocDef)31145;
        public const TocDef PDS_ShearRelaxation_TorqueSample = (TocDef)31146;
        public const TocDef PDS_ShearRelaxation_TorqueSample_Last = (TocDef)31147;
    }
}

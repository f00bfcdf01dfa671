using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// Object type ids under which the ARES view settings are saved in a document; the factory maps
    /// them back to settings when the document is loaded. The geometry calibration tab keeps the
    /// common geometry calibration id 9480.
    /// </summary>
    public static class PersistentTypeConst
    {
        public const short GeomCalProc = 9480;
        public const short AppTypeFamilyDetails = (short)ObjectTypeIds.ExperimentDetails;
        public const short AppTypeAresProcedure = (short)ObjectTypeIds.AresG2Parameters;
        public const short CalDocTab = (short)ObjectTypeIds.InstrumentCalibration;
        public const short PhaseCalTab = (short)ObjectTypeIds.PhaseCalDocTab;
        public const short SplinePhaseCalTab = (short)ObjectTypeIds.SplinePhaseCalDocTab;
        public const short OspPhaseCalTab = (short)ObjectTypeIds.OspPhaseCalDocTab;
        public const short FilterCalTab = (short)ObjectTypeIds.FilterCalDocTab;
        public const short ADGainCalTab = (short)ObjectTypeIds.ADGainCalDocTab;
        public const short DmaInertiaMassTab = (short)ObjectTypeIds.DMAInertiaMassCalDocTab;
    }
}

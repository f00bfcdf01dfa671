namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// The numbers are fixed values. Geometry calibrations use 1 to 3 and instrument calibrations
    /// start at 10, so keep each value when adding members.
    /// </summary>
    public enum RheometerCalType
    {
        NONE = 0
            , GEOM_INERTIA = 1
            , GEOM_FRICTION = 2
            , GEOM_ROTMAP = 3			// geom rot pot cal (linearize logging trq w.trq.) done at parent
            , INSTR_INERTIA = 10
            , INSTR_ALT1 = 11       // was HOLDER_INERTIA
            , INSTR_ALT2 = 12       // was HOLDER_FRICTION
    }
    public interface IRheoCalibrationProxy : ICalibrationProxyBase
    {

        /// <summary>
        /// The extra arguments are untyped. Their number and types are whatever the implementation
        /// expects for the given calType.
        /// </summary>
        bool RunCalibration(RheometerCalType calType, params object[] paramList);
        int CalibrationAge(RheometerCalType calType, bool waitForInstrumentResponse);
        int GetCalibrationAgeBasedOnDate(RheometerCalType calType, bool waitForInstrumentResponse);
    }
}

/*
 * Enums that name the geometry calibration modes and the states a geometry calibration run passes
 * through.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public enum GeomCalMode : int
    {
        None = 0,
        ToolMass,
        OrientationAngle,
        GapTempComp,
    }

    public enum GeomCalState : int
    {
        None = 0,
        Idle,
        Run,
        Calibrate,
        CalWaiting,
        CalFailed,
        CalDone,
        Active = 7,
        /// <summary>
        /// CALFAILED is an alias of CalFailed (5), so both names compare equal; Active = 7 follows
        /// CalDone (6).
        /// </summary>
        CALFAILED = CalFailed,
        CALINPROGRESS = 8,
        CALSUCCESS = 9,
        Complete = 10,
        JigExtended = 11,
        NoOwnership = 12,
        WaitForStart = 13,
        Waiting = 14,
    }
}

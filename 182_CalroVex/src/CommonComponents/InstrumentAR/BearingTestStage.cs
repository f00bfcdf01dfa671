/*
 * Orders bearing test stages from Start to Complete, which are numbered 0 to 7 by declaration
 * order.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> Enumeration of the bearing test stages </summary>
    public enum BearingTestStage
    {
        Start,
        FrictionCalibration,
        Initializing,
        Clockwise,
        CounterClockwise,
        ResidualsMapping,
        Residuals,
        Complete,
        /// <summary>
        /// These aliases reuse earlier values: None equals Start and ClockWiseResiduals equals
        /// ResidualsMapping, so one switch cannot list both a name and its alias.
        /// </summary>
        None = Start,
        ClockWise = Clockwise,
        CounterClockWise = CounterClockwise,
        ClockWiseResiduals = ResidualsMapping,
        CounterClockWiseResiduals = Residuals,
    }
}

/*
 * Declares what a TMA procedure carries on top of IProcedure: enum choices for parameter type,
 * procedure mode and sample shape; boolean switches for pre-test and post-test actions; and values
 * wrapped as IValidatableProperty, among them three sample size parameters, preload force, method
 * parameter, static tray weight and both bounds of the post-test temperature window.
 * UserAirCoolEnable is the one member with only a getter, so callers can read it through this
 * interface but not set it.
 */
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.TmaTestService
{
    /// <summary>
    /// The procedure of a TMA test.
    /// </summary>
    public interface ITmaProcedure : IProcedure
    {
        ProcedureParameterTypeEnum ProcedureParameterType { get; set; }
        bool SampleShapeInValid { get; set; }
        IValidatableProperty SampleSizeParam1 { get; set; }
        IValidatableProperty SampleSizeParam2 { get; set; }
        IValidatableProperty SampleSizeParam3 { get; set; }
        bool UseDefaultPreloadForce { get; set; }
        bool UsePostTestTempWindow { get; set; }
        bool UserAirCoolEnable { get; }
        IValidatableProperty UserMaxPostTestTempWindowVal { get; set; }
        IValidatableProperty UserMethodParameter { get; set; }
        IValidatableProperty UserMinPostTestTempWindowVal { get; set; }
        bool UserPostTestCoolerOff { get; set; }
        bool UserPostTestOpenFurnace { get; set; }
        bool UserPostTestProbeUp { get; set; }
        IValidatableProperty UserPreLoadForce { get; set; }
        bool UserPreTestAutoZeroDimension { get; set; }
        ProcedureModeEnum UserProcedureMode { get; set; }
        SampleShapesEnum UserSampleShape { get; set; }
        IValidatableProperty UserStaticTrayWeight { get; set; }
    }
}

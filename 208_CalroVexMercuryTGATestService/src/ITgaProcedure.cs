/*
 * Adds the TGA's cooling, end-of-test delay and weight-stabilization settings to the common
 * procedure. The cooling limits and the delay are validatable properties, and the two switches are
 * plain booleans.
 */
using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryTGATestService
{
    /// <summary>
    /// The procedure of a TGA test.
    /// </summary>
    public interface ITgaProcedure : IProcedure
    {
        bool AirCoolEnable { get; set; }
        IValidatableProperty CoolForTime { get; }
        IValidatableProperty CoolUntilTemperature { get; }
        IValidatableProperty EndOfTestDelay { get; }
        bool SkipWeightStabilization { get; set; }
    }
}

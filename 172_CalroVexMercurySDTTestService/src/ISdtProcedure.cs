using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySDTTestService
{
    /// <summary>
    /// The procedure of an SDT test.
    /// </summary>
    public interface ISdtProcedure : IProcedure
    {
        bool AirCoolEnable { get; set; }
        IValidatableVariableProperty CoolForTime { get; }
        IValidatableVariableProperty CoolUntilTemperature { get; set; }
        IValidatableProperty EndOfTestDelay { get; }
        bool SkipWeightStabilization { get; set; }
    }
}

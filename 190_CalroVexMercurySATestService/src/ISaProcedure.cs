using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySATestService
{
    /// <summary>
    /// The procedure of an SA test.
    /// </summary>
    public interface ISaProcedure : IProcedure
    {
        IValidatableProperty DryingTemperature { get; set; }
        bool EnablePretestDrying { get; set; }
        bool EnablePretestDryingStabilization { get; set; }
        IValidatableProperty MaxStabilizationDwellTime { get; set; }
        bool PostTestGas4ConcMethod { get; set; }
        bool PostTestHumidityMethod { get; set; }
        bool PostTestTemperatureMethod { get; set; }
        IValidatableProperty PretestDryingStabilizationPercent { get; set; }
        IValidatableProperty PretestDryingStabilizationTime { get; set; }
        bool SkipWeightStabilization { get; set; }
        bool UnloadSampleEndOfTest { get; set; }
        /// <summary>
        /// Resets the pretest parameters to their defaults once their Enable boxes are cleared.
        /// </summary>
        void ResetPretestValues();
    }
}

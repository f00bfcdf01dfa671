#region using statements

using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;

#endregion

namespace CalroVex.ZenvoTor
{
  /// <summary>
  /// A JalraRix (high-pressure TGA) procedure: the initial conditions sent in the setup section.
  /// </summary>
  public interface IJalraRixProcedure : IProcedure
  {
      /// <summary>
      /// Whether the wait for weight stabilization is skipped.
      /// </summary>
      bool SkipWeightStabilization { get; set; }

      IValidatableProperty InitialPressure { get; }

      IValidatableProperty InitialTemperature { get; }

      IValidatableProperty InitialGasSelection { get; }

      IValidatableProperty InitialGasFlow { get; }

      IValidatableProperty InitialPressureRate { get; }

      IHPTGAGasEnableValidatableProperty InitialGas2Enabled { get; }

      IValidatableProperty InitialGas2Flow { get; }

      IHPTGAGasEnableValidatableProperty InitialGas3Enabled { get; }

      IValidatableProperty InitialGas3Flow { get; }

      IHPTGAGasEnableValidatableProperty InitialGas4Enabled { get; }

      IValidatableProperty InitialGas4Flow { get; }
  }
}

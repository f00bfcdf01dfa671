namespace CalroVex.Common.PyThunk.Instrument.RheologyProcedure
{
   /// <summary>
   /// Describes the possible Rheology segment types
   /// </summary>
   public enum RheologyStepType
   {
      /// <summary>
      /// None
      /// </summary>
      None = 0,

      /// <summary>
      /// Frequency
      /// </summary>
      Frequency = 1, // oscillatory Strain/Stress/Torque, Amplitude, Temperature, Time, ShearRate, Stress

      /// <summary>
      /// TempRamp
      /// </summary>
      TempRamp = 2,  // oscillatory Strain/Stress/Torque, Amplitude, Temperature, Time

      /// <summary>
      /// TempSweep
      /// </summary>
      TempSweep = 3,

      /// <summary>
      /// Amplitude
      /// </summary>
      Amplitude = 4, // Strain/Stress/Torque, Amplitude, Frequency, Time

      /// <summary>
      /// Time
      /// </summary>
      Time = 5, // Strain/Stress/Torque, Amplitude, Frequency, Time

      /// <summary>
      /// Multiwave
      /// </summary>
      Multiwave = 6,

      /// <summary>
      /// FastRamp
      /// </summary>
      FastRamp = 7,

      /// <summary>
      /// DMAFrequency
      /// </summary>
      DMAFrequency = 8,

      /// <summary>
      /// DMATempRamp
      /// </summary>
      DMATempRamp = 9,

      /// <summary>
      /// DMATempSweep
      /// </summary>
      DMATempSweep = 10,

      /// <summary>
      /// DMATempFreqSweep
      /// </summary>
      DMATempFreqSweep = 11,

      /// <summary>
      /// DMAStrainSweep
      /// </summary>
      DMAStrainSweep = 12,

      /// <summary>
      /// DMAStressSweep
      /// </summary>
      DMAStressSweep = 13,

      /// <summary>
      /// DMATime
      /// </summary>
      DMATime = 14,

      /// <summary>
      /// DMAFatigue
      /// </summary>
      DMAFatigue = 15,

      /// <summary>
      /// FlowSweep
      /// </summary>
      FlowSweep = 16,

      /// <summary>
      /// StepRate
      /// </summary>
      StepRate = 17,

      /// <summary>
      /// FlowRamp
      /// </summary>
      FlowRamp = 18,

      /// <summary>
      /// Creep
      /// </summary>
      Creep = 19,

      /// <summary>
      /// StressRelax
      /// </summary>
      StressRelax = 20

   };


}

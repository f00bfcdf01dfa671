using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PyThunk.Instrument.RheologyProcedure;

namespace CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure
{
   /// <summary>
   /// Procedure override identifiers
   /// </summary>
   public enum ProcOverrideId
   {
      /// <summary>
      /// ProcedureTemperature
      /// </summary>
      ProcedureTemperature = 0,

      /// <summary>
      /// ProcedureOscillatoryStrainPercent
      /// </summary>
      ProcedureOscillatoryStrainPercent = 1,

      /// <summary>
      /// ProcedureAngularFrequency
      /// </summary>
      ProcedureAngularFrequency = 2,

      /// <summary>
      /// ProcedureTotalTime
      /// </summary>
      ProcedureTotalTime = 3,

      /// <summary>
      /// ProcedureShearRate
      /// </summary>
      ProcedureShearRate = 4,

      /// <summary>
      /// ProcedureEndShearRate
      /// </summary>
      ProcedureEndShearRate = 5,

      /// <summary>
      /// ProcedureStress
      /// </summary>
      ProcedureStress = 6,

      /// <summary>
      /// ProcedureEndStress
      /// </summary>
      ProcedureEndStress = 7,

      /// <summary>
      /// ProcedureConstantForce
      /// </summary>
      ProcedureConstantForce = 8,

      /// <summary>
      /// ProcedureExtensionalRate
      /// </summary>
      ProcedureExtensionalRate = 9,

      /// <summary>
      /// ProcedureStrainPercent
      /// </summary>
      ProcedureStrainPercent = 10,

      /// <summary>
      /// ProcedureAxialStrainPercent
      /// </summary>
      ProcedureAxialStrainPercent = 11,

      /// <summary>
      /// ProcedureOscillatoryStress
      /// </summary>
      ProcedureOscillatoryStress = 12,

      /// <summary>
      /// ProcedureEquilibrationTime
      /// </summary>
      ProcedureEquilibrationTime = 13,

      /// <summary>
      /// ProcedureEndAngularFrequency
      /// </summary>
      ProcedureEndAngularFrequency = 14,

      /// <summary>
      /// ProcedureEndOscillatoryStrainPercent
      /// </summary>
      ProcedureEndOscillatoryStrainPercent = 15,

      /// <summary>
      /// ProcedureEndOscillatoryStress
      /// </summary>
      ProcedureEndOscillatoryStress = 16,
      /// <summary>
      /// ProcedureEndTemperature
      /// </summary>
      ProcedureEndTemperature = 17,

      /// <summary>
      /// ProcedureTemperatureRampRate
      /// </summary>
      ProcedureTemperatureRampRate = 18,

      /// <summary>
      /// ProcedureFrequencyPointsPerDecade
      /// </summary>
      ProcedureFrequencyPointsPerDecade = 19,

      /// <summary>
      /// ProcedureGapEnd
      /// </summary>
      ProcedureGapEnd = 20,
      AngularFrequency = 21,
      FrequencyOffset = 22,
      StrainPct = 23,
      StrainOffset = 24,
      AmplitudeStrainPct = 25,
      DynamicStrainPct = 26,
      StressOffset = 27,
      DynamicStress = 28,
      StaticStress = 29,
      CreepStress = 30,
      ShearRate = 31,
      ShearRateRampMax = 32,
      ShearRateRampMin = 33,
      StrainPercentMax = 34,
      StrainPercent = 35,
      StrainPercentMin = 36,
      StrainTemperatureA = 37,
      PeriodResult = 38,
      FrequencyEditHz = 39,
      StressMax = 40,
      StressUamp = 41,
      StressMin = 42,
      StressTemperatureA = 43,
      Torque = 44,
      NomGap = 45,

   }










}

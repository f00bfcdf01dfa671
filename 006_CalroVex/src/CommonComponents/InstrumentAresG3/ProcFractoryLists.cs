/*
 * Decides which procedure types and ramp sub-types the user may choose on an ARES instrument,
 * based on its online state, its active feature and OSP flag, and keyed options.
 * GetPermittedProcedureTypesAresRSA calls GetPermittedSubTypesAresRSA for each candidate type and
 * keeps only the types whose sub-type lists are non-empty, so a sub-type rule can hide a whole
 * procedure type. Every call reads the wrapped instrument and the application afresh, so results
 * follow their current state.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    internal class ProcFractoryLists
    {
        /// <summary>
        /// The instrument whose scalars, factories and online state are read on every call; nothing
        /// derived from it is cached.
        /// </summary>
        private readonly AresG3Instrument ares;

        internal ProcFractoryLists(AresG3Instrument instrument)
        {
          ares = instrument;
        }

        /// <summary>
        /// When this is false, the StepShear and SAOS rules below offer their gated ramp types
        /// without checking the OSP flag or the active feature.
        /// </summary>
        private bool isOnline
        {
          get { return ares.IsOnline; }
        }

        /// <summary>
        /// List of Procedure Types whose Ramp Types we're willing to expose to the user at this time
        /// </summary>
        internal List<ProcedureType> GetPermittedProcedureTypesAresRSA()
        {
          var permittedPTs = new List<ProcedureType>();

          // The order of this array sets the order of the returned list.
          ProcedureType[] typesToConsider = new ProcedureType[]
          {
             ProcedureType.Oscillation,
             ProcedureType.DynamicTemperature,
             ProcedureType.StepStrain,
             ProcedureType.DynamicStrain,
             ProcedureType.SAOS,
             ProcedureType.StepShear,
             ProcedureType.Rotary,
          };

          foreach (ProcedureType p in typesToConsider)
          {
            // A type is kept only if it has at least one ramp type; for example, StepShear while
            // online with OSP disabled yields an empty list, so it is dropped.
            if ((GetPermittedSubTypesAresRSA(p).Count > 0))
              permittedPTs.Add(p);
          }


          return permittedPTs;
        }


        /// <summary>
        /// Sub-component of GetPermittedProceduresTypesAresRSA
        /// </summary>
        internal List<int> GetPermittedSubTypesAresRSA(ProcedureType type)
        {
          var rVal = new List<int>();

          // With no general scalars, the feature falls back to the enum value 0.
          AresFeaturesID FeatureID = (AresFeaturesID)((ares.GeneralScalars != null) ? ((AresTartScalars)ares.GeneralScalars).ActiveFeature : 0);
          var keyedOptionsApp = MainApp.App as IKeyedOptionsApp;
          bool hasPhase = keyedOptionsApp.CanRunKeyedOptions(0x20000000L);
          bool hasTorsionGapAngle = keyedOptionsApp.CanRunKeyedOptions(0x4000000L);
          // OSP falls back to false when there are no general scalars, which removes every
          // StepShear ramp type while online.
          bool ospEnabled = (ares.GeneralScalars != null) ? ((AresTartScalars)ares.GeneralScalars).OSPEnabled : false;

          // A type with no case here gets an empty list, and express-mode filtering keeps it
          // empty.
          switch (type)
          {
            case ProcedureType.Oscillation:
              rVal.Add((int)TimeSweepRampType.TimeRamp);
              rVal.Add((int)TimeSweepRampType.TimeSweepStepStrain);
              rVal.Add((int)TimeSweepRampType.TimeSweepStepStress);
              rVal.Add((int)TimeSweepRampType.LAOS);
              rVal.Add((int)TimeSweepRampType.StepShear);
              rVal.Add((int)TimeSweepRampType.AutoStrain);
              rVal.Add((int)TimeSweepRampType.AutoStress);
              
              if (hasTorsionGapAngle)
              {
                rVal.Add((int)TimeSweepRampType.TorsGapSweep);
              }
              break;

            case ProcedureType.StepShear:
              // Online without OSP leaves the list empty, which hides StepShear from the permitted
              // types.
              if (ospEnabled || !isOnline)
              {
                rVal.Add((int)StepShearRampType.STV);
                rVal.Add((int)StepShearRampType.MstrCurve);
                rVal.Add((int)StepShearRampType.FlowStartup);
                rVal.Add((int)StepShearRampType.StepSweep);
                rVal.Add((int)StepShearRampType.Arbitrary);
              }
              break;

            case ProcedureType.DynamicTemperature:
              rVal.Add((int)DynamicTemperatureRampType.DynamicTemperatureRamp);
              rVal.Add((int)DynamicTemperatureRampType.OSC_DMA);
              rVal.Add((int)DynamicTemperatureRampType.DynamicSoak);
              rVal.Add((int)DynamicTemperatureRampType.UserDefinedOsc);
              break;

            case ProcedureType.StepStrain:
              rVal.Add((int)StepStrainRampType.Step);
              rVal.Add((int)StepStrainRampType.Relaxation);
              rVal.Add((int)StepStrainRampType.Normal_Stress);
              rVal.Add((int)StepStrainRampType.DoubleStep);
              break;

            case ProcedureType.DynamicStrain:
              rVal.Add((int)DynamicStrainRampType.StrainSweep);
              rVal.Add((int)DynamicStrainRampType.StressSweep);
              if (hasPhase)
              {
                rVal.Add((int)DynamicStrainRampType.PhaseAngleSweep);
              }
              rVal.Add((int)DynamicStrainRampType.LAOS);
              rVal.Add((int)DynamicStrainRampType.AutoStrain);
              // Unlike the SAOS feature types, the DETA sweeps need the DETA feature even when
              // offline.
              if (FeatureID == AresFeaturesID.DETA)
              {
                rVal.Add((int)DynamicStrainRampType.DetaStrainSweep);
                rVal.Add((int)DynamicStrainRampType.DetaStressSweep);
              }
              break;

            case ProcedureType.StressRelaxation:
              rVal.Add((int)StressRelaxationRampType.StressRelax);
              break;
              
            case ProcedureType.SAOS:
              rVal.Add((int)DynamicFrequencyRampType.FrequencySweep);
              rVal.Add((int)DynamicFrequencyRampType.TimeRamp);
              rVal.Add((int)DynamicFrequencyRampType.StepStrain);
              // While offline, the DETA, UV and ER types are all offered; while online, only the
              // one matching the active feature is added.
              if ((FeatureID == AresFeaturesID.DETA) || !isOnline)
                rVal.Add((int)DynamicFrequencyRampType.DETA);
              if ((FeatureID == AresFeaturesID.UV) || !isOnline)
                rVal.Add((int)DynamicFrequencyRampType.UV);
              if ((FeatureID == AresFeaturesID.ER) || !isOnline)
                rVal.Add((int)DynamicFrequencyRampType.ER);
              rVal.Add((int)DynamicFrequencyRampType.StepStress);
              rVal.Add((int)DynamicFrequencyRampType.FrequencyCascade);
              rVal.Add((int)DynamicFrequencyRampType.DualCalibration);
              rVal.Add((int)DynamicFrequencyRampType.TorsGapSweep);
              break;

            case ProcedureType.Rotary:
              rVal.Add((int)RotaryRampType.RotaryContinuous);
              rVal.Add((int)RotaryRampType.RotaryPeakHold);
              break;
          }

          var genericProc = ares.ProcedureFactory as AresG3ProcedureFactory;

          // In express mode, each ramp type is tested with the factory's IsAllowed on a probe
          // procedure. One probe object is reused with only RampType changed, and kept values stay
          // in their original order.
          if (genericProc != null && genericProc.ExpressMode)
          {
            IProcedure pr = new Procedure();
            pr.ProcedureType = type;
            var allowed = new List<int>();
            foreach (int i in rVal)
            {
              pr.RampType = i;
              if (genericProc.IsAllowed(pr))
                allowed.Add(i);

            }
            return allowed;
          }

          return rVal;
        }

    }
}

/*
 * Builds a one-line, human-readable summary of a rheometer procedure step by reading its scalar
 * settings and appending their formatted values and units to a shared StringBuilder. GetThumbnail
 * wraps a procedure type, ramp type and scalar bucket in a fresh Procedure and passes it to
 * GetShortSummary. GetShortSummary optionally writes the type and name, then dispatches on
 * ProcedureType to one Write…Summary method. That method picks scalars from the main bucket by
 * ramp type and controlled-variable settings and emits them through the shared WriteScalarText
 * helpers, each of which ends its output with a space. The finished text is trimmed, so the last
 * trailing space never reaches the caller.
 */
using System;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
   public class ProcedureSummaryGenerator
   {

      #region PRIVATE METHODS

      /// <summary>
      /// Writes the oscillation part of the summary, or nothing if the procedure is not an
      /// oscillation step. The starting temperature comes first for every ramp type except the
      /// extended transient sweep. After it come the ramp-specific values, in the order the switch
      /// below fixes.
      /// </summary>
      private static void WriteOscillationSummary(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         if(proc.ProcedureType != ProcedureType.Oscillation)
            return;

         ScalarBucket bucket = proc.ScalarPool.MainBucket;

         // The extended transient sweep is the one oscillation ramp that omits the starting
         // temperature. Every other ramp type, including ones with no case in the switch, still
         // gets it.
         if(proc.RampType != (int)OscillationRampType.OneFreqSweepExtendedTransient)
         WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);

         switch((OscillationRampType)proc.RampType)
         {
            // An iso time/temperature step reports total time and end temperature before the
            // controlled amplitude and the single frequency.
            case OscillationRampType.IsoTimeTemp:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTotalTime, variableHandler, sb);
            WriteScalarText(bucket, RheologyScalarIds.ProcedureEndTemperature, variableHandler, sb);
            WriteOscillationControlVar(proc, variableHandler, sb);
            WriteOscillationFreqVar(proc, variableHandler, sb);
               break;

            // Both frequency-sweep variants share this output: end temperature, then the
            // controlled amplitude, then the frequency if it is a single value.
            case OscillationRampType.OneFreqSweep:
            case OscillationRampType.OneFreqSweepTemperatureRamp:

            WriteScalarText(bucket, RheologyScalarIds.ProcedureEndTemperature, variableHandler, sb);
            WriteOscillationControlVar(proc, variableHandler, sb);
            WriteOscillationFreqVar(proc, variableHandler, sb);
               break;

            case OscillationRampType.OneFreqSweepExtendedTransient:
            WriteOscillationControlVar(proc, variableHandler, sb);
            WriteOscillationFreqVar(proc, variableHandler, sb);
               break;

            // The transient sweep writes frequency first, then the controlled amplitude as a
            // start-to-end range through the plural helper.
            case OscillationRampType.OneFreqSweepTransient:
            WriteOscillationFreqVar(proc, variableHandler, sb);
            WriteOscillationControlVars(proc, variableHandler, sb);
               break;

            // The two-point linear sweep passes true so the strain-rate form of the controlled
            // variable is used, and writes frequency as a start-to-end pair.
            case OscillationRampType.OneFreqSweep2PointLinear:
            WriteOscillationControlVar(proc, variableHandler, sb, true);
            WriteOscillationFreqVars(proc, variableHandler, sb);
               break;

            default:
               break;
         }
      }

      /// <summary>
      /// Writes the single controlled oscillation amplitude. The bucket stores it as an index into
      /// the list of variable ids that the controlled-variable definition offers. Nothing is
      /// written if the geometry mode scalar or the relevant controlled-variable scalar is absent.
      /// </summary>
      private static void WriteOscillationControlVar(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb, bool withSrainRate = false)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         // The geometry mode flag decides between the axial (cartridge) list of controlled
         // variables and the shear list. Without the flag, neither branch runs.
         if(bucket.Contains(RheologyScalarIds.ProcedureLinearGeometryMode))
         {
            bool isCartridge = ((SuperValue)bucket[RheologyScalarIds.ProcedureLinearGeometryMode]).GetBool();
            if(isCartridge)
            {
               if(bucket.Contains(ARScalarIds.ARProcedureOscillationAxialControlledVariable))
               {
                  int axialControlledVariableIndex = ((SuperValue)bucket[ARScalarIds.ARProcedureOscillationAxialControlledVariable]).GetInt();
                  // The stored integer is a position in the variable's id list, not an id itself.
                  // For example, a stored 1 selects the second id in that list, and that id is
                  // then looked up as a scalar in the same bucket.
                  Guid variableId = variableHandler.GetVariable(ARScalarIds.ARProcedureOscillationAxialControlledVariable).GetVariableIds()[axialControlledVariableIndex];
                  WriteScalarText(bucket, variableId, variableHandler, sb);
               }
            }
            else
            {
               // The withSrainRate flag only changes which controlled-variable list is read in the
               // shear branch. The cartridge branch ignores it.
               Guid scalarId = withSrainRate ?
                  ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate :
                  ARScalarIds.ARProcedureOscillationControlledVariable;
               if(bucket.Contains(scalarId))
               {
                  int controlledVariableIndex = ((SuperValue)bucket[scalarId]).GetInt();
                  Guid variableId = variableHandler.GetVariable(scalarId).GetVariableIds()[controlledVariableIndex];
                  WriteScalarText(bucket, variableId, variableHandler, sb);
               }
            }
         }
      }

      /// <summary>
      /// Like WriteOscillationControlVar, but writes the controlled amplitude as a range by pairing
      /// the chosen id with a matching second scalar id. It has no strain-rate option and always
      /// reads the plain shear controlled-variable list.
      /// </summary>
      private static void WriteOscillationControlVars(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         if(bucket.Contains(RheologyScalarIds.ProcedureLinearGeometryMode))
         {
            bool isCartridge = ((SuperValue)bucket[RheologyScalarIds.ProcedureLinearGeometryMode]).GetBool();
            if(isCartridge)
            {
               if(bucket.Contains(ARScalarIds.ARProcedureOscillationAxialControlledVariable))
               {
                  int axialControlledVariableIndex = ((SuperValue)bucket[ARScalarIds.ARProcedureOscillationAxialControlledVariable]).GetInt();
                  Guid variableId = variableHandler.GetVariable(ARScalarIds.ARProcedureOscillationAxialControlledVariable).GetVariableIds()[axialControlledVariableIndex];
                  // The axial id chosen from the list selects its paired end scalar. Any id that
                  // is neither axial displacement nor axial strain falls to the last branch.
                  if(variableId == ARScalarIds.ArProcedureOscillatoryAxialDisplacement)
                     WriteScalarText(bucket, variableId, ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement, variableHandler, sb);
                  else if(variableId == ARScalarIds.ArProcedureOscillatoryAxialStrain)
                     WriteScalarText(bucket, variableId, ARScalarIds.ArProcedureEndOscillatoryAxialStrain, variableHandler, sb);
                  else
                     WriteScalarText(bucket, variableId, ARScalarIds.ArProcedureOscillatoryAxialStrainPercent, variableHandler, sb);
               }
            }
            else
            {
               if(bucket.Contains(ARScalarIds.ARProcedureOscillationControlledVariable))
               {
                  int controlledVariableIndex = ((SuperValue)bucket[ARScalarIds.ARProcedureOscillationControlledVariable]).GetInt();
                  Guid variableId = variableHandler.GetVariable(ARScalarIds.ARProcedureOscillationControlledVariable).GetVariableIds()[controlledVariableIndex];
                  // Each recognised shear amplitude id is paired with its End counterpart. Any id
                  // other than torque, stress, displacement or strain falls through to the
                  // strain-percent end value.
                  if(variableId == RheologyScalarIds.ProcedureOscillatoryTorque)
                     WriteScalarText(bucket, variableId, RheologyScalarIds.ProcedureEndOscillatoryTorque, variableHandler, sb);
                  else if(variableId == RheologyScalarIds.ProcedureOscillatoryStress)
                     WriteScalarText(bucket, variableId, RheologyScalarIds.ProcedureEndOscillatoryStress, variableHandler, sb);
                  else if(variableId == RheologyScalarIds.ProcedureOscillatoryDisplacement)
                     WriteScalarText(bucket, variableId, RheologyScalarIds.ProcedureEndOscillatoryDisplacement, variableHandler, sb);
                  else if(variableId == RheologyScalarIds.ProcedureOscillatoryStrain)
                     WriteScalarText(bucket, variableId, RheologyScalarIds.ProcedureEndOscillatoryStrain, variableHandler, sb);
                  else
                     WriteScalarText(bucket, variableId, RheologyScalarIds.ProcedureEndOscillatoryStrainPercent, variableHandler, sb);
               }
            }
         }
      }

      /// <summary>
      /// Writes one frequency value, but only when the frequency ramp type, after
      /// ConvertFrequencyRampTypeEntered maps the stored entry, is Single. Ramped frequencies
      /// produce no output here.
      /// </summary>
      private static void WriteOscillationFreqVar(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         if(bucket.Contains(RheologyScalarIds.ProcedureFrequencyRampType))
         {
            int frequencyRampTypeEntered = ((SuperValue)bucket[RheologyScalarIds.ProcedureFrequencyRampType]).GetInt();
            // The bucket holds the value as entered. It is converted before comparison, so the raw
            // integer is never compared with FrequencyRampType directly.
            FrequencyRampType frequencyRampType = OscillationTemperatureRampStep.ConvertFrequencyRampTypeEntered(frequencyRampTypeEntered);

            if(frequencyRampType == FrequencyRampType.Single)
            {
               if(bucket.Contains(RheologyScalarIds.ProcedureFrequencyType))
               {
                  // FrequencyType.Frequency selects the ordinary frequency scalar. Any other
                  // stored value selects angular frequency.
                  FrequencyType freqType = (FrequencyType)((SuperValue)bucket[RheologyScalarIds.ProcedureFrequencyType]).GetInt();
                  if(freqType == FrequencyType.Frequency)
                  {
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureFrequency, variableHandler, sb);
                  }
                  else
                  {
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureAngularFrequency, variableHandler, sb);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Same gating as WriteOscillationFreqVar, but writes the chosen frequency kind as a start
      /// "to" end pair using the matching End scalar.
      /// </summary>
      private static void WriteOscillationFreqVars(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         if(bucket.Contains(RheologyScalarIds.ProcedureFrequencyRampType))
         {
            int frequencyRampTypeEntered = ((SuperValue)bucket[RheologyScalarIds.ProcedureFrequencyRampType]).GetInt();
            FrequencyRampType frequencyRampType = OscillationTemperatureRampStep.ConvertFrequencyRampTypeEntered(frequencyRampTypeEntered);

            if(frequencyRampType == FrequencyRampType.Single)
            {
               if(bucket.Contains(RheologyScalarIds.ProcedureFrequencyType))
               {
                  FrequencyType freqType = (FrequencyType)((SuperValue)bucket[RheologyScalarIds.ProcedureFrequencyType]).GetInt();
                  if(freqType == FrequencyType.Frequency)
                  {
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureEndFrequency, variableHandler, sb);
                  }
                  else
                  {
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency, variableHandler, sb);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Writes the flow part of the summary, or nothing for non-flow procedures. Temperature
      /// always comes first. Next come the ramp-dependent temperature-rate or time values, and last
      /// the controlled variable when its scalar is present.
      /// </summary>
      private static void WriteFlowSummary(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         if(proc.ProcedureType != ProcedureType.Flow)
            return;

         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);

         // Only these ramp types add extra lines here. Any other flow ramp type goes straight to
         // the controlled-variable section.
         switch((FlowRampType)proc.RampType)
         {
            case FlowRampType.RampRateTemp:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperatureRampRate, variableHandler, sb);
            WriteScalarText(bucket, RheologyScalarIds.ProcedureEndTemperature, variableHandler, sb);
               break;

            case FlowRampType.RampTimeRate:
            case FlowRampType.StressHoldRate:
            case FlowRampType.StressLogRate:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTotalTime, variableHandler, sb);
               break;
         }
         // Add the ARProcedureControlled variable, if needed
         if(bucket.Contains(ARScalarIds.ARProcedureFlowControlledVariable))
         {
            // The controlled-variable scalar holds a ControlledFlowVariable code that selects
            // which quantity scalar to print.
            Scalar procedureControlledVariableScal = bucket[ARScalarIds.ARProcedureFlowControlledVariable];
            Guid scalarIdTarget;
            Guid scalarIdStart;
            switch((FlowRampType)proc.RampType)
            {
               // These two ramp types describe a range, so the chosen quantity is written with its
               // End scalar after "to". For example, Rate gives the shear-rate value, then "to",
               // then the end shear-rate value.
               case FlowRampType.RampTimeRate:
               case FlowRampType.StressRampRate:
               switch((ControlledFlowVariable)((SuperValue)procedureControlledVariableScal).GetInt())
               {
                  case ControlledFlowVariable.Rate:
                     scalarIdTarget = RheologyScalarIds.ProcedureShearRate;
                     scalarIdStart = RheologyScalarIds.ProcedureEndShearRate;
                     break;
                  case ControlledFlowVariable.Stress:
                     scalarIdTarget = RheologyScalarIds.ProcedureStress;
                     scalarIdStart = RheologyScalarIds.ProcedureEndStress;
                     break;
                  case ControlledFlowVariable.Torque:
                     scalarIdTarget = RheologyScalarIds.ProcedureTorque;
                     scalarIdStart = RheologyScalarIds.ProcedureEndTorque;
                     break;
                  default:
                     // Any unrecognised controlled-variable code is reported as angular velocity.
                     scalarIdTarget = RheologyScalarIds.ProcedureAngularVelocity;
                     scalarIdStart = RheologyScalarIds.ProcedureEndAngularVelocity;
                     break;
               }
               WriteScalarText(bucket, scalarIdTarget, scalarIdStart, variableHandler, sb);
                  break;

               // All other flow ramp types report a single value of the controlled quantity, using
               // the same code-to-scalar mapping as above but with no End partner.
               default:
               switch((ControlledFlowVariable)((SuperValue)procedureControlledVariableScal).GetInt())
               {
                  case ControlledFlowVariable.Rate:
                     scalarIdTarget = RheologyScalarIds.ProcedureShearRate;
                     break;
                  case ControlledFlowVariable.Stress:
                     scalarIdTarget = RheologyScalarIds.ProcedureStress;
                     break;
                  case ControlledFlowVariable.Torque:
                     scalarIdTarget = RheologyScalarIds.ProcedureTorque;
                     break;
                  default:
                     scalarIdTarget = RheologyScalarIds.ProcedureAngularVelocity;
                     break;
               }
               WriteScalarText(bucket, scalarIdTarget, variableHandler, sb);

                  break;
            }
         }
      }

      /// <summary>
      /// Writes the step (transient) part of the summary. Temperature always comes first. Total
      /// time follows for every ramp except fixed-strain creep, and then the controlled quantity
      /// chosen by ramp type. The caller decides that this is a step procedure, so there is no type
      /// check here.
      /// </summary>
      private static void WriteStepSummary(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);
         // The fixed-strain creep ramp is the only step ramp that omits total time.
         if(proc.RampType != (int)StepRampType.OneControlledStressFixedStrain)
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTotalTime, variableHandler, sb);

         switch((StepRampType)proc.RampType)
         {
            // Stress relaxation reports the imposed strain in whichever form its
            // controlled-variable code names. A code outside the three cases writes nothing.
            case StepRampType.OneControlledStrainStressRelaxation:
               if(bucket.Contains(ARScalarIds.ARProcedureControlledStrainVariable))
               {
                  Scalar procedureControlledVariableScal = bucket[ARScalarIds.ARProcedureControlledStrainVariable];
                  switch((StressRelaxationVariable)((SuperValue)procedureControlledVariableScal).GetInt())
                  {
                     case StressRelaxationVariable.Displacement:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureDisplacement, variableHandler, sb);
                        break;
                     case StressRelaxationVariable.PercentStrain:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureStrainPercent, variableHandler, sb);
                        break;
                     case StressRelaxationVariable.Strain:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureStrain, variableHandler, sb);
                        break;
                  }
               }
               break;

            // Stress growth reports either shear rate or angular velocity, selected by its own
            // controlled-rate scalar.
            case StepRampType.OneControlledRateStressGrowth:
               if(bucket.Contains(ARScalarIds.ARProcedureControlledRateVariable))
               {
                  Scalar procedureControlledVariableScal = bucket[ARScalarIds.ARProcedureControlledRateVariable];
                  switch((StressGrowthVariable)((SuperValue)procedureControlledVariableScal).GetInt())
                  {
                     case StressGrowthVariable.ShearRate:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureShearRate, variableHandler, sb);
                        break;
                     case StressGrowthVariable.Velocity:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureAngularVelocity, variableHandler, sb);
                        break;
                  }
               }
               break;

            // These three stress-controlled ramps share one controlled-stress scalar, which
            // chooses between stress and torque.
            case StepRampType.OneControlledStressCreepRecovery:
            case StepRampType.OneControlledStressFixedStrain:
            case StepRampType.PulsedControlStress:
               if(bucket.Contains(ARScalarIds.ARProcedureControlledStressVariable))
               {
                  Scalar procedureControlledVariableScal = bucket[ARScalarIds.ARProcedureControlledStressVariable];
                  switch((CreepVariable)((SuperValue)procedureControlledVariableScal).GetInt())
                  {
                     case CreepVariable.Creep:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureStress, variableHandler, sb);
                        break;
                     case CreepVariable.Torque:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureTorque, variableHandler, sb);
                        break;
                  }
               }
               break;

            // SAOS ramps, and any ramp type not listed, add nothing beyond temperature and total
            // time.
            case StepRampType.SAOs:
            break;

            case StepRampType.SAOsActive:
            break;
            default:
            break;
         }
      }

      /// <summary>
      /// Writes the summary for miscellaneous step kinds, for example axial, extensional,
      /// iso-force, iso-strain and multiwave steps. Temperature is written first except for auto
      /// extrusion and vane gap.
      /// </summary>
      private static void WriteOtherSummary(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         OtherRampType rampType = (OtherRampType)proc.RampType;
         // Auto extrusion and vane gap show only the DETA voltage written in their case below, so
         // the temperature is skipped for them.
         if(rampType != OtherRampType.AutoExtrusion && rampType != OtherRampType.VaneGap)
         {
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);
         }

         switch ((OtherRampType)proc.RampType)
         {
            // An axial step reports total time and duration-or-distance, then the constant
            // quantity that its axial controlled-variable code selects.
            case OtherRampType.AxialStep:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTotalTime, variableHandler, sb);
               WriteScalarText(bucket, ARScalarIds.ARProcedureDurationOrDistance, variableHandler, sb);
               if(bucket.Contains(RheologyScalarIds.ProcedureAxialControlledVariable))
               {
                  Scalar procedureControlledVariableScal = bucket[RheologyScalarIds.ProcedureAxialControlledVariable];
                  switch((AxisStepControlledVariable)((SuperValue)procedureControlledVariableScal).GetInt())
                  {
                     case AxisStepControlledVariable.Force:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureConstantForce, variableHandler, sb);
                        break;
                     case AxisStepControlledVariable.LinearRate:
                     WriteScalarText(bucket, ARScalarIds.ARProcedureGapSpeed, variableHandler, sb);
                        break;
                     case AxisStepControlledVariable.StrainRate:
                     WriteScalarText(bucket, ARScalarIds.ArProcedureStrainRate, variableHandler, sb);
                        break;
                     case AxisStepControlledVariable.Stress:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureConstantStress, variableHandler, sb);
                        break;
                  }
               }
               break;

            case OtherRampType.AutoExtrusion:
            case OtherRampType.VaneGap:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureDETAVoltage, variableHandler, sb);
               break;

            // An extensional step writes the extensional rate first, then the quantity its
            // controlled-variable code names. When the code is Rate, that means the rate scalar
            // appears twice.
            case OtherRampType.ExtensionalStep:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureExtensionalRate, variableHandler, sb);
                  if(bucket.Contains(RheologyScalarIds.ProcedureExtensionalControlledVariable))
                  {
               Scalar procedureControlledVariableScal = bucket[RheologyScalarIds.ProcedureExtensionalControlledVariable];
                     switch((ExtensionalStep.ExtensionalVariable)((SuperValue)procedureControlledVariableScal).GetInt())
                     {
                        case ExtensionalStep.ExtensionalVariable.Rate:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureExtensionalRate, variableHandler, sb);
                           break;
                        case ExtensionalStep.ExtensionalVariable.Torque:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureExtensionalTorque, variableHandler, sb);
                           break;
                        case ExtensionalStep.ExtensionalVariable.Velocity:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureExtensionalAngularVelocity, variableHandler, sb);
                           break;
                     }
                  }
                  break;

            // Iso-force and iso-strain both report the temperature ramp rate and end temperature
            // before their held axial quantity.
            case OtherRampType.IsoForce:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperatureRampRate, variableHandler, sb);
            WriteScalarText(bucket, RheologyScalarIds.ProcedureEndTemperature, variableHandler, sb);
            if(bucket.Contains(RheologyScalarIds.ProcedureAxialControlledVariable))
            {
               Scalar procedureControlledVariableScal = bucket[RheologyScalarIds.ProcedureAxialControlledVariable];
               switch((IsoForceVariable)((SuperValue)procedureControlledVariableScal).GetInt())
               {
                  case IsoForceVariable.AxialForce:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureConstantForce, variableHandler, sb);
                     break;
                  case IsoForceVariable.AxialStress:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureConstantStress, variableHandler, sb);
                     break;
               }
            }
               break;

            case OtherRampType.IsoStrain:
            WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperatureRampRate, variableHandler, sb);
            WriteScalarText(bucket, RheologyScalarIds.ProcedureEndTemperature, variableHandler, sb);
            if(bucket.Contains(ARScalarIds.ArProcedureStrainControlledVariable))
            {
               Scalar procedureControlledVariableScal = bucket[ARScalarIds.ArProcedureStrainControlledVariable];
               switch((IsoStrainVariable)((SuperValue)procedureControlledVariableScal).GetInt())
               {
                  case IsoStrainVariable.AxialDisplacement:
                     WriteScalarText(bucket, ARScalarIds.ArProcedureAxialDisplacement, variableHandler, sb);
                     break;
                  case IsoStrainVariable.AxialPercentStrain:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureAxialStrainPercent, variableHandler, sb);
                     break;
                  case IsoStrainVariable.AxialStrain:
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureAxialStrain, variableHandler, sb);
                     break;
               }
            }
               break;

            // A multiwave step writes its multiwave type as switch text, then the controlled
            // amplitude and a start "to" end frequency pair. Unlike other cases, it reads the
            // controlled-variable, frequency-type and multiwave-type scalars directly, without a
            // Contains check.
            case OtherRampType.IsoTimeTempMultiwaveOscillation:
            WriteScalarSwitchText(bucket, RheologyScalarIds.ProcedureMultiwaveType, variableHandler, sb);

            // The controlled variable is stored as an index into the oscillation
            // controlled-variable list. It is resolved to a variable id the same way as in
            // WriteOscillationControlVar.
            Guid multwaveControlledVariableId = ARScalarIds.ARProcedureOscillationControlledVariable;
            int multiwaveControlledVariableIndex = ((SuperValue)bucket[multwaveControlledVariableId]).GetInt();
            Guid multiwaveControlledVariable = variableHandler.GetVariable(multwaveControlledVariableId).GetVariableIds()[multiwaveControlledVariableIndex];
            WriteScalarText(bucket, multiwaveControlledVariable, variableHandler, sb);

            // A stored frequency type of 0 selects ordinary frequency. Any other value selects
            // angular frequency.
            if(((SuperValue)bucket[RheologyScalarIds.ProcedureFrequencyType]).GetInt() == 0)
            {
               WriteScalarText(bucket, RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureEndFrequency, variableHandler, sb);
            }
            else
            {
               WriteScalarText(bucket, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency, variableHandler, sb);
            }
               break;

            default:
               break;
         }
      }

      /// <summary>
      /// Writes the orthogonal-oscillation summary. Temperature comes first, as a range or followed
      /// by total time depending on ramp type. Then the shear mode, then either the 2D
      /// amplitude/frequency settings or the rotational settings.
      /// </summary>
      private static void WriteOrthogonalSummary(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         // The ramp type is kept in a local because it is needed both in the temperature switch
         // and in choosing the amplitude-sweep branch later.
         OrthogonalOscRampType rampType = (OrthogonalOscRampType)proc.RampType;
         switch (rampType)
         {
            case OrthogonalOscRampType.TwoDimensionalOscillatorySurf:
            case OrthogonalOscRampType.TwoDimensionalFreqSweepTempRamp:
               // Surface and temperature-ramp frequency sweeps show temperature as a start "to"
               // end range.
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, RheologyScalarIds.ProcedureEndTemperature, variableHandler, sb);
               break;
            case OrthogonalOscRampType.TwoDFreqSweepTransient:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTotalTime, variableHandler, sb);
               break;
            default:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);
               break;
         }
         // The shear mode is written as a plain scalar and then read directly. From here on the
         // bucket must contain it, because the indexer is used without a Contains check.
         WriteScalarText(bucket, RheologyScalarIds.ProcedureOSPShearMode, variableHandler, sb);
         // A shear-mode value of 0 means 2D oscillation. Every other value takes the rotational
         // branch, which also receives whether the ramp is an amplitude sweep.
         bool isMode2D = ((SuperValue)bucket[RheologyScalarIds.ProcedureOSPShearMode]).GetInt() == 0;
         if (isMode2D)
         {
            // 2D case
            if (rampType == OrthogonalOscRampType.TwoDimensionalAmplitudeSweep)
               WriteOrtho2DAmplSwpVar(proc, variableHandler, sb);
            else
               WriteOrtho2DFreqSwpVar(proc, variableHandler, sb);
         }
         else
            WriteOrthoRotVar(proc, variableHandler, sb, rampType == OrthogonalOscRampType.TwoDimensionalAmplitudeSweep);
      }

      /// <summary>
      /// Writes the fixed amplitude settings for 2D orthogonal ramps that are not amplitude sweeps.
      /// The controlled-variable and strain-mode scalars must be present, because both are read
      /// with the indexer directly.
      /// </summary>
      private static void WriteOrtho2DFreqSwpVar(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         // First the controlled types
         // Three cases - Disp, Strain, % Strain
         ControlledOsp2DVariable controlledVariable = (ControlledOsp2DVariable)((SuperValue)bucket[RheologyScalarIds.ProcedureOscillationControlledVariable]).GetInt();
         Osp2DStrainMode strainMode = (Osp2DStrainMode)((SuperValue)bucket[RheologyScalarIds.ProcedureOSPStrainMode]).GetInt();
         // Fixed-resultant mode describes the motion as one resultant amplitude plus the ortho
         // strain ratio. The other modes write separate shear and ortho amplitudes.
         if (strainMode == Osp2DStrainMode.FixedResultant)
         {
            switch (controlledVariable)
            {
               case ControlledOsp2DVariable.Displacement:
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureResultantDisplacement, variableHandler, sb);
                  break;
               case ControlledOsp2DVariable.Strain:
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureResultantStrain, variableHandler, sb);
                  break;
               case ControlledOsp2DVariable.StrainPercent:
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureResultantStrainPercent, variableHandler, sb);
                  break;
            }
            WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrainRatio, variableHandler, sb);
         }
         else  // Fixed Axial or Varied Shear
         {
            // The shear and ortho amplitudes are written as a pair in the unit family of the
            // controlled variable, for example shear displacement followed by ortho displacement.
            switch (controlledVariable)
            {
               case ControlledOsp2DVariable.Displacement:
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureOSPShearOscDisplacement, variableHandler, sb);
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoDisplacement, variableHandler, sb);
                  break;
               case ControlledOsp2DVariable.Strain:
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureOscStrainZero, variableHandler, sb);
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrain, variableHandler, sb);
                  break;
               case ControlledOsp2DVariable.StrainPercent:
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureOscStrainZeroPercent, variableHandler, sb);
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrainPercent, variableHandler, sb);
                  break;
            }
         }
      }

      /// <summary>
      /// Writes the swept and fixed amplitudes for a 2D orthogonal amplitude sweep. First it picks
      /// the start, end and resultant scalar ids for the controlled unit family. Then it uses the
      /// amplitude-sweep mode to decide which axis is swept.
      /// </summary>
      private static void WriteOrtho2DAmplSwpVar(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         // First the variables that are the same across all modes (starting or ending)
         // Three cases - Disp, Strain, % Strain
         ControlledOsp2DVariable controlledVariable = (ControlledOsp2DVariable)((SuperValue)bucket[RheologyScalarIds.ProcedureOscillationControlledVariable]).GetInt();
         Guid startScalarIdShear;
         Guid endScalarIdShear;
         Guid startScalarIdOrtho;
         Guid endScalarIdOrtho;

         Guid resScalarIdStart;
         // All five ids are assigned together so that the mode switch below can use any of them.
         // Any code other than Displacement or Strain maps to the strain-percent family.
         switch (controlledVariable)
         {
            case ControlledOsp2DVariable.Displacement:
               endScalarIdShear = RheologyScalarIds.ProcedureEndOSPShearOscDisplacement;
               endScalarIdOrtho = RheologyScalarIds.ProcedureEndOrthoDisplacement;
               startScalarIdShear = RheologyScalarIds.ProcedureOSPShearOscDisplacement;
               startScalarIdOrtho = RheologyScalarIds.ProcedureOrthoDisplacement;
               resScalarIdStart = RheologyScalarIds.ProcedureResultantDisplacement;
               break;
            case ControlledOsp2DVariable.Strain:
               endScalarIdShear = RheologyScalarIds.ProcedureEndOSPShearOscStrain;
               endScalarIdOrtho = RheologyScalarIds.ProcedureEndOrthoStrain;
               startScalarIdShear = RheologyScalarIds.ProcedureOscStrainZero;
               startScalarIdOrtho = RheologyScalarIds.ProcedureOrthoStrain;
               resScalarIdStart = RheologyScalarIds.ProcedureResultantStrain;
               break;
            default:
               endScalarIdShear = RheologyScalarIds.ProcedureEndOSPShearOscStrainPercent;
               endScalarIdOrtho = RheologyScalarIds.ProcedureEndOrthoStrainPercent;
               startScalarIdShear = RheologyScalarIds.ProcedureOscStrainZeroPercent;
               startScalarIdOrtho = RheologyScalarIds.ProcedureOrthoStrainPercent;
               resScalarIdStart = RheologyScalarIds.ProcedureResultantStrainPercent;
               break;
         }

         //Now figure out the second mode
         Scalar procedureControlledVariableScal = bucket[ARScalarIds.ARProcedureOSPAmplMode];
         // The amplitude-sweep mode scalar is read without a Contains check, so it must be in the
         // bucket. A mode outside the three cases writes nothing further.
         switch ((Osp2DAmplSweepMode)((SuperValue)procedureControlledVariableScal).GetInt())
         {
            // Fixed axial means the shear amplitude sweeps from start to end while the ortho
            // amplitude stays at its start value.
            case Osp2DAmplSweepMode.FixedAxial:
               WriteScalarText(bucket, startScalarIdShear, endScalarIdShear, variableHandler, sb);
               WriteScalarText(bucket, startScalarIdOrtho, variableHandler, sb);
               break;
            // Fixed shear is the mirror case: a single shear value, then the ortho amplitude as a
            // range.
            case Osp2DAmplSweepMode.FixedShear:
               WriteScalarText(bucket, startScalarIdShear, variableHandler, sb);
               WriteScalarText(bucket, startScalarIdOrtho, endScalarIdOrtho, variableHandler, sb);
               break;
            // Fixed resultant writes the resultant start amplitude, then sweeps the ortho strain
            // ratio to its final value.
            case Osp2DAmplSweepMode.FixedResultant:
               WriteScalarText(bucket, resScalarIdStart, variableHandler, sb);
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrainRatio, RheologyScalarIds.ProcedureOrthoStrainRatioFinal, variableHandler, sb);
               break;
         }
      }

      /// <summary>
      /// Writes rotational-mode orthogonal settings: the axial oscillation amplitude, as a range
      /// when isAmpSwp is true, then the controlled shear flow quantity. Both controlling scalars
      /// are read without Contains checks.
      /// </summary>
      private static void WriteOrthoRotVar(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb, bool isAmpSwp)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         // The axial controlled variable is an index into the axial controlled-variable list. The
         // resulting id picks the ortho unit family, and any id other than displacement or strain
         // is treated as strain percent.
         int axialControlledVariableIndex = ((SuperValue)bucket[ARScalarIds.ARProcedureOscillationAxialControlledVariable]).GetInt();
         Guid variableId = variableHandler.GetVariable(ARScalarIds.ARProcedureOscillationAxialControlledVariable).GetVariableIds()[axialControlledVariableIndex];
         if (variableId == ARScalarIds.ArProcedureOscillatoryAxialDisplacement)
         {
            if (isAmpSwp)
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoDisplacement, RheologyScalarIds.ProcedureEndOrthoDisplacement, variableHandler, sb);
            else
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoDisplacement, variableHandler, sb);
         }
         else if (variableId == ARScalarIds.ArProcedureOscillatoryAxialStrain)
         {
            if (isAmpSwp)
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrain, RheologyScalarIds.ProcedureEndOrthoStrain, variableHandler, sb);
            else
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrain, variableHandler, sb);
         }
         else
         {
            if (isAmpSwp)
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrainPercent, RheologyScalarIds.ProcedureEndOrthoStrainPercent, variableHandler, sb);
            else
               WriteScalarText(bucket, RheologyScalarIds.ProcedureOrthoStrainPercent, variableHandler, sb);
         }

         //Figure out which variable for shear is being displayed
         Scalar procedureControlledVariableScal = bucket[ARScalarIds.ARProcedureFlowControlledVariable];
         // The shear side reuses the flow controlled-variable code. Any code other than Rate,
         // Stress or Torque is shown as angular velocity, matching WriteFlowSummary.
         switch ((ControlledFlowVariable)((SuperValue)procedureControlledVariableScal).GetInt())
         {
            case ControlledFlowVariable.Rate:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureShearRate, variableHandler, sb);
               break;
            case ControlledFlowVariable.Stress:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureStress, variableHandler, sb);
               break;
            case ControlledFlowVariable.Torque:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTorque, variableHandler, sb);
               break;
            default:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureAngularVelocity, variableHandler, sb);
               break;
         }
      }

      /// <summary>
      /// Writes the summary for conditioning/controller steps such as extension, compression, auto
      /// tension, magnetic field, humidity, DETA and step repeat. Each ramp type appends its own
      /// mix of scalar values, switch texts and resource labels, and unlisted ramp types append
      /// nothing.
      /// </summary>
      private static void WriteConditioningSummary(IProcedure proc, IVariablesHandler variableHandler, StringBuilder sb)
      {
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         ConditioningCntrlType rampType = (ConditioningCntrlType)proc.RampType;
         switch (rampType)
         {
            case ConditioningCntrlType.SampleExtension:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);
               break;
            case ConditioningCntrlType.AutoTensionOnOff:
               // Auto tension is shown as the switch text of its mode rather than as a number.
               WriteScalarSwitchText(bucket, ARScalarIds.ARProcedureAutoTensionMode, variableHandler, sb);
               break;
            case ConditioningCntrlType.MagneticFieldStrength:
               WriteScalarText(bucket, ARScalarIds.ArProcedureMRField, variableHandler, sb);
               WriteScalarText(bucket, RheologyScalarIds.ProcedureHVDelayTime, variableHandler, sb);
               WriteScalarText(bucket, RheologyScalarIds.ProcedureHVOnTime, variableHandler, sb);
               break;
            // Sample compression writes temperature and the gap-type switch text, then the
            // compression mode text when that scalar is present.
            case ConditioningCntrlType.SampleCompression:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureTemperature, variableHandler, sb);
               WriteScalarSwitchText(bucket, RheologyScalarIds.ProcedureGapGapType, variableHandler, sb);
               if(bucket.Contains(ARScalarIds.ArProcedureSampleCompressionMode))
               {
                  var sampleCompressionModeScalar = bucket[ARScalarIds.ArProcedureSampleCompressionMode];
                  var variablePreferences = ((IVariablesApp)Utils.MainApp.App).VariablesHandler.VariablePreferences;
                  var variable = variableHandler.GetVariable(ARScalarIds.SampleCompressionMode);
                  // The mode value is taken from the sample-compression-mode scalar, but its text
                  // comes from the SampleCompressionMode variable. The stored integer is used as
                  // the position in that variable's switch-text list.
                  sb.Append(variable.GetSwitchText(variablePreferences, null)[((SuperValue)sampleCompressionModeScalar).GetInt()]);
                  sb.Append(" ");
               }
               break;
            // The humidity command is always written. The end humidity follows only when the
            // stored control type equals the Sweep member of HumidityControlType.
            case ConditioningCntrlType.HumidityControlOnOff:
               WriteScalarText(bucket, RheologyScalarIds.ProcedureHumidityCmd, variableHandler, sb);
               if(bucket.Contains(ARScalarIds.ArProcedureHumidityControlType))
               {
                  Scalar procedureControlledVariableScal = bucket[ARScalarIds.ArProcedureHumidityControlType];
                  if(((SuperValue)procedureControlledVariableScal).GetInt() == (int)CalroVex.CommonComponents.InstrumentAR.Conditioning.ConditioningHumidityStep.HumidityControlType.Sweep)
                  {
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureEndHumidityCmd, variableHandler, sb);
                  }
               }
               break;
            // DETA control shows the enabled label with voltage and frequency, or only the
            // disabled label. If the active flag is absent, nothing is written.
            case ConditioningCntrlType.DETAControl:
               if(bucket.Contains(RheologyScalarIds.ProcedureDETAActive))
               {
                  var detaActive = (((SuperValue)bucket[RheologyScalarIds.ProcedureDETAActive])).GetBool();
                  if(detaActive)
                  {
                     sb.Append(Resources.StepEnabled);
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureDETAVoltage, variableHandler, sb);
                     WriteScalarText(bucket, RheologyScalarIds.ProcedureDETAFrequency, variableHandler, sb);
                  }
                  else
                  {
                     sb.Append(Resources.Disabled);
                  }
               }
               break;
            case ConditioningCntrlType.StepRepeater:
               if(bucket.Contains(RheologyScalarIds.ProcedureRangeRepeatIndex))
               {
                  sb.Append(" ");
                  // The repeat index is stored as a double, truncated to an int and shown
                  // one-based. A stored 0.0 prints "1", and a stored 2.7 truncates to 2 and prints
                  // "3".
                  int repeatCnt = (int)((SuperValue)bucket[RheologyScalarIds.ProcedureRangeRepeatIndex]).GetDouble();
                  sb.Append(repeatCnt + 1);
               }
               // The repeat count and temperature increment each appear only when their scalars
               // exist, each with its own resource label in front.
               if(bucket.Contains(RheologyScalarIds.ProcedureRangeRepeatCnt))
               {
                  sb.Append(" " + Resources.Count + " ");
                  WriteScalarText(bucket, RheologyScalarIds.ProcedureRangeRepeatCnt, variableHandler, sb);
               }
               if(bucket.Contains(ARScalarIds.ArStepRepeatTemperatureIncrement))
               {
                  sb.Append(Resources.Temp + " " + Resources.Increment + " ");
                  WriteScalarText(bucket, ARScalarIds.ArStepRepeatTemperatureIncrement, variableHandler, sb);
               }
               break;
         }
      }
      #endregion PRIVATE METHODS

      #region SHARED PRIVATE METHODS

      /// <summary>
      /// Appends one scalar as formatted value, then units, then a space. It writes nothing when
      /// the bucket lacks the id or the scalar's variable cannot be resolved. The variable comes
      /// from the scalar's own VariableId, not from the id used to find it, and preferences come
      /// from the application-wide variables handler.
      /// </summary>
      private static void WriteScalarText(ScalarBucket scalarBucket, Guid scalarId, IVariablesHandler variableHandler, StringBuilder sb)
      {
         if(scalarBucket.Contains(scalarId))
         {
            var scalar = scalarBucket[scalarId];
            // The value is read as a double for every scalar, including ones that other methods
            // read as integers or switch indices.
            var value = scalar.GetDouble();
            var variablePreferences = ((IVariablesApp)Utils.MainApp.App).VariablesHandler.VariablePreferences;
            var variable = variableHandler.GetVariable(scalar.VariableId);
            // A scalar whose variable is unknown to the handler is skipped silently, so a summary
            // can leave out items without raising an error.
            if(variable == null)
            {
               return;
            }
            var units = variable.GetCurrentUnits(variablePreferences);
            // Formatting and units both follow the current variable preferences, so the same
            // bucket can produce different text under different unit settings.
            var formatted = variable.Format(value, variablePreferences, null, true);
            sb.Append(formatted);
            sb.Append(units);
            sb.Append(" ");
         }
      }

      /// <summary>
      /// Writes a range as first value, "to", second value. The "to" and its trailing space are
      /// appended whether or not either scalar is present, so a missing end scalar leaves the text
      /// ending in "to ".
      /// </summary>
      private static void WriteScalarText(ScalarBucket scalarBucket, Guid scalarId1, Guid scalarId2, IVariablesHandler variableHandler, StringBuilder sb)
      {
         WriteScalarText(scalarBucket, scalarId1, variableHandler, sb);
         sb.Append("to");
         sb.Append(" ");
         WriteScalarText(scalarBucket, scalarId2, variableHandler, sb);
      }

      /// <summary>
      /// Appends the display text of an enumerated setting. The stored integer is used as a
      /// position in the variable's switch-text list: a stored 2 selects the third entry. Here the
      /// variable is looked up by the scalar id itself, not by the scalar's VariableId.
      /// </summary>
      private static void WriteScalarSwitchText(ScalarBucket scalarBucket, Guid scalarId, IVariablesHandler variableHandler, StringBuilder sb)
      {
         if(scalarBucket.Contains(scalarId))
         {
            var scalar = scalarBucket[scalarId];
            var variablePreferences = ((IVariablesApp)Utils.MainApp.App).VariablesHandler.VariablePreferences;
            var variable = variableHandler.GetVariable(scalarId);
            sb.Append(variable.GetSwitchText(variablePreferences, null)[((SuperValue)scalar).GetInt()]);
            sb.Append(" ");
         }
      }

      /// <summary>
      /// Assembles the full summary string. It optionally prefixes the type name and procedure
      /// name, then lets the writer for the procedure type append its values. A ProcedureType with
      /// no case here yields only the optional prefix.
      /// </summary>
      private static string GetShortSummary(IProcedure proc, IVariablesHandler variableHandler, bool includeTypes = true)
      {
         string typeName = proc.TypeName;
         string name = proc.Name;
         ScalarBucket bucket = proc.ScalarPool.MainBucket;
         StringBuilder sb = new StringBuilder();
         if(includeTypes)
         {
            sb.Append(typeName);
            sb.Append(" ");
            sb.Append(name);
            sb.Append(" ");
         }
         // Each writer appends into the same builder, so the order is always prefix first, then
         // type-specific values.
         switch(proc.ProcedureType)
         {
            case ProcedureType.Flow:
               WriteFlowSummary(proc, variableHandler, sb);
               break;
            case ProcedureType.Step:
               WriteStepSummary(proc, variableHandler, sb);
               break;
            case ProcedureType.Oscillation:
               WriteOscillationSummary(proc, variableHandler, sb);
               break;
            case ProcedureType.Other:
               WriteOtherSummary(proc, variableHandler, sb);
               break;
            case ProcedureType.Controller:
               WriteConditioningSummary(proc, variableHandler, sb);
               break;
            case ProcedureType.OrthogonalOsc:
               WriteOrthogonalSummary(proc, variableHandler, sb);
               break;
         }

         // Every writer ends its pieces with a space. Trimming removes that final space, and it
         // also returns an empty string when nothing was written and includeTypes is false.
         return sb.ToString().Trim();
      }

      /// <summary>
      /// Produces a summary from raw settings without an existing procedure object. It defaults to
      /// omitting the type and name prefix. The rampType integer is interpreted by whichever ramp
      /// enum matches procedureType.
      /// </summary>
      public static string GetThumbnail(
         ProcedureType procedureType, int rampType, ScalarBucket scalarBucket, IVariablesHandler variableHandler, bool includeTypes = false)
      {
         // A throwaway Procedure is built only so the settings can pass through the same summary
         // path that real procedures use.
         var psuedoProcedure = new Procedure();
         psuedoProcedure.ProcedureType = procedureType;
         psuedoProcedure.RampType = rampType;
         // The given bucket's contents are copied into the new procedure's main bucket, because
         // all the writers read from proc.ScalarPool.MainBucket.
         psuedoProcedure.ScalarPool.MainBucket.CopyFrom(scalarBucket);
         return GetShortSummary(psuedoProcedure, variableHandler, includeTypes);
      }
      #endregion
   }
}

using System;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  /// <summary>
  /// This class has constant values used for scalling by the
  /// AresG2 instrument data.  The Torque conversion is for 
  /// Newton-Meters <--> Gm-cm.  Yikes!  Imperial scaling in SI universe!
  /// </summary>
  public class AresScaling
  {
    /// <summary>Grams to Newtons scaling:  1 gram-force = .0098066500 Newtons.</summary>
    public const double NewtonsPerGram = .0098066500;
    /// <summary>1 Newton = 101.9716213 Grams</summary>
    public const double GramsPerNewton = 101.9716213; 
    /// <summary>This converts GM-CM to Newton-Meters</summary>
    public const double GmCmToNewtonMeters = 9.8066500e-5;
    /// <summary>This converts Newton-Meters to GM-CM</summary>
    public const double NewtonMetersToGmCm = 1.0197162129779283e4;
    /// <summary>
    /// Multiply a millimetre value by this to get metres: 2.5 mm becomes 0.0025 m. MetersToMM is
    /// the exact inverse, so a round trip returns the same value.
    /// </summary>
    public const double mmToMeters = 0.001;
    public const double MetersToMM = 1000.0;
    /// <summary>This converts from SI Kg/M3 to G/cc.</summary>
    public const double SIDensityToCGS = 0.001;
    /// <summary>1 Dyne/Cm = .1 N/M</summary>
    public const double PaToDynCm = 10.0;
    /// <summary>
    /// Kilograms to grams; a 0.25 kg value becomes 250 g.
    /// </summary>
    public const double KgToGm = 1000.0;
    /// <summary>
    /// Moment of inertia: 1 kg·m² is 1000 g times 10000 cm², which gives 1e7 g·cm². GmCmSqrToKgMSqr
    /// is the reciprocal, so 5e4 g·cm² becomes 0.005 kg·m².
    /// </summary>
    public const double KgMSqrToGmCmSqr = 10000000.0;
    public const double GmCmSqrToKgMSqr = 1/10000000.0;
    /// <summary>
    /// One micron is 1e-6 m, so 250 microns becomes 0.00025 m.
    /// </summary>
    public const double MicronsToM = 0.000001;

    /// <summary>1 mm per gram == 0.1019716213 m per newton.</summary>
    public const double mmPerGramToMetersPerNewton = 0.1019716213;
    /// <summary>1 m per newton == 9.806649999787735 mm per gram.</summary>
    public const double MetersPerNewtonTommPerGram = 9.806649999787735;

    /// <summary>
    /// The value equals GmCmToNewtonMeters. A per-torque quantity scales by the same factor as a
    /// torque, only in the opposite direction, so both names refer to one number.
    /// </summary>
    public const double RadPerNmToRadPerGmCm = GmCmToNewtonMeters; // Not Scaling, using GmCmToNewtonMeters as to more accurately describe the change.
    /// <summary>
    /// Full turn in radians, used to convert between hertz and radians per second: 1 Hz becomes
    /// about 6.2832 rad/s.
    /// </summary>
    public const double TwoPI = 2 * Math.PI;
    /// <summary>
    /// Pi over four; multiply by a diameter squared to get a circular area. A 0.025 m diameter
    /// gives about 4.909e-4 m².
    /// </summary>
    public const double PIOver4 = Math.PI / 4.0;
    public const double mAmpsToAmps = .001;
    public const double mWcmToWmSqr = .001;
    /// <summary>
    /// One pascal-second is ten poise, so multiply Pa·s by this factor of 0.1 to turn a poise
    /// reading back into Pa·s, since 10 P becomes 1 Pa·s.
    /// </summary>
    public const double PaSToPoise = .1;
    /// <summary>
    /// One psi is about 6894.76 Pa, so 14.7 psi becomes about 1.0135e5 Pa.
    /// </summary>
    public const double PSIToPa = 6.89476e3;

    /// <summary>Provides scale factors for displayed ares values.  See ARESHandler for
    /// what we do with the UI scaled data as it comes into the application!
    /// <para>Note:  This does not scale the data in engineering to user or visa-versa.  
    /// This code only works with scaling for the display-routines.</para></summary>
     /// <param name="td">TOC def value that indicates which of the displayed
    /// values we are scaling</param>
    /// <param name="f">Data value coming out of ARES engineering or from the User or 
    /// external sources.</param>
    public static float TweakScaling( TocDef td, float f, InstrumentType instrType)
    {
      // The double overload does the work. Narrowing the result back to float loses precision for
      // small SI values such as 9.8e-5 N·m.
      return (float)TweakScaling(td, (double)f, instrType);
    }

    /// <summary>Provides scale factors for displayed ares values.  See ARESHandler for
    /// what we do with the UI scaled data as it comes into the application!
    /// <para>Note:  This does not scale the data in engineering to user or visa-versa.  
    /// This code only works with scaling for the display-routines.</para></summary>
    /// <param name="td">TOC def value that indicates which of the displayed
    /// values we are scaling</param>
    /// <param name="d">Data value coming out of ARES engineering or from the User or 
    /// external sources.</param>
    public static double TweakScaling(TocDef td, double d, InstrumentType instrType)
    {
      // This is only consulted for the step compliance items, where the output unit depends on the
      // instrument type.
      bool isARES = InstrumentHelper.IsAresInstrument(instrType);

      // Each TocDef appears in one case group only, so it gets exactly one factor. A value that
      // matches no case is returned unchanged, so a new item added nowhere here passes through
      // unscaled.
      switch (td)
      {

        // ------------------------------------------
        // Converters to Millimeters
        // ------------------------------------------

        case TocDef.TLD_START_HEIGHT_MAG:
        case TocDef.TLD_END_HEIGHT_MAG:
        case AresSequenceDef.ARG_GAP :
        case AresSequenceDef.ARG_STRAIN_DISPLACEMENT:
        case TocDef.TLD_CUR_SAMPLE_THICKNESS:
        case TocDef.TLD_CUR_SHEAR_THICKNESS:
        case TocDef.TLD_CUR_SAMPLE_THICKNESS_MAG:
        case TocDef.TLD_CUR_SHEAR_THICKNESS_MAG:
        case TocDef.TLD_CUR_GAP_MAG:
        case TocDef.TLD_STARTING_GAP_MAG:
        case TocDef.TLD_ENDING_GAP_MAG:
        case TocDef.TLD_FINAL_GAP_MAG:
        case TocDef.TLD_SAMPLE_THICKNESS_MAG:
        case TocDef.TLD_SAMPLE_THICKNESS:
        case TocDef.TLD_SHEAR_THICKNESS_MAG:
        case TocDef.TLD_SHEAR_THICKNESS:
        case ProcessDataStepsDef.PDS_Gap_Initial :
        case ProcessDataStepsDef.PDS_Gap_Final:
        case ProcessDataStepsDef.PDS_ParallelPlate_SpecimenThickness1 :
        case ProcessDataStepsDef.PDS_ParallelPlate_SpecimenThickness2 :
        case ProcessDataStepsDef.PDS_ParallelPlate_ShearThickness1 :
        case ProcessDataStepsDef.PDS_ParallelPlate_ShearThickness2 :
        case ProcessDataStepsDef.PDS_ParallelPlate_MappedGap:
        case TocDef.ARES_STEP_PLATE_GAP:
        case TocDef.ARES_TOOL_GAP:
        case TocDef.ARES_MAPPING_GAP_STEP_SIZE:
        case TocDef.ARES_TEMP_SETPOINT:
        case TocDef.ARES_ACTUAL_TC_GAP:
        case TocDef.ARES_TOOL_TEMP1:
         
          // Millimetres to metres: a 1.5 mm gap becomes 0.0015 m. The temperature and tool
          // temperature items in this group are also divided by 1000.
          return 0.001 * d;

        // ------------------------------------------
        // Converters to Newtons
        // ------------------------------------------
        case AresSequenceDef.ARG_EXT_AMPLITUDE:
        case AresSequenceDef.ARG_EXT_MAX_STRESS:
        case AresSequenceDef.ARG_EXT_STATIC:
        case AresSequenceDef.ARG_EXT_STATIC_FINAL:
        case AresSequenceDef.ARG_EXT_STATIC_RAMP:
        case AresSequenceDef.ARG_EXT_STATIC_STEP:
        case TocDef.ARES_STEP_STATIC_STRESS:
        case TocDef.Ares_CmdArg_TD_Static_Stress:
        case TocDef.ARES_AXIAL_BIAS:
        case TocDef.ARES_STREAM_EXT_BIAS:
        case TocDef.ARES_AXIAL_ACTUAL:
        case TocDef.ARES_EXT_ENG_STATIC_VALUE:
        case TocDef.TLD_CUR_STATIC_RAMP_STEP:
        case TocDef.TLD_STATIC_RAMP_STEP_FINAL:
        case TocDef.TLD_STATIC_RAMP_STEP_START:
        case TocDef.TLD_CUR_STATIC_RAMP_STEP_MAG:
        case TocDef.ARES_AXIAL_FORCE_STEP_RAMP_FINAL :
        case TocDef.ARES_AXIAL_ACT_FORCE_DL :
        case ProcessDataStepsDef.PDS_Normal_Force:
        case TocDef.Ares_CmdArg_TD_Ext_Amplitude:
        case TocDef.Ares_CmdArg_TD_Ext_Static:
        case TocDef.Ares_CmdArg_TD_Ext_Static_Final:
        case TocDef.Ares_CmdArg_TD_Ext_Static_Ramp:
        case TocDef.Ares_CmdArg_TD_Ext_Static_Step:
        case TocDef.Ares_CmdArg_Tilt_Compliance:
        case TocDef.Ares_CmdArg_TD_Ext_Amplitude_Control_Track:
        // Gram-force to newtons: 100 g becomes 0.980665 N. UnTweakScaling reverses only some of
        // these items; ARG_EXT_* and several others come back unchanged.
        return NewtonsPerGram * d;

        // ------------------------------------------
        // Converters to Newton-Meters
        // ------------------------------------------
        case TocDef.ARES_TORQUE_WAIT:
          // Like the other torque items: 1000 gm-cm becomes 0.0980665 N·m. UnTweakScaling maps
          // this item back with NewtonMetersToGmCm, so a round trip returns the original value.
          return GmCmToNewtonMeters * d;

        // ------------------------------------------
        // Converters to Gm-Cm
        // ------------------------------------------
        case TocDef.ARES_TORQUE_ACTUAL:
        case TocDef.ARES_RHEOLOGY_ACTUAL_TORQUE_FILTERED :
        case AresSequenceDef.ARG_ROT_AMPLITUDE:
        case AresSequenceDef.ARG_ROT_CMD_VALUE:
        case AresSequenceDef.ARG_ROT_GAIN:
        case AresSequenceDef.ARG_ROT_MAX_STRESS:
        case AresSequenceDef.ARG_ROT_MIN_STRESS:
        case AresSequenceDef.ARG_ROT_ONFSET:
        case AresSequenceDef.ARG_ROT_OUTOFPHASE:
        case AresSequenceDef.ARG_ROT_SETPOINT:
        case AresSequenceDef.ARG_ROT_STATIC:
        case AresSequenceDef.ARG_ROT_STATIC_FINAL:
        case AresSequenceDef.ARG_ROT_STATIC_RAMP:
        case AresSequenceDef.ARG_ROT_STATIC_STEP:
        case TocDef.ARES_STEP_TORQUE :
        case TocDef.ARES_STEP_STATIC_TORQUE :
        case TocDef.ARES_AMBIENT_PRESSURE_ATMOSPHERIC :
        case TocDef.ARES_AMBIENT_PRESSURE2_ATMOSPHERIC :
        case TocDef.Ares_CmdArg_TD_Rot_Amplitude:
        case TocDef.Ares_CmdArg_TD_Rot_Cmd_Value:
        case TocDef.Ares_CmdArg_TD_Rot_Gain:
        case TocDef.Ares_CmdArg_TD_Rot_Max_Stress:
        case TocDef.Ares_CmdArg_TD_Rot_Min_Stress:
        case TocDef.Ares_CmdArg_TD_Rot_Onfset:
        case TocDef.Ares_CmdArg_TD_rot_OutOfPhase:
        case TocDef.Ares_CmdArg_TD_Rot_Setpoint:
        case TocDef.Ares_CmdArg_TD_Rot_Static:
        case TocDef.Ares_CmdArg_TD_Rot_Static_Final:
        case TocDef.Ares_CmdArg_TD_Rot_Static_Ramp:
        case TocDef.Ares_CmdArg_TD_Rot_Static_Step:
        case TocDef.TLD_CUR_STATIC_TORQUE_RAMP_STEP:
        case TocDef.TLD_STATIC_TORQUE_RAMP_STEP_FINAL:
        case TocDef.TLD_STATIC_TORQUE_RAMP_STEP_START:
        case TocDef.TLD_CUR_STATIC_TORQUE_RAMP_STEP_MAG:
        case TocDef.ARES_TORQUE_STEP_RAMP_FINAL :
        case TocDef.ARES_MAPPING_TORQUE_STEP_SIZE :
        case TocDef.ARES_AXIAL_ACT_TORQUE_DL :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque1 :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque2 :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr1 :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr2 :
        case ProcessDataStepsDef.PDS_ShearRelaxation_TorqueSample :
        case ProcessDataStepsDef.PDS_ShearRelaxationWrite_Torque :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque1_Last :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque2_Last :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr1_Last :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr2_Last :
        case ProcessDataStepsDef.PDS_ShearRelaxation_TorqueSample_Last :
          // Gram-centimetres to newton-metres: 1000 gm-cm becomes 0.0980665 N·m. UnTweakScaling
          // multiplies by NewtonMetersToGmCm to return about 1000.
          return GmCmToNewtonMeters * d;
           

        // ------------------------------------------
        // Converters Moments 
        // ------------------------------------------
        case ProcessDataStepsDef.PDS_InertiaConstantG3 :
          // Grams times square centimetres to kilograms times square metres: 2e5 g·cm² becomes
          // 0.02 kg·m².
          return GmCmSqrToKgMSqr * d;

        // ------------------------------------------
        // Compliances
        // ------------------------------------------
        case TocDef.ARES_MAPPING_COMPLIANCE_RAW :
          // A compliance in mm per gram becomes metres per newton: 2 mm/g becomes about 0.2039
          // m/N.
          return mmPerGramToMetersPerNewton * d;
        case TocDef.ARES_STEP_COMPLIANCE :
        // For ARES instrument types this multiplies by about 10197 (N·m to gm-cm); for all others
        // it uses the mm/g to m/N factor. The same item therefore changes by a factor of about 1e5
        // depending on instrType.
        case TocDef.ARES_STEP_FIXED_COMPLIANCE :
          // Compliance is the same but the engineering units are different.
          double outputToGmCm = (!isARES) ? mmPerGramToMetersPerNewton :
                                  AresScaling.NewtonMetersToGmCm;
          return outputToGmCm  * d;

        // ------------------------------------------
        // Rates
        // ------------------------------------------
        case TocDef.TLD_STARTING_PD_RATE:
        // Rates in mm per unit time become m per unit time: 0.5 mm/s becomes 0.0005 m/s.
        case TocDef.TLD_FINAL_PLADIFF_RATE:
          // Protocol
          return mmToMeters * d;

        case TocDef.ARES_MAPPING_TSD_STEP_SIZE:
        case AresSequenceDef.ARG_MAPPING_COMPLIANCE_STEP_SIZE:
          // Step sizes given in mm are stored in metres, using the same factor as the rates above.
          return mmToMeters * d;

        case TocDef.ARES_TOOL_PRESSURE:
        case TocDef.ARES_TOOL_PRESSURE2:
          // 100 psi becomes 689476 Pa. UnTweakScaling has no case for these items, so they come
          // back unchanged there.
          return PSIToPa * d;

          


      }

      // Any item not listed above, including all dimensionless values, is returned as it was
      // passed in.
      return d;
    }

    /// <summary>This function reverses the TweakScaling function and can be used to take
    /// the output of a property page and translate it in engineering, instead of
    /// automatically to storage units (see 'ParmGeneric' for how that works).
    /// </summary>
    public static double UnTweakScaling(TocDef td, double d)
    {
      // This does not take an instrument type, so the step compliance items that TweakScaling
      // handles per instrument pass through here unchanged. The case sets differ from
      // TweakScaling's, so only the items listed in both are true inverses.
      switch (td)
      {
        // ------------------------------------------
        // Converters to --> Mm
        // ------------------------------------------
        case TocDef.TLD_START_HEIGHT_MAG:
        case TocDef.TLD_END_HEIGHT_MAG:
        case TocDef.TLD_CUR_SAMPLE_THICKNESS:
        case TocDef.TLD_CUR_SHEAR_THICKNESS:
        case TocDef.TLD_CUR_SAMPLE_THICKNESS_MAG:
        case TocDef.TLD_CUR_SHEAR_THICKNESS_MAG:
        case TocDef.TLD_CUR_GAP_MAG:
        case TocDef.TLD_STARTING_GAP_MAG:
        case TocDef.TLD_ENDING_GAP_MAG:
        case TocDef.TLD_FINAL_GAP_MAG:
        case TocDef.TLD_SAMPLE_THICKNESS_MAG:
        case TocDef.TLD_SAMPLE_THICKNESS:
        case TocDef.TLD_SHEAR_THICKNESS_MAG:
        case TocDef.TLD_SHEAR_THICKNESS:
        case TocDef.ARES_MAPPING_GAP_STEP_SIZE:
        case TocDef.ARES_AXIAL_TESTING_USER_TEMPERATURE_MAXIMUM:
        case TocDef.ARES_AXIAL_TESTING_USER_TEMPERATURE_MINIMUM:
          // Metres back to millimetres: 0.0015 m becomes 1.5. The two temperature limit items are
          // also multiplied by 1000.
          return MetersToMM * d;

        // ------------------------------------------
        // Converter --> N 
        // ------------------------------------------
        case TocDef.ARES_EXT_ENG_STATIC_VALUE:
        case TocDef.ARES_AXIAL_ACT_FORCE_DL:
        case TocDef.TLD_CUR_STATIC_RAMP_STEP:
        case TocDef.TLD_STATIC_RAMP_STEP_FINAL:
        case TocDef.TLD_STATIC_RAMP_STEP_START:
        case TocDef.TLD_CUR_STATIC_RAMP_STEP_MAG:
        case TocDef.ARES_AXIAL_FORCE_STEP_RAMP_FINAL:
        case TocDef.Ares_CmdArg_TD_Ext_Amplitude:
        case TocDef.Ares_CmdArg_TD_Ext_Static:
        case TocDef.Ares_CmdArg_TD_Ext_Static_Final:
        case TocDef.Ares_CmdArg_TD_Ext_Static_Ramp:
        case TocDef.Ares_CmdArg_TD_Ext_Static_Step:
        case TocDef.Ares_CmdArg_Tilt_Compliance:
        case TocDef.Ares_CmdArg_TD_Ext_Amplitude_Control_Track:
          // Newtons back to gram-force: 0.980665 N becomes about 100 g.
          return GramsPerNewton * d; 

        // ------------------------------------------
        // Converters to Meters
        // ------------------------------------------
        case AresSequenceDef.ARG_STRAIN_DISPLACEMENT:
          // This multiplies by 1000, the inverse of TweakScaling, so a round trip for this
          // item returns the original value.
          return MetersToMM * d;

        // ------------------------------------------
        // Converters output to Newton Meters (ARES) or gm-cm (G2)  -> Gm-Cm
        // ------------------------------------------
        case TocDef.ARES_TORQUE_ACTUAL :
        case TocDef.ARES_RHEOLOGY_ACTUAL_TORQUE_FILTERED :
        case TocDef.ARES_TORQUE_WAIT :
        case TocDef.ARES_STEP_TORQUE :
        case TocDef.ARES_STEP_STATIC_TORQUE :
        case TocDef.TLD_CUR_STATIC_TORQUE_RAMP_STEP :
        case TocDef.TLD_STATIC_TORQUE_RAMP_STEP_FINAL :
        case TocDef.TLD_STATIC_TORQUE_RAMP_STEP_START :
        case TocDef.TLD_CUR_STATIC_TORQUE_RAMP_STEP_MAG :
        case TocDef.ARES_TORQUE_STEP_RAMP_FINAL :
        case TocDef.ARES_MAPPING_TORQUE_STEP_SIZE :
        case TocDef.ARES_RHEOLOGY_ACTUAL_COMPLIANCE_FILTERED :
        case TocDef.ARES_RHEOLOGY_ACTUAL_COMPLIANCE_RAW :
        case TocDef.ARES_FORCE_WAIT :
        case TocDef.ARES_AXIAL_ACT_TORQUE_DL :
        case AresSequenceDef.ARG_ROT_AMPLITUDE:
        case AresSequenceDef.ARG_ROT_CMD_VALUE:
        case AresSequenceDef.ARG_ROT_GAIN:
        case AresSequenceDef.ARG_ROT_MAX_STRESS:
        case AresSequenceDef.ARG_ROT_MIN_STRESS:
        case AresSequenceDef.ARG_ROT_ONFSET:
        case AresSequenceDef.ARG_ROT_OUTOFPHASE:
        case AresSequenceDef.ARG_ROT_SETPOINT:
        case AresSequenceDef.ARG_ROT_STATIC:
        case AresSequenceDef.ARG_ROT_STATIC_FINAL:
        case AresSequenceDef.ARG_ROT_STATIC_RAMP:
        case AresSequenceDef.ARG_ROT_STATIC_STEP:
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque1 :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque2 :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr1 :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr2 :
        case ProcessDataStepsDef.PDS_ShearRelaxation_TorqueSample :
        case ProcessDataStepsDef.PDS_ShearRelaxationWrite_Torque :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque1_Last :
        case ProcessDataStepsDef.PDS_ParallelPlate_APTCorrTorque2_Last :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr1_Last :
        case ProcessDataStepsDef.PDS_ParallelPlate_SolidTorqueCorr2_Last :
        case ProcessDataStepsDef.PDS_ShearRelaxation_TorqueSample_Last :
        case TocDef.Ares_CmdArg_TD_Rot_Amplitude:
        case TocDef.Ares_CmdArg_TD_Rot_Cmd_Value:
        case TocDef.Ares_CmdArg_TD_Rot_Gain:
        case TocDef.Ares_CmdArg_TD_Rot_Max_Stress:
        case TocDef.Ares_CmdArg_TD_Rot_Min_Stress:
        case TocDef.Ares_CmdArg_TD_Rot_Onfset:
        case TocDef.Ares_CmdArg_TD_rot_OutOfPhase:
        case TocDef.Ares_CmdArg_TD_Rot_Setpoint:
        case TocDef.Ares_CmdArg_TD_Rot_Static:
        case TocDef.Ares_CmdArg_TD_Rot_Static_Final:
        case TocDef.Ares_CmdArg_TD_Rot_Static_Ramp:
        case TocDef.Ares_CmdArg_TD_Rot_Static_Step:
        case TocDef.ARES_AMBIENT_PRESSURE_ATMOSPHERIC :
        case TocDef.ARES_AMBIENT_PRESSURE2_ATMOSPHERIC :
          // Newton-metres back to gm-cm: 0.0980665 N·m becomes about 1000. The compliance and
          // force-wait items here use the torque factor as well.
          return NewtonMetersToGmCm  * d;
      }
      // Items not listed here are returned as they were passed in, even when TweakScaling scaled
      // them.
      return d;
    }
  }
}

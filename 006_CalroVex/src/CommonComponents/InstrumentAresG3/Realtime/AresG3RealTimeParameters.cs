/*
 * Converts raw instrument dictionary readings, such as transducer torque and force, motor
 * velocity, gap and oscillation magnitudes, into SI units and derived rheology values (stress,
 * strain, shear rate, viscosity, modulus, phase, G', G''), and writes them to the realtime
 * scalars. Refresh drives each update: it checks the sample temperature, and when the test id or
 * geometry type changes it flags the touch screen signals. It then picks a calc set from the test
 * and geometry, runs the common calculation and the set-specific one, nulls the other sets, hides
 * NaN values and pushes the bucket to the touch screen. The constructor must run first, because it
 * registers the dictionary entries the calculations read and wires the data log. lastTestId,
 * lastGeomCalcType and LastProcType carry state from one Refresh to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Utils;
using BaseOp = CalroVex.ISLCode.BaseOp;


namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
   /// <summary>
   /// Realtime calculator for the G3 instrument, layered on the LCD realtime base, which supplies
   /// the bucket, setRealtime/nullRealtime/blankRealtime and the dictionary readers used below.
   /// </summary>
   public class AresG3RealTimeParameters : LCDRealTimeParameters
   {
      // Unit conversions: millimetres to metres, gram-force to newtons, gram-force centimetres
      // to newton metres (standard gravity 9.80665 m/s^2).
      private const double mm_2_m = 0.001;
      private const double g_2_n = 9.80665e-3;
      /// <summary>
      /// One gram-force centimetre is 9.80665e-3 N times 0.01 m, which gives 9.80665e-5 N·m.
      /// </summary>
      private const double gcm_2_nm = 9.80665e-5;

      /// <summary>
      /// These three control scalars get OnDataLogScalarChanged attached in WireRealTime, and
      /// rtDataLog is built over the same list.
      /// </summary>
      private static readonly Guid[] dataLogVariables = new Guid[]
      {
            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            MotorControlBase.CntrlMotorCurrVelG,
      };

      /// <summary>
      /// The calc sets whose variables the constructor unions into RealTimeVariables and the
      /// Refresh cleanup loop nulls when inactive; FlowLinear, TransLinear and OSP are not listed,
      /// so that loop never nulls them as a set.
      /// </summary>
      private static readonly RTCalcSet[] calcSets = new RTCalcSet[]
      {
            RTCalcSet.None,
            RTCalcSet.OscShear,
            RTCalcSet.FlowShear,
            RTCalcSet.TransShear,
      };

      /// <summary>
      /// Created in WireRealTime with logging switched off; OnDataLogScalarChanged ignores every
      /// change until LogOn becomes true.
      /// </summary>
      private RTDataLogSet rtDataLog;

      private CalroVex.Rheology.ARES.InstrumentAresG3.Realtime.DisplayUnitsHandler unitsHandler;


      /// <summary>
      /// Refresh calls this for each inactive calc set; variables of the set that are not in
      /// RealTimeBucket are skipped rather than passed to nullRealtime.
      /// </summary>
      private void nullSignalSet(RTCalcSet calcSet)
      {
         foreach (Guid varId in RealTimeCalcSet.GetVariableList(calcSet))
         {
            if (RealTimeBucket.Contains(varId))
               nullRealtime(varId);
         }
      }

      /// <summary>
      /// Refresh calls this for the active calc set while the instrument is not running, with the
      /// same bucket-membership guard as nullSignalSet.
      /// </summary>
      private void blankSignalSet(RTCalcSet calcSet)
      {
         foreach (Guid varId in RealTimeCalcSet.GetVariableList(calcSet))
         {
            if (RealTimeBucket.Contains(varId))
               blankRealtime(varId);
         }
      }

      /// <summary>
      /// Refresh runs this on every call, whatever the calc set and whether or not a test is
      /// running, so torque, normal force, motor velocity, gap rate, position and the geometry
      /// constants stay current at idle.
      /// </summary>
      private void calcAresCommon()
      {
         // Calc normal stress (N/m^2) and torque (N-m) from forces (grams) and torque (gram-cm).
         double torqueG = gcm_2_nm * getTartDicDbl ( TocDef.MotXducerTorqueMeasG );
         double normalG = g_2_n * getTartDicDbl ( TocDef.MotXducerNormalMeaseG );

         // Save motor control info.
         double motorCurr = getTartDicDbl( TocDef.MotMotorCurrVelG );
         // The gap rate is shown divided by 1000 (for example 2500 becomes 2.5).
         double gapRate = getTartDicDbl( TocDef.GAP_RATE );
         double motPosition = getTartDicDbl( TocDef.MotPositionRaw );

         setRealtime( TartScalarIds.CntrlXducerTorqueMeasG, torqueG );
         setRealtime( TartScalarIds.CntrlXducerNormalMeaseG, normalG );
         setRealtime( TartScalarIds.CntrlMotorCurrVelG, motorCurr );

         setRealtime( TartScalarIds.RTSGapRate, gapRate/1000.0 );
         setRealtime( TartScalarIds.RTSMotPositionRaw, motPosition );

         // RheoGeom is null when there is no geometry manager or no selected geometry; in that
         // case every geometry-dependent output is nulled instead of computed.
         if (null != RheoGeom)
         {
            double strainConst;
            double stressConst;
            double gap;

            // A rotational geometry uses the torsional constants and the Gap entry; every other
            // calc type takes the linear branch, with linear constants and LastLinearStepDelta.
            // Each branch nulls the other branch's constant pair, so only one pair is shown.
            if (RheoGeom.CalcType == GeometryCalcType.Rotational)
            {
               double upTrapPos = getTartDicDbl( TocDef.MotUpperTrapPos );
               double lowTrapPos = getTartDicDbl( TocDef.MotLowTrapPos );
               // Displacement is the upper trap position minus the lower one; for example, 12.5
               // and 2.5 give 10.
               double displ = upTrapPos - lowTrapPos;
               setRealtime( TartScalarIds.RTMotDisplacement, displ );

               strainConst = RheoGeom.StrainConstant;
               stressConst = RheoGeom.StressConstant;
               // The gap is read in millimetres and scaled to metres, so 1.0 becomes 0.001.
               gap = mm_2_m * getTartDicDbl( TocDef.Gap );

               setRealtime( RheologyScalarIds.StressConstant, RheoGeom.StressConstant );
               setRealtime( RheologyScalarIds.StrainConstant, RheoGeom.StrainConstant );

               nullRealtime( RheologyScalarIds.LinearStressConstant );
               nullRealtime( RheologyScalarIds.LinearStrainConstant );
            }
            else  //  Assume linear
            {
               strainConst = RheoGeom.LinearStrainConstant;
               stressConst = RheoGeom.LinearStressConstant;
               gap = mm_2_m * getTartDicDbl( TocDef.LastLinearStepDelta );

               nullRealtime( TartScalarIds.RTMotDisplacement );

               setRealtime( RheologyScalarIds.LinearStressConstant, RheoGeom.LinearStressConstant);
               setRealtime( RheologyScalarIds.LinearStrainConstant, RheoGeom.LinearStrainConstant);

               nullRealtime( RheologyScalarIds.StressConstant );
               nullRealtime( RheologyScalarIds.StrainConstant );
            }

            // Calculate stress, strain, viscosity
            double stress = stressConst * torqueG;
            double strain = strainConst * gap;

            // Shear rate is motor velocity times strain constant; for example, 2.0 times 5 gives
            // 10.
            double shearRate = motorCurr * strainConst;
            setRealtime( TartScalarIds.StdyShearRateCalc, shearRate );

            // Viscosity is NaN when the shear rate is near zero, for example with the motor
            // stopped; showHideNaNScalars in Refresh then hides it.
            double eta = shearRate.NotZeroish() ? stress / shearRate : double.NaN;
            setRealtime( TartScalarIds.StdyEtaCalc, eta );

            setRealtime( TartScalarIds.StdyStressCalc, stress );
            setRealtime( TartScalarIds.StdyStrainCalc, strain );
         }
         else    // invalid geometry
         {
            nullRealtime(RheologyScalarIds.LinearStressConstant );
            nullRealtime( RheologyScalarIds.LinearStrainConstant );

            nullRealtime( RheologyScalarIds.StressConstant );
            nullRealtime( RheologyScalarIds.StrainConstant );

            nullRealtime( TartScalarIds.StdyStressCalc );
            nullRealtime( TartScalarIds.StdyStrainCalc );
            nullRealtime( TartScalarIds.StdyShearRateCalc );
            nullRealtime( TartScalarIds.StdyEtaCalc );
         }

         // Calc run time.
         if (ares.RunState == RunState.Running)
            setRealtime( TartScalarIds.RTSRunTime, getTartDicDbl( TocDef.RunTime ) );
         else
            nullRealtime( TartScalarIds.RTSRunTime );

         // Cell pressure is only computed for a Couette geometry flagged as a pressure cell, from
         // the normal force already converted to newtons.
         AresG3Couette couette = RheoGeom as AresG3Couette;
         if (null != couette && couette.IsPressureCell)
            setRealtime(RheologyScalarIds.CellPressure, AresG3Couette.ConvertNormalForceToPressure(normalG));
         else
            nullRealtime(RheologyScalarIds.CellPressure);
      }

      /// <summary>
      /// Refresh calls this only for the OscShear set while running, after it has updated
      /// lastGeomCalcType; that field, not the current geometry, picks the branch. RheoGeom is
      /// dereferenced without a null check, so a geometry must be selected.
      /// </summary>
      private void calcAresOscShear()
      {
         double omega = getTartDicDbl( TocDef.MotFreqRadPerSecAbs );

         // At zero frequency the method returns before writing anything, so the values from the
         // previous Refresh stay in place.
         if (omega == 0.0)
            return;

         // Hertz from radians per second: 6.2832 rad/s gives 1 Hz.
         double freq = omega / (2 * Math.PI);

         double motForce_mN; //torqueG, forceG; bool, depends on geom
         double motForce_gf; //torqueG, forceG; bool, depends on geom
         double dispFromMot_mm, dispFromMot_rad;  // displ amplitude in m or rad
         double stressConst, strainConst; // based on euge or line geom

         // The rotational branch converts the torque magnitude from gf·cm to N·m and uses the
         // displacement magnitude unscaled. The linear branch converts the force magnitude from gf
         // to N and the displacement from mm to m. Each branch nulls the other branch's magnitude
         // scalars.
         if (lastGeomCalcType == GeometryCalcType.Rotational)
         {
            motForce_mN = getTartDicDbl( TocDef.MotorTorqueMeasuredTorqueMagOsc ) * gcm_2_nm;
            motForce_gf = getTartDicDbl( TocDef.MotorTorqueMeasuredForceMagOsc );
            dispFromMot_mm = getTartDicDbl( TocDef.MeasuredForceMagnitudeMeasuredDisplacementMag);
            dispFromMot_rad = getTartDicDbl( TocDef.MeasuredDisplacementMagOSC);

            nullRealtime( TartScalarIds.DynDispMagData );
            setRealtime( TartScalarIds.DynDispShearMagData, dispFromMot_mm );
            nullRealtime( TartScalarIds.DynForceMagData );
            setRealtime( TartScalarIds.DynTorqueMagData146, motForce_mN );

            strainConst = RheoGeom.StrainConstant;
            stressConst = RheoGeom.StressConstant;
         }
         else
         {
            motForce_mN = getTartDicDbl( TocDef.MotorForceMeasuredTorqueMagOsc ) * g_2_n;
            motForce_gf  = getTartDicDbl( TocDef.MotorForceMeasuredForceMagOsc );
            dispFromMot_mm = getTartDicDbl( TocDef.MeasuredDisplacementMagOsc2 ) * mm_2_m;
            dispFromMot_rad = getTartDicDbl( TocDef.MeasuredDisplacementMeasuredForceOsc );

            nullRealtime( TartScalarIds.DynDispShearMagData );
            setRealtime( TartScalarIds.DynDispMagData, dispFromMot_mm );
            nullRealtime( TartScalarIds.DynTorqueMagData146 );
            setRealtime( TartScalarIds.DynForceMagData, motForce_mN );

            strainConst = RheoGeom.LinearStrainConstant;
            stressConst = RheoGeom.LinearStressConstant;
         }

         setRealtime( TartScalarIds.DynFreqDataHz, freq );
         setRealtime( TartScalarIds.DynFreqData101, omega );

         // The axial force is converted from grams-force to newtons: 100 gf gives 0.980665 N.
         double forceG = getTartDicDbl( TocDef.MotNormForceCalcOs ) * g_2_n;
         setRealtime( TartScalarIds.CntrlDMAAxialForceDisplay, forceG );


         // Calc stress, strain, eta star.
         double stress = stressConst * motForce_mN;
         double strain = strainConst * dispFromMot_mm;

         setRealtime( TartScalarIds.DynCalcStress, stress );
         setRealtime( TartScalarIds.DynCalcStrn, strain );

         // If dispFromMot is zero, this will cause a divide by 0 crash, so we use infinity to
         // indicate a very high stiffness.

         double stiffness = dispFromMot_mm != 0 ? motForce_mN / dispFromMot_mm : Double.NegativeInfinity;
         // Both guards test for exact zero only, so a tiny non-zero displacement or strain still
         // divides and can give a very large value.
         double modulus = strain != 0 ? stress / strain : Double.NegativeInfinity;

         // Rotational geometry reports angular stiffness and linear geometry reports stiffness;
         // the other of the two is nulled.
         if (lastGeomCalcType == GeometryCalcType.Rotational)
         {
            setRealtime( TartScalarIds.RTSAngStiffness, stiffness );
            nullRealtime( TartScalarIds.RTSStiffness );
         }
         else
         {
            setRealtime( TartScalarIds.RTSStiffness, stiffness );
            nullRealtime( TartScalarIds.RTSAngStiffness );
         }

         // Calculate stress, strain, eta star, tan delta, Evp, Est.
         setRealtime( TartScalarIds.DynModulus, modulus );

         // Complex viscosity is modulus over angular frequency; for example, 1000 / 10 rad/s gives
         // 100.
         double etaStar = !omega.IsZeroish() ? modulus / omega : Double.NegativeInfinity;
         setRealtime( TartScalarIds.DynCalcEtaStar, etaStar );

         // The difference of motForce_gf and dispFromMot_rad is used as the phase angle and is
         // shifted by at most one 2π into [-π/2, 3π/2). For example, -2.0 becomes 4.283 and 5.0
         // becomes -1.283. A value more than one period outside that range stays out of it.
         double phase = motForce_gf - dispFromMot_rad;

         if (phase < -Math.PI / 2)
            phase += 2 * Math.PI;
         else if (phase >= 3 * Math.PI / 2)
            phase -= 2 * Math.PI;

         setRealtime( TartScalarIds.DynCalcPhase, phase );
         setRealtime( TartScalarIds.DynCalcTandelta, Math.Tan( phase ) );

         // G' and G'' split the modulus by the phase: modulus 1000 at phase 0.5 gives about 877.6
         // and 479.4.
         double gp = modulus * Math.Cos( phase );
         double gpp = modulus * Math.Sin( phase );
         double eStar = stress * Math.Sin( phase );

         setRealtime( TartScalarIds.DynCalcGp, gp );
         setRealtime( TartScalarIds.DynCalcGpp, gpp );
      }

      /// <summary>
      /// Runs the shear oscillation pass and then a linear one. The linear pass overwrites
      /// DynCalcStress and DynCalcStrn, so after return those hold linear values, while modulus,
      /// phase, tan delta, G' and G'' keep the shear results. Refresh keeps the OscShear set for
      /// OSP so these are not nulled afterwards.
      /// </summary>
      private void calcAresOsp()
      {
         double omega = getTartDicDbl( TocDef.MotFreqRadPerSecAbs );

         // As in calcAresOscShear, zero frequency leaves every previous value untouched.
         if (omega == 0.0)
            return;

         double freq = omega / (2 * Math.PI);

         setRealtime( TartScalarIds.DynFreqDataHz, freq );
         setRealtime( TartScalarIds.DynFreqData101, omega );

         double forceG = getTartDicDbl( TocDef.MotNormForceCalcOs ) * g_2_n;
         setRealtime( TartScalarIds.CntrlDMAAxialForceDisplay, forceG );

         // Test shearing stuff first

         double motForce_mN  = getTartDicDbl( TocDef.MotorTorqueMeasuredTorqueMagOsc ) * gcm_2_nm;
         double motForce_gf = getTartDicDbl( TocDef.MotorTorqueMeasuredForceMagOsc );
         double dispFromMot_mm = getTartDicDbl( TocDef.MeasuredForceMagnitudeMeasuredDisplacementMag );
         double dispFromMot_rad = getTartDicDbl( TocDef.MeasuredDisplacementMagOSC);

         // The torsional constants are read from RheoGeom without a null check.
         double strainConst = RheoGeom.StrainConstant;
         double stressConst = RheoGeom.StressConstant;

         double stress = stressConst * motForce_mN;
         double strain = strainConst * dispFromMot_mm;

         setRealtime( TartScalarIds.DynCalcStress, stress );
         setRealtime( TartScalarIds.DynCalcStrn, strain );

         // If dispFromMot is zero, this will cause a divide by 0 crash, so we use infinity to
         // indicate a very high stiffness.

         double shearStiffness = dispFromMot_mm != 0 ? motForce_mN / dispFromMot_mm : Double.NegativeInfinity;
         // As in the oscillatory shear case, exact-zero displacement or strain yields
         // NegativeInfinity instead of a division.
         double shearModulus = strain != 0 ? stress / strain : Double.NegativeInfinity;

         setRealtime( TartScalarIds.RTSAngStiffness, shearStiffness );

         // Calculate stress, strain, eta star, tan delta, Evp, Est.
         setRealtime( TartScalarIds.DynModulus, shearModulus );

         double shearEtaStar = !omega.IsZeroish() ? shearModulus / omega : Double.NegativeInfinity;
         setRealtime( TartScalarIds.DynCalcEtaStar, shearEtaStar );

         double phaseShear = motForce_gf - dispFromMot_rad;

         // Same one-step wrap into [-π/2, 3π/2) as in calcAresOscShear.
         if (phaseShear < -Math.PI / 2)
            phaseShear += 2 * Math.PI;
         else if (phaseShear >= 3 * Math.PI / 2)
            phaseShear -= 2 * Math.PI;

         setRealtime( TartScalarIds.DynCalcPhase, phaseShear );
         setRealtime( TartScalarIds.DynCalcTandelta, Math.Tan( phaseShear ) );

         double gpShear = shearModulus * Math.Cos( phaseShear );
         double gppShear = shearModulus * Math.Sin( phaseShear );
         double eStarShear = stress * Math.Sin( phaseShear );

         setRealtime( TartScalarIds.DynCalcGp, gpShear );
         setRealtime( TartScalarIds.DynCalcGpp, gppShear );

         // Now do linear

         motForce_mN = getTartDicDbl( TocDef.MotorForceMeasuredTorqueMagOsc ) * g_2_n;
         motForce_gf = getTartDicDbl( TocDef.MotorForceMeasuredForceMagOsc );
         dispFromMot_mm = getTartDicDbl( TocDef.MeasuredDisplacementMagOsc2 ) * mm_2_m;
         dispFromMot_rad = getTartDicDbl( TocDef.MeasuredDisplacementMeasuredForceOsc );

         // Only the linear magnitude scalars are written here; the shear ones
         // (DynDispShearMagData, DynTorqueMagData146) are not set by this method.
         setRealtime( TartScalarIds.DynDispMagData, dispFromMot_mm );
         setRealtime( TartScalarIds.DynForceMagData, motForce_mN );

         strainConst = RheoGeom.LinearStrainConstant;
         stressConst = RheoGeom.LinearStressConstant;

         stress = stressConst * motForce_mN;
         strain = strainConst * dispFromMot_mm;

         setRealtime( TartScalarIds.DynCalcStress, stress );
         setRealtime( TartScalarIds.DynCalcStrn, strain );

         // If dispFromMot is zero, this will cause a divide by 0 crash, so we use infinity to
         // indicate a very high stiffness.

         var stiffness = dispFromMot_mm != 0 ? motForce_mN / dispFromMot_mm : Double.NegativeInfinity;
         var modulus = strain != 0 ? stress / strain : Double.NegativeInfinity;

         // Only the linear stiffness is stored; RTSAngStiffness keeps the shear value set earlier
         // in this method.
         setRealtime( TartScalarIds.RTSStiffness, stiffness );
      } //calcAresOsp

      /// <summary>
      /// The calc type comes from geomMgr.SelectedGeometry through an as-cast that is then
      /// dereferenced, so the method needs a manager whose selected geometry implements
      /// IRheologyGeometry. The constants still come from RheoGeom.
      /// </summary>
      private void calcAresTransient()
      {
         IRheologyGeometry geom = geomMgr.SelectedGeometry as IRheologyGeometry;
         GeometryCalcType calcType = geom.CalcType;
         double strainConst;
         double stressConst;
         double gap;
         double torqueOrForce;

         // Rotational uses the Gap entry and the _TEMP torque reading and nulls the step
         // displacement. Linear uses LastLinearStepDelta and the _TEMP normal force reading, and
         // shows that delta as the step displacement.
         if (calcType == GeometryCalcType.Rotational)
         {
            gap = mm_2_m * getTartDicDbl( TocDef.Gap );     //correspond strainConst
            torqueOrForce = gcm_2_nm * getTartDicDbl( TocDef.MotXducerTorqueMeasG_TEMP ); //correspond stressConst

            strainConst = RheoGeom.StrainConstant;
            stressConst = RheoGeom.StressConstant;

            nullRealtime( TartScalarIds.StdyStepDispl );
         }
         else  /*linear*/
         {
            gap = mm_2_m * getTartDicDbl( TocDef.LastLinearStepDelta );
            torqueOrForce = g_2_n * getTartDicDbl( TocDef.MotXducerNormalMeaseG_TEMP );

            strainConst = RheoGeom.LinearStrainConstant;
            stressConst = RheoGeom.LinearStressConstant;

            setRealtime( TartScalarIds.StdyStepDispl, gap );
         }

         // Setup realtime values.
         double stress = stressConst * torqueOrForce;
         double strain = strainConst * gap;

         setRealtime( TartScalarIds.StdyStressCalc, stress );
         setRealtime( TartScalarIds.StdyStrainCalc, strain );

         BaseOp.OpId op = (BaseOp.OpId)getTartDicInt( TocDef.Op );
         // Modulus is only reported during a StepStrainRelax operation with non-zero strain; any
         // other case shows NegativeInfinity.
         double modulus = (op == BaseOp.OpId.StepStrainRelax && strain != 0.0) ? (stress / strain) : Double.NegativeInfinity;

         setRealtime( TartScalarIds.StdyModulusCalc, modulus );

         // Calculates Creep compliance = ((step strain) / (const stress))
         double creepCompliance = Double.NaN;

         // Calculate the Recovery compliance = (step strain) / (const stress)
         double recovComp = Double.NaN;

         // Calculates Recovery strain = (step strain) - (const strain) at the Jr time
         double recovStrain = Double.NaN;

         // Creep compliance is only computed for a creep test id, a CreepRecovery operation and a
         // non-zero Jr end time. For example, strain 0.02 over stress 100 gives 2e-4; otherwise it
         // stays NaN.
         if (this.IsCreepRecovery)
         {
            double rtJrTime = getTartDicDbl( TocDef.RTJrEndTime );

            if (op == BaseOp.OpId.CreepRecovery && rtJrTime != 0.0)
               creepCompliance = strain / stress;
         }

         setRealtime( TartScalarIds.StdyCreepComplCalc, creepCompliance );
         setRealtime( TartScalarIds.StdyRecvComplCalc, recovComp );
         setRealtime( TartScalarIds.StdyRecvStrainCalc, recovStrain );

         // Calcs shear rate = (Omega * Strain Constant)
         double omega = getTartDicDbl( TocDef.MotorActVelocity );
         double shearRate = omega * strainConst;
         setRealtime( TartScalarIds.StdyShearRateCalc, shearRate );

         // Calcs ETA = (Stress / Shear Rate).
         double eta = shearRate.NotZeroish() ? stress / shearRate : double.NaN;
         setRealtime( TartScalarIds.StdyEtaCalc, eta );
      }


      /// <summary>
      /// True only for the Creep and DMACreepRecov test ids read from the dictionary; every other
      /// id, including unrecognised ones, gives false.
      /// </summary>
      bool IsCreepRecovery
      {
         get
         {
            AresTestID testId = (AresTestID)getTartDicInt( TocDef.TestId );

            switch (testId)
            {
               case AresTestID.Creep:
               case AresTestID.DMACreepRecov:
                  return true;

               default:
                  return false;
            }
         }
      }

      // Realtime for the ARES flow test.

      private void calcAresFlow()
      {
         // Load data needed for conversions
         double strainConst = RheoGeom.StrainConstant;
         // Flow values use the torsional constants. normalForce is read from the transducer torque
         // entry and scaled with gcm_2_nm, and the MotGap gap is used without mm_2_m. For example,
         // velocity 10 with strain constant 2 gives shear rate 20; stress 100 over that gives
         // viscosity 5.
         double stressConst = RheoGeom.StressConstant;
         double normalForce = gcm_2_nm * getTartDicDbl ( TocDef.MotXducerTorqueMeasG );
         double omega = getTartDicDbl ( TocDef.MotorActVelocity );
         double gap = getTartDicDbl ( TocDef.MotGap );

         // Calculate stress, viscosity
         double shearRate = omega * strainConst;
         double eta = shearRate.NotZeroish() ? stressConst * normalForce / shearRate : double.NaN;
         double strain = gap * strainConst;
         double stress = stressConst * normalForce;

         // Update the ARES display
         setRealtime( TartScalarIds.StdyEtaCalc, eta );
         setRealtime( TartScalarIds.StdyStressCalc, stress );
         setRealtime( TartScalarIds.StdyShearRateCalc, shearRate );
         setRealtime( TartScalarIds.StdyStrainCalc, strain );
      }


      //
      // Properorties
      //

      public IRTDataLogSet DataLog { get { return rtDataLog; } }
      /// <summary>
      /// Starts as Rotational and is updated by Refresh before any calculation runs;
      /// calcAresOscShear reads it to choose its branch.
      /// </summary>
      private GeometryCalcType lastGeomCalcType = GeometryCalcType.Rotational;
      /// <summary>
      /// Set on every Refresh from the chosen calc set; the touch screen visible list and
      /// GetRealTimeVisibleIndex both follow it.
      /// </summary>
      public ProcedureType LastProcType { get ; set ; }

      /// <summary>
      /// Null when there is no geometry manager or no selection; the direct cast throws if the
      /// selected geometry does not implement IRheologyGeometry.
      /// </summary>
      IRheologyGeometry RheoGeom { get { return ( null != geomMgr ? (IRheologyGeometry)geomMgr.SelectedGeometry : null ) ; } }

      /// <summary>
      /// Registers in the instrument dictionary every TocDef entry that the calculation methods
      /// read through getTartDicDbl and getTartDicInt. It then builds the variable sets, loads the
      /// visible list and sets up the data log and touch screen.
      /// </summary>
      public AresG3RealTimeParameters(AresG3Instrument instr, IMainApp theMainApp) : base(instr, theMainApp)
      {
         viewProvider = new RealTimeScalarProviderAresG3( this ) ;
         unitsHandler = new CalroVex.Rheology.ARES.InstrumentAresG3.Realtime.DisplayUnitsHandler( instr.SuperTart);

         ((ITartWrap)ares.SuperTart).TartDic.Add(TocDef.MotNormForceCalcOs);
         // The test id and mode and the motor, transducer and run objects the calculations read.
         foreach (TocDef td in new[] { TocDef.TestId, TocDef.DTC_DYNAMIC_TESTMODE, TocDef.MotXducerTorqueMeasG, TocDef.MotXducerNormalMeaseG, TocDef.MotXducerTorqueMeasG_TEMP, TocDef.MotXducerNormalMeaseG_TEMP,
            TocDef.MotMotorCurrVelG, TocDef.MotorActVelocity, TocDef.MotFreqRadPerSecAbs, TocDef.MotGap, TocDef.MotLowTrapPos, TocDef.MotUpperTrapPos, TocDef.MotPositionRaw,
            TocDef.MeasuredDisplacementMagOSC, TocDef.MeasuredForceMagnitudeMeasuredDisplacementMag, TocDef.MotorTorqueMeasuredForceMagOsc, TocDef.MotorTorqueMeasuredTorqueMagOsc, TocDef.Op, TocDef.RunTime })
            ((ITartWrap)ares.SuperTart).TartDic.Add(td);

         ((ITartWrap)ares.SuperTart).TartDic.Add ( TocDef.StepStrainEntered);
         ((ITartWrap)ares.SuperTart).TartDic.Add( TocDef.StepStrainResult);
         ((ITartWrap)ares.SuperTart).TartDic.Add( TocDef.StepStrainEnteredOut );
         ((ITartWrap)ares.SuperTart).TartDic.Add( TocDef.StepStrainResultOut );

         ((ITartWrap)ares.SuperTart).TartDic.Add(TocDef.LastLinearStepDelta);
         ((ITartWrap)ares.SuperTart).TartDic.Add( TocDef.Gap);
         ((ITartWrap)ares.SuperTart).TartDic.Add( TocDef.GAP_RATE);

         ((ITartWrap)ares.SuperTart).TartDic.Add ( TocDef.RTJrEndTime );

         ((ITartWrap)ares.SuperTart).TartDic.Add(TocDef.MotorForceMeasuredTorqueMagOsc);
         ((ITartWrap)ares.SuperTart).TartDic.Add(TocDef.MotorForceMeasuredForceMagOsc);
         ((ITartWrap)ares.SuperTart).TartDic.Add(TocDef.MeasuredDisplacementMagOsc2);
         ((ITartWrap)ares.SuperTart).TartDic.Add(TocDef.MeasuredDisplacementMeasuredForceOsc);

         // Starting from Invalid means the first Refresh that computes a different id sets
         // SignalChangeFlag.
         lastTestId = AresTestID.Invalid;

         // This variable can be used to temporarily force the ExpandControlLCD to pick up
         // the always-present controls and not worry about these dynamic variable lists.
         var allVars = new HashSet<Guid>();
         // Variables shared by several calc sets appear once, because they are collected in a
         // HashSet.
         foreach (RTCalcSet cs in calcSets)
         {
            foreach (Guid varId in RealTimeCalcSet.GetVariableList(cs))
            {
               allVars.Add(varId);
            }
         }
         RealTimeVariables = allVars;

         // The visible list is loaded from settings under SettingsKey with procedure key 0,
         // falling back to the default list of the None set.
         RealTimeVisVariables = new HashSet<Guid>(RealTimeParameters.LoadGuidList(SettingsKey, GetProcedureKey(0), RealTimeCalcSet.GetDefaultVariableList(RTCalcSet.None), mainApp));
         // WireRealTime runs before the touch screen is initialised; it builds the data log and
         // hooks its handlers.
         WireRealTime();
         var procBucket = ProcScalars(ProcedureType.RealTime);
         dmaSignals = new DMATouchScreenSignals( instr, geomWrapper);
         // At this point LastProcType has not been set by a Refresh, so it holds the default
         // ProcedureType value.
         dmaSignals.InitTouchScreen( GetVisibleVariables( LastProcType), procBucket, mainApp);
         viewProvider.SetAvailableScalars(allVars);
         oscMeasureMatrix = new OscMeasureMatrix(instr);
      }

      /// <summary>
      /// The base wiring runs first. Then a new data log is created with logging off and
      /// OnDataLogScalarChanged is attached to each data log control scalar.
      /// </summary>
      protected override void WireRealTime()
      {
         base.WireRealTime();

         rtDataLog = new RTDataLogSet( (IInstrumentPointData)Instr, dataLogVariables );
         rtDataLog.LogOn = false;
         foreach (var varId in dataLogVariables)
            ((SuperValue)ares.ControlScalars[varId]).SuperValueChanged += OnDataLogScalarChanged;
      }

      /// <summary>
      /// Find the scalar in the simple scalars and add it to the data logger.
      /// </summary>
      private void OnDataLogScalarChanged(object sender, SuperValueChangedEventArgs e)
      {
         // A change is logged only when logging is on, the sender is a Scalar, and the RealTime
         // bucket exists and contains that scalar's id.
         if (rtDataLog == null || !rtDataLog.LogOn) return;
         Scalar scalar = sender as Scalar;
         if (null == scalar || !ProcBuckets.ContainsKey(ProcedureType.RealTime))
            return;
         ScalarBucket bucket = ProcBuckets[ProcedureType.RealTime];
         if (null == bucket || !bucket.Contains(scalar.Id)) return;
         // The Editable toggle and the AddValue call happen inside one transaction on the RealTime
         // bucket.
         using (Transaction.On(bucket))
         {
            scalar.Editable = false;
            scalar.Editable = true; // fire the listener if we missed an update
            rtDataLog.AddValue(scalar);
         }
      }

      public override void Refresh()
      {
         base.Refresh();

         // this is a hack, for some reason temperate is getting set to -225 after it's already correct for several events
         double sampleTemp = ((SuperValue)RealTimeBucket[TartScalarIds.TempCntrlSampleTempG]).GetNumericValue();
         // The accepted range is -200 up to tempMaxValue inclusive; readings outside it are
         // blanked instead of shown.
         if (sampleTemp < -200 || sampleTemp > tempMaxValue)
            blankRealtime(TartScalarIds.TempCntrlSampleTempG);

         // determine if signals for touch screen need updating
         AresTestID testId = (AresTestID)getTartDicInt( TocDef.TestId );
         // When not running the id becomes Unknown, so calc set selection and change detection
         // treat the state as having no test.
         bool runStopState = ares.IsRunning;
         if (!runStopState)
            testId = AresTestID.Unknown;   // Unknown means nothing!
         // Any change of test id, or of geometry calc type below, sets SignalChangeFlag so the
         // touch screen signals are rebuilt.
         if (lastTestId != testId)
         {
            dmaSignals.SignalChangeFlag = true;
            lastTestId = testId;
         }

         var gcType = this.RheoGeom != null ? this.RheoGeom.CalcType : GeometryCalcType.Rotational;  // if we don't have a geom yet, assume rotational
         if (lastGeomCalcType != gcType)
         {
            dmaSignals.SignalChangeFlag = true;
            lastGeomCalcType = gcType;
         }

         // Test if we are running.
         RTCalcSet calcSet = RealTimeCalcSet.FromTestGeom(testId, RheoGeom);
         LastProcType = RealTimeCalcSet.ProcTypeFromCalcSet(calcSet);

         this.calcAresCommon();

         // Each implemented set computes while running and is blanked while stopped. FlowLinear,
         // TransLinear and None leave their values as they are, and any other value throws.
         if (calcSet == RTCalcSet.OscShear)
         {
            // do OscShear calculations
            if (runStopState)
               this.calcAresOscShear();
            else
               blankSignalSet(RTCalcSet.OscShear);
         }
         else if (calcSet == RTCalcSet.FlowShear)
         {
            // do flow calculations
            if (runStopState)
               this.calcAresFlow();
            else
               blankSignalSet( RTCalcSet.FlowShear );
         }
         else if (calcSet == RTCalcSet.FlowLinear)
         {
            // not up yet
         }
         else if (calcSet == RTCalcSet.TransShear)
         {
            // do transient calculations
            if (runStopState)
               this.calcAresTransient();
            else
               blankSignalSet(RTCalcSet.TransShear);
         }
         else if (calcSet == RTCalcSet.TransLinear)
         {
            // not up yet
         }
         else if (calcSet == RTCalcSet.None)
         {
            // do nothing, show keep dashes
         }
         else if (calcSet == RTCalcSet.OSP)
         {
            // do OSP calculations, shearing and linear
            if (runStopState)
               this.calcAresOsp();
            else
               blankSignalSet(RTCalcSet.OSP);
         }
         else
         {
            throw new InvalidOperationException(string.Format("Unexpected activeCalcSet: {0}.", calcSet));
         }

         // Sets other than the active one are nulled after the active one is computed, so stale
         // values from a previous test type cannot stay on screen. None is skipped because it has
         // no calculation of its own. OSP shows the oscillation values, so they are kept for it.
         foreach (RTCalcSet cs in calcSets)
         {
            // For example, FlowShear nulls OscShear and TransShear, while OSP nulls only FlowShear
            // and TransShear.
            if (cs != calcSet && cs != RTCalcSet.None && !(calcSet == RTCalcSet.OSP && cs == RTCalcSet.OscShear))
               nullSignalSet(cs);
         }

         // hide all variables with NaN values
         showHideNaNScalars();

         // The touch screen is re-initialised on every refresh with the visible list for
         // LastProcType and then filled from the bucket.
         dmaSignals.InitTouchScreen(GetVisibleVariables(LastProcType), RealTimeBucket, mainApp);
         dmaSignals.Update(RealTimeBucket);

         // Let PyThunk know that we have something new
         NotifyPyThunk();
      }

      /// <summary>
      /// Returns the base list unchanged.
      /// </summary>
      public override List<Guid> GetVisibleVariables(ProcedureType procedureType)
      {
         var vars = base.GetVisibleVariables(procedureType);
         return vars;
      }

      protected override int GetRealTimeVisibleIndex()
      {
#pragma warning disable CS0618 // Type or member is obsolete
         // The visible-variable slot follows the procedure type of the last Refresh, cast to its
         // integer value.
         return (int)LastProcType;
#pragma warning restore CS0618 // Type or member is obsolete
      }

      public override void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables)
      {
         // After the base stores the list, the touch screen is rebuilt from the list for
         // LastProcType, not for the procedureType argument. If that list is null, the rebuild is
         // left to a later Refresh through SignalChangeFlag.
         base.SetVisibleVariables(procedureType, variables);
         var visList = GetVisibleVariables(LastProcType);
         if (null != visList)
            dmaSignals.InitTouchScreen(visList,  RealTimeBucket, mainApp);
         else
            dmaSignals.SignalChangeFlag = true;
      }

      protected override void LoadVisibleVariables(ProcedureType procedureType, List<Guid> defaultVariables)
      {
         // Defers entirely to the base loader.
         base.LoadVisibleVariables(procedureType, defaultVariables);
      }

      protected override string GetRealTimeKey(int index)
      {
         // Index 2 gives "RealTime 2"; the invariant culture keeps the number format the same in
         // every locale.
         return "RealTime " + index.ToString( System.Globalization.CultureInfo.InvariantCulture );
      }

      protected override void StoreVisibleVariables(ProcedureType procedureType)
      {
         // Defers entirely to the base store.
         base.StoreVisibleVariables(procedureType);
      }

      public override string SettingsKey {
         // The constructor uses this key to load the stored visible variables.
         get { return "AresG3RealTime"; }
      }

      public void DumpVariableList(List<Guid> varList)
      {
         // A null list is ignored; each id is looked up in VariablesManager, and ids without a
         // variable are skipped.
         if (null == varList)
            return;

         foreach (Guid varId in varList)
         {
            var variable = VariablesManager.Instance.FindVariable(varId);
            if (null == variable)
               continue;
         }
      }

   }
}  //namespace

/*
 * Derives per-point result variables for a results matrix: higher-harmonic storage and loss
 * moduli, zone- and experiment-relative times, zone-relative shear stress, DMA displacement, force
 * and stress values, and extensional (Hencky) rate, strain, stress and viscosity. Each Calc method
 * reads one point's inputs from Matrix, either raw channels or variables that earlier calculations
 * filled in, and scales them by constants from the shared geometry field or by scalars from the
 * zone or file scalar pool. It then writes exactly one value through RegisterResult at
 * (variableIndex, pointNumber). Methods that read derived variables such as ExtensionalStress,
 * HenckyRate, HenckyStrain, DMATotalForce or Delta need those values to already exist for the
 * point. The helpers useTrueStrainDMA, useTrueStressDMA and trueStrainStressConstant switch
 * constant-volume DMA clamp geometries to a logarithmic strain and a gap-dependent stress
 * constant.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Contains S1-specific calculations for creating a matrix's variables.
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        #region Methods

        #region Local Methods

        #region Harmonic-related calculations
        
        #region Harmonic Torques and Displacements
        
        /// <summary>
        /// Calculates the n=4 harmonic loss dynamic component of shear stress.
        /// </summary>
        private void CalcGDoublePrime4( int variableIndex, int pointNumber )
        {
            // The harmonic's torque amplitude is scaled into stress by the geometry's
            // StressConstant and divided by the fundamental oscillatory strain, giving a modulus
            // magnitude for harmonic 4.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque4, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            // The displacement phase is multiplied by the harmonic number because a fundamental
            // shifted by φ shifts its nth harmonic by nφ. The difference is in radians, as
            // Math.Sin expects. Example: torque phase 1.0 and displacement phase 0.2 give 1.0 −
            // 4·0.2 = 0.2.
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque4, pointNumber ) - 4 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // The loss part takes the sine of the phase, and Math.Abs keeps the magnitude
            // positive, so the sign comes only from the sine. A zero strain makes the division
            // yield infinity, or NaN when the torque is also zero, and that value is registered as
            // is.
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Sin( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=5 harmonic storage dynamic component of shear stress.
        /// </summary>
        private void CalcGPrime5( int variableIndex, int pointNumber )
        {
            // Same magnitude as CalcGDoublePrime5, built from the fifth-harmonic torque amplitude
            // and the fundamental strain.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque5, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            // The phase reference is five times the displacement phase, matching the harmonic
            // number.
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque5, pointNumber ) - 5 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // The storage part uses the cosine of the phase. Example: a ratio of 100 with phase 0
            // gives G′5 = 100 and G″5 = 0.
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Cos( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=5 harmonic loss dynamic component of shear stress.
        /// </summary>
        private void CalcGDoublePrime5( int variableIndex, int pointNumber )
        {
            // Inputs are identical to CalcGPrime5, so the two results always share a magnitude and
            // differ only by cosine versus sine.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque5, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque5, pointNumber ) - 5 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // The sine of the harmonic phase gives the out-of-phase (loss) part.
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Sin( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=6 harmonic storage dynamic component of shear stress.
        /// </summary>
        private void CalcGPrime6( int variableIndex, int pointNumber )
        {
            // The sixth-harmonic torque is converted to stress before it is divided by the
            // first-harmonic strain.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque6, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            // The displacement phase is scaled by 6. Example: torque phase 2.0 and displacement
            // phase 0.3 give 0.2 rad.
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque6, pointNumber ) - 6 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // The cosine projection gives the in-phase (storage) part.
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Cos( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=6 harmonic loss dynamic component of shear stress.
        /// </summary>
        private void CalcGDoublePrime6( int variableIndex, int pointNumber )
        {
            // Same inputs as CalcGPrime6. Only the trigonometric projection differs.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque6, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque6, pointNumber ) - 6 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // The sine projection gives the loss part for n=6.
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Sin( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=7 harmonic storage dynamic component of shear stress.
        /// </summary>
        private void CalcGPrime7( int variableIndex, int pointNumber )
        {
            // The seventh-harmonic torque amplitude is scaled by StressConstant.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque7, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            // The displacement phase is scaled by 7 to reference the seventh harmonic.
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque7, pointNumber ) - 7 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // Storage part: magnitude × cos(phase).
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Cos( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=7 harmonic loss dynamic component of shear stress.
        /// </summary>
        private void CalcGDoublePrime7( int variableIndex, int pointNumber )
        {
            // Inputs match CalcGPrime7.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque7, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque7, pointNumber ) - 7 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // Loss part: magnitude × sin(phase).
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Sin( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=8 harmonic storage dynamic component of shear stress.
        /// </summary>
        private void CalcGPrime8( int variableIndex, int pointNumber )
        {
            // The eighth-harmonic torque amplitude is scaled by StressConstant.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque8, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            // The displacement phase is scaled by 8.
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque8, pointNumber ) - 8 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // Storage part: magnitude × cos(phase).
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Cos( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=8 harmonic loss dynamic component of shear stress.
        /// </summary>
        private void CalcGDoublePrime8( int variableIndex, int pointNumber )
        {
            // Inputs match CalcGPrime8.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque8, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque8, pointNumber ) - 8 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // Loss part: magnitude × sin(phase).
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Sin( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=9 harmonic storage dynamic component of shear stress.
        /// </summary>
        private void CalcGPrime9( int variableIndex, int pointNumber )
        {
            // The ninth-harmonic torque amplitude is scaled by StressConstant.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque9, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            // The displacement phase is scaled by 9.
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque9, pointNumber ) - 9 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // Storage part: magnitude × cos(phase).
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Cos( phase ) );
        }
        
        /// <summary>
        /// Calculates the n=9 harmonic loss dynamic component of shear stress.
        /// </summary>
        private void CalcGDoublePrime9( int variableIndex, int pointNumber )
        {
            // Inputs match CalcGPrime9.
            double dynamicTorque = Matrix.GetDouble( RheologyVariableConstants.OscillatoryTorque9, pointNumber ) * geometry.StressConstant;
            double dynamicDisplacement = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
            double phase = ( Matrix.GetDouble( RheologyVariableConstants.RawPhaseTorque9, pointNumber ) - 9 * Matrix.GetDouble( RheologyVariableConstants.RawPhaseDisplacement, pointNumber ) );
            
            // Loss part: magnitude × sin(phase).
            RegisterResult( variableIndex, pointNumber, Math.Abs( dynamicTorque / dynamicDisplacement ) * Math.Sin( phase ) );
        }
        
        #endregion Harmonic Torques and Displacements
        
        #endregion Harmonic-related calculations
        
        /// <summary>
        /// Calculates the time during the zone ( times starts at 0 for the start of each zone ).
        /// </summary>
        private void CalcZoneTime( int variableIndex, int pointNumber )
        {
            // The zone's RunTimeAtStart scalar is the offset. If the zone pool lacks it, 0 is used
            // and the result equals the absolute TimeSeconds. The stored entry is cast to
            // SuperValue, so an entry of another type would throw InvalidCastException.
            double theRunTimeAtZoneStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.RunTimeAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.RunTimeAtStart ] ).GetDouble() : 0;
            double timeSeconds = Matrix.GetDouble( VariableConstants.TimeSeconds, pointNumber );
            
            // Example: TimeSeconds 125 with a zone start of 120 registers 5.
            RegisterResult( variableIndex, pointNumber, timeSeconds - theRunTimeAtZoneStart );
        }
        
        /// <summary>
        /// Calculates the total time for the experiment ( times starts at 0 for the start of the experiment ).
        /// </summary>
        private void CalcExperimentTime( int variableIndex, int pointNumber )
        {
            // The offset comes from the file-level scalar pool rather than the zone pool, so every
            // zone is measured from the same start of the whole run, defaulting to 0 when absent.
            double runTimeAtZoneStart = Matrix.File.ScalarPool.MainBucket.Contains( ScalarIds.RunTimeAtStart ) ? ( (SuperValue)Matrix.File.ScalarPool.MainBucket[ ScalarIds.RunTimeAtStart ] ).GetDouble() : 0;
            double timeSeconds = Matrix.GetDouble( VariableConstants.TimeSeconds, pointNumber );
			
            RegisterResult( variableIndex, pointNumber, timeSeconds - runTimeAtZoneStart );
        }

        /// <summary>
        /// Calculates the shear stress during a zone ( the torque during the zone is zero at the start of the zone ).
        /// </summary>
        private void CalcShearStressZone( int variableIndex, int pointNumber )
        {
            // The zone's TorqueAtStart scalar tares the torque. When it is absent, 0 is used and
            // the raw torque passes through.
            double zoneStartTorque = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.TorqueAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.TorqueAtStart ] ).GetDouble() : 0;
            double torque = Matrix.GetDouble( VariableConstants.Torque, pointNumber );
            double stressConstant = geometry.StressConstant;
            // The sign is reversed only for Flow procedures whose ramp type is neither Constant
            // nor ConstantWithKnees, and only at points where velocity is negative.
            bool reverseDirection = ( ProcedureType == ProcedureType.Flow ) && ( RampType != (int)RheologyRampType.Constant ) &&
                            ( RampType != (int)RheologyRampType.ConstantWithKnees ) &&
                            ( Matrix.GetDouble( VariableConstants.Velocity, pointNumber ) < 0 );
            
            // Example: torque 0.5, zone start torque 0.1 and stress constant 2 give 0.8, or −0.8
            // when reversed.
            RegisterResult( variableIndex, pointNumber, stressConstant * ( reverseDirection ? -( torque - zoneStartTorque ) : ( torque - zoneStartTorque ) ) );
        }

        /// <summary>
        /// Calculates the total oscillatory displacement drive used in the DMA calculations ( this includes the axial compliance of the transducer )
        /// </summary>
        private void CalcDMAOscDisplDrive( int variableIndex, int pointNumber )
        {
            // The sample axial displacement amplitude and phase are turned into a phasor with real
            // part amplitude·cos(phase) and imaginary part amplitude·sin(phase).
            double dmaAxialDisp = Matrix.GetDouble( RheologyVariableConstants.OscAxialDisp, pointNumber );
            double dmaAxialPhase = Matrix.GetDouble( RheologyVariableConstants.RawPhaseAxialDisp, pointNumber );
            double sampleDispReal = ( dmaAxialDisp ) * Math.Cos( dmaAxialPhase );
            double sampleDispIm = ( dmaAxialDisp ) * Math.Sin( dmaAxialPhase );

            // The transducer compliance amplitude and phase are converted into a second phasor in
            // the same way.
            double xduceDynomagData = Matrix.GetDouble( TartVariableConstants.NXducerCompliance, pointNumber );
            double xducePhase = Matrix.GetDouble( TartVariableConstants.NXducerCompliancePhase, pointNumber );
            double xducePhaseReal = ( xduceDynomagData ) * Math.Cos( xducePhase );
            double xducePhaseIm = ( xduceDynomagData ) * Math.Sin( xducePhase );

            // The two phasors are added component by component, so the compliance contributes
            // according to its phase relative to the sample displacement.
            double dispRealFactor = sampleDispReal + xducePhaseReal;
            double dispImFactor = sampleDispIm + xducePhaseIm;

            // Only the magnitude of the summed phasor is kept, and its phase is discarded.
            // Example: 3 at phase 0 plus 4 at phase π/2 gives real 3, imaginary 4, and magnitude
            // 5.
            double osscStrainTot = Math.Sqrt( ( dispRealFactor * dispRealFactor ) + ( dispImFactor * dispImFactor ) );

            RegisterResult( variableIndex, pointNumber, osscStrainTot );
        }

        /// <summary>
        /// Calculates the DMA gap sensor position (DMA).
        /// </summary>
        private void CalcDMAPosition( int variableIndex, int pointNumber )
        {
            // The Gap value is registered unchanged as the position.
            double theGapPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );

            RegisterResult( variableIndex, pointNumber, theGapPosition );
        }

        /// <summary>
        /// Calculates the DMA length from the gap position (DMA).
        /// </summary>
        private void CalcDMALength( int variableIndex, int pointNumber )
        {
            IDmaClamp iDmaClampGeometry = geometry as IDmaClamp;
            int preloadDirection = ( iDmaClampGeometry != null && iDmaClampGeometry.PreloadDir == Preload.FromBottom ) ? -1 : 1;
            // The registered length is the Gap value unchanged.
            double theGapPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
			
            RegisterResult( variableIndex, pointNumber, theGapPosition );
        }

        /// <summary>
        /// Calculates the DMA thickness from the gap position (DMA (thin film)).
        /// </summary>
        private void CalcDMAThickness( int variableIndex, int pointNumber )
        {
            // The thickness is likewise the Gap value unchanged.
            double theGapPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
            RegisterResult( variableIndex, pointNumber, theGapPosition );
        }

        /// <summary>
        /// Calculates the Relative extentional stress.
        /// </summary>
        private void CalcRelativeExtensionalStress( int variableIndex, int pointNumber )
        {
            double extensionalStress = Matrix.GetDouble( VariableConstants.ExtensionalStress, pointNumber );
            // GetMax scans ExtensionalStress over the whole matrix, so every point must already
            // hold that variable. The point with the largest stress then maps to 1.
            double maxExtensionalStress = Matrix.GetMax( VariableConstants.ExtensionalStress );

            // Example: 50 against a maximum of 200 gives 0.25. A zero maximum produces infinity or
            // NaN, and a negative maximum flips the sign.
            RegisterResult( variableIndex, pointNumber, extensionalStress / maxExtensionalStress );
        }

        /// <summary>
        /// Calculate the recovered extensional percent.
        /// </summary>
        private void CalcRecoveredExtensionalStrain( int variableIndex, int pointNumber )
        {
            double recoveryStrain = Matrix.GetDouble( VariableConstants.RecoverableExtensionalStrain, pointNumber );
            // The recoverable strain is divided by the RecoveryStrain member, giving the recovered
            // fraction. A zero RecoveryStrain yields infinity or NaN.
            RegisterResult( variableIndex, pointNumber, recoveryStrain / RecoveryStrain );
        }

        /// <summary>
        /// Calculates the DMA total displacement at displacement offset (DMA).
        /// </summary>
        private void CalcDMATotalDisplacement( int variableIndex, int pointNumber )
        {
            // The preload direction and the displacement offset both come from file scalars. With
            // the direction missing it defaults to 0, so every point registers 0.
            double referencePreloadDirection = Matrix.File.ScalarPool.MainBucket.Contains( TartScalarIds.ReferencePreloadDirection ) ? ( (SuperValue)Matrix.File.ScalarPool.MainBucket[ TartScalarIds.ReferencePreloadDirection ] ).GetDouble() : 0;
            double rsaMotorPosition = Matrix.GetDouble( TartVariableConstants.RsaMotorPosData, pointNumber );
            double referenceDisplacementOffset = Matrix.File.ScalarPool.MainBucket.Contains( TartScalarIds.ReferenceDisplacementOffset ) ? ( (SuperValue)Matrix.File.ScalarPool.MainBucket[ TartScalarIds.ReferenceDisplacementOffset ] ).GetDouble() : 0;

            // Example: direction −1, motor position 5 and offset 2 give −1·(5 − 2) = −3.
            double dmaTotalDisp = ( referencePreloadDirection * ( rsaMotorPosition - referenceDisplacementOffset ) );
            RegisterResult( variableIndex, pointNumber, dmaTotalDisp );
        }

        /// <summary>
        /// Calculates the Normal Force (DMA).
        /// </summary>
        private void CalcDMATotalForce( int variableIndex, int pointNumber )
        {
            // The measured NormalForce is registered unchanged as the total force.
            double axialForce = Matrix.GetDouble( VariableConstants.NormalForce, pointNumber );
            RegisterResult( variableIndex, pointNumber, axialForce );
        }

        /// <summary>
        /// Calculates the DMA total stress (DMA).
        /// </summary>
        private void CalcDMATotalStress( int variableIndex, int pointNumber )
        {
            // This reads the DMATotalForce variable, so that result must already exist for the
            // point.
            double dmaTotalForce = Matrix.GetDouble( TartVariableConstants.DMATotalForce, pointNumber );
            // Under true stress the constant is recomputed per point from the current gap.
            // Otherwise it is the geometry's fixed LinearStressConstant.
            double dmaSampleStressConstant = useTrueStressDMA() ?  trueStrainStressConstant( pointNumber ) : geometry.LinearStressConstant;

            RegisterResult( variableIndex, pointNumber, dmaTotalForce * dmaSampleStressConstant );
        }

        /// <summary>
        /// Calculates the Cell Pressure (Couette C-PP25)
        /// </summary>
        private void CalcCellPressure( int variableIndex, int pointNumber )
        {
            double axialForce = Matrix.GetDouble( VariableConstants.NormalForce, pointNumber );
            // The conversion from force to pressure is delegated to a static method on the Couette
            // geometry type.
            double cellPressure = AresG2Couette.ConvertNormalForceToPressure( axialForce );
            RegisterResult( variableIndex, pointNumber, cellPressure );
        }
		
        /// <summary>
        /// Calculates the hencky rate in for extensional tests on the S1.
        /// </summary>
        private void CalcHenckyRate( int variableIndex, int pointNumber )
        {
            // Velocity times extensionalDirectionFactor gives the signed rotation. The per-point
            // StrainConstant then converts it to a Hencky rate.
            double rotation = Matrix.GetDouble( VariableConstants.Velocity, pointNumber ) * extensionalDirectionFactor;
            double henckyConstant = Matrix.GetDouble( RheologyVariableConstants.StrainConstant, pointNumber );
            RegisterResult( variableIndex, pointNumber, rotation * henckyConstant );
        }

        /// <summary>
        /// Calculates the hencky strain in for extensional tests on the S1.
        /// </summary>
        private void CalcHenckyStrain( int variableIndex, int pointNumber )
        {
            // Displacement is tared by the zone's DisplacementAtStart, or 0 when that is absent,
            // and then signed by the direction factor.
            double startDisplacement = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.DisplacementAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.DisplacementAtStart ] ).GetDouble() : 0;
            double displacement = ( Matrix.GetDouble( VariableConstants.Displacement, pointNumber ) - startDisplacement ) * extensionalDirectionFactor;
            double henckyConstant = Matrix.GetDouble( RheologyVariableConstants.StrainConstant, pointNumber );
			
            // Example: displacement 3.5, start 0.5, factor −1 and constant 2 give (3.5 − 0.5)·−1·2
            // = −6.
            RegisterResult( variableIndex, pointNumber, displacement * henckyConstant );
        }

        /// <summary>
        /// Calculates the extensional stress in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalStress( int variableIndex, int pointNumber )
        {
            // There are three paths. A non-RSA/DMA axial setup uses the steady normal force times
            // LinearStressConstant. A non-RSA/DMA rotational setup uses torque corrected for the
            // shrinking cross-section. An RSA/DMA setup uses the transducer force magnitude with a
            // true or linear stress constant.
            if( !isRSAOrDMA )
            {
                if( isAxial )
                {
                    double stdyNormalForce = Matrix.GetDouble( VariableConstants.StdyNormalForce, pointNumber );
                    double stressConstant = geometry.LinearStressConstant;
			
                    RegisterResult( variableIndex, pointNumber, stdyNormalForce * stressConstant );
                }
                else
                {
                    // The torque is signed by the extensional direction factor before it is scaled
                    // to stress.
                    double steadyStateTorque = Matrix.GetDouble( VariableConstants.Torque, pointNumber ) * extensionalDirectionFactor;
                    double stressConstant = geometry.StressConstant;
                    // This reads HenckyStrain, so that variable must already be computed for this
                    // point.
                    double henckyStrain = Matrix.GetDouble( VariableConstants.HenckyStrain, pointNumber );
			
                    // Dividing by densityRatio^(2/3)·exp(−|ε|) multiplies the stress by exp(|ε|),
                    // so the stress grows as the sample stretches whichever sign the strain has.
                    // Example: torque × constant 10, ratio 1 and strain 1 give 10·e ≈ 27.18.
                    RegisterResult( variableIndex, pointNumber, ( steadyStateTorque * stressConstant ) / ( Math.Pow( extensionalDensityRatio, ( 2.0 / 3.0 ) ) * Math.Exp( -Math.Abs( henckyStrain ) ) ) );
                }
            }
            else
            {
                double RSATotalForce = Matrix.GetDouble( TartVariableConstants.TransForceMagData, pointNumber );
                // The choice of constant matches CalcDMATotalStress: true stress only when
                // useTrueStressDMA holds.
                double DMAExtensionalConstant = useTrueStressDMA() ? trueStrainStressConstant( pointNumber ) : geometry.LinearStressConstant;

                RegisterResult( variableIndex, pointNumber, RSATotalForce * DMAExtensionalConstant );
            }
        }

        /// <summary>
        /// Calculates the extensional viscosity in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalViscosity( int variableIndex, int pointNumber )
        {
            // Both inputs are previously registered variables for the same point.
            double extentionalStress = Matrix.GetDouble( VariableConstants.ExtensionalStress, pointNumber );
            double henckyRate = Matrix.GetDouble( VariableConstants.HenckyRate, pointNumber );
			
            // Example: stress 1000 and rate 2 give 500. A zero Hencky rate produces infinity or
            // NaN.
            RegisterResult( variableIndex, pointNumber, extentionalStress / henckyRate );
        }

        /// <summary>
        /// Calulates the normal force in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalForce( int variableIndex, int pointNumber )
        {
            double torque = Matrix.GetDouble( VariableConstants.Torque, pointNumber );

            // If either geometry factor is NaN, the result is NaN, so undefined geometry constants
            // never yield a number.
            if ( !double.IsNaN( geometry.NormalForceFactor ) && !double.IsNaN( geometry.StressConstant ) )
            {
                double normalForceConst = geometry.NormalForceFactor;

                // Only the sign of StressConstant is used, for direction, while NormalForceFactor
                // sets the scale. Example: torque 0.2 and factor 50 with a negative stress
                // constant give −10.
                RegisterResult( variableIndex, pointNumber, Math.Sign( geometry.StressConstant ) * ( torque * normalForceConst ) );
            }
            else
                RegisterResult( variableIndex, pointNumber, double.NaN );
        }

        /// <summary>
        /// Calculates the Extensional Strain in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalStrain( int variableIndex, int pointNumber )
        {
            // Every working value starts as NaN, so a path that leaves one unset makes the
            // registered strain NaN.
            double gapAtStart = double.NaN;
            double transducerPosition = double.NaN;
            double deltaLength = double.NaN;
            double gapPosition = double.NaN;
            bool isDma = false;
            bool isDmat = false;
            double linearRate = double.NaN;

            if ( Matrix.ContainsVariable( VariableConstants.DeltaLength ) )
            {
                // Temperature compensation corrects the gap distance relative to its position at start of the zone,
                // so we must therefore subtract the compensated position from the position of the top plate zone
                // during the temperature ramp, for the GAP to be the same as it was before the temp ramp.
                deltaLength = Matrix.GetDouble( VariableConstants.DeltaLength, pointNumber );
                gapPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
                // Example: current gap 10.2 with a delta length of 0.2 reconstructs a start gap of
                // 10.0.
                gapAtStart = gapPosition - deltaLength;
                
                isDma = true;
            }
            else
            {
                // Without DeltaLength, the zone's GapAtStart scalar is the reference length. If it
                // is absent, NaN propagates into the result.
                gapAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.GapAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.GapAtStart ] ).GetDouble() : double.NaN;
            }

            // Axial setups measure displacement from the start gap, and isDmat makes the start
            // gap, not the current gap, the length passed to the rate factor.
            if ( isAxial )
            {
                if( isDma )
                {
                    // On the DeltaLength path the displacement is the delta length itself, which
                    // equals gap minus the reconstructed start gap.
                    transducerPosition = deltaLength;  //Not same as gapPosition
                }
                else
                {
                    gapPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
                    transducerPosition = gapPosition - gapAtStart;
                }

                isDmat = true;
            }
            else
            {
                // Non-axial setups take displacement from the transducer displacement magnitude,
                // normalized later by the current gap.
                gapPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
                transducerPosition = Matrix.GetDouble( TartVariableConstants.TransDispMagData, pointNumber );


                // Under true strain the result is the log of current over starting gap, and the
                // linear rate factor is skipped by returning early.
                if( useTrueStrainDMA() )
                {
                    double gapRatio = gapPosition / gapAtStart;
                    // Example: gap 12 and start gap 10 give ln 1.2 ≈ 0.182, or −0.182 for
                    // Extension geometry. A non-positive or NaN ratio fails the > 0 test and
                    // registers NaN.
                    double value = TrueStrainDirectionFactor * ( gapRatio > 0 ? Math.Log( gapRatio ) : double.NaN );                   

                    RegisterResult( variableIndex, pointNumber, value );
                    return;

                }
            }

            // The length given to GetLinearRateFactor is the start gap for axial setups and the
            // current gap otherwise. The factor it returns scales displacement into strain.
            double linearRateOutput = 0;
            if ( isDmat )
            {
                linearRate = GetLinearRateFactor( gapAtStart, out linearRateOutput );
            }
            else
            {
                linearRate = GetLinearRateFactor( gapPosition, out linearRateOutput );
            }

            // Example: displacement 0.5 with a rate factor of 0.1 gives strain 0.05.
            RegisterResult( variableIndex, pointNumber, transducerPosition * linearRate );
        }

        /// <summary>
        /// This returns true only for a DMAClampGeometry with UseConstantVolume set and a non-zero
        /// ReferenceVolume. The double negation in the condition reduces to GeomType being
        /// Compression, ThinFilmCompression or Extension.
        /// </summary>
        private bool useTrueStrainDMA()
        {
            if( geometry is DMAClampGeometry )
            {
                DMAClampGeometry dmaGeometry = ( geometry as DMAClampGeometry );

					
                if ( dmaGeometry.UseConstantVolume && 
					dmaGeometry.ReferenceVolume != 0 && 
					( !( dmaGeometry.GeomType != SimpleStepGeomType.Compression && dmaGeometry.GeomType != SimpleStepGeomType.ThinFilmCompression ) || dmaGeometry.GeomType == SimpleStepGeomType.Extension ) )
                        return true;
            }

            return false;
        }

        /// <summary>
        /// True stress requires true strain and is turned off for Relaxation procedures, which then
        /// use the linear constant.
        /// </summary>
        private bool useTrueStressDMA()
        {
            if( useTrueStrainDMA() && !( ProcedureType == ProcedureType.Relaxation) )
                return true;

            return false;
        }

        /// <summary>
        /// Callers reach this only when useTrueStressDMA is true, which guarantees a
        /// DMAClampGeometry, so the cast result is not null there.
        /// </summary>
        private double trueStrainStressConstant( int pointNumber )
        {
            DMAClampGeometry dmaGeometry = geometry as DMAClampGeometry;
            double referenceVolume = dmaGeometry.ReferenceVolume;
            double gap = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
            // Under constant volume the height is ReferenceVolume divided by the current gap.
            // Example: volume 100 and gap 20 give height 5. A zero gap makes the height NaN, and
            // NaN then carries through the constant.
            double height = gap != 0 ? referenceVolume / gap : double.NaN;

            double dmaClampFactor = DMAClampCalculator.ConstVolumeClampFactor( dmaGeometry, gap, height );
            // The clamp factor for the current gap and height is divided by the height to give the
            // per-point stress constant.
            double dmaClampFactorTrue = dmaClampFactor / height;
            return dmaClampFactorTrue;
        }

        /// <summary>
        /// Extension geometries return −1 to flip the sign of the log strain. Every other geometry,
        /// including non-DMA ones, returns 1.
        /// </summary>
        private int TrueStrainDirectionFactor
        {
            get
            {
                if( geometry is DMAClampGeometry )
                {
                    DMAClampGeometry dmaGeometry = ( geometry as DMAClampGeometry );
                    return dmaGeometry.GeomType == SimpleStepGeomType.Extension ? -1 : 1;
                }

                return 1;
            }
        }

        /// <summary>
        /// Calculates the Extensional Strain using Zone's Covered Gap in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalStrainZone( int variableIndex, int pointNumber )
        {
            // This works like CalcExtensionalStrain, but displacements are referenced to values
            // captured at the zone start rather than to the reconstructed gap.
            double gapAtStart = double.NaN;
            double transducerPosition = double.NaN;
            double deltaLength = double.NaN;
            double gap = double.NaN;
            bool isDmat = false;
            double linearRate = double.NaN;

            if ( Matrix.ContainsVariable( VariableConstants.DeltaLength ) )
            {
                // Temperature compensation corrects the gap distance relative to its position at start of the zone,
                // so we must therefore subtract the compensated position from the position of the top plate zone
                // during the temperature ramp, for the GAP to be the same as it was before the temp ramp.
                deltaLength = Matrix.GetDouble( VariableConstants.DeltaLength, pointNumber );
                gap = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
                // As in CalcExtensionalStrain, the start gap used for normalization is rebuilt
                // from the current gap minus DeltaLength.
                gapAtStart = gap - deltaLength;
            }
            else
            {
                gapAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.GapAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.GapAtStart ] ).GetDouble() : double.NaN;
            }

            if ( isAxial )
            {
                // The axial displacement is always measured from the zone's GapAtStart scalar,
                // even when the normalizing gapAtStart was rebuilt from DeltaLength. A missing
                // scalar gives NaN.
                double zoneGapAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.GapAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.GapAtStart ] ).GetDouble() : double.NaN;

                // The gap is already read only on the DeltaLength path, so this check avoids a
                // second read.
                if ( double.IsNaN( gap ) )
                {
                    gap = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
                }

                transducerPosition = gap - zoneGapAtStart;
                isDmat = true;
            }
            else
            {
                gap = Matrix.GetDouble( VariableConstants.Gap, pointNumber );
                // The transducer displacement is tared by the zone's LinearDisplacementAtStart,
                // defaulting to 0.
                double linearDisplacementAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.LinearDisplacementAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.LinearDisplacementAtStart ] ).GetDouble() : 0;
                transducerPosition = Matrix.GetDouble( TartVariableConstants.TransDispMagData, pointNumber ) - linearDisplacementAtStart;

                if( useTrueStrainDMA() )
                {
                    // The true-strain ratio uses the zone GapAtStart scalar rather than the
                    // reconstructed gapAtStart.
                    double dmaGapAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.GapAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.GapAtStart ] ).GetDouble() : double.NaN;

                    double gapRatio = gap / dmaGapAtStart;
                    // Example: gap 9 against a zone start of 10 gives ln 0.9 ≈ −0.105 for
                    // compression geometry.
                    double value = TrueStrainDirectionFactor * ( gapRatio > 0 ? Math.Log( gapRatio ) : double.NaN );

                    RegisterResult( variableIndex, pointNumber, value );
                    return;

                }

            }
			
            double linearRateOutput = 0;
            // The length passed to the rate factor is chosen exactly as in CalcExtensionalStrain.
            if ( isDmat )
            {
                linearRate = GetLinearRateFactor( gapAtStart, out linearRateOutput );
            }
            else
            {
                linearRate = GetLinearRateFactor( gap, out linearRateOutput );
            }
			
            RegisterResult( variableIndex, pointNumber, transducerPosition * linearRate );
        }

        /// <summary>
        /// Calculates the DMA step displacement relative to the linear displacement at the start of the zone.
        /// </summary>
        private void CalcDMAStepDisplacement( int variableIndex, int pointNumber )
        {
            double transducerPosition = double.NaN;

            // The transducer displacement magnitude is preferred. The Gap is used only when the
            // matrix lacks that variable.
            if ( Matrix.ContainsVariable( TartVariableConstants.TransDispMagData ) )
                transducerPosition = Matrix.GetDouble( TartVariableConstants.TransDispMagData, pointNumber );
            else
                transducerPosition = Matrix.GetDouble( VariableConstants.Gap, pointNumber );

            double linearDisplacementAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.LinearDisplacementAtStart ) ? ( (SuperValue)Matrix.Zone.ScalarPool.MainBucket[ ScalarIds.LinearDisplacementAtStart ] ).GetDouble() : 0;

            // Example: position 3.2 with a zone LinearDisplacementAtStart of 3.0 gives 0.2. A
            // missing start value leaves the position untared.
            RegisterResult( variableIndex, pointNumber, transducerPosition - linearDisplacementAtStart );
        }

        /// <summary>
        /// Calculates the DMA storage modulus which is used in the DMA calculations
        /// </summary>
        private void CalcEPrime( int variableIndex, int pointNumber )
        {
            // This reads already-computed oscillatory strain, stress and phase Delta. E′ =
            // stress/strain·cos(Delta).
            double strainReal1 = Matrix.GetDouble( VariableConstants.ExtensionalOscillatoryStrain, pointNumber );
            double stressReal2 = Matrix.GetDouble( VariableConstants.ExtensionalOscillatoryStress, pointNumber );
            double phase = Matrix.GetDouble( VariableConstants.Delta, pointNumber );

            // Example: stress 1000, strain 0.01 and Delta 0 give 100000. A zero strain yields
            // infinity or NaN.
            RegisterResult( variableIndex, pointNumber, ( stressReal2 / strainReal1 * Math.Cos( phase ) ) );
        }

        /// <summary>
        /// Calculates the DMA loss modulus which is used in the DMA calculations
        /// </summary>
        private void CalcEDoublePrime( int variableIndex, int pointNumber )
        {
            // E″ uses the same three inputs as CalcEPrime but the sine of the phase.
            double strainReal1 = Matrix.GetDouble( VariableConstants.ExtensionalOscillatoryStrain, pointNumber );
            double stressReal2 = Matrix.GetDouble( VariableConstants.ExtensionalOscillatoryStress, pointNumber );
            double phase = Matrix.GetDouble( VariableConstants.Delta, pointNumber );

            // Example: stress 1000, strain 0.01 and Delta π/2 give about 100000 for E″ and about 0
            // for E′.
            RegisterResult( variableIndex, pointNumber, ( stressReal2 / strainReal1 * Math.Sin( phase ) ) );
        }

        /// <summary>
        /// Calculates the oscillatory axial stress.
        /// </summary>
        private void CalcExtensionalOscillatoryStress( int variableIndex, int pointNumber )
        {
            double oscyForce = Matrix.GetDouble( RheologyVariableConstants.OscForce, pointNumber );
            // The constant is chosen as in CalcDMATotalStress, so static and oscillatory stresses
            // use the same true or linear basis.
            double stressConstant = useTrueStressDMA() ? trueStrainStressConstant( pointNumber ) : geometry.LinearStressConstant;

            RegisterResult( variableIndex, pointNumber, oscyForce * stressConstant );
        }

        /// <summary>
        /// Calculates the extensional oscillatory strain in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalOscillatoryStrain( int variableIndex, int pointNumber )
        {
            double transducerPosition = Matrix.GetDouble( RheologyVariableConstants.OscAxialDisp, pointNumber );
            // This overload of GetLinearRateFactor takes the point number and converts axial
            // displacement amplitude into strain.
            double linearRate = GetLinearRateFactor( pointNumber );

            RegisterResult( variableIndex, pointNumber, transducerPosition * linearRate );
        }

        /// <summary>
        /// Calculates the extensional oscillatory commanded strain in for extensional tests on the S1.
        /// </summary>
        private void CalcExtensionalOscillatoryStrainCommanded( int variableIndex, int pointNumber )
        {
            double cmdTransPosition = Matrix.GetDouble( RheologyVariableConstants.DynDispStrainCmdData, pointNumber );
            // Commanded displacement uses the same factor as the measured strain, so commanded and
            // measured strain are on the same scale.
            double linearRate = GetLinearRateFactor( pointNumber );
			
            RegisterResult( variableIndex, pointNumber, cmdTransPosition * linearRate );
        }

        #endregion Local Methods

        #endregion Methods
    }
}

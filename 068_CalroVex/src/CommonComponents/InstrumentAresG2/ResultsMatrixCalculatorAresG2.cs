/*
 * Computes one value in the results matrix: given a variable index and a point number, it finds
 * the ID of the variable stored there and runs the routine that fills that value for the point.
 * Routines are looked up in ForwardCalculations first. On a miss, a long chain of ID comparisons
 * picks the routine, runs it for this point, and then stores it in ForwardCalculations under the
 * ID, so later points with that variable skip the chain. Each routine takes the same (index,
 * point) pair it was called with, so the stored delegates keep no per-call data. IDs matched by no
 * branch go to the base class's CalcValue.
 */
using System;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Class ResultsMatrixCalculatorAresG2
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Calcs the value.
        /// </summary>
        /// <param name="variableIndex">Index of the variable.</param>
        /// <param name="pointNumber">The point number.</param>
        protected override void CalcValue(int variableIndex,
                                          int pointNumber)
        {
            // The dispatch below keys only on this ID and never on the index. Any index that holds
            // the same variable therefore shares one cached routine, and the routine tells entries
            // apart by the variableIndex passed to it.
            Guid variableID = Matrix.GetVariable(variableIndex);

            // This fast path is the point of the cache. Once a variable's routine has been stored,
            // each later point costs one lookup instead of up to about a hundred and forty Guid
            // comparisons. If the ID was never stored, control falls through to the first test
            // below.
            if (ForwardCalculations.TryGetValue(variableID, out ForwardCalculation forwardCalculation))
            {
                // The stored delegate is called with the current index and point, not the ones
                // from the call that cached it. That is why caching the method group itself is
                // enough: nothing about the first point is captured.
                forwardCalculation(variableIndex, pointNumber);
            }
            else if (variableID == VariableConstants.ShearStress)
            {
                // The routine runs before the Add on the next line. If it throws, the Add never
                // happens, so no entry is stored, and the next call for this variable walks the
                // chain again from the top rather than reaching a half-registered routine.
                CalcShearStress(variableIndex, pointNumber);
                // The Add is only reached after TryGetValue above has just reported no entry for
                // this ID, so the key is absent at this moment. The delegate is made from the
                // method group on this instance, so an overriding implementation on the actual
                // object is the one that gets stored and called later.
                ForwardCalculations.Add(variableID, CalcShearStress);
            }
            else if (variableID == VariableConstants.ShearRate)
            {
                // Worked trace for ShearRate. On point 0 the lookup misses, the ShearStress test
                // fails, this test matches, and CalcShearRate runs for point 0 and is stored. On
                // points 1, 2, 3 and onward, the lookup at the top hits and calls CalcShearRate
                // directly, so none of these comparisons run again.
                CalcShearRate(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcShearRate);
            }
            else if (variableID == VariableConstants.ShearStressZone)
            {
                // The zone form of shear stress has its own ID and its own routine. It gets a
                // separate cache entry, so storing CalcShearStress for the plain ID has no effect
                // on how this ID is served.
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcShearStressZone);
            }
            else if (variableID == VariableConstants.ShearStressCommanded)
            {
                // Commanded shear stress is another distinct ID with its own routine. As in every
                // branch, the first point computes and registers, and later points come through
                // the cache.
                CalcShearStressCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcShearStressCommanded);
            }
            else if (variableID == VariableConstants.ShearRateCommanded)
            {
                // Commanded shear rate follows the same compute-then-register order. Both steps
                // name the same routine, and that must stay true, or the first point and later
                // points would be computed by different code.
                CalcShearRateCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcShearRateCommanded);
            }
            else if (variableID == VariableConstants.AxialNormalStress)
            {
                // Axial normal stress, normal stress and oscillatory normal stress are three
                // separate IDs, each bound to its own routine. None of the three shares a cache
                // entry with another.
                CalcAxialNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAxialNormalStress);
            }
            else if (variableID == VariableConstants.NormalStress)
            {
                CalcNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcNormalStress);
            }
            else if (variableID == VariableConstants.OscillatoryNormalStress)
            {
                CalcOscillatoryNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscillatoryNormalStress);
            }
            else if (variableID == VariableConstants.Strain)
            {
                // Strain and its zone form are separate IDs with separate routines, which mirrors
                // the shear stress pair above.
                CalcStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcStrain);
            }
            else if (variableID == VariableConstants.StrainZone)
            {
                CalcStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcStrainZone);
            }
            else if (variableID == VariableConstants.RecoverableCompliance)
            {
                // CalcRecoverableCompliance is also registered later under
                // RecoverableComplianceInterfacial. Changing this routine changes both variables.
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRecoverableCompliance);
            }
            else if (variableID == VariableConstants.RecoverableStrain)
            {
                // Recoverable strain has its own routine and cache entry, separate from
                // recoverable compliance just above.
                CalcRecoverableStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRecoverableStrain);
            }
            else if (variableID == VariableConstants.ZoneTimeSeconds)
            {
                // The zone time and experiment time IDs both carry the Seconds suffix and map to
                // CalcZoneTime and CalcExperimentTime. The cache stores them under the
                // Seconds-suffixed IDs.
                CalcZoneTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcZoneTime);
            }
            else if (variableID == VariableConstants.ExperimentTimeSeconds)
            {
                CalcExperimentTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExperimentTime);
            }
            else if (variableID == VariableConstants.Delta)
            {
                // Delta is computed by its own routine. Like the other branches, it depends only
                // on the index and point passed in and on the instance's state.
                CalcDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDelta);
            }
            else if (variableID == VariableConstants.EtaStar)
            {
                // CalcEtaStar is stored under the EtaStar ID here and again under
                // EtaStarInterfacial further down. The two keys share one routine.
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEtaStar);
            }
            else if (variableID == VariableConstants.OscillatoryStrain)
            {
                // The oscillatory strain, commanded oscillatory strain and oscillatory stress IDs
                // each register their own routine in this order of tests. The order only affects
                // how many comparisons run on a cache miss, not which routine is chosen, because
                // each ID matches exactly one test.
                CalcOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscillatoryStrain);
            }
            else if (variableID == VariableConstants.OscillatoryStrainCommanded)
            {
                CalcOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscillatoryStrainCommanded);
            }
            else if (variableID == VariableConstants.OscillatoryStress)
            {
                CalcOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscillatoryStress);
            }
            else if (variableID == TartVariableConstants.AresG2InstrumentStatusText)
            {
                // The ID constants in this group come from TartVariableConstants rather than
                // VariableConstants. Lookup treats all of them alike, since the cache is keyed
                // only by the Guid value, whatever class defines it.
                CalcAresG2InstrumentStatusText(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAresG2InstrumentStatusText);
            }
            else if (variableID == TartVariableConstants.Bitflags2DataText)
            {
                // Each text variable here is a separate ID with its own text routine. The routine
                // is handed the same index and point as the numeric ones.
                CalcBitflags2DataText(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcBitflags2DataText);
            }
            else if (variableID == TartVariableConstants.AresG2TorqueTransducerText)
            {
                CalcAresG2TorqueTransducerText(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAresG2TorqueTransducerText);
            }
            else if (variableID == TartVariableConstants.AresG2NormalTransducerText)
            {
                CalcAresG2NormalTransducerText(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAresG2NormalTransducerText);
            }
            else if (variableID == TartVariableConstants.AresG2TransducerRange)
            {
                // Transducer range is dispatched the same way as the text variables around it: one
                // ID, one routine, one cache entry.
                CalcAresG2TransducerRange(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAresG2TransducerRange);
            }
            else if (variableID == TartVariableConstants.ADGainIndex)
            {
                // The constant ADGainIndex maps to CalcAresG2ADGainInd. The cache key is the
                // constant's Guid, so renaming the method does not affect lookups as long as both
                // lines here name it.
                CalcAresG2ADGainInd(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAresG2ADGainInd);
            }
            else if (variableID == TartVariableConstants.ADDispGainIndex)
            {
                // ADDispGainIndex is paired with CalcAresG2ADDispGainInd in the same way. It is a
                // separate key from ADGainIndex, so the two are never confused in the cache.
                CalcAresG2ADDispGainInd(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcAresG2ADDispGainInd);
            }
            else if (variableID == TartVariableConstants.AresG2StdyAverging)
            {
                // The constant AresG2StdyAverging is served by CalcSteadyAveragingDirections. The
                // names differ, so anyone searching for the routine by the constant's name will
                // not find it without this branch.
                CalcSteadyAveragingDirections(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcSteadyAveragingDirections);
            }
            else if (variableID == TartVariableConstants.FatigueCycles)
            {   
	            // FatigueCycles follows the same compute-then-register pattern. The mixed
	            // indentation here has no effect on behavior.
	            CalcFatigueCycles(variableIndex, pointNumber);
	            ForwardCalculations.Add(variableID, CalcFatigueCycles);            
            }
            else if (variableID == RheologyVariableConstants.OscTorque2Ratio)
            {
                // The torque ratios run as one branch per harmonic index, 2 through 9, each with
                // its own method. There is no loop over the index, so another harmonic would need
                // its own branch and method.
                CalcOscTorque2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque2Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque3Ratio)
            {
                CalcOscTorque3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque3Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque4Ratio)
            {
                CalcOscTorque4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque4Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque5Ratio)
            {
                CalcOscTorque5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque5Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque6Ratio)
            {
                CalcOscTorque6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque6Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque7Ratio)
            {
                CalcOscTorque7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque7Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque8Ratio)
            {
                CalcOscTorque8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque8Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscTorque9Ratio)
            {
                CalcOscTorque9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscTorque9Ratio);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle2)
            {
                // Harmonic phase angles 2 through 9 repeat the per-index pattern. Each ID is
                // registered separately, so computing harmonic 2 does not warm the cache for
                // harmonic 3.
                CalcHarmonicPhaseAngle2(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle2);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle3)
            {
                CalcHarmonicPhaseAngle3(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle3);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle4)
            {
                CalcHarmonicPhaseAngle4(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle4);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle5)
            {
                CalcHarmonicPhaseAngle5(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle5);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle6)
            {
                CalcHarmonicPhaseAngle6(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle6);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle7)
            {
                CalcHarmonicPhaseAngle7(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle7);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle8)
            {
                CalcHarmonicPhaseAngle8(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle8);
            }
            else if (variableID == RheologyVariableConstants.HarmonicPhaseAngle9)
            {
                CalcHarmonicPhaseAngle9(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHarmonicPhaseAngle9);
            }
            else if (variableID == RheologyVariableConstants.GPrime2)
            {
                // GPrime2 to GPrime9 are eight separate IDs and eight separate routines. Each is
                // cached only after it has been computed for its first point.
                CalcGPrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime2);
            }
            else if (variableID == RheologyVariableConstants.GPrime3)
            {
                CalcGPrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime3);
            }
            else if (variableID == RheologyVariableConstants.GPrime4)
            {
                CalcGPrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime4);
            }
            else if (variableID == RheologyVariableConstants.GPrime5)
            {
                CalcGPrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime5);
            }
            else if (variableID == RheologyVariableConstants.GPrime6)
            {
                CalcGPrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime6);
            }
            else if (variableID == RheologyVariableConstants.GPrime7)
            {
                CalcGPrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime7);
            }
            else if (variableID == RheologyVariableConstants.GPrime8)
            {
                CalcGPrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime8);
            }
            else if (variableID == RheologyVariableConstants.GPrime9)
            {
                CalcGPrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime9);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime2)
            {
                // GDoublePrime2 to GDoublePrime9 follow the same per-index layout as the GPrime
                // series above.
                CalcGDoublePrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime2);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime3)
            {
                CalcGDoublePrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime3);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime4)
            {
                CalcGDoublePrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime4);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime5)
            {
                CalcGDoublePrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime5);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime6)
            {
                CalcGDoublePrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime6);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime7)
            {
                CalcGDoublePrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime7);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime8)
            {
                CalcGDoublePrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime8);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrime9)
            {
                CalcGDoublePrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime9);
            }
            //Extensional variables
            else if (variableID == VariableConstants.ExtensionalStrain)
            {
                // From here on, the branches cover the extensional IDs. Several of them mirror a
                // shear counterpart above (strain, strain zone, recoverable compliance,
                // recoverable strain) but have their own routines rather than sharing the shear
                // ones.
                CalcExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalStrain);
            }
            else if (variableID == VariableConstants.ExtensionalStrainZone)
            {
                CalcExtensionalStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalStrainZone);
            }
            else if (variableID == VariableConstants.RecoverableExtensionalCompliance)
            {
                CalcRecoverableExtensionalCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRecoverableExtensionalCompliance);
            }
            else if (variableID == VariableConstants.RecoverableExtensionalStrain)
            {
                CalcRecoverableExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRecoverableExtensionalStrain);
            }
            else if (variableID == VariableConstants.HenckyRate)
            {
                // Hencky rate and Hencky strain are separate IDs with separate routines.
                CalcHenckyRate(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHenckyRate);
            }
            else if (variableID == VariableConstants.HenckyStrain)
            {
                CalcHenckyStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcHenckyStrain);
            }
            else if (variableID == VariableConstants.ExtensionalStress)
            {
                // Extensional stress, viscosity and force each register their own routine.
                // Whatever relation holds between them is up to the routines themselves and is not
                // enforced here.
                CalcExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalStress);
            }
            else if (variableID == VariableConstants.ExtensionalViscosity)
            {
                CalcExtensionalViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalViscosity);
            }
            else if (variableID == VariableConstants.ExtensionalForce)
            {
                CalcExtensionalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalForce);
            }
            else if (variableID == VariableConstants.EPrime)
            {
                // EPrime and EDoublePrime here use VariableConstants, while their numbered forms
                // below use RheologyVariableConstants. Both sets are plain Guid keys to this
                // dispatch.
                CalcEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime);
            }
            else if (variableID == VariableConstants.EDoublePrime)
            {
                CalcEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime);
            }
            else if (variableID == VariableConstants.ExtensionalOscillatoryStrain)
            {
                // The extensional oscillatory strain, commanded strain and stress IDs parallel the
                // shear oscillatory ones above, each with its own extensional routine.
                CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalOscillatoryStrain);
            }
            else if (variableID == VariableConstants.ExtensionalOscillatoryStrainCommanded)
            {
                CalcExtensionalOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalOscillatoryStrainCommanded);
            }
            else if (variableID == VariableConstants.ExtensionalOscillatoryStress)
            {
                CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalOscillatoryStress);
            }
            else if (variableID == RheologyVariableConstants.EPrime2)
            {
                // EPrime2 to EPrime9 use one branch per harmonic index, like the GPrime series.
                CalcEPrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime2);
            }
            else if (variableID == RheologyVariableConstants.EPrime3)
            {
                CalcEPrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime3);
            }
            else if (variableID == RheologyVariableConstants.EPrime4)
            {
                CalcEPrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime4);
            }
            else if (variableID == RheologyVariableConstants.EPrime5)
            {
                CalcEPrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime5);
            }
            else if (variableID == RheologyVariableConstants.EPrime6)
            {
                CalcEPrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime6);
            }
            else if (variableID == RheologyVariableConstants.EPrime7)
            {
                CalcEPrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime7);
            }
            else if (variableID == RheologyVariableConstants.EPrime8)
            {
                CalcEPrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime8);
            }
            else if (variableID == RheologyVariableConstants.EPrime9)
            {
                CalcEPrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEPrime9);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime2)
            {
                // EDoublePrime2 to EDoublePrime9 mirror the GDoublePrime series one-for-one.
                CalcEDoublePrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime2);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime3)
            {
                CalcEDoublePrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime3);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime4)
            {
                CalcEDoublePrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime4);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime5)
            {
                CalcEDoublePrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime5);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime6)
            {
                CalcEDoublePrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime6);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime7)
            {
                CalcEDoublePrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime7);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime8)
            {
                CalcEDoublePrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime8);
            }
            else if (variableID == RheologyVariableConstants.EDoublePrime9)
            {
                CalcEDoublePrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEDoublePrime9);
            }
            else if (variableID == RheologyVariableConstants.OscForce2Ratio)
            {
                // The force ratios for harmonics 2 to 9 correspond to the torque ratios above,
                // with one routine per index.
                CalcOscForce2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce2Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce3Ratio)
            {
                CalcOscForce3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce3Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce4Ratio)
            {
                CalcOscForce4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce4Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce5Ratio)
            {
                CalcOscForce5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce5Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce6Ratio)
            {
                CalcOscForce6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce6Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce7Ratio)
            {
                CalcOscForce7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce7Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce8Ratio)
            {
                CalcOscForce8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce8Ratio);
            }
            else if (variableID == RheologyVariableConstants.OscForce9Ratio)
            {
                CalcOscForce9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOscForce9Ratio);
            }
            else if (variableID == VariableConstants.ExtensionalStiffness)
            {
                // Extensional stiffness is a VariableConstants ID placed among the Tart IDs. Its
                // position in the chain only affects how many tests run before it matches.
                CalcExtensionalStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcExtensionalStiffness);
            }
            else if (variableID == TartVariableConstants.StrainRatioLinear)
            {
                // The constant StrainRatioLinear is served by CalcStrainRatio, so the cache key
                // and the method name differ.
                CalcStrainRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcStrainRatio);
            }
            else if (variableID == TartVariableConstants.PretensionRatio)
            {
                // Pretension ratio and the two transducer stiffness IDs each register a distinct
                // routine. XducerStiffness and NXducerStiffness never share an entry.
                CalcPretensionRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcPretensionRatio);
            }
            else if (variableID == TartVariableConstants.XducerStiffness)
            {
                CalcXducerStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcXducerStiffness);
            }
            else if (variableID == TartVariableConstants.NXducerStiffness)
            {
                CalcNXducerStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcNXducerStiffness);
            }
            else if (variableID == TartVariableConstants.UVIntensity)
            {
                // UV intensity and UV power are separate IDs with separate routines.
                CalcUVIntensity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcUVIntensity);
            }
            else if (variableID == TartVariableConstants.UVPower)
            {
                CalcUVPower(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcUVPower);
            }
            else if (variableID == TartVariableConstants.OscDisplDrive)
            {
                // The constant OscDisplDrive is served by CalcDMAOscDisplDrive. The method carries
                // a DMA prefix that the constant's name lacks.
                CalcDMAOscDisplDrive(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMAOscDisplDrive);
            }
            else if (variableID == TartVariableConstants.DMAPosition)
            {
                // DMA position, length and thickness are three IDs, each with its own routine.
                CalcDMAPosition(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMAPosition);
            }
            else if (variableID == TartVariableConstants.DMALength)
            {
                CalcDMALength(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMALength);
            }
            else if (variableID == TartVariableConstants.DMAThickness)
            {
                CalcDMAThickness(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMAThickness);
            }
            else if (variableID == TartVariableConstants.RelativeExtensionalStress)
            {
                // RelativeExtensionalStress has its own routine and is not derived here from the
                // ExtensionalStress entry.
                CalcRelativeExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRelativeExtensionalStress);
            }
            else if (variableID == TartVariableConstants.StdyRecvStrainCalc)
            {
                // The constant StdyRecvStrainCalc maps to CalcRecoveredExtensionalStrain. Only
                // this branch links them, because the names share no obvious stem.
                CalcRecoveredExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRecoveredExtensionalStrain);
            }
            else if (variableID == TartVariableConstants.DMATotalDisplacement)
            {
                // Total displacement, step displacement, total force and total stress for DMA are
                // four separate IDs, each cached on first use.
                CalcDMATotalDisplacement(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMATotalDisplacement);
            }
            else if (variableID == TartVariableConstants.DMAStepDisplacement)
            {
                CalcDMAStepDisplacement(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMAStepDisplacement);
            }
            else if (variableID == TartVariableConstants.DMATotalForce)
            {
                CalcDMATotalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMATotalForce);
            }
            else if (variableID == TartVariableConstants.DMATotalStress)
            {
                CalcDMATotalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMATotalStress);
            }
            else if (variableID == TartVariableConstants.EtaStarLinear)
            {
                // The constant EtaStarLinear is served by CalcDMAComplexViscosity, not by
                // CalcEtaStar. This keeps it apart from both EtaStar entries.
                CalcDMAComplexViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcDMAComplexViscosity);
            }
            else if (variableID == RheologyVariableConstants.ShearStressInterfacial)
            {
                // ShearStressInterfacial reuses CalcShearStress, the same routine stored for
                // ShearStress. The two keys hold the same method, so any difference in their
                // results has to come from inside the routine, for example from the variableIndex
                // it is given.
                CalcShearStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcShearStress);
            }
            else if (variableID == RheologyVariableConstants.ShearStressZoneInterfacial)
            {
                // The interfacial zone stress reuses CalcShearStressZone in the same way. It is
                // stored under its own key, alongside the plain zone entry.
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcShearStressZone);
            }
            else if (variableID == RheologyVariableConstants.ModulusInterfacial)
            {
                // ModulusInterfacial is served by CalcModulus. That routine appears only in this
                // branch of the chain.
                CalcModulus(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcModulus);
            }
            else if (variableID == RheologyVariableConstants.GDoublePrimeInterfacial)
            {
                // The interfacial GDoublePrime, GPrime and GStar IDs are bound to the unnumbered
                // CalcGDoublePrime, CalcGPrime and CalcGStar. These differ from the numbered
                // harmonic routines registered above.
                CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGDoublePrime);
            }
            else if (variableID == RheologyVariableConstants.GPrimeInterfacial)
            {
                CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGPrime);
            }
            else if (variableID == RheologyVariableConstants.GStarInterfacial)
            {
                CalcGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcGStar);
            }
            else if (variableID == RheologyVariableConstants.JPrimeInterfacial)
            {
                // The interfacial J IDs are bound to CalcJPrime, CalcJDoublePrime and CalcJStar.
                // Each is stored under its interfacial key.
                CalcJPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcJPrime);
            }
            else if (variableID == RheologyVariableConstants.JDoublePrimeInterfacial)
            {
                CalcJDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcJDoublePrime);
            }
            else if (variableID == RheologyVariableConstants.JStarInterfacial)
            {
                CalcJStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcJStar);
            }
            else if (variableID == RheologyVariableConstants.OscillatoryStressInterfacial)
            {
                CalcOscillatoryStress(variableIndex, pointNumber);
            }
            else if (variableID == RheologyVariableConstants.ViscosityInterfacial)
            {
                // ViscosityInterfacial and TransientViscosityInterfacial, in the next branch, both
                // resolve to CalcViscosity. Two keys point at one routine, and each key is added
                // once, on its own first miss.
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcViscosity);
            }
            else if (variableID == RheologyVariableConstants.TransientViscosityInterfacial)
            {
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcViscosity);
            }
            else if (variableID == RheologyVariableConstants.EtaPrimeInterfacial)
            {
                // The interfacial eta prime and eta double prime IDs have their own routines.
                // EtaStarInterfacial, just below, goes back to the shared CalcEtaStar.
                CalcEtaPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEtaPrime);
            }
            else if (variableID == RheologyVariableConstants.EtaDoublePrimeInterfacial)
            {
                CalcEtaDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEtaDoublePrime);
            }
            else if (variableID == RheologyVariableConstants.EtaStarInterfacial)
            {
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcEtaStar);
            }
            else if (variableID == RheologyVariableConstants.ComplianceInterfacial)
            {
                // ComplianceInterfacial has a dedicated routine. RecoverableComplianceInterfacial,
                // next, shares CalcRecoverableCompliance with the non-interfacial ID.
                CalcComplianceInterfacial(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcComplianceInterfacial);
            }
            else if (variableID == RheologyVariableConstants.RecoverableComplianceInterfacial)
            {
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcRecoverableCompliance);
            }
            else if (variableID == RheologyVariableConstants.OspGStar)
            {
                // The Osp IDs for the G and E moduli each get their own routine: three for G
                // (star, prime, double prime) and three for E.
                CalcOspGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOspGStar);
            }
            else if (variableID == RheologyVariableConstants.OspGPrime)
            {
                CalcOspGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOspGPrime);
            }
            else if (variableID == RheologyVariableConstants.OspGDoublePrime)
            {
                CalcOspGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOspGDoublePrime);
            }
            else if (variableID == RheologyVariableConstants.OspEStar)
            {
                CalcOspEStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOspEStar);
            }
            else if (variableID == RheologyVariableConstants.OspEPrime)
            {
                CalcOspEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOspEPrime);
            }
            else if (variableID == RheologyVariableConstants.OspEDoublePrime)
            {
                CalcOspEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcOspEDoublePrime);
            }
            else if (variableID == TartVariableConstants.OspExtensionalStrain)
            {
                // The base qualifier binds the delegate to the base class implementation without a
                // virtual call. So even if this class overrides CalcOspStrain, both the first call
                // and the cached delegate run the base version.
                base.CalcOspStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, base.CalcOspStrain);
            }
            else if (variableID == TartVariableConstants.OspExtensionalStress)
            {
                // OspExtensionalStress is bound to base.CalcOspStress in the same non-virtual way.
                // The override, if any, is bypassed for this ID.
                base.CalcOspStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, base.CalcOspStress);
            }
            
            else if(variableID == RheologyVariableConstants.CellPressure)
            {
                // CellPressure is the last ID tested here before the fallback.
                CalcCellPressure(variableIndex, pointNumber);
                ForwardCalculations.Add(variableID, CalcCellPressure);
            }
            else
            {
                // For any ID not matched above, this method adds nothing to ForwardCalculations.
                // Unless an entry for such an ID reaches the cache some other way, every call for
                // it walks the whole chain before delegating to the base class.
                base.CalcValue(variableIndex, pointNumber);
            }
        }
    }
}

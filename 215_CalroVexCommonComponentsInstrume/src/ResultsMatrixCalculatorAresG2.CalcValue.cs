/*
 * Routes a request for one variable at one data point to the calculation method that produces it,
 * choosing the method by the Guid that Matrix holds for the variable index. On the first request
 * for a recognised Guid, the long if/else chain finds the matching branch, calculates the
 * requested point and then stores a ForwardCalculation delegate for that method in the shared
 * ForwardCalculations table, keyed by the Guid. Later requests for the same Guid find the delegate
 * at the top and call it with the new index and point, so in practice the chain runs once per
 * variable. Guids the chain does not recognise are passed on to the base class CalcValue. Nothing
 * is returned from here, so each calculation method has to store its own result.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// The purpose of this class is to allow it to be extended for other instruments
    /// and to run the fundamental calculations, then add their own results to the dictionary
    /// to make it easier to just calculate variables when needed.
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {

        #region Base Class Methods

        /// <summary>
        /// This is a key method in disoriented calculations.  It uses the called variables and runs
        /// through several if statements to determine if its value is calculated on the fly or calls
        /// another function to calc them.
        /// </summary>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // Each request names a variable by index, and the Guid behind that index is the key
            // for the cache below. The key is not the index or the point, so one entry serves
            // every point of that variable. The index and point are handed in fresh on every call.
            Guid todo = Matrix.GetVariable(variableIndex);
            // Once a Guid has an entry, the long chain below is skipped for every later request
            // for that variable. The entry holds the method to call, not a computed value, so the
            // calculation itself still runs on each request.
            if (ForwardCalculations.ContainsKey(todo))
            {
                // Every entry added in this method is a ForwardCalculation, so the cast holds for
                // those entries. This lookup runs before any branch below, so an entry already
                // present under a Guid always wins over that Guid's branch.
                ForwardCalculation d = (ForwardCalculation)ForwardCalculations[todo];
                // The delegate receives the current index and point. It is not tied to the index
                // or point that first registered it.
                d(variableIndex, pointNumber);
            }
            //
            // Fundamental results: these are the minimum variables needed to calc others
            // These are Cib and/or DCW-specific.  All are shared by all architectures.
            //
            else if (todo == VariableConstants.ShearStress)
            {
                // Every branch follows the same order: calculate this point first, then register
                // the method under the Guid. If the calculation throws, Add is never reached and
                // no entry is left, so the next request walks the chain again. Example: the first
                // request for ShearStress at point 0 runs CalcShearStress here and adds the entry.
                // A request at point 1 then goes straight through the lookup above.
                CalcShearStress(variableIndex, pointNumber);
                // This Add is reached only when the lookup at the top found no entry for this
                // Guid.
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearStress));
            }
            else if (todo == VariableConstants.ShearRate)
            {
                // ShearRate follows the same pattern as ShearStress. If Matrix holds the ShearRate
                // Guid at two different indexes, both indexes share this one entry, and the
                // delegate fills whichever index it is given on each call.
                CalcShearRate(variableIndex, pointNumber);
                // After this Add, a request for ShearRate at any point, for example point 7,
                // reaches CalcShearRate through the lookup at the top and makes no comparisons
                // against the Guids in this chain.
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearRate));
            }
            else if (todo == VariableConstants.ShearStressZone)                 // From AnalysisDataLoader
            {
                // The zone variant has its own method rather than reusing CalcShearStress, so its
                // values are produced by separate code from the plain shear stress values, and
                // each has its own cache entry.
                CalcShearStressZone(variableIndex, pointNumber);
                // ShearStressZoneInterfacial further down stores this same method under a
                // different key. Registering one of the two Guids leaves the other unregistered
                // until that Guid is itself requested.
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearStressZone));
            }
            else if (todo == VariableConstants.ShearStressCommanded)
            {
                // Commanded and measured values are separate variables here. Requesting
                // ShearStress registers nothing for ShearStressCommanded, and requesting
                // ShearStressCommanded registers nothing for ShearStress.
                CalcShearStressCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearStressCommanded));
            }
            else if (todo == VariableConstants.ShearRateCommanded)
            {
                // Shear rate is split into commanded and measured values in the same way as shear
                // stress, with CalcShearRateCommanded kept apart from CalcShearRate.
                CalcShearRateCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearRateCommanded));
            }
            else if (todo == VariableConstants.AxialNormalStress)
            {
                // Axial normal stress, normal stress and oscillatory normal stress are three
                // distinct Guids. Each is matched and registered on its own with its own method.
                CalcAxialNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAxialNormalStress));
            }
            else if (todo == VariableConstants.NormalStress)
            {
                // A request for NormalStress does not register AxialNormalStress or
                // OscillatoryNormalStress. Each of those Guids still walks the chain once, on its
                // own first request.
                CalcNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcNormalStress));
            }
            else if (todo == VariableConstants.OscillatoryNormalStress)
            {
                CalcOscillatoryNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscillatoryNormalStress));
            }
            else if (todo == VariableConstants.Strain)
            {
                // Strain and StrainZone, in the next branch, map to two different methods, so the
                // per-point strain and the zone strain are filled by separate code.
                CalcStrain(variableIndex, pointNumber);
                // The entry is keyed by the Strain Guid, not by variableIndex, so it serves Strain
                // wherever Matrix places that Guid.
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcStrain));
            }
            else if (todo == VariableConstants.StrainZone)              // From AnalysisDataLoader
            {
                // StrainZone is a different Guid from Strain, so a cached Strain entry never
                // answers a StrainZone request.
                CalcStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcStrainZone));
            }
            else if (todo == VariableConstants.RecoverableCompliance)
            {
                // RecoverableCompliance and RecoverableComplianceInterfacial both call this
                // method. Example: if RecoverableCompliance is requested first, only its Guid is
                // registered. The first RecoverableComplianceInterfacial request then still runs
                // the chain and adds its own entry pointing to the same method.
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRecoverableCompliance));
            }
            else if (todo == VariableConstants.RecoverableStrain)
            {
                // RecoverableStrain has its own Guid and its own method, and it does not use the
                // RecoverableCompliance entry.
                CalcRecoverableStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRecoverableStrain));
            }
            else if (todo == VariableConstants.ZoneTimeSeconds)         // From AnalysisDataLoader
            {
                // The Guid is named ZoneTimeSeconds but the method is CalcZoneTime, so searching
                // for the Guid name alone does not find the method that serves it.
                CalcZoneTime(variableIndex, pointNumber);
                // Once this entry exists, a zone time request at any point goes straight to
                // CalcZoneTime from the top of this method.
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcZoneTime));
            }
            else if (todo == VariableConstants.ExperimentTimeSeconds)   // From AnalysisDataLoader
            {
                // The same naming gap applies here: ExperimentTimeSeconds is served by
                // CalcExperimentTime.
                CalcExperimentTime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExperimentTime));
            }
            else if (todo == VariableConstants.Delta)
            {
                // Delta is matched here, before the base call at the end. For this Guid, CalcDelta
                // is the method that runs, and any handling of Delta further down the base chain
                // is not reached.
                CalcDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDelta));
            }
            else if (todo == VariableConstants.EtaStar)
            {
                // EtaStar is taken here for the same reason. EtaStarInterfacial further down uses
                // the same method.
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEtaStar));
            }
            else if (todo == VariableConstants.OscillatoryStrain)
            {
                // Oscillatory strain comes in measured and commanded forms, matched in this branch
                // and the next one, each with its own method and cache entry.
                CalcOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscillatoryStrain));
            }
            else if (todo == VariableConstants.OscillatoryStrainCommanded)
            {
                CalcOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscillatoryStrainCommanded));
            }
            else if (todo == VariableConstants.OscillatoryStress)
            {
                // CalcOscillatoryStress is also called from the OscillatoryStressInterfacial
                // branch further down. The entry made here is keyed only by the OscillatoryStress
                // Guid.
                CalcOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscillatoryStress));
            }
            else if (todo == TartVariableConstants.AresG2InstrumentStatusText)
            {
                // Text-valued variables such as this status text take the same path as numeric
                // ones. The delegate type passes only the index and the point, so the method gets
                // no other context from this dispatcher.
                CalcAresG2InstrumentStatusText(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAresG2InstrumentStatusText));
            }
            else if (todo == TartVariableConstants.Bitflags2DataText)
            {
                // Bitflags2DataText is matched by Guid like the other variables. This dispatcher
                // does not look at what kind of value the method writes.
                CalcBitflags2DataText(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcBitflags2DataText));
            }
            else if (todo == TartVariableConstants.AresG2TorqueTransducerText)
            {
                // Torque transducer text and normal transducer text are separate Guids with
                // separate methods, matched in this branch and the next one.
                CalcAresG2TorqueTransducerText(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAresG2TorqueTransducerText));
            }
            else if (todo == TartVariableConstants.AresG2NormalTransducerText)
            {
                CalcAresG2NormalTransducerText(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAresG2NormalTransducerText));
            }

            else if (todo == TartVariableConstants.AresG2TransducerRange)
            {
                // Transducer range gets its own cache entry, separate from the two transducer text
                // entries above.
                CalcAresG2TransducerRange(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAresG2TransducerRange));
            }
            else if (todo == TartVariableConstants.ADGainIndex)
            {
                // The Guid is ADGainIndex while the method name ends in ADGainInd. The next branch
                // pairs ADDispGainIndex with CalcAresG2ADDispGainInd in the same way.
                CalcAresG2ADGainInd(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAresG2ADGainInd));
            }
            else if (todo == TartVariableConstants.ADDispGainIndex)
            {
                CalcAresG2ADDispGainInd(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcAresG2ADDispGainInd));
            }
            else if (todo == TartVariableConstants.AresG2StdyAverging)
            {
                // The Guid name AresG2StdyAverging and the method name
                // CalcSteadyAveragingDirections differ. Keep this pairing in mind when searching
                // for either one.
                CalcSteadyAveragingDirections(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcSteadyAveragingDirections));
            }
            else if (todo == TartVariableConstants.FatigueCycles)
            {
                // FatigueCycles is matched and cached with the same calculate-then-register steps
                // as the fundamental variables above.
                CalcFatigueCycles(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcFatigueCycles));
            }
            else if (todo == RheologyVariableConstants.OscTorque2Ratio)
            {
                // The torque ratios, harmonic phase angles, G' and G'' are listed only for
                // harmonics 2 to 9. Any harmonic Guid not named in this chain falls through to the
                // base call at the end.
                CalcOscTorque2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque2Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque3Ratio)
            {
                // Each harmonic number has its own method. Nothing in this dispatch passes the
                // harmonic number as an argument to a shared method.
                CalcOscTorque3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque3Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque4Ratio)
            {
                CalcOscTorque4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque4Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque5Ratio)
            {
                // Example: a first request for OscTorque5Ratio at point 3 compares against the
                // Guids listed above it, reaches this branch, fills point 3 and then adds the
                // entry. Later points skip all of those comparisons.
                CalcOscTorque5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque5Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque6Ratio)
            {
                CalcOscTorque6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque6Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque7Ratio)
            {
                CalcOscTorque7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque7Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque8Ratio)
            {
                CalcOscTorque8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque8Ratio));
            }
            else if (todo == RheologyVariableConstants.OscTorque9Ratio)
            {
                CalcOscTorque9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscTorque9Ratio));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle2)
            {
                // Each phase angle harmonic pairs one Guid with one method, so requesting
                // HarmonicPhaseAngle2 registers nothing for HarmonicPhaseAngle3.
                CalcHarmonicPhaseAngle2(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle2));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle3)
            {
                CalcHarmonicPhaseAngle3(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle3));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle4)
            {
                CalcHarmonicPhaseAngle4(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle4));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle5)
            {
                CalcHarmonicPhaseAngle5(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle5));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle6)
            {
                CalcHarmonicPhaseAngle6(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle6));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle7)
            {
                CalcHarmonicPhaseAngle7(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle7));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle8)
            {
                CalcHarmonicPhaseAngle8(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle8));
            }
            else if (todo == RheologyVariableConstants.HarmonicPhaseAngle9)
            {
                CalcHarmonicPhaseAngle9(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHarmonicPhaseAngle9));
            }
            else if (todo == RheologyVariableConstants.GPrime2)
            {
                // The numbered GPrime methods are separate from CalcGPrime, which the
                // GPrimeInterfacial branch further down uses.
                CalcGPrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime2));
            }
            else if (todo == RheologyVariableConstants.GPrime3)
            {
                CalcGPrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime3));
            }
            else if (todo == RheologyVariableConstants.GPrime4)
            {
                CalcGPrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime4));
            }
            else if (todo == RheologyVariableConstants.GPrime5)
            {
                CalcGPrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime5));
            }
            else if (todo == RheologyVariableConstants.GPrime6)
            {
                CalcGPrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime6));
            }
            else if (todo == RheologyVariableConstants.GPrime7)
            {
                CalcGPrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime7));
            }
            else if (todo == RheologyVariableConstants.GPrime8)
            {
                CalcGPrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime8));
            }
            else if (todo == RheologyVariableConstants.GPrime9)
            {
                CalcGPrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime9));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime2)
            {
                // Likewise, the numbered GDoublePrime methods are separate from the
                // CalcGDoublePrime used for GDoublePrimeInterfacial.
                CalcGDoublePrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime2));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime3)
            {
                CalcGDoublePrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime3));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime4)
            {
                CalcGDoublePrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime4));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime5)
            {
                CalcGDoublePrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime5));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime6)
            {
                CalcGDoublePrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime6));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime7)
            {
                CalcGDoublePrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime7));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime8)
            {
                CalcGDoublePrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime8));
            }
            else if (todo == RheologyVariableConstants.GDoublePrime9)
            {
                CalcGDoublePrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime9));
            }

            // 1.4.  EXTENSIONAL variables...

            else if (todo == VariableConstants.ExtensionalStrain)
            {
                // ExtensionalStrain and ExtensionalStrainZone map to separate methods, just as
                // Strain and StrainZone do for shear.
                CalcExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalStrain));
            }
            else if (todo == VariableConstants.ExtensionalStrainZone)  // From AnalysisDataLoader
            {
                CalcExtensionalStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalStrainZone));
            }
            else if (todo == VariableConstants.RecoverableExtensionalCompliance)
            {
                // RecoverableExtensionalCompliance has no interfacial counterpart in this chain,
                // unlike RecoverableCompliance, so only this one Guid reaches
                // CalcRecoverableExtensionalCompliance from here.
                CalcRecoverableExtensionalCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRecoverableExtensionalCompliance));
            }
            else if (todo == VariableConstants.RecoverableExtensionalStrain)
            {
                CalcRecoverableExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRecoverableExtensionalStrain));
            }
            else if (todo == VariableConstants.HenckyRate)
            {
                // Hencky rate and Hencky strain are two Guids with two methods, matched in this
                // branch and the next one.
                CalcHenckyRate(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHenckyRate));
            }
            else if (todo == VariableConstants.HenckyStrain)
            {
                CalcHenckyStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcHenckyStrain));
            }
            else if (todo == VariableConstants.ExtensionalStress)
            {
                // ExtensionalStress, ExtensionalViscosity and ExtensionalForce are each matched
                // and registered on their own. Caching one of them leaves the others to walk the
                // chain on their own first requests.
                CalcExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalStress));
            }
            else if (todo == VariableConstants.ExtensionalViscosity)
            {
                CalcExtensionalViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalViscosity));
            }
            else if (todo == VariableConstants.ExtensionalForce)
            {
                CalcExtensionalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalForce));
            }
            else if (todo == VariableConstants.EPrime)
            {
                // The unnumbered EPrime and EDoublePrime use CalcEPrime and CalcEDoublePrime.
                // These are separate from the numbered harmonic methods, CalcEPrime2 to
                // CalcEPrime9 and CalcEDoublePrime2 to CalcEDoublePrime9, further down.
                CalcEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime));
            }
            else if (todo == VariableConstants.EDoublePrime)
            {
                CalcEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime));
            }
            else if (todo == VariableConstants.ExtensionalOscillatoryStrain)
            {
                // Extensional oscillatory strain comes in measured and commanded forms, and both
                // use methods separate from the shear oscillatory strain methods above.
                CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalOscillatoryStrain));
            }
            else if (todo == VariableConstants.ExtensionalOscillatoryStrainCommanded)
            {
                CalcExtensionalOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalOscillatoryStrainCommanded));
            }
            else if (todo == VariableConstants.ExtensionalOscillatoryStress)
            {
                // ExtensionalOscillatoryStress has its own method. The Osp extensional oscillatory
                // stress further down instead reuses the shear Osp method.
                CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalOscillatoryStress));
            }
            else if (todo == RheologyVariableConstants.EPrime2)
            {
                // E' and E'' harmonics cover the same 2 to 9 range as the shear ones above. The
                // same holds for the force ratios that follow.
                CalcEPrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime2));
            }
            else if (todo == RheologyVariableConstants.EPrime3)
            {
                CalcEPrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime3));
            }
            else if (todo == RheologyVariableConstants.EPrime4)
            {
                CalcEPrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime4));
            }
            else if (todo == RheologyVariableConstants.EPrime5)
            {
                // Example: after EPrime5 has been requested once, its entry answers every later
                // EPrime5 request. EPrime6 still has no entry until it is requested itself.
                CalcEPrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime5));
            }
            else if (todo == RheologyVariableConstants.EPrime6)
            {
                CalcEPrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime6));
            }
            else if (todo == RheologyVariableConstants.EPrime7)
            {
                CalcEPrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime7));
            }
            else if (todo == RheologyVariableConstants.EPrime8)
            {
                CalcEPrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime8));
            }
            else if (todo == RheologyVariableConstants.EPrime9)
            {
                CalcEPrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEPrime9));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime2)
            {
                // The E'' harmonics follow the same layout as the E' ones: one Guid, one numbered
                // method and one cache entry for each harmonic.
                CalcEDoublePrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime2));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime3)
            {
                CalcEDoublePrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime3));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime4)
            {
                CalcEDoublePrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime4));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime5)
            {
                CalcEDoublePrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime5));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime6)
            {
                CalcEDoublePrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime6));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime7)
            {
                CalcEDoublePrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime7));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime8)
            {
                CalcEDoublePrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime8));
            }
            else if (todo == RheologyVariableConstants.EDoublePrime9)
            {
                CalcEDoublePrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEDoublePrime9));
            }
            else if (todo == RheologyVariableConstants.OscForce2Ratio)
            {
                // The force ratios follow the same layout as the torque ratios above, using the
                // numbered methods CalcOscForce2Ratio to CalcOscForce9Ratio.
                CalcOscForce2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce2Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce3Ratio)
            {
                CalcOscForce3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce3Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce4Ratio)
            {
                CalcOscForce4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce4Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce5Ratio)
            {
                CalcOscForce5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce5Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce6Ratio)
            {
                CalcOscForce6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce6Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce7Ratio)
            {
                CalcOscForce7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce7Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce8Ratio)
            {
                CalcOscForce8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce8Ratio));
            }
            else if (todo == RheologyVariableConstants.OscForce9Ratio)
            {
                // OscForce9Ratio is the last numbered harmonic in this chain. The branches that
                // follow are not part of a harmonic series.
                CalcOscForce9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOscForce9Ratio));
            }

            //---------------CAUTION!!!----------------
            // These special modes have to be listed AFTER the base properties 
            // in order to use them in calculation, therefore they are separated from the Oscillation variables
            //-----------------------------------------

            // 1.5 STUDY   ARES G2 Serial Data Specific
            else if (todo == VariableConstants.ExtensionalStiffness)   // V4.9.2
            {
                // ExtensionalStiffness is taken from VariableConstants while its neighbours here
                // come from TartVariableConstants. Only the Guid value matters for the match, not
                // the class that declares it.
                CalcExtensionalStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcExtensionalStiffness));
            }
            else if (todo == TartVariableConstants.StrainRatioLinear)
            {
                // StrainRatioLinear is served by CalcStrainRatio, so the Guid name and the method
                // name differ.
                CalcStrainRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcStrainRatio));
            }
            else if (todo == TartVariableConstants.PretensionRatio)
            {
                // PretensionRatio is matched and cached in the same way as the strain ratio above,
                // with its own method and entry.
                CalcPretensionRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcPretensionRatio));
            }
            else if (todo == TartVariableConstants.XducerStiffness)     // From AnalysisDataLoader
            {
                // XducerStiffness and NXducerStiffness, in the next branch, are two separate
                // Guids, each with its own method.
                CalcXducerStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcXducerStiffness));
            }
            else if (todo == TartVariableConstants.NXducerStiffness)     // From AnalysisDataLoader
            {
                CalcNXducerStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcNXducerStiffness));
            }

            // 1.6 UVIntensity   ARES G2 Serial Data Specific
            else if (todo == TartVariableConstants.UVIntensity)       
            {
                // UVIntensity and UVPower have separate methods, and the entry for one never
                // answers a request for the other.
                CalcUVIntensity(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcUVIntensity));
            }
            else if (todo == TartVariableConstants.UVPower)        
            {
                CalcUVPower(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcUVPower));
            }

            // 1.7 DMA2980    From AnalysisDataLoader 
            else if (todo == TartVariableConstants.OscDisplDrive)    
            {
                // The Guid OscDisplDrive maps to CalcDMAOscDisplDrive. The method name has a DMA
                // prefix that the Guid name does not.
                CalcDMAOscDisplDrive(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMAOscDisplDrive));
            }
            else if (todo == TartVariableConstants.DMAPosition)      
            {
                // DMAPosition, DMALength and DMAThickness each get their own method and their own
                // cache entry.
                CalcDMAPosition(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMAPosition));
            }
            else if (todo == TartVariableConstants.DMALength)      
            {
                CalcDMALength(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMALength));
            }
            else if (todo == TartVariableConstants.DMAThickness)     
            {
                CalcDMAThickness(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMAThickness));
            }

            else if (todo == TartVariableConstants.RelativeExtensionalStress)
            {
                // RelativeExtensionalStress is a separate Guid from ExtensionalStress and uses its
                // own method, so the two are cached separately.
                CalcRelativeExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRelativeExtensionalStress));
            }
            else if (todo == TartVariableConstants.StdyRecvStrainCalc)   
            {
                // The Guid StdyRecvStrainCalc is served by CalcRecoveredExtensionalStrain. The
                // names have little in common, and this branch is what connects them.
                CalcRecoveredExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRecoveredExtensionalStrain));
            }
            else if (todo == TartVariableConstants.DMATotalDisplacement)     // From AnalysisDataLoader
            {
                // Total displacement and step displacement are two Guids with two methods, matched
                // in this branch and the next one.
                CalcDMATotalDisplacement(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMATotalDisplacement));
            }
            else if (todo == TartVariableConstants.DMAStepDisplacement)    // From AnalysisDataLoader
            {
                CalcDMAStepDisplacement(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMAStepDisplacement));
            }
            else if (todo == TartVariableConstants.DMATotalForce)     // From AnalysisDataLoader
            {
                // DMATotalForce and DMATotalStress are also kept apart, each with its own method
                // and cache entry.
                CalcDMATotalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMATotalForce));
            }
            else if (todo == TartVariableConstants.DMATotalStress)     // From AnalysisDataLoader
            {
                CalcDMATotalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcDMATotalStress));
            }

            // ***** 2D Postprocessing Calcs
            else if (todo == RheologyVariableConstants.ShearStressInterfacial)
            {
                // The interfacial variables reuse the bulk calculation methods, but each one is
                // cached under its own Guid. The shared method learns which variable it is filling
                // only from variableIndex. Changing that method therefore affects both the bulk
                // and the interfacial variable.
                CalcShearStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearStress));
            }
            else if (todo == RheologyVariableConstants.ShearStressZoneInterfacial)
            {
                // ShearStressZoneInterfacial shares CalcShearStressZone with ShearStressZone
                // above. The two Guids keep separate cache entries that point to the same method.
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcShearStressZone));
            }
            else if (todo == RheologyVariableConstants.ModulusInterfacial)
            {
                // ModulusInterfacial calls CalcModulus. No branch for a bulk modulus Guid appears
                // in this chain.
                CalcModulus(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcModulus));
            }
            else if (todo == RheologyVariableConstants.GDoublePrimeInterfacial)
            {
                // GDoublePrimeInterfacial, and GPrimeInterfacial in the next branch, use the
                // unnumbered CalcGDoublePrime and CalcGPrime rather than the harmonic methods
                // above.
                CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGDoublePrime));
            }
            else if (todo == RheologyVariableConstants.GPrimeInterfacial)
            {
                CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGPrime));
            }
            else if (todo == RheologyVariableConstants.GStarInterfacial)
            {
                // GStarInterfacial uses CalcGStar. No bulk GStar Guid is matched in this chain.
                CalcGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcGStar));
            }
            else if (todo == RheologyVariableConstants.JPrimeInterfacial)
            {
                // The JPrime, JDoublePrime and JStar interfacial Guids each map to the method with
                // the same root name.
                CalcJPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcJPrime));
            }
            else if (todo == RheologyVariableConstants.JDoublePrimeInterfacial)
            {
                CalcJDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcJDoublePrime));
            }
            else if (todo == RheologyVariableConstants.JStarInterfacial)
            {
                CalcJStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcJStar));
            }
            else if (todo == RheologyVariableConstants.OscillatoryStressInterfacial)
            {
                CalcOscillatoryStress(variableIndex, pointNumber);
            }
            else if (todo == RheologyVariableConstants.ViscosityInterfacial)
            {
                // ViscosityInterfacial and TransientViscosityInterfacial both map to
                // CalcViscosity. Each Guid gets its own entry, and both entries point to the same
                // method.
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcViscosity));
            }
            else if (todo == RheologyVariableConstants.TransientViscosityInterfacial)
            {
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcViscosity));
            }
            else if (todo == RheologyVariableConstants.EtaPrimeInterfacial)
            {
                // The EtaPrime and EtaDoublePrime interfacial Guids use CalcEtaPrime and
                // CalcEtaDoublePrime. Neither has a bulk branch in this chain.
                CalcEtaPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEtaPrime));
            }
            else if (todo == RheologyVariableConstants.EtaDoublePrimeInterfacial)
            {
                CalcEtaDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEtaDoublePrime));
            }
            else if (todo == RheologyVariableConstants.EtaStarInterfacial)
            {
                // Shares CalcEtaStar with the EtaStar branch above, under a separate key.
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcEtaStar));
            }
            else if (todo == RheologyVariableConstants.ComplianceInterfacial)
            {
                // ComplianceInterfacial calls CalcCompliance. No bulk Compliance branch appears
                // here.
                CalcCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcCompliance));
            }
            else if (todo == RheologyVariableConstants.RecoverableComplianceInterfacial)
            {
                // Shares CalcRecoverableCompliance with RecoverableCompliance above, under a
                // separate key.
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcRecoverableCompliance));
            }
            
            // 3D Outputs, same as 1D
            else if (todo == TartVariableConstants.OspDelta)
            {
                // The Osp entries are dispatched and cached the same way as the 1D variables
                // above: calculate first, then register under the Guid.
                CalcOspDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspDelta));
            }
            else if (todo == TartVariableConstants.OspTanDelta)
            {
                // OspTanDelta has its own method and is not built by this dispatcher from the
                // OspDelta entry.
                CalcOspTanDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspTanDelta));
            }
            else if (todo == TartVariableConstants.OspOscillatoryStrain)
            {
                // OspOscillatoryStrain and OspOscillatoryStress are also used by the extensional
                // Osp Guids further down, so a change to either method changes those variables
                // too.
                CalcOspOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOscillatoryStrain));
            }
            else if (todo == TartVariableConstants.OspOscillatoryStress)
            {
                CalcOspOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOscillatoryStress));
            }
            else if (todo == TartVariableConstants.OspGStar)
            {
                // OspGStar, OspGPrime and OspGDoublePrime are separate Guids, and each keeps its
                // own cache entry.
                CalcOspGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspGStar));
            }
            else if (todo == TartVariableConstants.OspGPrime)
            {
                CalcOspGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspGPrime));
            }
            else if (todo == TartVariableConstants.OspGDoublePrime)
            {
                CalcOspGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspGDoublePrime));
            }
            else if (todo == TartVariableConstants.OspEtaStar)
            {
                // OspEtaStar has its own method and does not share CalcEtaStar with the EtaStar
                // branches above.
                CalcOspEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspEtaStar));
            }
            else if (todo == TartVariableConstants.OspExtensionalOscillatoryStrain)
            {
                // The extensional Osp oscillatory strain and stress reuse the shear methods
                // CalcOspOscillatoryStrain and CalcOspOscillatoryStress. Only the Guid key and the
                // variableIndex passed in tell them apart.
                CalcOspOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOscillatoryStrain));
            }
            else if (todo == TartVariableConstants.OspExtensionalOscillatoryStress)
            {
                CalcOspOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOscillatoryStress));
            }
            else if (todo == TartVariableConstants.OspEStar)
            {
                // OspEStar, OspEPrime and OspEDoublePrime have their own methods. This differs
                // from the extensional Osp strain and stress just above, which reuse the shear
                // methods.
                CalcOspEStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspEStar));
            }
            else if (todo == TartVariableConstants.OspEPrime)
            {
                CalcOspEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspEPrime));
            }
            else if (todo == TartVariableConstants.OspEDoublePrime)
            {
                CalcOspEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspEDoublePrime));
            }

            // 3D
            else if (todo == TartVariableConstants.OspExtensionalEtaStar)
            {
                // OspExtensionalEtaStar uses its own method, separate from the one used for
                // OspEtaStar.
                CalcOspExtensionalEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspExtensionalEtaStar));
            }
            else if (todo == TartVariableConstants.OspOscillatoryStrain2D)
            {
                // The 2D Osp variants use methods ending in 2D, separate from the plain Osp
                // methods, so requesting OspDelta does not register OspDelta2D.
                CalcOspOscillatoryStrain2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOscillatoryStrain2D));
            }
            else if (todo == TartVariableConstants.OspOscillatoryStress2D)
            {
                CalcOspOscillatoryStress2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOscillatoryStress2D));
            }
            else if (todo == TartVariableConstants.OspOrientationAngle)
            {
                // OspOrientationAngle appears only in this 2D group and maps to
                // CalcOspOrientationAngle.
                CalcOspOrientationAngle(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspOrientationAngle));
            }
            else if (todo == TartVariableConstants.OspDelta2D)
            {
                CalcOspDelta2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspDelta2D));
            }
            else if (todo == TartVariableConstants.OspTanDelta2D)
            {
                CalcOspTanDelta2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspTanDelta2D));
            }
            else if (todo == TartVariableConstants.OspGStar2D)
            {
                CalcOspGStar2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspGStar2D));
            }
            else if (todo == TartVariableConstants.OspGPrime2D)
            {
                CalcOspGPrime2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspGPrime2D));
            }
            else if (todo == TartVariableConstants.OspGDoublePrime2D)
            {
                CalcOspGDoublePrime2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspGDoublePrime2D));
            }
            else if (todo == TartVariableConstants.OspEtaStar2D)
            {
                CalcOspEtaStar2D(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspEtaStar2D));
            }
            else if (todo == TartVariableConstants.OspStrain)
            {
                // OspStrain and OspStress are also used by the extensional Osp Guids below, so a
                // change to either method affects two variables.
                CalcOspStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspStrain));
            }
            else if (todo == TartVariableConstants.OspStress)
            {
                CalcOspStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspStress));
            }
            else if (todo == TartVariableConstants.OspExtensionalStrain)
            {
                // OspExtensionalStrain and OspExtensionalStress likewise reuse CalcOspStrain and
                // CalcOspStress, each under its own key.
                CalcOspStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspStrain));
            }
            else if (todo == TartVariableConstants.OspExtensionalStress)
            {
                CalcOspStress(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcOspStress));
            }

            else if (todo == RheologyVariableConstants.CellPressure)
            {
                // CellPressure is the last match in this chain. Its Guid is found only after every
                // comparison above has failed, a cost paid on its first request before the entry
                // is stored.
                CalcCellPressure(variableIndex, pointNumber);
                ForwardCalculations.Add(todo, new ForwardCalculation(CalcCellPressure));
            }

            else
            {
                // Guids not matched above are handed to the base class, and this method registers
                // nothing for them. Unless the base puts an entry under the same Guid in
                // ForwardCalculations, every such request walks the whole chain before reaching
                // the base.
                base.CalcValue(variableIndex, pointNumber);
            }
        }

        #endregion
    }
}

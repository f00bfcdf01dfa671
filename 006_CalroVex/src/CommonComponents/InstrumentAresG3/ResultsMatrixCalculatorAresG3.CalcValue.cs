/*
 * Computes one derived value of an ARES G3 results matrix at a time by matching the Guid of the
 * matrix column to a calculation method. CalcValue reads the column's Guid. On the first request
 * for that Guid, it walks a long chain of comparisons against shear, normal, oscillatory,
 * harmonic, extensional, DMA, UV, interfacial, Osp and cell variable constants. When a branch
 * matches, it runs the calc method and then stores that method in ForwardCalculations under the
 * Guid, so later requests skip the chain and call the stored delegate. Guids that match no branch
 * are handed to the base class's CalcValue, so this method extends the rheology-general dispatch
 * rather than replacing it.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Computes the cell at (variableIndex, pointNumber). The method is void, so each calc
        /// method it reaches must write its result into the object's own state. Branches are tried
        /// top to bottom and the first match wins. Example: with ShearRate in column 3 and 500
        /// points, the call for point 0 walks the chain to the ShearRate branch, runs
        /// CalcShearRate(3, 0) and registers it. The calls for points 1 to 499 take the first
        /// branch and call CalcShearRate(3, n) directly.
        /// </summary>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // The cache key is the variable's Guid, not the column index. A stored delegate is
            // therefore shared by every column that holds the same Guid, and it still receives the
            // current variableIndex, so it works on the column being asked for.
            Guid varGuid = Matrix.GetVariable(variableIndex);
            // If the value already has a forward calc, then invoke it
            if (ForwardCalculations.ContainsKey(varGuid))
            {
                // ForwardCalculations is shared by all columns and points handled by this
                // calculator instance. Anything registered on an earlier call, for any column, is
                // reused here without walking the comparison chain.
                ForwardCalculation calc = ForwardCalculations[varGuid];
                // ForwardCalculation is a delegate type that takes the same (variableIndex,
                // pointNumber) pair as CalcValue. That is why every method group registered below
                // can be stored and later called with just these two arguments.
                calc(variableIndex, pointNumber);
            }
            else if (varGuid == VariableConstants.ShearStress)
            {	
                // Each branch computes first and registers second. If the calc method throws, Add
                // is never reached, so the Guid stays unregistered and the next request for it
                // walks the chain again.
                CalcShearStress(variableIndex, pointNumber);
                // Add is reached only when the ContainsKey check above found no entry. Once the
                // key is present, the first branch catches every later request for this Guid
                // before the chain is reached again.
                ForwardCalculations.Add(varGuid, CalcShearStress);
            }
            else if (varGuid == VariableConstants.ShearRate)
            {	
                // Shear rate uses the same compute-then-register pattern as shear stress. Every
                // branch in this chain has that shape and differs only in the constant compared
                // and the method group stored.
                CalcShearRate(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcShearRate);
            }
            else if (varGuid == VariableConstants.ShearStressZone)
            {	
                // The zone variants (ShearStressZone here, StrainZone and ZoneTimeSeconds below)
                // are separate Guids with their own calc methods, distinct from the whole-run
                // values, so each gets its own cache entry.
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcShearStressZone);
            }
            else if (varGuid == VariableConstants.ShearStressCommanded)
            {
                // Commanded variables have their own Guids and methods, separate from the measured
                // ShearStress and ShearRate above. OscillatoryStrainCommanded further down is
                // handled the same way.
                CalcShearStressCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcShearStressCommanded);
            }
            else if (varGuid == VariableConstants.ShearRateCommanded)
            {
                CalcShearRateCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcShearRateCommanded);
            }
            else if (varGuid == VariableConstants.AxialNormalStress)
            {	
                // Three normal-stress Guids, axial, plain and oscillatory, each map to a distinct
                // calc method. Registering one does not route the others.
                CalcAxialNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAxialNormalStress);
            }
            else if (varGuid == VariableConstants.NormalStress)
            {	
                CalcNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcNormalStress);
            }
            else if (varGuid == VariableConstants.OscillatoryNormalStress)
            {	
                CalcOscillatoryNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscillatoryNormalStress);
            }
            else if (varGuid == VariableConstants.Strain)
            {	
                // Strain and strain zone are matched before the recoverable quantities. Each pairs
                // one Guid with one method of the same stem.
                CalcStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcStrain);
            }
            else if (varGuid == VariableConstants.StrainZone)
            {	
                CalcStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcStrainZone);
            }
            else if (varGuid == VariableConstants.RecoverableCompliance)
            {	
                // RecoverableCompliance is registered here under the bulk Guid. The same method is
                // registered again later under RecoverableComplianceInterfacial, giving two keys
                // that point at one method.
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRecoverableCompliance);
            }
            else if (varGuid == VariableConstants.RecoverableStrain)
            {	
                CalcRecoverableStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRecoverableStrain);
            }
            else if (varGuid == VariableConstants.ZoneTimeSeconds)
            {	
                // Time variables are matched on their seconds-based Guids, ZoneTimeSeconds and
                // ExperimentTimeSeconds, while the methods they map to drop the unit from their
                // names.
                CalcZoneTime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcZoneTime);
            }
            else if (varGuid == VariableConstants.ExperimentTimeSeconds)
            {	
                CalcExperimentTime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExperimentTime);
            }
            else if (varGuid == VariableConstants.Delta)
            {	
                // Delta and EtaStar are registered here under their bulk Guids. EtaStarInterfacial
                // later maps to the same CalcEtaStar method but under its own key.
                CalcDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDelta);
            }
            else if (varGuid == VariableConstants.EtaStar)
            {	
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEtaStar);
            }
            else if (varGuid == VariableConstants.OscillatoryStrain)
            {	
                // Oscillatory strain, its commanded counterpart and oscillatory stress are three
                // separate branches. CalcOscillatoryStress is also reached from the
                // OscillatoryStressInterfacial branch further down.
                CalcOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscillatoryStrain);
            }
            else if (varGuid == VariableConstants.OscillatoryStrainCommanded)
            {	
                CalcOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscillatoryStrainCommanded);
            }
            else if (varGuid == VariableConstants.OscillatoryStress)
            {	
                CalcOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscillatoryStress);
            }
            else if (varGuid == TartVariableConstants.AresG2InstrumentStatusText)
            {	
                // From here the chain also compares against TartVariableConstants. The Guid
                // AresG2InstrumentStatusText is paired with CalcAresG3InstrumentStatusText, so the
                // constant and the method carry different generation names, and the match is made
                // on the Guid value alone.
                CalcAresG3InstrumentStatusText(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG3InstrumentStatusText);
            }
            else if (varGuid == TartVariableConstants.Bitflags2DataText)
            {	
                // Bitflags2DataText is matched and dispatched like the status text above. Its Guid
                // and its method share the same stem, with no generation prefix on either.
                CalcBitflags2DataText(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcBitflags2DataText);
            }
            else if (varGuid == TartVariableConstants.AresG2TorqueTransducerText)
            {	
                // The torque transducer text, normal transducer text and transducer range Guids
                // each have their own AresG2-named calc method. They are three independent cache
                // entries.
                CalcAresG2TorqueTransducerText(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG2TorqueTransducerText);
            }
            else if (varGuid == TartVariableConstants.AresG2NormalTransducerText)
            {	
                CalcAresG2NormalTransducerText(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG2NormalTransducerText);
            }
            else if (varGuid == TartVariableConstants.AresG2TransducerRange)
            {	
                CalcAresG2TransducerRange(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG2TransducerRange);
            }
            else if (varGuid == TartVariableConstants.AresG2GasType)
            {
                // Gas type follows the transducer entries and, like them, is routed to an
                // AresG2-named method.
                CalcAresG2GasType(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG2GasType);
            }
            else if (varGuid == TartVariableConstants.ADGainIndex)
            {	
                // ADGainIndex maps to CalcAresG2ADGainInd and ADDispGainIndex to
                // CalcAresG2ADDispGainInd. The two are separate keys, so registering one does not
                // route the other.
                CalcAresG2ADGainInd(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG2ADGainInd);
            }
            else if (varGuid == TartVariableConstants.ADDispGainIndex)
            {	
                CalcAresG2ADDispGainInd(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcAresG2ADDispGainInd);	
            }
            else if (varGuid == TartVariableConstants.AresG2StdyAverging)
            {	
                // The Guid AresG2StdyAverging is matched exactly as spelled and routed to
                // CalcSteadyAveragingDirections. Searching for either name alone will not find the
                // other.
                CalcSteadyAveragingDirections(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcSteadyAveragingDirections);
            }
            else if (varGuid == TartVariableConstants.FatigueCycles)
            {	
                // FatigueCycles is the last TartVariableConstants entry before the harmonic groups
                // that compare against RheologyVariableConstants.
                CalcFatigueCycles(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcFatigueCycles);
            }
            //	Harmonics Calcs 
            else if (varGuid == RheologyVariableConstants.OscTorque2Ratio)
            {	
                // Harmonic torque ratios have one branch per order, and only orders 2 through 9
                // appear in this method. A harmonic Guid of any other order is not matched here
                // and goes to base.CalcValue.
                CalcOscTorque2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque2Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque3Ratio)
            {	
                CalcOscTorque3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque3Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque4Ratio)
            {	
                CalcOscTorque4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque4Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque5Ratio)
            {	
                CalcOscTorque5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque5Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque6Ratio)
            {	
                CalcOscTorque6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque6Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque7Ratio)
            {	
                CalcOscTorque7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque7Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque8Ratio)
            {	
                CalcOscTorque8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque8Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscTorque9Ratio)
            {	
                CalcOscTorque9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscTorque9Ratio);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle2)
            {	
                // Harmonic phase angles use the same 2-to-9 layout, with each order having its own
                // Guid and method. Supporting another order means adding both a branch here and a
                // calc method.
                CalcHarmonicPhaseAngle2(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle2);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle3)
            {	
                CalcHarmonicPhaseAngle3(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle3);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle4)
            {	
                CalcHarmonicPhaseAngle4(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle4);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle5)
            {	
                CalcHarmonicPhaseAngle5(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle5);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle6)
            {	
                CalcHarmonicPhaseAngle6(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle6);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle7)
            {	
                CalcHarmonicPhaseAngle7(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle7);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle8)
            {	
                CalcHarmonicPhaseAngle8(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle8);
            }
            else if (varGuid == RheologyVariableConstants.HarmonicPhaseAngle9)
            {	
                CalcHarmonicPhaseAngle9(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHarmonicPhaseAngle9);
            }
            //	Rheology Harmonics Gp
            else if (varGuid == RheologyVariableConstants.GPrime2)
            {	
                // The harmonic storage moduli GPrime2 to GPrime9 are matched before the loss
                // moduli GDoublePrime2 to GDoublePrime9. In this method, the unnumbered CalcGPrime
                // and CalcGDoublePrime are reached only from the interfacial branches below.
                CalcGPrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime2);
            }
            else if (varGuid == RheologyVariableConstants.GPrime3)
            {	
                CalcGPrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime3);
            }
            else if (varGuid == RheologyVariableConstants.GPrime4)
            {	
                CalcGPrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime4);
            }
            else if (varGuid == RheologyVariableConstants.GPrime5)
            {	
                CalcGPrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime5);
            }
            else if (varGuid == RheologyVariableConstants.GPrime6)
            {	
                CalcGPrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime6);
            }
            else if (varGuid == RheologyVariableConstants.GPrime7)
            {	
                CalcGPrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime7);
            }
            else if (varGuid == RheologyVariableConstants.GPrime8)
            {	
                CalcGPrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime8);
            }
            else if (varGuid == RheologyVariableConstants.GPrime9)
            {	
                CalcGPrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime9);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime2)
            {	
                // The harmonic loss moduli mirror the storage-moduli block above order for order,
                // each with its own numbered calc method.
                CalcGDoublePrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime2);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime3)
            {	
                CalcGDoublePrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime3);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime4)
            {	
                CalcGDoublePrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime4);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime5)
            {	
                CalcGDoublePrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime5);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime6)
            {	
                CalcGDoublePrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime6);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime7)
            {	
                CalcGDoublePrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime7);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime8)
            {	
                CalcGDoublePrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime8);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrime9)
            {	
                CalcGDoublePrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime9);
            }
            //	Extensional Coefficients
            else if (varGuid == VariableConstants.ExtensionalStrain)
            {
                // ExtensionalStrain and ExtensionalStrainZone mirror the shear strain and
                // strain-zone pair above, but use their own calc methods rather than the shear
                // ones.
                CalcExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalStrain);
            }
            else if (varGuid == VariableConstants.ExtensionalStrainZone)
            {
                CalcExtensionalStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalStrainZone);
            }
            else if (varGuid == VariableConstants.RecoverableExtensionalCompliance)
            {
                // The recoverable extensional compliance and strain likewise have dedicated
                // methods separate from the shear recoverable quantities.
                CalcRecoverableExtensionalCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRecoverableExtensionalCompliance);
            }
            else if (varGuid == VariableConstants.RecoverableExtensionalStrain)
            {
                CalcRecoverableExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRecoverableExtensionalStrain);
            }
            else if (varGuid == VariableConstants.HenckyRate)
            {
                // HenckyRate and HenckyStrain are Guids distinct from ExtensionalStrain, and each
                // is sent to its own method.
                CalcHenckyRate(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHenckyRate);
            }
            else if (varGuid == VariableConstants.HenckyStrain)
            {
                CalcHenckyStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcHenckyStrain);
            }
            else if (varGuid == VariableConstants.ExtensionalStress)
            {
                // Extensional stress, viscosity and force each have a dedicated branch and method
                // in this group.
                CalcExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalStress);
            }
            else if (varGuid == VariableConstants.ExtensionalViscosity)
            {
                CalcExtensionalViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalViscosity);
            }
            else if (varGuid == VariableConstants.ExtensionalForce)
            {
                CalcExtensionalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalForce);
            }
            else if (varGuid == VariableConstants.EPrime)
            {
                // EPrime and EDoublePrime here are the unnumbered extensional moduli from
                // VariableConstants. The numbered harmonic versions come from
                // RheologyVariableConstants below.
                CalcEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime);
            }
            else if (varGuid == VariableConstants.EDoublePrime)
            {
                CalcEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime);
            }
            //	Extensional Oscillatory Variables
            else if (varGuid == VariableConstants.ExtensionalOscillatoryStrain)
            {
                // Extensional oscillatory strain, its commanded counterpart and extensional
                // oscillatory stress mirror the shear oscillatory trio above with their own
                // methods.
                CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalOscillatoryStrain);
            }
            else if (varGuid == VariableConstants.ExtensionalOscillatoryStrainCommanded)
            {
                CalcExtensionalOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalOscillatoryStrainCommanded);
            }
            else if (varGuid == VariableConstants.ExtensionalOscillatoryStress)
            {
                CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalOscillatoryStress);
            }
            // Extensional Harmonics EPrime
            else if (varGuid == RheologyVariableConstants.EPrime2)
            {
                // EPrime2 to EPrime9 follow the one-branch-per-order layout used for GPrime,
                // covering the same orders 2 through 9.
                CalcEPrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime2);
            }
            else if (varGuid == RheologyVariableConstants.EPrime3)
            {
                CalcEPrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime3);
            }
            else if (varGuid == RheologyVariableConstants.EPrime4)
            {
                CalcEPrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime4);
            }
            else if (varGuid == RheologyVariableConstants.EPrime5)
            {
                CalcEPrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime5);
            }
            else if (varGuid == RheologyVariableConstants.EPrime6)
            {
                CalcEPrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime6);
            }
            else if (varGuid == RheologyVariableConstants.EPrime7)
            {
                CalcEPrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime7);
            }
            else if (varGuid == RheologyVariableConstants.EPrime8)
            {
                CalcEPrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime8);
            }
            else if (varGuid == RheologyVariableConstants.EPrime9)
            {
                CalcEPrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEPrime9);
            }
            // Extensional Harmonics EDoublePrime
            else if (varGuid == RheologyVariableConstants.EDoublePrime2)
            {
                // EDoublePrime2 to EDoublePrime9 complete the extensional harmonic moduli,
                // matching the GDoublePrime block order for order.
                CalcEDoublePrime2(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime2);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime3)
            {
                CalcEDoublePrime3(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime3);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime4)
            {
                CalcEDoublePrime4(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime4);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime5)
            {
                CalcEDoublePrime5(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime5);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime6)
            {
                CalcEDoublePrime6(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime6);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime7)
            {
                CalcEDoublePrime7(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime7);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime8)
            {
                CalcEDoublePrime8(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime8);
            }
            else if (varGuid == RheologyVariableConstants.EDoublePrime9)
            {
                CalcEDoublePrime9(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEDoublePrime9);
            }
            //	Extensional Harmonics Forces
            else if (varGuid == RheologyVariableConstants.OscForce2Ratio)
            {	
                // Force ratios 2 to 9 are the extensional counterpart of the torque ratios above
                // and use the same one-branch-per-order layout.
                CalcOscForce2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce2Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce3Ratio)
            {	
                CalcOscForce3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce3Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce4Ratio)
            {	
                CalcOscForce4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce4Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce5Ratio)
            {	
                CalcOscForce5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce5Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce6Ratio)
            {	
                CalcOscForce6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce6Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce7Ratio)
            {	
                CalcOscForce7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce7Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce8Ratio)
            {	
                CalcOscForce8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce8Ratio);
            }
            else if (varGuid == RheologyVariableConstants.OscForce9Ratio)
            {	
                CalcOscForce9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOscForce9Ratio);
            }
            //	Extensional Coefficients
            else if (varGuid == VariableConstants.ExtensionalStiffness)
            {
                // ExtensionalStiffness from VariableConstants is followed by several
                // TartVariableConstants ratios and stiffnesses, each with its own method.
                CalcExtensionalStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcExtensionalStiffness);
            }
            else if (varGuid == TartVariableConstants.StrainRatioLinear)
            {	
                // StrainRatioLinear is routed to CalcStrainRatio. The Guid name and the method
                // name differ, so searching for one will not find the other.
                CalcStrainRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcStrainRatio);
            }
            else if (varGuid == TartVariableConstants.PretensionRatio)
            {	
                CalcPretensionRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcPretensionRatio);
            }
            else if (varGuid == TartVariableConstants.XducerStiffness)
            {	
                // XducerStiffness and NXducerStiffness are separate keys with separate methods, so
                // each is cached independently.
                CalcXducerStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcXducerStiffness);
            }
            else if (varGuid == TartVariableConstants.NXducerStiffness)
            {	
                CalcNXducerStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcNXducerStiffness);
            }
            else if (varGuid == TartVariableConstants.DispFromDeltaL)
            {	
                // DispFromDeltaL is routed to CalcDisplacementFromDeltaLength, and
                // StrainRateFromAxialVel below to a method of the same stem.
                CalcDisplacementFromDeltaLength(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDisplacementFromDeltaLength);
            }
            else if (varGuid == TartVariableConstants.StrainRateFromAxialVel)
            {	
                CalcStrainRateFromAxialVel(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcStrainRateFromAxialVel);
            }
            //	uv
            else if (varGuid == TartVariableConstants.UVIntensity)
            {	
                // UV intensity and UV power are two independent branches, each with its own calc
                // method.
                CalcUVIntensity(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcUVIntensity);
            }
            else if (varGuid == TartVariableConstants.UVPower)
            {	
                CalcUVPower(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcUVPower);
            }
            //	DMA
            else if (varGuid == TartVariableConstants.OscDisplDrive)
            {	
                // In the DMA group, OscDisplDrive goes to CalcDMAOscDisplDrive, and position,
                // length and thickness follow with one method each.
                CalcDMAOscDisplDrive(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMAOscDisplDrive);
            }
            else if (varGuid == TartVariableConstants.DMAPosition)
            {	
                CalcDMAPosition(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMAPosition);
            }
            else if (varGuid == TartVariableConstants.DMALength)
            {	
                CalcDMALength(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMALength);
            }
            else if (varGuid == TartVariableConstants.DMAThickness)
            {	
                CalcDMAThickness(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMAThickness);
            }
            else if (varGuid == TartVariableConstants.RelativeExtensionalStress)
            {	
                // RelativeExtensionalStress and StdyRecvStrainCalc sit between the DMA geometry
                // and DMA total variables. StdyRecvStrainCalc is computed by
                // CalcRecoveredExtensionalStrain.
                CalcRelativeExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRelativeExtensionalStress);
            }
            else if (varGuid == TartVariableConstants.StdyRecvStrainCalc)
            {	
                CalcRecoveredExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRecoveredExtensionalStrain);
            }
            else if (varGuid == TartVariableConstants.DMATotalDisplacement)
            {	
                // The DMA totals (displacement, step displacement, force and stress) each map to
                // their own DMA-prefixed method.
                CalcDMATotalDisplacement(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMATotalDisplacement);
            }
            else if (varGuid == TartVariableConstants.DMAStepDisplacement)
            {	
                CalcDMAStepDisplacement(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMAStepDisplacement);
            }
            else if (varGuid == TartVariableConstants.DMATotalForce)
            {	
                CalcDMATotalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMATotalForce);
            }
            else if (varGuid == TartVariableConstants.DMATotalStress)
            {	
                CalcDMATotalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcDMATotalStress);
            }
            //	Interfacial Variables
            else if (varGuid == RheologyVariableConstants.ShearStressInterfacial)
            {	
                // Interfacial variables reuse the bulk calc methods but are matched on their own
                // Guids, so the cache holds two keys pointing at one method. Example: with
                // ShearStress in column 2 and ShearStressInterfacial in column 5, the calls become
                // CalcShearStress(2, p) and CalcShearStress(5, p). Any difference between the two
                // results must therefore come from how that method treats the column index or the
                // object's state.
                CalcShearStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcShearStress);
            }
            else if (varGuid == RheologyVariableConstants.ShearStressZoneInterfacial)
            {	
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcShearStressZone);
            }
            else if (varGuid == RheologyVariableConstants.ModulusInterfacial)
            {	
                // ModulusInterfacial is computed by the general CalcModulus, which appears nowhere
                // else in this method.
                CalcModulus(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcModulus);
            }
            else if (varGuid == RheologyVariableConstants.GDoublePrimeInterfacial)
            {	
                CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGDoublePrime);
            }
            else if (varGuid == RheologyVariableConstants.GPrimeInterfacial)
            {	
                // GPrime, GStar, JPrime, JDoublePrime and JStar interfacial each reuse the
                // unnumbered method of the same stem.
                CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGPrime);
            }
            else if (varGuid == RheologyVariableConstants.GStarInterfacial)
            {	
                CalcGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcGStar);
            }
            else if (varGuid == RheologyVariableConstants.JPrimeInterfacial)
            {	
                CalcJPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcJPrime);
            }
            else if (varGuid == RheologyVariableConstants.JDoublePrimeInterfacial)
            {	
                CalcJDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcJDoublePrime);
            }
            else if (varGuid == RheologyVariableConstants.JStarInterfacial)
            {	
                CalcJStar(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcJStar);
            }
            else if (varGuid == RheologyVariableConstants.OscillatoryStressInterfacial)
            {	
                // OscillatoryStressInterfacial is computed with CalcOscillatoryStress, the same
                // method used for the bulk OscillatoryStress Guid.
                CalcOscillatoryStress(variableIndex, pointNumber);
            }
            else if (varGuid == RheologyVariableConstants.ViscosityInterfacial)
            {	
                // ViscosityInterfacial and TransientViscosityInterfacial both map to
                // CalcViscosity. In this method the steady and transient interfacial viscosities
                // run the same code and differ only by the column index passed in.
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcViscosity);
            }
            else if (varGuid == RheologyVariableConstants.TransientViscosityInterfacial)
            {	
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcViscosity);
            }
            else if (varGuid == RheologyVariableConstants.EtaPrimeInterfacial)
            {	
                // EtaPrimeInterfacial and EtaDoublePrimeInterfacial reuse CalcEtaPrime and
                // CalcEtaDoublePrime under their own Guids.
                CalcEtaPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEtaPrime);
            }
            else if (varGuid == RheologyVariableConstants.EtaDoublePrimeInterfacial)
            {	
                CalcEtaDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEtaDoublePrime);
            }
            else if (varGuid == RheologyVariableConstants.EtaStarInterfacial)
            {	
                // EtaStarInterfacial reuses CalcEtaStar, which the bulk EtaStar branch above also
                // registers.
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcEtaStar);
            }
            else if (varGuid == RheologyVariableConstants.ComplianceInterfacial)
            {	
                // ComplianceInterfacial has a dedicated method, CalcComplianceInterfacial, unlike
                // most other interfacial branches here, which reuse bulk methods.
                CalcComplianceInterfacial(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcComplianceInterfacial);
            }
            else if (varGuid == RheologyVariableConstants.RecoverableComplianceInterfacial)
            {	
                // RecoverableComplianceInterfacial reuses CalcRecoverableCompliance, the method
                // already tied to the bulk RecoverableCompliance Guid.
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcRecoverableCompliance);
            }
            //	Osp
            else if (varGuid == RheologyVariableConstants.OspGStar)
            {	
                // The Osp shear and extensional moduli (GStar, GPrime, GDoublePrime, EStar,
                // EPrime, EDoublePrime) each own a method.
                CalcOspGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOspGStar);
            }
            else if (varGuid == RheologyVariableConstants.OspGPrime)
            {	
                CalcOspGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOspGPrime);
            }
            else if (varGuid == RheologyVariableConstants.OspGDoublePrime)
            {	
                CalcOspGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOspGDoublePrime);
            }
            else if (varGuid == RheologyVariableConstants.OspEStar)
            {	
                CalcOspEStar(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOspEStar);
            }
            else if (varGuid == RheologyVariableConstants.OspEPrime)
            {	
                CalcOspEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOspEPrime);
            }
            else if (varGuid == RheologyVariableConstants.OspEDoublePrime)
            {	
                CalcOspEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcOspEDoublePrime);
            }
            else if (varGuid == TartVariableConstants.OspExtensionalStrain)
            {
                // The Osp extensional strain and stress call base.CalcOspStrain and
                // base.CalcOspStress explicitly. In C#, a delegate created from a base-qualified
                // method group binds to the base-class implementation without virtual dispatch.
                // The stored delegate therefore keeps calling the base version even if this class
                // or a subclass overrides the method.
                base.CalcOspStrain(variableIndex, pointNumber);
                // Registering base.CalcOspStrain keeps the cached path consistent with the direct
                // base call just above, so later points use the same implementation as the first.
                ForwardCalculations.Add(varGuid, base.CalcOspStrain);
            }
            else if (varGuid == TartVariableConstants.OspExtensionalStress)
            {
                // Osp extensional stress follows the same base-bound pattern as the strain branch
                // above.
                base.CalcOspStress(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, base.CalcOspStress);
            }
            //	Cell
            else if (varGuid == RheologyVariableConstants.CellPressure)
            {
                // CellPressure is the last branch matched here. Any Guid that reaches the
                // following else is handed to base.CalcValue unchanged, and this method registers
                // nothing in ForwardCalculations for it.
                CalcCellPressure(variableIndex, pointNumber);
                ForwardCalculations.Add(varGuid, CalcCellPressure);
            }
            else
                base.CalcValue(variableIndex, pointNumber);
        }
    }
}

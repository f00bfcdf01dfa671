/*
 * Builds the list of standard result variables for an instrument's results matrix, and decides
 * which engineering variables are hidden from users below a certain access level.
 * InitializeStandardVariables starts from the base class list. It then appends variables chosen by
 * the geometry flags (isDMA, isInterfacial, isPressureCell), by ProcedureType, and, in some
 * procedures, by RampType. IsSuppressedEngineeringVariable reads the same isDMA flag and
 * ProcedureType, plus the application's current user level, to decide whether one variable Guid is
 * hidden. The flags and procedure settings must therefore hold their final values before either
 * method is called, or the two methods can disagree about the same variable.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Adds to StandardVariables in a fixed order: first the base class entries, then the
        /// geometry blocks, then the procedure-specific block. The geometry blocks are independent
        /// of each other and of the procedure switch, so one setup can collect several sets. For
        /// example, a DMA geometry running OscStrain with RampType 2 gets the four DMA entries, the
        /// full Osp set, the 2D set and the generic oscillation set.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // The base entries are added first, so every addition below lands after them. Moving
            // this call would change where the instrument-specific entries sit in the list.
            base.InitializeStandardVariables();

            // DMA geometries add sample position, length, thickness and the humidity control
            // setpoint. IsSuppressedEngineeringVariable hides the first three whenever isDMA is
            // false, which matches this block.
            if (isDMA)
            {
                AddStandardVariable(TartVariableConstants.DMAPosition);
                AddStandardVariable(TartVariableConstants.DMALength);
                AddStandardVariable(TartVariableConstants.DMAThickness);
                AddStandardVariable(TartVariableConstants.HumidCtrlSetpt);
            }

            // Interfacial geometries add the interfacial counterparts of the stress, modulus,
            // viscosity and compliance variables, including transient viscosity and recoverable
            // compliance.
            if (isInterfacial)
            {
                AddStandardVariable(RheologyVariableConstants.ShearStressInterfacial);
                AddStandardVariable(RheologyVariableConstants.OscillatoryStressInterfacial);
                AddStandardVariable(RheologyVariableConstants.GPrimeInterfacial);
                AddStandardVariable(RheologyVariableConstants.GDoublePrimeInterfacial);
                AddStandardVariable(RheologyVariableConstants.GStarInterfacial);
                AddStandardVariable(RheologyVariableConstants.ModulusInterfacial);
                AddStandardVariable(RheologyVariableConstants.TransientViscosityInterfacial);
                AddStandardVariable(RheologyVariableConstants.ViscosityInterfacial);
                AddStandardVariable(RheologyVariableConstants.EtaStarInterfacial);
                AddStandardVariable(RheologyVariableConstants.ComplianceInterfacial);
                AddStandardVariable(RheologyVariableConstants.RecoverableComplianceInterfacial);
            }

            // With no braces, only the single cell pressure variable depends on this flag.
            if (isPressureCell)
                AddStandardVariable(RheologyVariableConstants.CellPressure);

            // Unlike the geometry blocks above, which call AddStandardVariable, these cases add
            // straight to StandardVariables. A ProcedureType with no case here adds nothing beyond
            // the base and geometry entries.
            switch (ProcedureType)
            {
                // Temperature oscillation adds only the axial displacement and force oscillation
                // signals.
                case ProcedureType.OscTemperature:
                    StandardVariables.Add(RheologyVariableConstants.OscAxialDisp);
                    StandardVariables.Add(RheologyVariableConstants.OscForce);
                    break;
                // Peak strain oscillation adds transducer displacement and force magnitudes, shear
                // and extensional stress and strain, and the two strain zone variables.
                case ProcedureType.OscPeakStrain:
                    StandardVariables.Add(TartVariableConstants.TransDispMagData);
                    StandardVariables.Add(TartVariableConstants.TransForceMagData);
                    StandardVariables.Add(TartVariableConstants.OspStress);
                    StandardVariables.Add(TartVariableConstants.OspStrain);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalStress);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalStrain);
                    StandardVariables.Add(VariableConstants.StrainZone);
                    StandardVariables.Add(VariableConstants.ExtensionalStrainZone);
                    break;
                // Steady state adds one variable, and only for ramp types 1, 7, 8 and 10. Any
                // other ramp type, for example 2, leaves the list as it was after the geometry
                // blocks.
                case ProcedureType.SteadyState:
                    switch (RampType)
                    {
                        case 1:
                        case 7:
                        case 8:
                        case 10:
                            // Exactly one force variable is added. An RSA or DMA setup gets the
                            // transducer force magnitude, and any other geometry gets the steady
                            // normal force.
                            if (isRSAOrDMA)
                            {
                                StandardVariables.Add(TartVariableConstants.TransForceMagData);
                            }
                            else
                            {
                                StandardVariables.Add(VariableConstants.StdyNormalForce);
                            }
                            break;
                    }
                    break;
                // Fourier analysis adds the harmonic index with its intensity and phase,
                // oscillatory stress and strain, and the raw phase torque and displacement.
                case ProcedureType.Fourier:
                    StandardVariables.Add(VariableConstants.Harmonic);
                    StandardVariables.Add(VariableConstants.OscillatoryStress);
                    StandardVariables.Add(RheologyVariableConstants.RawPhaseTorque);
                    StandardVariables.Add(VariableConstants.HarmonicIntensity);
                    StandardVariables.Add(RheologyVariableConstants.HarmonicPhase);
                    StandardVariables.Add(VariableConstants.OscillatoryStrain);
                    StandardVariables.Add(RheologyVariableConstants.RawPhaseDisplacement);
                    break;
                // LAOS adds frequency, time and temperature, then the large and minimum strain
                // moduli and viscosities, the Q value, the stiffening and thickening ratios, and
                // the third-order Chebyshev intensities.
                case ProcedureType.LAOS:
                    StandardVariables.Add(VariableConstants.AngularFrequency);
                    StandardVariables.Add(VariableConstants.OscillatoryStress);
                    StandardVariables.Add(VariableConstants.OscillatoryStrain);
                    StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                    StandardVariables.Add(VariableConstants.Temperature);
                    StandardVariables.Add(RheologyVariableConstants.LargeStrainModulus);
                    StandardVariables.Add(RheologyVariableConstants.MinimumStrainModulus);
                    StandardVariables.Add(RheologyVariableConstants.LargeStrainRateViscosity);
                    StandardVariables.Add(RheologyVariableConstants.MinimumStrainRateViscosity);
                    StandardVariables.Add(VariableConstants.QValue);
                    StandardVariables.Add(RheologyVariableConstants.StiffeningParameter);
                    StandardVariables.Add(RheologyVariableConstants.ThickeningParameter);
                    StandardVariables.Add(RheologyVariableConstants.ChebishevE3Intensity);
                    StandardVariables.Add(RheologyVariableConstants.ChebishevV3Intensity);
                    break;
                // Strain oscillation always adds frequency, the time and temperature columns, the
                // Osp magnitude, stress, strain, phase and modulus set, and the 2D orientation
                // set. Only the ramp type test below changes what else is added.
                case ProcedureType.OscStrain:
                    StandardVariables.Add(VariableConstants.Frequency);
                    StandardVariables.Add(VariableConstants.AngularFrequency);
                    StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                    StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                    StandardVariables.Add(VariableConstants.Temperature);

                    StandardVariables.Add(TartVariableConstants.OspDynDispMagData);
                    StandardVariables.Add(TartVariableConstants.OspDynForceMagData);
                    StandardVariables.Add(TartVariableConstants.OspOscillatoryStrain);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalOscillatoryStrain);
                    StandardVariables.Add(TartVariableConstants.OspOscillatoryStress);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalOscillatoryStress);
                    StandardVariables.Add(TartVariableConstants.OspDelta);
                    StandardVariables.Add(TartVariableConstants.OspTanDelta);
                    StandardVariables.Add(TartVariableConstants.OspGPrime);
                    StandardVariables.Add(TartVariableConstants.OspGDoublePrime);
                    StandardVariables.Add(TartVariableConstants.OspGStar);
                    StandardVariables.Add(TartVariableConstants.OspEtaStar);
                    StandardVariables.Add(TartVariableConstants.OspEPrime);
                    StandardVariables.Add(TartVariableConstants.OspEDoublePrime);
                    StandardVariables.Add(TartVariableConstants.OspEStar);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalEtaStar);

                    StandardVariables.Add(TartVariableConstants.OspOrientationAngle);
                    StandardVariables.Add(TartVariableConstants.OspOscillatoryStrain2D);
                    StandardVariables.Add(TartVariableConstants.OspOscillatoryStress2D);
                    StandardVariables.Add(TartVariableConstants.OspDelta2D);
                    StandardVariables.Add(TartVariableConstants.OspTanDelta2D);
                    StandardVariables.Add(TartVariableConstants.OspGPrime2D);
                    StandardVariables.Add(TartVariableConstants.OspGDoublePrime2D);
                    StandardVariables.Add(TartVariableConstants.OspGStar2D);
                    StandardVariables.Add(TartVariableConstants.OspEtaStar2D);
                    // Ramp types 1 to 3 also add the generic oscillation variables and shear rate
                    // on top of the Osp entries. Ramp type 4 or any other value stops after the 2D
                    // set.
                    if (RampType == 1
                        || RampType == 2
                        || RampType == 3)
                    {
                        StandardVariables.Add(VariableConstants.OscillatoryStrain);
                        StandardVariables.Add(VariableConstants.OscillatoryStress);
                        StandardVariables.Add(VariableConstants.Delta);
                        StandardVariables.Add(VariableConstants.TanDelta);
                        StandardVariables.Add(VariableConstants.GPrime);
                        StandardVariables.Add(VariableConstants.GDoublePrime);
                        StandardVariables.Add(VariableConstants.GStar);
                        StandardVariables.Add(VariableConstants.EtaStar);
                        StandardVariables.Add(VariableConstants.ShearRate);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the current user level is below the listed privileged levels and
        /// the Guid is in the suppression list built below. Any Guid missing from that list,
        /// including one this class never adds, returns false.
        /// </summary>
        public override bool IsSuppressedEngineeringVariable(System.Guid variable)
        {
            // Starts at false, so users at LEVEL4, LEVEL3 or SERVICE never have any variable
            // suppressed by this method.
            bool retVal = false;
            // Any user level other than these three goes on to the list check. A new level added
            // elsewhere therefore falls into the suppressed group unless it is listed here.
            if (App.UserLevel != UserLevels.LEVEL4 && App.UserLevel != UserLevels.LEVEL3 && App.UserLevel != UserLevels.SERVICE)
            {
                // The list is a local rebuilt on every call. The conditional additions below
                // therefore reflect the current isDMA and ProcedureType and do not pile up across
                // calls. The fixed part covers gain indices, heater power, status and bit flag
                // words, raw phase signals, compliance phases, wave scaling and humidity and
                // temperature diagnostics.
                List<System.Guid> suppressedForLessThanLevel3 = new List<System.Guid>()
                {
                    TartVariableConstants.ADGainIndex,
                    TartVariableConstants.ADDispGainIndex,
                    TartVariableConstants.DMAHeaterPowerCmd,
                    TartVariableConstants.DMAHeaterPowerMeas,
                    TartVariableConstants.AresG2InstrumentStatusBits,
                    TartVariableConstants.Bitflags2Data,
                    TartVariableConstants.BitflagsData138,
                    VariableConstants.CalculateAlpha,
                    TartVariableConstants.DMAHeaterPowerCmd,
                    TartVariableConstants.DMAHeaterPowerMeas,
                    RheologyVariableConstants.RawPhaseDisplacement,
                    RheologyVariableConstants.RawPhaseDisplacement2,
                    RheologyVariableConstants.RawPhaseDisplacement3,
                    RheologyVariableConstants.RawPhaseDisplacement4,
                    RheologyVariableConstants.RawPhaseDisplacement5,
                    RheologyVariableConstants.RawPhaseDisplacement6,
                    RheologyVariableConstants.RawPhaseDisplacement7,
                    RheologyVariableConstants.RawPhaseDisplacement8,
                    RheologyVariableConstants.RawPhaseDisplacement9,
                    RheologyVariableConstants.RawPhaseOscForce,
                    RheologyVariableConstants.RawPhaseOscForce2,
                    RheologyVariableConstants.RawPhaseOscForce3,
                    RheologyVariableConstants.RawPhaseOscForce4,
                    RheologyVariableConstants.RawPhaseOscForce5,
                    RheologyVariableConstants.RawPhaseOscForce6,
                    RheologyVariableConstants.RawPhaseOscForce7,
                    RheologyVariableConstants.RawPhaseOscForce8,
                    RheologyVariableConstants.RawPhaseOscForce9,
                    TartVariableConstants.NXducerCompliancePhase,
                    TartVariableConstants.NXducerCompliancePhase2,
                    TartVariableConstants.NXducerCompliancePhase3,
                    TartVariableConstants.NXducerCompliancePhase4,
                    TartVariableConstants.NXducerCompliancePhase5,
                    TartVariableConstants.NXducerCompliancePhase6,
                    TartVariableConstants.NXducerCompliancePhase7,
                    TartVariableConstants.NXducerCompliancePhase8,
                    TartVariableConstants.NXducerCompliancePhase9,
                    TartVariableConstants.RsaMotorForcePhase,
                    TartVariableConstants.ScaleDispWaveData,
                    TartVariableConstants.ScaleForceWaveData,
                    TartVariableConstants.HumidBaromPress,
                    TartVariableConstants.HumidXferLineTemp,
                    TartVariableConstants.HumidSaturatorTemp,
                    TartVariableConstants.TempDmaAirCh,
                    TartVariableConstants.TempGcaBrdLnLevel,
                    TartVariableConstants.TempGcaBrdTankPress,
                    TartVariableConstants.TempGcaBrdHtrPwr
                };

                // Normal force is hidden only for DMA geometries running peak strain oscillation.
                // Other procedures on DMA still show it.
                if (isDMA && ProcedureType == ProcedureType.OscPeakStrain)
                {
                    suppressedForLessThanLevel3.Add(VariableConstants.NormalForce);
                }

                // Each geometry hides the other side's variables. DMA hides gap and dynamic normal
                // force, while any other geometry hides the DMA sample dimensions, which
                // InitializeStandardVariables only adds for DMA.
                if (isDMA)
                {
                    suppressedForLessThanLevel3.Add(VariableConstants.Gap);
                    suppressedForLessThanLevel3.Add(VariableConstants.DynNormalForce);
                }
                else
                {
                    suppressedForLessThanLevel3.Add(TartVariableConstants.DMAPosition);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.DMALength);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.DMAThickness);
                }

                // DMA geometries also hide the transducer range, the stiffness values, the
                // transducer compliance values with their numbered variants, and the RSA
                // transducer data.
                if (isDMA)
                {
                    suppressedForLessThanLevel3.Add(TartVariableConstants.AresG2TransducerRange);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerStiffness);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerStiffness);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance2);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance3);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance4);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance5);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance6);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance7);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance8);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.XducerCompliance9);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance2);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance3);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance4);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance5);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance6);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance7);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance8);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.NXducerCompliance9);
                    suppressedForLessThanLevel3.Add(TartVariableConstants.TransRsaCplData);
                }

                // Contains does a linear Guid comparison over the list. A Guid that appears more
                // than once still gives the same true result.
                if (suppressedForLessThanLevel3.Contains(variable))
                    retVal = true;
            }

            // Reaches here with false whenever the user level skipped the check or the variable
            // was not found.
            return retVal;
        }
    }
}

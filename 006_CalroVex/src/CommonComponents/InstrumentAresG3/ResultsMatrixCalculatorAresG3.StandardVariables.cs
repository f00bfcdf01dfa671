/*
 * Builds the list of standard variables for the end-of-procedure data tables and the visible
 * variable record, and decides which engineering variables to hide from ordinary users.
 * InitializeStandardVariables starts from the base class's set. It then appends entries chosen by
 * the configuration flags (isDMA, isInterfacial, isPressureCell, isRSAOrDMA), and after that by
 * ProcedureType and, for steady ramps, by RampType. IsSuppressedEngineeringVariable reads the same
 * isDMA flag and ProcedureType. Geometry variables that are offered as standard variables on a DMA
 * setup are therefore suppressed on every other setup for users below the Factory, Eng and Debug
 * levels.
 */
using CalroVex.CommonComponents.RheologyGeneral;
using System.Collections.Generic;
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Class that creates the standard variables for the data tables at end of procedure and visible variable record. 
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Each configuration block below is tested on its own, so several can add entries in one
        /// call. For example, a DMA setup with a pressure cell gets the four DMA entries plus
        /// CellPressure. The procedure switch then adds its own entries on top.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // The base set is built first, so everything added here comes after whatever the base
            // class produced.
            base.InitializeStandardVariables();

            if (isDMA) //For DMA and RSA's AxialPosition variables.
            {
                this.AddStandardVariable(TartVariableConstants.DMAPosition);

                this.AddStandardVariable(TartVariableConstants.DMALength);

                this.AddStandardVariable(TartVariableConstants.DMAThickness);

                // The humidity control setpoint is offered only inside the DMA block, together
                // with the DMA geometry variables.
                this.AddStandardVariable(TartVariableConstants.HumidCtrlSetpt);
            }

            // Interfacial setups get interfacial versions of the stress, modulus, viscosity and
            // compliance variables. They go through AddStandardVariable, like the other
            // flag-driven blocks.
            if (isInterfacial)
            {
                this.AddStandardVariable(RheologyVariableConstants.ShearStressInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.OscillatoryStressInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.GPrimeInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.GDoublePrimeInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.GStarInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.ModulusInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.TransientViscosityInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.ViscosityInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.EtaStarInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.ComplianceInterfacial);
                this.AddStandardVariable(RheologyVariableConstants.RecoverableComplianceInterfacial);
            }

            // CellPressure depends only on the pressure-cell flag, whatever the procedure type.
            if (isPressureCell)
            {
                this.AddStandardVariable(RheologyVariableConstants.CellPressure);
            }

            // From here on, entries are added straight to StandardVariables rather than through
            // AddStandardVariable. Any procedure type without a case, like Startup, adds nothing
            // beyond the entries above.
            switch (this.ProcedureType)
            {
                // Two-frequency superposition adds the oscillatory axial displacement and
                // oscillatory force channels.
                case ProcedureType.TwoFrequencySuperposition:
                    StandardVariables.Add(RheologyVariableConstants.OscAxialDisp);
                    StandardVariables.Add(RheologyVariableConstants.OscForce);
                    break;

                // OSP adds transducer displacement and force magnitudes, shear and extensional
                // stress and strain, and the two strain-zone variables.
                case ProcedureType.OSP:
                    StandardVariables.Add(TartVariableConstants.TransDispMagData);
                    StandardVariables.Add(TartVariableConstants.TransForceMagData);

                    StandardVariables.Add(RheologyVariableConstants.OspStress);
                    StandardVariables.Add(RheologyVariableConstants.OspStrain);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalStress);
                    StandardVariables.Add(TartVariableConstants.OspExtensionalStrain);
                    StandardVariables.Add(VariableConstants.StrainZone);
                    StandardVariables.Add(VariableConstants.ExtensionalStrainZone);
                    break;

                case ProcedureType.RampSteady:
                    // RampType is an integer, so it is compared with the ControlledRampType values
                    // cast to Int32. There is no default case, so only the four controlled ramp
                    // types add anything. Every other steady ramp adds nothing here.
                    switch (this.RampType)
                    {
                        case (Int32)TransientRampBase.ControlledRampType.CONTROLLED_STRESS_RAMP:
                        case (Int32)TransientRampBase.ControlledRampType.CONTROLLED_NORMAL_STRESS_RAMP:
                        case (Int32)TransientRampBase.ControlledRampType.CONTROLLED_FORCE_RAMP:
                        case (Int32)TransientRampBase.ControlledRampType.CONTROLLED_EXT_STRESS_RAMP:
                            // This uses isRSAOrDMA, not isDMA. An RSA-or-DMA setup records the
                            // transducer force magnitude, and any other setup records the steady
                            // normal force instead.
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

                // A frequency strain oscillation adds harmonic data: harmonic index, intensity and
                // phase, plus oscillatory stress and strain with their raw phase channels.
                case ProcedureType.FreqStrainOsc:
                    StandardVariables.Add(VariableConstants.Harmonic);

                    StandardVariables.Add(VariableConstants.OscillatoryStress);
                    StandardVariables.Add(RheologyVariableConstants.RawPhaseTorque);
                    StandardVariables.Add(VariableConstants.HarmonicIntensity);
                    StandardVariables.Add(RheologyVariableConstants.HarmonicPhase);
                    StandardVariables.Add(VariableConstants.OscillatoryStrain);
                    StandardVariables.Add(RheologyVariableConstants.RawPhaseDisplacement);
                    break;

                // MAOS adds frequency, stress, strain, time and temperature, plus the large-strain
                // and minimum-strain moduli and viscosities, Q value, stiffening and thickening
                // parameters, and the third-order Chebyshev intensities.
                case ProcedureType.MAOS:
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

                case ProcedureType.Startup:
                    break;
            }
        }

        /// <summary>
        /// Suppress certain engineering variable unless the exe is in right mode
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public override bool IsSuppressedEngineeringVariable(Guid variable)
        {
            // The default is false. A user at the Factory, Eng or Debug level never enters the
            // block below, so nothing is suppressed for them.
            bool returnValue = false;

            // UserLevel is read from the running application at the moment of the call, so the
            // answer can change if the user level changes.
            if (CalroVex.Utils.MainApp.App.UserLevel != Utils.UserLevels.Factory
                && CalroVex.Utils.MainApp.App.UserLevel != Utils.UserLevels.Eng
                && CalroVex.Utils.MainApp.App.UserLevel != Utils.UserLevels.Debug)
            {
                // The list is rebuilt on every call. This lets it reflect the current isDMA flag
                // and ProcedureType. Listing a Guid more than once does not change the result,
                // because only membership is tested.
                List<Guid> suppressedEngList = new List<Guid>(new Guid[]
                            { TartVariableConstants.ADGainIndex,                                      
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
                              TartVariableConstants.TempGcaBrdHtrPwr});

                // Only DMA setups running an OSP procedure also hide NormalForce. A DMA setup on
                // any other procedure leaves it visible.
                if (isDMA && ProcedureType == ProcedureType.OSP)
                {
                    suppressedEngList.Add(VariableConstants.NormalForce);
                }

                // On a DMA setup, Gap and DynNormalForce are hidden. Otherwise the DMA geometry
                // variables are hidden. These are the same three that InitializeStandardVariables
                // adds only when isDMA is set.
                if (isDMA)
                {
                    suppressedEngList.Add(VariableConstants.Gap);
                    suppressedEngList.Add(VariableConstants.DynNormalForce);
                }
                else
                {
                    // DMA positions are suppressed for anything but DMA configurations
                    suppressedEngList.Add(TartVariableConstants.DMAPosition);
                    suppressedEngList.Add(TartVariableConstants.DMALength);
                    suppressedEngList.Add(TartVariableConstants.DMAThickness);
                }

                // DMA setups also hide the transducer range, stiffness, the numbered shear and
                // normal compliance entries, and the RSA compliance data. Non-DMA setups keep
                // these visible.
                if (isDMA)
                {
                    suppressedEngList.Add(TartVariableConstants.AresG2TransducerRange);
                    suppressedEngList.Add(TartVariableConstants.XducerStiffness);
                    suppressedEngList.Add(TartVariableConstants.NXducerStiffness);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance2);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance3);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance4);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance5);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance6);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance7);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance8);
                    suppressedEngList.Add(TartVariableConstants.XducerCompliance9);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance2);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance3);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance4);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance5);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance6);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance7);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance8);
                    suppressedEngList.Add(TartVariableConstants.NXducerCompliance9);
                    suppressedEngList.Add(TartVariableConstants.TransRsaCplData);
                }

                // This is a linear membership test on the assembled list. Example: a user below
                // Eng level on a non-DMA setup asking about DMALength gets true. The same user on
                // a DMA setup gets false, because DMALength is added only in the non-DMA branch.
                if (suppressedEngList.Contains(variable))
                {
                    returnValue = true;
                }
            }

            // Only a variable found in the list, for a user outside the three privileged levels,
            // returns true.
            return returnValue;
        }
    }
    //class ResultsMatrixCalculatorAresG3
}

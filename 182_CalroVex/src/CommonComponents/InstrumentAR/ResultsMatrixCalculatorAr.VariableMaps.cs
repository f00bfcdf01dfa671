/*
 * Builds the AR results calculator's table of which stored variables and result-file objects each
 * derived variable is computed from. The one method clears the maps, makes a long series of
 * PopulateVariablesRequiredBy calls that each name a derived variable first and its inputs after
 * it, and finally hands over to the base class. Which calls run depends on state held on the
 * class: the interfacial, axial, TMA, linear-oscillation-transient and pressure-cell flags,
 * IsLinear, IsConstantsFree, the procedure and ramp type, and the runtime type of the geometry.
 * Many targets are also inputs to later targets, so the entries form chains for time, oscillatory
 * shear, extensional, optics and dielectric quantities.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using Publics = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// ClearVariableMaps comes first so this run's entries start from cleared maps instead of
        /// being added to what an earlier run left, and base.PopulateVariableMaps comes last, after
        /// every instrument-specific entry has been made.
        /// </summary>
        protected override void PopulateVariableMaps()
        {
            ClearVariableMaps();

            // Time forms a chain: ExperimentTimeSeconds needs TimeSeconds and the file scalars,
            // and TimeSeconds needs ZoneTimeSeconds and the zone scalars, so experiment time is
            // linked to zone time two levels down.
            PopulateVariablesRequiredBy( VariableConstants.TimeSeconds,
                                        VariableConstants.ZoneTimeSeconds,
                                        ResultsFileMonitorableObjects.ZoneScalars);

            PopulateVariablesRequiredBy( VariableConstants.ExperimentTimeSeconds,
                                        VariableConstants.TimeSeconds,
                                        ResultsFileMonitorableObjects.FileScalars);

            PopulateVariablesRequiredBy( VariableConstants.ZoneTimeSeconds,
                                        Guid.Empty);


            // Oscillatory shear and torque ratio mappings are made only for non-interfacial tests,
            // which call PopulateInterfacialVariables instead. The normal stress, shear rate and
            // strain block further down sits outside this branch, so it can still apply to
            // interfacial tests.
            if (!_isInterfacial)
            {
                // Steady shear stress from torque is mapped only when the test is neither linear
                // nor constants-free. The per-zone version, with the zone scalars as an extra
                // input, is added only for non-axial tests. For example, a non-linear test with
                // constants that is not axial gets both ShearStress and ShearStressZone, while an
                // axial one gets ShearStress alone.
                if (!IsLinear && !IsConstantsFree)
                {
                    PopulateVariablesRequiredBy(
                        VariableConstants.ShearStress,
                        VariableConstants.Torque,
                        ResultsFileMonitorableObjects.Geometry);
                    if (!_isAxial)
                    {
                        PopulateVariablesRequiredBy(
                            VariableConstants.ShearStressZone,
                            VariableConstants.Torque,
                            ResultsFileMonitorableObjects.Geometry,
                            ResultsFileMonitorableObjects.ZoneScalars);
                    }
                }
            
                // OscillatoryStress and OscillatoryStrain lean on each other: stress needs GStar
                // and the commanded strain, while strain needs stress and GStar.
                // OscillatoryStrainCommanded is mapped further down, outside this branch, from the
                // oscillatory displacement and the strain constant.
                PopulateVariablesRequiredBy(
                    VariableConstants.OscillatoryStress,
                    VariableConstants.GStar,
                    VariableConstants.OscillatoryStrainCommanded);

                // The sample's oscillatory torque is derived back from oscillatory stress and the
                // geometry. This is the opposite direction to OscillatoryStressCommanded, which is
                // derived from oscillatory torque.
                PopulateVariablesRequiredBy(
                    ARVariableConstants.OscillatoryTorqueSample,
                    VariableConstants.OscillatoryStress,
                    ResultsFileMonitorableObjects.Geometry);

                PopulateVariablesRequiredBy(
                    VariableConstants.OscillatoryStrain,
                    VariableConstants.OscillatoryStress,
                    VariableConstants.GStar);

                PopulateVariablesRequiredBy(
                    VariableConstants.OscillatoryStressCommanded,
                    VariableConstants.OscillatoryTorque,
                    ResultsFileMonitorableObjects.Geometry);

                // GDoublePrime and GPrime take the same six inputs: displacement, torque, raw
                // phase, angular frequency, gap and geometry. Editing one list without the other
                // leaves the two moduli resting on different inputs.
                PopulateVariablesRequiredBy(
                    VariableConstants.GDoublePrime,
                    VariableConstants.OscillatoryDisplacement,
                    VariableConstants.OscillatoryTorque,
                    VariableConstants.RawPhase,
                    VariableConstants.AngularFrequency,
                    VariableConstants.Gap,
                    ResultsFileMonitorableObjects.Geometry);

                PopulateVariablesRequiredBy(
                    VariableConstants.GPrime,
                    VariableConstants.OscillatoryDisplacement,
                    VariableConstants.OscillatoryTorque,
                    VariableConstants.RawPhase,
                    VariableConstants.AngularFrequency,
                    VariableConstants.Gap,
                    ResultsFileMonitorableObjects.Geometry);

                // The torque ratio entries are requested only inside this non-interfacial branch.
                PopulateTorqueRatioVariables();
            }
            else
            {
                PopulateInterfacialVariables();
            }
            // Normal stress, shear rate and strain are mapped from raw normal force, velocity and
            // displacement, the last two through the strain constant. Like the shear stress block,
            // this needs a test that is neither linear nor constants-free, and StrainZone is again
            // skipped for axial tests.
            if (!IsLinear && !IsConstantsFree)
            {
                PopulateVariablesRequiredBy(VariableConstants.NormalStress,
                                            VariableConstants.NormalForce,
                                            ResultsFileMonitorableObjects.Geometry);

                PopulateVariablesRequiredBy(VariableConstants.ShearRate,
                                            VariableConstants.Velocity,
                                            RheologyVariableConstants.StrainConstant);

                PopulateVariablesRequiredBy(VariableConstants.Strain,
                                            VariableConstants.Displacement,
                                            RheologyVariableConstants.StrainConstant);
                if (!_isAxial)
                {
                    PopulateVariablesRequiredBy( VariableConstants.StrainZone,
                                                VariableConstants.Displacement,
                                                RheologyVariableConstants.StrainConstant,
                                                ResultsFileMonitorableObjects.ZoneScalars);
                }
            }

            // Commanded oscillatory strain gets its entry whatever the test type, flags or
            // procedure.
            PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrainCommanded,
                                        VariableConstants.OscillatoryDisplacement,
                                        RheologyVariableConstants.StrainConstant);

            // RecoverableCompliance needs RecoverableStrain, which needs Strain, with the zone
            // scalars at both steps. These two entries are made for every test, but Strain has an
            // entry of its own only on the non-linear, non-constants-free path above.
            PopulateVariablesRequiredBy(VariableConstants.RecoverableStrain,
                                        VariableConstants.Strain,
                                        ResultsFileMonitorableObjects.ZoneScalars);

            PopulateVariablesRequiredBy(VariableConstants.RecoverableCompliance,
                                        VariableConstants.RecoverableStrain,
                                        ResultsFileMonitorableObjects.ZoneScalars);

            // Linear tests with constants get the extensional set. For example, a linear test that
            // is not axial, TMA or transient gets HenckyStrain, HenckyRate, ExtensionalViscosity
            // and ExtensionalForce. It then gets ExtensionalStress from torque, geometry,
            // procedure and HenckyStrain, and ExtensionalStrain from the gap.
            if (IsLinear && !IsConstantsFree)
            {
                // Hencky strain and rate, extensional viscosity and extensional force are mapped
                // only when the test is not axial.
                if (!_isAxial)
                {
                    PopulateVariablesRequiredBy(VariableConstants.HenckyStrain,
                                                VariableConstants.DisplacementZone,
                                                ResultsFileMonitorableObjects.Geometry);

                    PopulateVariablesRequiredBy(VariableConstants.HenckyRate,
                                                VariableConstants.Velocity,
                                                ResultsFileMonitorableObjects.Geometry);

                    // ExtensionalViscosity depends on ExtensionalStress, whose own inputs are
                    // chosen in the three-way branch just below.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalViscosity,
                                                VariableConstants.ExtensionalStress,
                                                VariableConstants.HenckyRate);

                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalForce,
                                                VariableConstants.Torque,
                                                ResultsFileMonitorableObjects.Geometry);
                }

                // Only one ExtensionalStress source is used. Axial or TMA mode takes normal force
                // and wins even when the transient flag is also set. Failing that, a linear
                // oscillation transient takes its own force variable. Otherwise torque is used,
                // together with the procedure object and HenckyStrain.
                if (_isAxial || _isTmaMode)
                {
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress,
                                                VariableConstants.NormalForce,
                                                ResultsFileMonitorableObjects.Geometry);
                }
                else if (_isLinearOscTransient)
                {
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress,
                                                ARVariableConstants.ARLinearOscTransientForce,
                                                ResultsFileMonitorableObjects.Geometry);
                }
                else
                {
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress,
                                                VariableConstants.Torque,
                                                ResultsFileMonitorableObjects.Geometry,
                                                ResultsFileMonitorableObjects.Procedure,
                                                VariableConstants.HenckyStrain);
                }

                // HasOldLinearOscillationVariables picks the names that supply force and
                // amplitude: ExtensionalOscillatoryForce and ExtensionalOscillatoryAmplitude when
                // true, OscForce and OscAxialDisp when false. EPrime and EDoublePrime below make
                // the same choice, so all four entries read from one naming scheme.
                PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStress,
                                            HasOldLinearOscillationVariables ?
                                                VariableConstants.ExtensionalOscillatoryForce
                                            :   RheologyVariableConstants.OscForce,
                                            ResultsFileMonitorableObjects.Geometry);

                PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStrain,
                                            HasOldLinearOscillationVariables ?
                                                VariableConstants.ExtensionalOscillatoryAmplitude
                                            :   RheologyVariableConstants.OscAxialDisp,
                                            ResultsFileMonitorableObjects.Geometry);

                // Extensional strain and its zone form take the transient position variable for a
                // linear oscillation transient and the gap otherwise, each together with the
                // geometry.
                if (_isLinearOscTransient)
                {
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain,
                                                ARVariableConstants.ARLinearOscTransientPosition,
                                                ResultsFileMonitorableObjects.Geometry);
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrainZone,
                                                ARVariableConstants.ARLinearOscTransientPosition,
                                                ResultsFileMonitorableObjects.Geometry);
                }
                else 
                {
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain,
                                                VariableConstants.Gap,
                                                ResultsFileMonitorableObjects.Geometry);
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrainZone,
                                                VariableConstants.Gap,
                                                ResultsFileMonitorableObjects.Geometry);
                }


                // EPrime and EDoublePrime share amplitude, force, geometry and RawPhase as inputs.
                // Delta is then mapped from the two of them.
                PopulateVariablesRequiredBy(VariableConstants.EPrime,
                                            HasOldLinearOscillationVariables ?
                                                VariableConstants.ExtensionalOscillatoryAmplitude
                                            :   RheologyVariableConstants.OscAxialDisp,
                                            HasOldLinearOscillationVariables ?
                                                VariableConstants.ExtensionalOscillatoryForce
                                            :   RheologyVariableConstants.OscForce,
                                            ResultsFileMonitorableObjects.Geometry,
                                            VariableConstants.RawPhase);

                PopulateVariablesRequiredBy(VariableConstants.EDoublePrime,
                                            HasOldLinearOscillationVariables ?
                                                VariableConstants.ExtensionalOscillatoryAmplitude
                                            :   RheologyVariableConstants.OscAxialDisp,
                                            HasOldLinearOscillationVariables ?
                                                VariableConstants.ExtensionalOscillatoryForce
                                            :   RheologyVariableConstants.OscForce,
                                            ResultsFileMonitorableObjects.Geometry,
                                            VariableConstants.RawPhase);

                PopulateVariablesRequiredBy(VariableConstants.Delta,
                                            VariableConstants.EPrime,
                                            VariableConstants.EDoublePrime);

                // DeltaLength relates the current gap to the gap recorded at test start.
                PopulateVariablesRequiredBy(VariableConstants.DeltaLength,
                                            VariableConstants.Gap,
                                            VariableConstants.GapAtTestStart);

                // The procedure's oscillatory axial strain and its percent form share the same two
                // inputs: the procedure axial displacement and the gap.
                PopulateVariablesRequiredBy(ARVariableConstants.ArProcedureOscillatoryAxialStrain,
                                            ARVariableConstants.ArProcedureOscillatoryAxialDisplacement,
                                            VariableConstants.Gap);

                PopulateVariablesRequiredBy(ARVariableConstants.ArProcedureOscillatoryAxialStrainPercent,
                                            ARVariableConstants.ArProcedureOscillatoryAxialDisplacement,
                                            VariableConstants.Gap);
            }

            // This block runs whether or not the test is linear. When an axial or TMA test is also
            // linear with constants, ExtensionalStress is passed here a second time with the same
            // inputs as above. ExtensionalStrain is passed again with Gap alone, after already
            // being passed with Gap and the geometry.
            if (_isAxial || _isTmaMode)
            {
                PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain,
                                            VariableConstants.Gap);
                PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress,
                                            VariableConstants.NormalForce,
                                            ResultsFileMonitorableObjects.Geometry);
            }

            // The high sensitivity pressure cell's pressure is mapped from normal force alone,
            // with no geometry input.
            if (_isHighSensitivityPressureCell)
            {
                PopulateVariablesRequiredBy( ARVariableConstants.ArHspcCellPressure,
                                            VariableConstants.NormalForce);
            }

            // Optics mappings apply only to the oscillatory step optics procedure. Double
            // concentric cylinders take shear-modulus G names, parallel plate and manual geometry
            // take extensional E names, and any other geometry gets no entries from the inner
            // block.
            if (ProcedureType == ProcedureType.ProcedureOscillatoryStepOptics)
            {
                if (geometry is ArOspDoubleConcentricCylinders ||
                    geometry is ArParallelPlate ||
                    geometry is ArManualGeometry)
                {
                    if (geometry is ArOspDoubleConcentricCylinders)
                    {
                        // Strain and stress come from the optics displacement and force magnitudes
                        // with the geometry. GPrime and GDoublePrime add RawPhaseOsp. GStar is
                        // built from those two, and EtaStar from GStar and angular frequency.
                        PopulateVariablesRequiredBy(
                            Publics.OspOscillatoryStrain,
                            Publics.OspDynDispMagData,
                            ResultsFileMonitorableObjects.Geometry);

                        PopulateVariablesRequiredBy(
                            Publics.OspOscillatoryStress,
                            Publics.OspDynForceMagData,
                            ResultsFileMonitorableObjects.Geometry);

                        PopulateVariablesRequiredBy(
                            Publics.OspGStar,
                            Publics.OspGPrime,
                            Publics.OspGDoublePrime);

                        PopulateVariablesRequiredBy(
                            Publics.OspEtaStar,
                            Publics.OspGStar,
                            VariableConstants.AngularFrequency);

                        PopulateVariablesRequiredBy(
                            Publics.OspGPrime,
                            Publics.OspDynDispMagData,
                            Publics.OspDynForceMagData,
                            ARVariableConstants.RawPhaseOsp,
                            ResultsFileMonitorableObjects.Geometry);

                        PopulateVariablesRequiredBy(
                            Publics.OspGDoublePrime,
                            Publics.OspDynDispMagData,
                            Publics.OspDynForceMagData,
                            ARVariableConstants.RawPhaseOsp,
                            ResultsFileMonitorableObjects.Geometry);
                    }
                    else
                    {
                        // This follows the same pattern as the cylinder path with E names: strain
                        // and stress come from the magnitudes, EPrime and EDoublePrime add
                        // RawPhaseOsp, EStar comes from those two, and the extensional eta star
                        // from EStar and angular frequency.
                        PopulateVariablesRequiredBy(
                            Publics.OspExtensionalOscillatoryStrain,
                            Publics.OspDynDispMagData,
                            ResultsFileMonitorableObjects.Geometry);

                        PopulateVariablesRequiredBy(
                            Publics.OspExtensionalOscillatoryStress,
                            Publics.OspDynForceMagData,
                            ResultsFileMonitorableObjects.Geometry);

                        PopulateVariablesRequiredBy(
                            Publics.OspEStar,
                            Publics.OspEPrime,
                            Publics.OspEDoublePrime);

                        PopulateVariablesRequiredBy(
                            Publics.OspExtensionalEtaStar,
                            Publics.OspEStar,
                            VariableConstants.AngularFrequency);

                        PopulateVariablesRequiredBy(
                            Publics.OspEPrime,
                            Publics.OspDynDispMagData,
                            Publics.OspDynForceMagData,
                            ARVariableConstants.RawPhaseOsp,
                            ResultsFileMonitorableObjects.Geometry);

                        PopulateVariablesRequiredBy(
                            Publics.OspEDoublePrime,
                            Publics.OspDynDispMagData,
                            Publics.OspDynForceMagData,
                            ARVariableConstants.RawPhaseOsp,
                            ResultsFileMonitorableObjects.Geometry);
                    }

                    // The optics delta is mapped from the G' and G'' names on the double concentric
                    // cylinders path and from the E values on the plate and manual path.
                    PopulateVariablesRequiredBy(
                        Publics.OspDelta,
                        geometry is ArOspDoubleConcentricCylinders ?
                            Publics.OspGPrime
                        :   Publics.OspEPrime,
                        geometry is ArOspDoubleConcentricCylinders ?
                            Publics.OspGDoublePrime
                        :   Publics.OspEDoublePrime);

                    // Tan delta is taken from the delta entry just made, so both geometry paths
                    // share this one entry.
                    PopulateVariablesRequiredBy(
                        Publics.OspTanDelta,
                        Publics.OspDelta);
                }

                // The 2D set needs the double concentric cylinders and one of the listed ramp type
                // values. Because it is nested in the optics procedure check, other procedures
                // never reach it.
                if (geometry is ArOspDoubleConcentricCylinders &&
                    (RampType == 2 ||
                    RampType == 3 ||
                    RampType == 1 ||
                    RampType == 11 ||
                    RampType == 9))
                {
                    // The 2D strain, stress and orientation angle each combine an optics value
                    // with its rheometer counterpart, for example OspOscillatoryStrain with
                    // OscillatoryStrain.
                    PopulateVariablesRequiredBy(
                        Publics.OspOscillatoryStrain2D,
                        Publics.OspOscillatoryStrain,
                        VariableConstants.OscillatoryStrain);

                    PopulateVariablesRequiredBy(
                        Publics.OspOscillatoryStress2D,
                        Publics.OspOscillatoryStress,
                        VariableConstants.OscillatoryStress);

                    PopulateVariablesRequiredBy(
                        Publics.OspOrientationAngle,
                        Publics.OspOscillatoryStrain,
                        VariableConstants.OscillatoryStrain);

                    // The direction is reversed from the 1D entries: Delta2D is taken from
                    // TanDelta2D, which comes from GPrime2D and GDoublePrime2D, whereas
                    // OspTanDelta is taken from OspDelta.
                    PopulateVariablesRequiredBy(
                        Publics.OspDelta2D,
                        Publics.OspTanDelta2D);

                    PopulateVariablesRequiredBy(
                        Publics.OspTanDelta2D,
                        Publics.OspGPrime2D,
                        Publics.OspGDoublePrime2D);

                    PopulateVariablesRequiredBy(
                        Publics.OspGStar2D,
                        Publics.OspGPrime2D,
                        Publics.OspGDoublePrime2D);

                    PopulateVariablesRequiredBy(
                        Publics.OspEtaStar2D,
                        Publics.OspGStar2D,
                        VariableConstants.AngularFrequency);

                    // GPrime2D and GDoublePrime2D each draw on five inputs: the rheometer strain
                    // and modulus, the optics strain and modulus, and the 2D strain.
                    PopulateVariablesRequiredBy(
                        Publics.OspGPrime2D,
                        VariableConstants.OscillatoryStrain,
                        VariableConstants.GPrime,
                        Publics.OspOscillatoryStrain,
                        Publics.OspGPrime,
                        Publics.OspOscillatoryStrain2D);

                    PopulateVariablesRequiredBy(
                        Publics.OspGDoublePrime2D,
                        VariableConstants.OscillatoryStrain,
                        VariableConstants.GDoublePrime,
                        Publics.OspOscillatoryStrain,
                        Publics.OspGDoublePrime,
                        Publics.OspOscillatoryStrain2D);
                }
            }

            // Transient optics entries need the transient step optics procedure and ramp type 7 or
            // 8. The optics stress uses the steady normal force rather than an optics force
            // magnitude.
            if (ProcedureType == ProcedureType.ProcedureTransientStepOptics &&
                (RampType == 7 ||
                RampType == 8))
            {
                PopulateVariablesRequiredBy(
                    Publics.OspStrain,
                    Publics.OspTransDispMagData,
                    ResultsFileMonitorableObjects.Geometry);

                PopulateVariablesRequiredBy(
                    Publics.OspStress,
                    VariableConstants.StdyNormalForce,
                    ResultsFileMonitorableObjects.Geometry);
            }

            if (ProcedureType == ProcedureType.ProcedureCapillaryDrive &&
                RampType == 2 /* PowderFlowability Speed Ramp */)
            {

                // Tip speed and helix angle take identical inputs: zone time, gap, velocity and
                // the geometry.
                PopulateVariablesRequiredBy(
                    Publics.PowderFlowabilityTipSpeed,
                    VariableConstants.ZoneTimeSeconds,
                    VariableConstants.Gap,
                    VariableConstants.Velocity,
                    ResultsFileMonitorableObjects.Geometry);

                PopulateVariablesRequiredBy(
                    Publics.PowderFlowabilityHelixAngle,
                    VariableConstants.ZoneTimeSeconds,
                    VariableConstants.Gap,
                    VariableConstants.Velocity,
                    ResultsFileMonitorableObjects.Geometry);
            }

            // The dielectric entries have no condition. Capacitance, loss tangent and
            // DetaSetupBits give the parallel and series capacitances, which then feed the
            // impedance, reactance, resistance, admittance, susceptance and conductance entries,
            // each of those also taking the dielectric frequency.
            PopulateVariablesRequiredBy(VariableConstants.CapacitanceInParallel, VariableConstants.Capacitance, VariableConstants.DELossTangent, Publics.DetaSetupBits);
            PopulateVariablesRequiredBy(VariableConstants.CapacitanceInSeries, VariableConstants.Capacitance, VariableConstants.DELossTangent, Publics.DetaSetupBits);

            // Series capacitance feeds impedance, series reactance and series resistance, while
            // parallel capacitance feeds admittance, susceptance, parallel resistance and parallel
            // conductance. Only reactance and susceptance leave out the loss tangent.
            PopulateVariablesRequiredBy(VariableConstants.Impedance, VariableConstants.CapacitanceInSeries, VariableConstants.DELossTangent, VariableConstants.DEFrequency);
            PopulateVariablesRequiredBy(VariableConstants.ReactanceInSeries, VariableConstants.CapacitanceInSeries, VariableConstants.DEFrequency);
            PopulateVariablesRequiredBy(VariableConstants.ResistanceInParallel, VariableConstants.CapacitanceInParallel, VariableConstants.DELossTangent, VariableConstants.DEFrequency);
            PopulateVariablesRequiredBy(VariableConstants.ResistanceInSeries, VariableConstants.
                                        CapacitanceInSeries, VariableConstants.DELossTangent, VariableConstants.DEFrequency);
            PopulateVariablesRequiredBy(VariableConstants.Admittance, VariableConstants.CapacitanceInParallel, VariableConstants.DELossTangent, VariableConstants.DEFrequency);
            PopulateVariablesRequiredBy(VariableConstants.Susceptance, VariableConstants.CapacitanceInParallel, VariableConstants.DEFrequency);

            PopulateVariablesRequiredBy(VariableConstants.ConductanceInParallel, VariableConstants.CapacitanceInParallel, VariableConstants.DEFrequency, VariableConstants.DELossTangent);

            PopulateVariablesRequiredBy(VariableConstants.Conductivity, VariableConstants.Conductance, ResultsFileMonitorableObjects.Geometry);
            // Resistivity lists both the parallel and the series resistance, together with
            // DetaSetupBits and the geometry.
            PopulateVariablesRequiredBy(VariableConstants.Resistivity, VariableConstants.ResistanceInParallel, VariableConstants.ResistanceInSeries, Publics.DetaSetupBits, ResultsFileMonitorableObjects.Geometry);

            // The base class's own mapping step runs only after every entry above has been made.
            base.PopulateVariableMaps();
        }
    }
}

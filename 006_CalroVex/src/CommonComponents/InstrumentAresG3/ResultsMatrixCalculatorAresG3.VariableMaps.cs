/*
 * Builds the dependency map for derived results: one override calls PopulateVariablesRequiredBy
 * once per result, naming the raw channels, other results and file objects (Geometry, Sample,
 * Procedure, ZoneScalars, FileScalars) it draws on, then calls the base method. Configuration
 * flags, ProcedureType, RampType, the runtime type of geometry and the file's instrument type
 * decide which entries are made. Results chain through each other. For example, OscillatoryTorque
 * leads to OscillatoryStressInterfacial, then EtaStarInterfacial, then GPrimeInterfacial. Keys
 * such as Delta, ExtensionalStress and the harmonic phase angles take their inputs from whichever
 * branch applies, and some get more than one entry. Only the flow-parallel block also adds to
 * VariablesToBackCalculate.
 */
using System;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Drawing.Printing;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Result-dependency map for this instrument family. Each PopulateVariablesRequiredBy call
    /// names a derived result first and then the signals, settings and file objects it is worked
    /// out from. Which results appear, and from which sources, depends on the flags and types read
    /// below.
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// This class registers its entries before calling the base method at the end. The base
        /// class's entries are therefore added after the ones here.
        /// </summary>
        protected override void PopulateVariableMaps()
        {
            // In a shear sandwich, strain, oscillatory strain and shear stress come from the
            // linear transducer channels and the geometry. Otherwise they come from the rotational
            // displacement and torque with the strain constant.
            if (!isShearSandwich)
            {
                // Strain and ShearRate, which is registered further down, share StrainConstant as
                // their scale. Strain uses the displacement channel and ShearRate the velocity
                // channel. HenckyStrain, registered later, lists exactly these same two inputs.
                PopulateVariablesRequiredBy(VariableConstants.Strain, VariableConstants.Displacement
                                                                    , RheologyVariableConstants.StrainConstant);
                // The zone form adds ZoneScalars to the plain Strain inputs, so it has one more
                // input to satisfy than Strain itself.
                PopulateVariablesRequiredBy(VariableConstants.StrainZone, VariableConstants.Displacement
                                                                        , RheologyVariableConstants.StrainConstant
                                                                        , ResultsFileMonitorableObjects.ZoneScalars);
                // Oscillatory strain follows the same pattern as Strain: one displacement
                // amplitude scaled by StrainConstant, with no geometry object listed.
                PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrain, VariableConstants.OscillatoryDisplacement
                                                                               , RheologyVariableConstants.StrainConstant);
                // The commanded form swaps the measured oscillatory displacement for the commanded
                // one. The scale input is unchanged, so measured and commanded strain differ only
                // in their displacement source.
                PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrainCommanded, VariableConstants.OscillatoryDisplacementCommanded
                                                                                        , RheologyVariableConstants.StrainConstant);
                // A linear instrument gets ExtensionalStrain registered here and again in the
                // axial or non-axial branch below. It also gets ExtensionalStress registered again
                // further down. What a second registration for the same result does is decided by
                // PopulateVariablesRequiredBy.
                if (base.IsLinear)
                {
                    // ExtensionalStress here pairs the steady normal force with geometry. The same
                    // pair is listed again further down for a linear instrument in the RSA-or-DMA
                    // branch, and for an axial fixture outside it.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, VariableConstants.StdyNormalForce
                                                , ResultsFileMonitorableObjects.Geometry);
                    // This linear-instrument entry uses the transducer displacement without the
                    // gap. The non-axial entry below lists the same two inputs plus the gap, and
                    // the axial one swaps the transducer displacement for the gap.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain, TartVariableConstants.TransDispMagData
                                                , ResultsFileMonitorableObjects.Geometry);
                }

                // The axial form uses the gap. The non-axial form of ExtensionalStrain uses the
                // transducer displacement as well as the gap, but its zone form drops the gap.
                if (isAxial)
                {
                    // For axial fixtures the extensional strain is based on the gap channel and
                    // geometry only, with no transducer displacement listed.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain, VariableConstants.Gap
                                                , ResultsFileMonitorableObjects.Geometry);
                    // The axial zone form lists the same inputs as the plain axial form and does
                    // not add ZoneScalars, unlike StrainZone above.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrainZone, VariableConstants.Gap
                                            , ResultsFileMonitorableObjects.Geometry);
                }
                else
                {
                    // Example: a linear, non-axial setup outside the shear sandwich lists
                    // ExtensionalStrain twice from the transducer displacement. The first entry,
                    // in the linear block, has geometry only. This entry adds the gap.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain, TartVariableConstants.TransDispMagData,
                                                VariableConstants.Gap, ResultsFileMonitorableObjects.Geometry);
                    
                    // Neither zone form of ExtensionalStrain lists ZoneScalars as an input, unlike
                    // StrainZone and ShearStressZone.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrainZone, TartVariableConstants.TransDispMagData,
                                            ResultsFileMonitorableObjects.Geometry);
                }

                // The three extensional oscillatory results here are registered whatever the axial
                // and linear flags are, as long as the fixture is not a shear sandwich. Each pairs
                // one raw amplitude channel with the geometry object.
                PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.OscAxialDisp,
                                            ResultsFileMonitorableObjects.Geometry);
                // The commanded strain uses the displacement command channel. StrainRatioLinear,
                // further down, pairs this same command channel with the measured OscAxialDisp.
                PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStrainCommanded, RheologyVariableConstants.DynDispStrainCmdData,
                                            ResultsFileMonitorableObjects.Geometry);
                // ExtensionalOscillatoryStress feeds EPrime and EDoublePrime further down,
                // together with ExtensionalOscillatoryStrain and Delta.
                PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStress, RheologyVariableConstants.OscForce,
                                            ResultsFileMonitorableObjects.Geometry);
                // Interfacial fixtures skip the bulk stress entries. Their stresses are registered
                // under the interfacial names further down, from the same torque sources.
                if (!isInterfacial)
                {
                    // Bulk oscillatory stress comes from the oscillatory torque amplitude and
                    // geometry. The bulk EtaStar entry and the non-linear, non-interfacial Delta
                    // entry list it as an input further down.
                    PopulateVariablesRequiredBy(VariableConstants.OscillatoryStress, VariableConstants.OscillatoryTorque,
                                                ResultsFileMonitorableObjects.Geometry);
                    // Example: a non-interfacial fixture outside the shear sandwich gets
                    // ShearStress from Torque here. A shear sandwich gets it from the transducer
                    // force instead. An interfacial fixture outside the shear sandwich gets no
                    // ShearStress entry in this method, only ShearStressInterfacial.
                    PopulateVariablesRequiredBy(VariableConstants.ShearStress, VariableConstants.Torque,
                                                ResultsFileMonitorableObjects.Geometry);
                }
            }
            else
            {
                // Shear sandwich uses the same transducer and oscillatory-force sources as the
                // extensional results of the other branch, but files them under the shear names.
                PopulateVariablesRequiredBy(VariableConstants.Strain, TartVariableConstants.TransDispMagData,
                                            ResultsFileMonitorableObjects.Geometry);

                // In a shear sandwich the zone strain lists the same inputs as Strain without
                // ZoneScalars, unlike StrainZone in the other branch.
                PopulateVariablesRequiredBy(VariableConstants.StrainZone, TartVariableConstants.TransDispMagData,
                                            ResultsFileMonitorableObjects.Geometry);

                // The axial displacement amplitude is the shear sandwich's oscillatory strain
                // source, so OscillatoryStrain here and ExtensionalOscillatoryStrain in the other
                // branch share one input.
                PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrain, RheologyVariableConstants.OscAxialDisp,
                                            ResultsFileMonitorableObjects.Geometry);
                // The commanded strain likewise uses the displacement command channel, the same
                // one ExtensionalOscillatoryStrainCommanded uses outside the shear sandwich.
                PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrainCommanded, RheologyVariableConstants.DynDispStrainCmdData,
                                            ResultsFileMonitorableObjects.Geometry);
                // OscillatoryStress from OscForce feeds the bulk EtaStar entry further down, as
                // the torque-based form does in the other branch.
                PopulateVariablesRequiredBy(VariableConstants.OscillatoryStress, RheologyVariableConstants.OscForce,
                                            ResultsFileMonitorableObjects.Geometry);

                // Steady shear stress here uses the transducer force magnitude. The non-linear
                // RSA-or-DMA ExtensionalStress entry and DMATotalForce further down use the same
                // channel.
                PopulateVariablesRequiredBy(VariableConstants.ShearStress, TartVariableConstants.TransForceMagData,
                                            ResultsFileMonitorableObjects.Geometry);
            }

            //Ares-G2 Interfacial Properties
            if (isInterfacial)
            {
                // ShearStressInterfacial is the root of much of the interfacial chain below. The
                // modulus, viscosity, transient viscosity and compliance entries all list it.
                PopulateVariablesRequiredBy(RheologyVariableConstants.ShearStressInterfacial, VariableConstants.Torque,
                                            ResultsFileMonitorableObjects.Geometry);
                // The zone form adds ZoneScalars, mirroring ShearStressZone in the non-interfacial
                // branch.
                PopulateVariablesRequiredBy(RheologyVariableConstants.ShearStressZoneInterfacial, VariableConstants.Torque,
                                            ResultsFileMonitorableObjects.Geometry, ResultsFileMonitorableObjects.ZoneScalars);
                // OscillatoryStressInterfacial feeds both EtaStarInterfacial and the interfacial
                // Delta entry at the end of this branch.
                PopulateVariablesRequiredBy(RheologyVariableConstants.OscillatoryStressInterfacial, VariableConstants.OscillatoryTorque,
                                            ResultsFileMonitorableObjects.Geometry);

                //G'I, G"I, G*I, |G*|I, J'I, J"I, JI, V'I, V"I, η*I
                PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrimeInterfacial, RheologyVariableConstants.EtaStarInterfacial,
                                            VariableConstants.Delta, VariableConstants.AngularFrequency);

                // The storage modulus lists the same three inputs as the loss modulus just above.
                // Both depend on EtaStarInterfacial rather than on stress and strain directly, and
                // a gap in any of the three inputs affects both.
                PopulateVariablesRequiredBy(RheologyVariableConstants.GPrimeInterfacial, RheologyVariableConstants.EtaStarInterfacial,
                                            VariableConstants.Delta, VariableConstants.AngularFrequency);

                PopulateVariablesRequiredBy(RheologyVariableConstants.GStarInterfacial, RheologyVariableConstants.GPrimeInterfacial,
                                            RheologyVariableConstants.GDoublePrimeInterfacial);

                // The interfacial modulus uses the general Strain key, so its strain source
                // follows the shear-sandwich choice made at the top of the method: displacement
                // with StrainConstant, or transducer displacement with geometry.
                PopulateVariablesRequiredBy(RheologyVariableConstants.ModulusInterfacial, RheologyVariableConstants.ShearStressInterfacial,
                                            VariableConstants.Strain);

                PopulateVariablesRequiredBy(RheologyVariableConstants.JStarInterfacial, RheologyVariableConstants.GStarInterfacial);
                // Delta here is whichever Delta entry applies to this configuration. For
                // interfacial fixtures that includes the one at the end of this branch.
                PopulateVariablesRequiredBy(RheologyVariableConstants.JPrimeInterfacial, RheologyVariableConstants.JStarInterfacial, VariableConstants.Delta);
                PopulateVariablesRequiredBy(RheologyVariableConstants.JDoublePrimeInterfacial, RheologyVariableConstants.JStarInterfacial,
                                            VariableConstants.Delta);

                PopulateVariablesRequiredBy(RheologyVariableConstants.EtaPrimeInterfacial, RheologyVariableConstants.GDoublePrimeInterfacial,
                                            VariableConstants.AngularFrequency);

                PopulateVariablesRequiredBy(RheologyVariableConstants.EtaDoublePrimeInterfacial, RheologyVariableConstants.GPrimeInterfacial,
                                            VariableConstants.AngularFrequency);

                // EtaStarInterfacial lists the widest input set in this branch. The interfacial
                // Delta entry at the end of the branch lists the same inputs except Geometry, and
                // adds the two raw phases.
                PopulateVariablesRequiredBy(RheologyVariableConstants.EtaStarInterfacial, ResultsFileMonitorableObjects.Geometry,
                                            VariableConstants.AngularFrequency, RheologyVariableConstants.OscillatoryStressInterfacial,
                                            VariableConstants.OscillatoryStrain, VariableConstants.Gap, ResultsFileMonitorableObjects.Sample,
                                            ResultsFileMonitorableObjects.ZoneScalars);

                // ViscosityInterfacial uses ShearRate, which is registered further down from
                // Velocity and StrainConstant. The entries in this method are not written in
                // dependency order.
                PopulateVariablesRequiredBy(RheologyVariableConstants.ViscosityInterfacial, VariableConstants.ShearRate,
                                            RheologyVariableConstants.ShearStressInterfacial);

                // Transient viscosity lists exactly the same inputs as ViscosityInterfacial.
                PopulateVariablesRequiredBy(RheologyVariableConstants.TransientViscosityInterfacial, VariableConstants.ShearRate,
                                            RheologyVariableConstants.ShearStressInterfacial);

                // Compliance pairs the same Strain key as ModulusInterfacial with the interfacial
                // shear stress.
                PopulateVariablesRequiredBy(RheologyVariableConstants.ComplianceInterfacial, VariableConstants.Strain,
                                            RheologyVariableConstants.ShearStressInterfacial);

                // RecoverableStrain is registered further down from Strain and ZoneScalars, so
                // this compliance depends on zone scalars both directly and through that entry.
                PopulateVariablesRequiredBy(RheologyVariableConstants.RecoverableComplianceInterfacial, VariableConstants.RecoverableStrain,
                                            ResultsFileMonitorableObjects.ZoneScalars);

                // For interfacial fixtures, Delta depends on the interfacial oscillatory stress
                // instead of the bulk one. This entry is made even on a linear instrument, where
                // Delta is registered again from the axial phases further down.
                PopulateVariablesRequiredBy(VariableConstants.Delta, RheologyVariableConstants.RawPhaseDisplacement, RheologyVariableConstants.RawPhaseTorque,
                                            VariableConstants.AngularFrequency, RheologyVariableConstants.OscillatoryStressInterfacial, VariableConstants.OscillatoryStrain,
                                            VariableConstants.Gap, ResultsFileMonitorableObjects.Sample, ResultsFileMonitorableObjects.ZoneScalars);
            }
            else//Regular Properties
            {
                // The bulk zone shear stress, EtaStar and recoverable compliance exist only for
                // non-interfacial fixtures. Each has an interfacial counterpart in the branch
                // above.
                PopulateVariablesRequiredBy(VariableConstants.ShearStressZone, VariableConstants.Torque,
                                            ResultsFileMonitorableObjects.Geometry, ResultsFileMonitorableObjects.ZoneScalars);

                // Bulk EtaStar lists the same seven inputs as EtaStarInterfacial, with the bulk
                // OscillatoryStress in place of the interfacial one.
                PopulateVariablesRequiredBy(VariableConstants.EtaStar, ResultsFileMonitorableObjects.Geometry,
                                            VariableConstants.AngularFrequency, VariableConstants.OscillatoryStress,
                                            VariableConstants.OscillatoryStrain, VariableConstants.Gap, ResultsFileMonitorableObjects.Sample,
                                            ResultsFileMonitorableObjects.ZoneScalars);

                // Bulk recoverable compliance lists the same two inputs as its interfacial
                // counterpart.
                PopulateVariablesRequiredBy(VariableConstants.RecoverableCompliance, VariableConstants.RecoverableStrain,
                                            ResultsFileMonitorableObjects.ZoneScalars);
            }

            // Zone time and experiment time both derive from TimeSeconds. The zone form uses
            // ZoneScalars and the experiment form uses FileScalars. ZoneTimeSeconds is in turn an
            // input to FatigueCycles further down.
            PopulateVariablesRequiredBy(VariableConstants.ZoneTimeSeconds, VariableConstants.TimeSeconds,
                                        ResultsFileMonitorableObjects.ZoneScalars);

            PopulateVariablesRequiredBy(VariableConstants.ExperimentTimeSeconds, VariableConstants.TimeSeconds,
                                        ResultsFileMonitorableObjects.FileScalars);

            // ShearRate is registered for every configuration. The interfacial viscosity entries
            // above list it as an input.
            PopulateVariablesRequiredBy(VariableConstants.ShearRate, VariableConstants.Velocity,
                                        RheologyVariableConstants.StrainConstant);

            // Commanded shear rate mirrors ShearRate, using the velocity command channel.
            PopulateVariablesRequiredBy(VariableConstants.ShearRateCommanded, VariableConstants.VelocityCommanded,
                                        RheologyVariableConstants.StrainConstant);
            // The commanded shear stress uses Geometry like the torque-based ShearStress. It is
            // registered outside the shear-sandwich and interfacial checks, so it always comes
            // from the torque command.
            PopulateVariablesRequiredBy(VariableConstants.ShearStressCommanded, VariableConstants.TorqueCommanded,
                                        ResultsFileMonitorableObjects.Geometry);

            // The three normal-stress results each take one normal-force channel plus geometry.
            // AxialNormalStress uses NormalForce, NormalStress the steady normal force, and
            // OscillatoryNormalStress the dynamic normal magnitude.
            PopulateVariablesRequiredBy(VariableConstants.AxialNormalStress, VariableConstants.NormalForce,
                                        ResultsFileMonitorableObjects.Geometry);
            // StdyNormalForce with Geometry is also the input pair for several ExtensionalStress
            // entries and for the steady Osp stress entries further down.
            PopulateVariablesRequiredBy(VariableConstants.NormalStress, VariableConstants.StdyNormalForce,
                                        ResultsFileMonitorableObjects.Geometry);
            PopulateVariablesRequiredBy(VariableConstants.OscillatoryNormalStress, VariableConstants.DynNormalMagDat,
                                        ResultsFileMonitorableObjects.Geometry);

            // Rotational instruments take Delta and the harmonic phase angles from the torque
            // phases. Linear instruments register the same harmonic keys from the force phases
            // further down, so the two sets never both apply.
            if (!IsLinear)
            {
                // Delta is skipped here for interfacial fixtures because the interfacial branch
                // has already registered it with the interfacial stress.
                if (!isInterfacial)
                    PopulateVariablesRequiredBy(VariableConstants.Delta, RheologyVariableConstants.RawPhaseDisplacement, RheologyVariableConstants.RawPhaseTorque, VariableConstants.AngularFrequency,
                                                VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain, VariableConstants.Gap,
                                                ResultsFileMonitorableObjects.Sample, ResultsFileMonitorableObjects.ZoneScalars);
                // Each harmonic phase angle n pairs the fundamental torque phase with the torque
                // phase of harmonic n. Example: HarmonicPhaseAngle3 lists RawPhaseTorque and
                // RawPhaseTorque3.
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle2, RheologyVariableConstants.RawPhaseTorque
                                                , RheologyVariableConstants.RawPhaseTorque2);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle3, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque3);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle4, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque4);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle5, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque5);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle6, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque6);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle7, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque7);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle8, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque8);
                // The torque-phase sequence ends at harmonic 9, matching the torque ratios and
                // harmonic moduli registered further down.
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle9, RheologyVariableConstants.RawPhaseTorque
                                               , RheologyVariableConstants.RawPhaseTorque9);
            }

            // Each status text and transducer field below lists a single raw status word as its
            // only input, either AresG2InstrumentStatusBits or Bitflags2Data.
            PopulateVariablesRequiredBy(TartVariableConstants.AresG2InstrumentStatusText, TartVariableConstants.AresG2InstrumentStatusBits);
            // Bitflags2DataText, AresG2GasType and the displacement gain index read Bitflags2Data.
            // The other text, range and index fields read the instrument status bits.
            PopulateVariablesRequiredBy(TartVariableConstants.Bitflags2DataText, TartVariableConstants.Bitflags2Data);
            PopulateVariablesRequiredBy(TartVariableConstants.AresG2TorqueTransducerText, TartVariableConstants.AresG2InstrumentStatusBits);
            PopulateVariablesRequiredBy(TartVariableConstants.AresG2NormalTransducerText, TartVariableConstants.AresG2InstrumentStatusBits);
            PopulateVariablesRequiredBy(TartVariableConstants.AresG2GasType, TartVariableConstants.Bitflags2Data);
            // ADGainIndex is registered for every instrument type. The check that follows casts
            // Matrix.File to IResultsFileEx explicitly, so a file object that does not implement
            // that interface makes the cast throw instead of skipping the entry.
            PopulateVariablesRequiredBy(TartVariableConstants.ADGainIndex, TartVariableConstants.AresG2InstrumentStatusBits);
            // The displacement gain index is registered only when the file's instrument type is
            // AresG3. Other instrument types reading through this class do not get it.
            if (((IResultsFileEx)Matrix.File).InstrumentType == InstrumentGeneral.InstrumentType.AresG3)
                PopulateVariablesRequiredBy(TartVariableConstants.ADDispGainIndex, TartVariableConstants.Bitflags2Data);


            // Transducer range and steady averaging also come only from the instrument status
            // bits.
            PopulateVariablesRequiredBy(TartVariableConstants.AresG2TransducerRange, TartVariableConstants.AresG2InstrumentStatusBits);
            PopulateVariablesRequiredBy(TartVariableConstants.AresG2StdyAverging, TartVariableConstants.AresG2InstrumentStatusBits);
            // Each torque ratio n lists the fundamental oscillatory torque with the harmonic-n
            // torque. Example: OscTorque5Ratio lists OscillatoryTorque and OscillatoryTorque5. All
            // eight ratios are registered for every configuration, linear or not.
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque2Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque2);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque3Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque3);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque4Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque4);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque5Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque5);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque6Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque6);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque7Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque7);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque8Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque8);
            // The force ratios further down repeat this pattern with OscForce and OscForce2 to
            // OscForce9.
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque9Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque9);

            // Harmonics 2 to 9 each need their own torque amplitude and phase. They also need the
            // fundamental strain and displacement phase, so a missing fundamental leaves every
            // harmonic modulus unresolved.
            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime2, RheologyVariableConstants.OscillatoryTorque2,
                                        RheologyVariableConstants.RawPhaseTorque2, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            // Each GPrime n entry differs from GPrime2 only in the harmonic index of the torque
            // amplitude and torque phase. The geometry, fundamental strain and displacement phase
            // are the same for all eight.
            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime3, RheologyVariableConstants.OscillatoryTorque3,
                                        RheologyVariableConstants.RawPhaseTorque3, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime4, RheologyVariableConstants.OscillatoryTorque4,
                                        RheologyVariableConstants.RawPhaseTorque4, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime5, RheologyVariableConstants.OscillatoryTorque5,
                                        RheologyVariableConstants.RawPhaseTorque5, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime6, RheologyVariableConstants.OscillatoryTorque6,
                                        RheologyVariableConstants.RawPhaseTorque6, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime7, RheologyVariableConstants.OscillatoryTorque7,
                                        RheologyVariableConstants.RawPhaseTorque7, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime8, RheologyVariableConstants.OscillatoryTorque8,
                                        RheologyVariableConstants.RawPhaseTorque8, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            // These storage-modulus harmonics are registered whatever the linear, interfacial or
            // shear-sandwich flags are.
            PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime9, RheologyVariableConstants.OscillatoryTorque9,
                                        RheologyVariableConstants.RawPhaseTorque9, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            //G'2:9

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime2, RheologyVariableConstants.OscillatoryTorque2,
                                        RheologyVariableConstants.RawPhaseTorque2, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            // Each loss-modulus harmonic lists exactly the same five inputs as the storage-modulus
            // harmonic of the same index. Example: GDoublePrime3 and GPrime3 both use
            // OscillatoryTorque3 and RawPhaseTorque3.
            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime3, RheologyVariableConstants.OscillatoryTorque3,
                                        RheologyVariableConstants.RawPhaseTorque3, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime4, RheologyVariableConstants.OscillatoryTorque4,
                                        RheologyVariableConstants.RawPhaseTorque4, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime5, RheologyVariableConstants.OscillatoryTorque5,
                                        RheologyVariableConstants.RawPhaseTorque5, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime6, RheologyVariableConstants.OscillatoryTorque6,
                                        RheologyVariableConstants.RawPhaseTorque6, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime7, RheologyVariableConstants.OscillatoryTorque7,
                                        RheologyVariableConstants.RawPhaseTorque7, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime8, RheologyVariableConstants.OscillatoryTorque8,
                                        RheologyVariableConstants.RawPhaseTorque8, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);

            PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime9, RheologyVariableConstants.OscillatoryTorque9,
                                        RheologyVariableConstants.RawPhaseTorque9, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
            //G''2:9

            PopulateVariablesRequiredBy(VariableConstants.HenckyStrain, VariableConstants.Displacement,
                                        RheologyVariableConstants.StrainConstant);
            // HenckyRate lists the same inputs as ShearRate, just as HenckyStrain above lists the
            // same inputs as Strain outside the shear sandwich. ExtensionalViscosity further down
            // uses HenckyRate as its rate input.
            PopulateVariablesRequiredBy(VariableConstants.HenckyRate, VariableConstants.Velocity,
                                        RheologyVariableConstants.StrainConstant);
            // ExtensionalStress sources:
            if (!isRSAOrDMA)
            {
                // Example: an axial fixture without the RSA-or-DMA flag takes ExtensionalStress
                // from the steady normal force. A non-axial, non-linear one takes it from torque.
                // A non-axial linear one gets no entry in this block.
                if (isAxial)
                {
                    // For a linear setup outside the shear sandwich, this repeats the normal-force
                    // pair already listed in the linear block near the top.
                    PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, VariableConstants.StdyNormalForce,
                                            ResultsFileMonitorableObjects.Geometry);
                }
                else
                {
                    // Outside the shear sandwich, a linear non-axial instrument without the
                    // RSA-or-DMA flag takes ExtensionalStress only from the linear entry near the
                    // top. Inside the shear sandwich, it gets none in this method.
                    if (!IsLinear)
                    {
                        // This source depends on HenckyStrain, which is registered just above. It
                        // also needs the Procedure object in addition to the geometry.
                        PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry,
                                                    ResultsFileMonitorableObjects.Procedure, VariableConstants.HenckyStrain);
                    }
                }
            }
            else
            {
                // In the RSA-or-DMA branch a shear sandwich gets no ExtensionalStress entry in
                // this method. Its transducer force is registered as ShearStress instead.
                if (!isShearSandwich)
                {
                    if (IsLinear)
                    {
                        // This is the same normal-force pair as the axial entry above, here chosen
                        // by the linear flag rather than the axial flag.
                        PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, VariableConstants.StdyNormalForce,
                                                ResultsFileMonitorableObjects.Geometry);
                    }
                    else
                    {
                        // A non-linear RSA-or-DMA setup takes ExtensionalStress from the
                        // transducer force magnitude, the channel DMATotalForce also uses further
                        // down.
                        PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, TartVariableConstants.TransForceMagData,
                                                    ResultsFileMonitorableObjects.Geometry);
                    }
                }
            }
            // ExtensionalViscosity inherits whichever ExtensionalStress source applies above. It
            // can only be resolved if one of those branches registered a source.
            PopulateVariablesRequiredBy(VariableConstants.ExtensionalViscosity, VariableConstants.ExtensionalStress, VariableConstants.HenckyRate);
            // ExtensionalForce is listed from Torque and Geometry for every configuration, not
            // from a force channel.
            PopulateVariablesRequiredBy(VariableConstants.ExtensionalForce, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry);
            // RecoverableStrain uses whichever Strain source the shear-sandwich check chose, plus
            // ZoneScalars. It feeds both recoverable compliance entries above.
            PopulateVariablesRequiredBy(VariableConstants.RecoverableStrain, VariableConstants.Strain, ResultsFileMonitorableObjects.ZoneScalars);
            // The extensional recovery chain runs from ExtensionalStrain to
            // RecoverableExtensionalStrain to RecoverableExtensionalCompliance, with ZoneScalars
            // at each step. StdyRecvStrainCalc in the DMA block also reads
            // RecoverableExtensionalStrain.
            PopulateVariablesRequiredBy(VariableConstants.RecoverableExtensionalStrain, VariableConstants.ExtensionalStrain, ResultsFileMonitorableObjects.ZoneScalars);
            PopulateVariablesRequiredBy(VariableConstants.RecoverableExtensionalCompliance, VariableConstants.RecoverableExtensionalStrain, ResultsFileMonitorableObjects.ZoneScalars);
            // EPrime and EDoublePrime list the same three inputs. Their Delta is whichever entry
            // applies. For a linear instrument this includes the axial-phase form below, and
            // otherwise it is the torque-phase or interfacial form above.
            PopulateVariablesRequiredBy(VariableConstants.EPrime, VariableConstants.ExtensionalOscillatoryStress,
                                        VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta);

            PopulateVariablesRequiredBy(VariableConstants.EDoublePrime, VariableConstants.ExtensionalOscillatoryStress,
                                        VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta);

            // For linear instruments, Delta comes from the axial displacement phase and the
            // oscillatory force phase. This replaces the torque-based Delta, which is only
            // registered when not linear.
            if (IsLinear)
            {
                // The linear Delta lists only the two raw phases. Unlike the torque-based and
                // interfacial forms, it lists no stress, strain, gap, sample or zone scalars.
                PopulateVariablesRequiredBy(VariableConstants.Delta, RheologyVariableConstants.RawPhaseAxialDisp,
                                            RheologyVariableConstants.RawPhaseOscForce);
                // Example: on a linear instrument HarmonicPhaseAngle2 lists RawPhaseOscForce and
                // RawPhaseOscForce2, where a rotational one lists RawPhaseTorque and
                // RawPhaseTorque2.
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle2,
                                            RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce2);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle3,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce3);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle4,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce4);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle5,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce5);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle6,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce6);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle7,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce7);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle8,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce8);
                PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle9,
                                               RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce9);
            }

            // StrainRatioLinear lists the measured axial displacement and the displacement command
            // channel. It has no linear-flag condition and is registered for every configuration.
            PopulateVariablesRequiredBy(TartVariableConstants.StrainRatioLinear, RheologyVariableConstants.OscAxialDisp,
                                        RheologyVariableConstants.DynDispStrainCmdData);

            // PretensionRatio pairs the NormalForce channel with the oscillatory force amplitude.
            PopulateVariablesRequiredBy(TartVariableConstants.PretensionRatio, VariableConstants.NormalForce,
                                        RheologyVariableConstants.OscForce);

            // The two stiffness entries are parallel: this one pairs OscForce with
            // NXducerCompliance, and the next pairs OscillatoryTorque with XducerCompliance.
            PopulateVariablesRequiredBy(TartVariableConstants.NXducerStiffness, RheologyVariableConstants.OscForce,
                                        TartVariableConstants.NXducerCompliance);


            PopulateVariablesRequiredBy(TartVariableConstants.XducerStiffness, VariableConstants.OscillatoryTorque,
                                        TartVariableConstants.XducerCompliance);

            // ExtensionalStiffness lists the axial displacement and oscillatory force amplitudes
            // and, unlike the extensional moduli, no geometry.
            PopulateVariablesRequiredBy(VariableConstants.ExtensionalStiffness, RheologyVariableConstants.OscAxialDisp,
                                        RheologyVariableConstants.OscForce);

            // Example: OscForce4Ratio lists OscForce and OscForce4. As with the torque ratios, all
            // eight force ratios are registered regardless of the linear flag.
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce2Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce2);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce3Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce3);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce4Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce4);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce5Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce5);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce6Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce6);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce7Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce7);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce8Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce8);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce9Ratio, RheologyVariableConstants.OscForce,
                                        RheologyVariableConstants.OscForce9);

            // The extensional harmonics mirror the shear harmonics above. They use the force
            // amplitude and phase of each harmonic, with the fundamental extensional strain and
            // axial displacement phase.
            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime2, RheologyVariableConstants.OscForce2,
                                        RheologyVariableConstants.RawPhaseOscForce2, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            // Example: EPrime6 lists OscForce6, RawPhaseOscForce6, Geometry,
            // ExtensionalOscillatoryStrain and RawPhaseAxialDisp. The other EPrime entries change
            // only the harmonic index.
            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime3, RheologyVariableConstants.OscForce3,
                                        RheologyVariableConstants.RawPhaseOscForce3, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime4, RheologyVariableConstants.OscForce4,
                                        RheologyVariableConstants.RawPhaseOscForce4, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime5, RheologyVariableConstants.OscForce5,
                                        RheologyVariableConstants.RawPhaseOscForce5, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime6, RheologyVariableConstants.OscForce6,
                                        RheologyVariableConstants.RawPhaseOscForce6, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime7, RheologyVariableConstants.OscForce7,
                                        RheologyVariableConstants.RawPhaseOscForce7, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime8, RheologyVariableConstants.OscForce8,
                                        RheologyVariableConstants.RawPhaseOscForce8, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime9, RheologyVariableConstants.OscForce9,
                                        RheologyVariableConstants.RawPhaseOscForce9, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            //E'2.9
            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime2, RheologyVariableConstants.OscForce2,
                                        RheologyVariableConstants.RawPhaseOscForce2, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            // Each EDoublePrime n lists the same inputs as the EPrime n of the same index.
            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime3, RheologyVariableConstants.OscForce3,
                                        RheologyVariableConstants.RawPhaseOscForce3, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime4, RheologyVariableConstants.OscForce4,
                                        RheologyVariableConstants.RawPhaseOscForce4, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime5, RheologyVariableConstants.OscForce5,
                                        RheologyVariableConstants.RawPhaseOscForce5, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime6, RheologyVariableConstants.OscForce6,
                                        RheologyVariableConstants.RawPhaseOscForce6, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime7, RheologyVariableConstants.OscForce7,
                                        RheologyVariableConstants.RawPhaseOscForce7, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime8, RheologyVariableConstants.OscForce8,
                                        RheologyVariableConstants.RawPhaseOscForce8, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

            PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime9, RheologyVariableConstants.OscForce9,
                                        RheologyVariableConstants.RawPhaseOscForce9, ResultsFileMonitorableObjects.Geometry,
                                        VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
            //E"2.9

            PopulateVariablesRequiredBy(TartVariableConstants.UVIntensity, TartVariableConstants.UVPowerCmd,
                                        ResultsFileMonitorableObjects.ZoneScalars);

            // UVPower lists the same inputs as UVIntensity above: the power command channel and
            // ZoneScalars.
            PopulateVariablesRequiredBy(TartVariableConstants.UVPower, TartVariableConstants.UVPowerCmd,
                                        ResultsFileMonitorableObjects.ZoneScalars);

            // FatigueCycles uses ZoneTimeSeconds, itself a derived result registered earlier in
            // this method, together with the Frequency channel.
            PopulateVariablesRequiredBy(TartVariableConstants.FatigueCycles, VariableConstants.Frequency,
                                        VariableConstants.ZoneTimeSeconds);

            // The pattern `is 8 or 7 or 1` applies to RampType alone. The condition is the
            // flow-parallel procedure with one of those three ramp types.
            if (ProcedureType == InstrumentGeneral.ProcedureType.FlowParallel && RampType is 8 or 7 or 1)
            {
                // Example: FlowParallel with RampType 8 registers these entries. FlowParallel with
                // RampType 2, or Oscillation with RampType 8, does not.
                PopulateVariablesRequiredBy(TartVariableConstants.DispFromDeltaL, VariableConstants.DeltaLength);
                // These two results are added to the back-calculation list only once. This call
                // can reach a list that already holds them.
                if (!VariablesToBackCalculate.Contains(TartVariableConstants.DispFromDeltaL))
                {
                    VariablesToBackCalculate.Add(TartVariableConstants.DispFromDeltaL);
                }
                // StrainRateFromAxialVel follows the same register-then-add-once pattern as
                // DispFromDeltaL, with the axial velocity as its only input.
                PopulateVariablesRequiredBy(TartVariableConstants.StrainRateFromAxialVel,TartVariableConstants.AxialVelocity);
                if (!VariablesToBackCalculate.Contains(TartVariableConstants.StrainRateFromAxialVel))
                {
                    VariablesToBackCalculate.Add(TartVariableConstants.StrainRateFromAxialVel);
                }
            }


            // Example: OscillationParallel with RampType 7 gets only OspDelta and OspTanDelta.
            // With RampType 2 and the couette geometry, it gets the couette entries, OspDelta,
            // OspTanDelta and all the 2D entries.
            if (ProcedureType == InstrumentGeneral.ProcedureType.OscillationParallel)
            {
                // With ramp type 7, only the phase results are registered. None of the
                // geometry-based strain, stress or moduli entries are made for it.
                if (RampType == 7)
                {
                    // Here OspDelta is registered for any geometry, including types outside the
                    // list tested below, because the ramp-type check comes first.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspDelta, RheologyVariableConstants.OspDynForcePhaseData,
                                                RheologyVariableConstants.OspDynDispPhaseData);
                    // OspTanDelta lists only OspDelta, in this branch and in the geometry branch
                    // alike.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspTanDelta, RheologyVariableConstants.OspDelta);
                }
                else if (geometry is AresG3OSPDblWallCouette or AresG3ParallelPlate or TorsionFixture or AresG3ManualGeometry)
                {
                    // AresG3OSPDblWallCouette is tested first, so it takes the shear-named
                    // entries. The other three accepted types fall through to the
                    // extensional-named entries.
                    if (geometry is AresG3OSPDblWallCouette)
                    {
                        // Strain and stress each pair one raw magnitude channel with geometry. The
                        // moduli below then build only on these, on OspDelta and on
                        // AngularFrequency.
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspOscillatoryStrain, RheologyVariableConstants.OspDynDispMagData,
                                                    ResultsFileMonitorableObjects.Geometry);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspOscillatoryStress, RheologyVariableConstants.OspDynForceMagData,
                                                    ResultsFileMonitorableObjects.Geometry);
                        // OspGStar lists strain and stress. OspEtaStar adds AngularFrequency to
                        // OspGStar, and OspGPrime and OspGDoublePrime add OspDelta, which is
                        // registered after this if-else.
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspGStar, RheologyVariableConstants.OspOscillatoryStrain,
                                                    RheologyVariableConstants.OspOscillatoryStress);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspEtaStar, RheologyVariableConstants.OspGStar,
                                                    VariableConstants.AngularFrequency);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspGPrime, RheologyVariableConstants.OspGStar,
                                                    RheologyVariableConstants.OspDelta);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspGDoublePrime, RheologyVariableConstants.OspGStar,
                                                    RheologyVariableConstants.OspDelta);
                    }
                    else
                    {
                        // These use the same raw channels as the couette form, filed under
                        // extensional names. Example: an AresG3ManualGeometry with ramp type 2
                        // gets these entries but none of the 2D entries, which require the couette
                        // type.
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspExtensionalOscillatoryStrain, RheologyVariableConstants.OspDynDispMagData,
                                                    ResultsFileMonitorableObjects.Geometry);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspExtensionalOscillatoryStress, RheologyVariableConstants.OspDynForceMagData,
                                                    ResultsFileMonitorableObjects.Geometry);
                        // The extensional moduli mirror the shear ones: OspEStar comes from strain
                        // and stress, then OspExtensionalEtaStar, OspEPrime and OspEDoublePrime
                        // from OspEStar.
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspEStar, RheologyVariableConstants.OspExtensionalOscillatoryStrain,
                                                    RheologyVariableConstants.OspExtensionalOscillatoryStress);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspExtensionalEtaStar, RheologyVariableConstants.OspEStar,
                                                    VariableConstants.AngularFrequency);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspEPrime, RheologyVariableConstants.OspEStar,
                                                    RheologyVariableConstants.OspDelta);
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspEDoublePrime, RheologyVariableConstants.OspEStar,
                                                    RheologyVariableConstants.OspDelta);
                    }

                    // OspDelta and OspTanDelta are registered after either geometry form.
                    // OspGPrime, OspEPrime and the other moduli above depend on OspDelta.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspDelta, RheologyVariableConstants.OspDynForcePhaseData,
                                                RheologyVariableConstants.OspDynDispPhaseData);
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspTanDelta, RheologyVariableConstants.OspDelta);
                }

                // The two-dimensional results combine the orthogonal and the primary oscillation.
                // They are registered only for the double-wall couette geometry and the listed
                // ramp types.
                if (geometry is AresG3OSPDblWallCouette && RampType is 2 or 3 or 1 or 9 or 11)
                {
                    // OspOscillatoryStrain2D and OspOrientationAngle list the same two inputs:
                    // OspOscillatoryStrain and the bulk OscillatoryStrain.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspOscillatoryStrain2D, RheologyVariableConstants.OspOscillatoryStrain,
                                                VariableConstants.OscillatoryStrain);
                    // The 2D stress likewise pairs OspOscillatoryStress with the bulk
                    // OscillatoryStress.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspOscillatoryStress2D, RheologyVariableConstants.OspOscillatoryStress,
                                                VariableConstants.OscillatoryStress);
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspOrientationAngle, RheologyVariableConstants.OspOscillatoryStrain,
                                                VariableConstants.OscillatoryStrain);
                    // This chain runs backwards from its order in the code. OspDelta2D comes from
                    // OspTanDelta2D. That comes from OspGPrime2D and OspGDoublePrime2D, which are
                    // registered last.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspDelta2D, RheologyVariableConstants.OspTanDelta2D);
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspTanDelta2D, RheologyVariableConstants.OspGPrime2D,
                                                RheologyVariableConstants.OspGDoublePrime2D);
                    // OspGStar2D lists the same two 2D moduli as OspTanDelta2D.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspGStar2D, RheologyVariableConstants.OspGPrime2D,
                                                RheologyVariableConstants.OspGDoublePrime2D);
                    // OspEtaStar2D adds AngularFrequency to OspGStar2D, matching how OspEtaStar is
                    // built from OspGStar.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspEtaStar2D, RheologyVariableConstants.OspGStar2D,
                                                VariableConstants.AngularFrequency);
                    // The in-plane moduli need both the primary and the orthogonal strain and
                    // modulus, plus the combined 2D strain. None of them resolves unless both
                    // oscillations were recorded.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspGPrime2D, VariableConstants.OscillatoryStrain,
                                                VariableConstants.GPrime, RheologyVariableConstants.OspOscillatoryStrain,
                                                RheologyVariableConstants.OspGPrime, RheologyVariableConstants.OspOscillatoryStrain2D);
                    // Example: OspGDoublePrime2D lists OscillatoryStrain, GDoublePrime,
                    // OspOscillatoryStrain, OspGDoublePrime and OspOscillatoryStrain2D. This is
                    // the OspGPrime2D pattern with loss moduli in place of storage moduli.
                    PopulateVariablesRequiredBy(RheologyVariableConstants.OspGDoublePrime2D, VariableConstants.OscillatoryStrain,
                                                VariableConstants.GDoublePrime, RheologyVariableConstants.OspOscillatoryStrain,
                                                RheologyVariableConstants.OspGDoublePrime, RheologyVariableConstants.OspOscillatoryStrain2D);
                }
            }

            // Steady orthogonal strain and stress are registered only for oscillation procedures with
            // ramp type 7 or 8. Couette uses the shear names. Parallel plate and torsion use the
            // extensional names. The manual geometry is not included here.
            if (ProcedureType == InstrumentGeneral.ProcedureType.Oscillation && RampType is 7 or 8)
            {
                // Example: Oscillation with RampType 8 and a parallel plate registers the
                // extensional steady entries. With RampType 2, or with the manual geometry,
                // nothing here is registered.
                if ((geometry is AresG3OSPDblWallCouette or AresG3ParallelPlate or TorsionFixture))
                {
                    if (geometry is AresG3OSPDblWallCouette)
                    {
                        // Steady Osp strain uses OspTransDispMagData, a different channel from the
                        // OspDynDispMagData used by the oscillatory form above.
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspStrain, RheologyVariableConstants.OspTransDispMagData, ResultsFileMonitorableObjects.Geometry);
                        // OspStress lists StdyNormalForce with Geometry, the same pair as
                        // NormalStress.
                        PopulateVariablesRequiredBy(RheologyVariableConstants.OspStress, VariableConstants.StdyNormalForce, ResultsFileMonitorableObjects.Geometry);
                    }
                    else
                    {
                        // These are the same two inputs as the couette entries, filed under the
                        // extensional names.
                        PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalStrain, RheologyVariableConstants.OspTransDispMagData,
                                                    ResultsFileMonitorableObjects.Geometry);
                        PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalStress, VariableConstants.StdyNormalForce,
                                                    ResultsFileMonitorableObjects.Geometry);
                    }
                }
            }

            // The drive displacement depends on the normal transducer compliance and its phase as
            // well as the axial displacement. It is registered for every configuration, not only
            // DMA.
            PopulateVariablesRequiredBy(TartVariableConstants.OscDisplDrive, RheologyVariableConstants.OscAxialDisp,
                                        RheologyVariableConstants.RawPhaseAxialDisp, TartVariableConstants.NXducerCompliance,
                                        TartVariableConstants.NXducerCompliancePhase);

            //DMA Support
            if (isDMA)
            {
                // DMAPosition lists only the Gap channel. The clamp dimension entries below use
                // Gap as well.
                PopulateVariablesRequiredBy(TartVariableConstants.DMAPosition, VariableConstants.Gap);
                // Total and step displacement list the same transducer displacement channel.
                PopulateVariablesRequiredBy(TartVariableConstants.DMATotalDisplacement, TartVariableConstants.TransDispMagData);
                PopulateVariablesRequiredBy(TartVariableConstants.DMAStepDisplacement, TartVariableConstants.TransDispMagData);
                // DMATotalStress is built on DMATotalForce, registered on the line before, plus
                // Geometry.
                PopulateVariablesRequiredBy(TartVariableConstants.DMATotalForce, TartVariableConstants.TransForceMagData);
                PopulateVariablesRequiredBy(TartVariableConstants.DMATotalStress, TartVariableConstants.DMATotalForce,
                                            ResultsFileMonitorableObjects.Geometry);
                // Clamp dimensions are taken from the gap. Cantilever clamps report it as
                // thickness. Three-point bending and tension-torsion report it as length. Other
                // clamp types, or geometries that are not IDmaClamp, get neither entry.
                if (geometry is IDmaClamp dmaClamp)
                {
                    // GeomType is read once into a local and then matched against two pairs of
                    // enum values.
                    var geomType = dmaClamp.GeomType;
                    // Example: a Dual_Cantilever clamp registers DMAThickness, and a
                    // Tension_Torsion clamp registers DMALength. Any other GeomType registers
                    // neither.
                    if (geomType is SimpleStepGeomType.Single_Cantilever or SimpleStepGeomType.Dual_Cantilever)
                    {
                        PopulateVariablesRequiredBy(TartVariableConstants.DMAThickness, VariableConstants.Gap);
                    }
                    else if (geomType is SimpleStepGeomType.Three_Point_Bending or SimpleStepGeomType.Tension_Torsion)
                    {
                        PopulateVariablesRequiredBy(TartVariableConstants.DMALength, VariableConstants.Gap);
                    }
                }

                // Relative extensional stress is registered only for DMA in oscillation procedures.
                if (ProcedureType == InstrumentGeneral.ProcedureType.Oscillation)
                {
                    // RelativeExtensionalStress uses whichever ExtensionalStress entries apply.
                    // For a shear sandwich with the RSA-or-DMA flag set, this method registers
                    // none.
                    PopulateVariablesRequiredBy(TartVariableConstants.RelativeExtensionalStress, VariableConstants.ExtensionalStress);
                }

                // StdyRecvStrainCalc lists only RecoverableExtensionalStrain, which is registered
                // earlier for all configurations.
                PopulateVariablesRequiredBy(TartVariableConstants.StdyRecvStrainCalc, VariableConstants.RecoverableExtensionalStrain);
            }
            // The pressure-cell entry does not depend on any of the other flags tested in this
            // method.
            if (isPressureCell)
            {
                // For the pressure cell, cell pressure is listed as depending on the normal force
                // channel.
                PopulateVariablesRequiredBy(RheologyVariableConstants.CellPressure, VariableConstants.NormalForce);
            }

            base.PopulateVariableMaps();
        }

    }

}

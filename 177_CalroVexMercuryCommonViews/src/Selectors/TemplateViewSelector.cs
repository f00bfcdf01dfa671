/*
 * Chooses the WPF DataTemplate that shows a test, keyed by the test's procedure type and sometimes
 * by the connected instrument. WPF calls SelectTemplate with the item and its container. The
 * method reads the ITest item's TestType, switches on it and looks up a named template resource
 * starting from the container element, so every key named here must be defined in resources that
 * element can reach. Some procedure types branch further on the instrument type, the instrument
 * model, the test's standard or whether the test is an ISdtTest. Items that are not tests, tests
 * with no instrument service, and procedure types without a case all get null.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;

namespace CalroVex.MercuryCommonViews.Selectors
{
    /// <summary>
    /// Holds no fields, so each result depends only on the item and container passed to
    /// SelectTemplate.
    /// </summary>
    internal class TemplateViewSelector : DataTemplateSelector
    {
        /// <summary>
        /// Returns the template for one item. Each template is fetched by key with
        /// FrameworkElement.FindResource, which searches the container's resources, then its
        /// ancestors' and then the application's. A key that is not found throws
        /// ResourceNotFoundException instead of returning null. A resource found under the key that
        /// is not a DataTemplate yields null through the as cast.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The container is the starting point of the resource lookup. Without a
            // FrameworkElement there is nowhere to search, so no template is chosen.
            var element = container as FrameworkElement;

            if (element == null)
            {
                return null;
            }

            // This value reaches the switch only when the item is an ITest, and then it is
            // overwritten below. So the switch always sees the item's own TestType.
            var testType = MercuryProcedureType.Standard;

            ITest test = item as ITest;

            if (test != null)
            {
                testType = (item as ITest).TestType;
            }

            // Covers both a non-test item, where test is null, and a test with no
            // InstrumentService. Returning here lets the instrument checks in the cases below read
            // InstrumentService without their own null check.
            if (test?.InstrumentService == null)
            {
                return null;
            }

            // Every case returns directly, so no branch falls into another; stacked case labels
            // share one branch. A procedure type with no case here, Standard for example, leaves
            // the switch and reaches the final return null.
            switch (testType)
            {
                case MercuryProcedureType.StandardCustom:
                    return element.FindResource("StandardTemplate") as DataTemplate;
                case MercuryProcedureType.StandardCellConditioning:
                    return element.FindResource("CellConditioningTemplate") as DataTemplate;
                case MercuryProcedureType.StandardCyclic:
                    return element.FindResource("CyclicTemplate") as DataTemplate;
                case MercuryProcedureType.Cyclic2:
                    return element.FindResource("CyclicTemplate2") as DataTemplate;
                case MercuryProcedureType.MfgBaselineCycle:
                    return element.FindResource("MfgBaselineTemplate") as DataTemplate;
                case MercuryProcedureType.MfgStabilization:
                    return element.FindResource("MfgStabilizationTemplate") as DataTemplate;
                case MercuryProcedureType.StandardHeatCoolHeat:
                    return element.FindResource("HeatCoolHeatTemplate") as DataTemplate;
                case MercuryProcedureType.StandardIsothermal:
                    return element.FindResource("IsothermalTemplate") as DataTemplate;
                // StandardRamp and ExtendedRamp share one layout.
                case MercuryProcedureType.StandardRamp:
                case MercuryProcedureType.ExtendedRamp:
                    return element.FindResource("RampTemplate") as DataTemplate;
                case MercuryProcedureType.CalibrationHeatFlow:
                    return element.FindResource("HeatFlowTemplate") as DataTemplate;
                case MercuryProcedureType.Ramp2:
                    return element.FindResource("Ramp2Template") as DataTemplate;
                case MercuryProcedureType.StandardTGRamp:
                    return element.FindResource("TGRamp") as DataTemplate;
                case MercuryProcedureType.BulbCheck:
                    return element.FindResource("BulbCheck") as DataTemplate;
                case MercuryProcedureType.StandardHeatHold:
                    return element.FindResource("HeatHold") as DataTemplate;
                case MercuryProcedureType.HiResConstantReactionRate:
                    return element.FindResource("HiResConstant") as DataTemplate;
                case MercuryProcedureType.HiResDynamic:
                    return element.FindResource("HiResDynamic") as DataTemplate;
                case MercuryProcedureType.StandardStepwiseIsothermal:
                    return element.FindResource("StepWiseIsothermal") as DataTemplate;
                // Both Curie calibrations branch on the instrument model read from Cortex.Model,
                // not on the instrument type that the other cases use. An RDSCX75 gets
                // RuboCuriePoint, an RDSQuad1500 or RDSQuad750 gets RuboCuriePoint750, and every
                // other model gets CuriePoint.
                case MercuryProcedureType.CurieCalNoPreMelt:
                case MercuryProcedureType.CalibrationCurie:
                    if (test.InstrumentService.Cortex.Model == MercuryInstrumentModels.RDSCX75)
                    {
                        return element.FindResource("RuboCuriePoint") as DataTemplate;
                    }

                    if (test.InstrumentService.Cortex.Model == MercuryInstrumentModels.RDSQuad1500 ||
                        test.InstrumentService.Cortex.Model == MercuryInstrumentModels.RDSQuad750)
                    {
                        return element.FindResource("RuboCuriePoint750") as DataTemplate;
                    }

                    return element.FindResource("CuriePoint") as DataTemplate;
                case MercuryProcedureType.CalibrationWeightCalibration:
                    return element.FindResource("WeightCalTemplate") as DataTemplate;
                case MercuryProcedureType.CalibrationMagnet:
                    return element.FindResource("MagnetCal") as DataTemplate;
                // T-zero calibration and both ModTGADeltaCp kinds use the Tzero layout.
                case MercuryProcedureType.CalibrationTzero:
                case MercuryProcedureType.ModTGADeltaCp2:
                case MercuryProcedureType.ModTGADeltaCp3:
                    return element.FindResource("TzeroTemplate") as DataTemplate;
                // The three temperature calibration kinds pick a layout in this order: an SDT650
                // with a Curie temperature standard first, then any TMA, then the generic
                // temperature calibration layout.
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.HeatCapCalMethyl3Quart:
                case MercuryProcedureType.HeatCapCalMethylRuby:
                    // The && operators short-circuit left to right, so the cast is reached only on
                    // an SDT650 with a non-null standard whose StandardType is Temperature. In
                    // that case Standard must be a MercuryTemperatureKCellStandard or the cast
                    // throws InvalidCastException. An SDT650 whose standard is not a Curie one
                    // fails this test and, not being a TMA, gets TemperatureCalTemplate.
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.SDT650 && test.Standard != null 
                        && test.Standard.StandardType == MercuryStandardType.Temperature && ((MercuryTemperatureKCellStandard)test.Standard).IsCurie)
                    {
                        return element.FindResource("TemperatureCalTemplateNoPreMelt") as DataTemplate;
                    }
                    else if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA)
                    {
                        return element.FindResource("TMATemperatureCalTemplate") as DataTemplate;
                    }
                    else
                    {
                        return element.FindResource("TemperatureCalTemplate") as DataTemplate;
                    }
                // Uses the same checks in the same order as the calibration group above. The Curie
                // case on an SDT650 returns the same calibration template,
                // TemperatureCalTemplateNoPreMelt. Only the TMA and generic branches differ,
                // choosing verify layouts.
                case MercuryProcedureType.StandardVerifyTemperature:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.SDT650 && test.Standard != null 
                        && test.Standard.StandardType == MercuryStandardType.Temperature && ((MercuryTemperatureKCellStandard)test.Standard).IsCurie)
                    {
                        return element.FindResource("TemperatureCalTemplateNoPreMelt") as DataTemplate;
                    }
                    else if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA)
                    {
                        return element.FindResource("TMATemperatureVerifyTemplate") as DataTemplate;
                    }                                                            
                    else
                    {
                        return element.FindResource("TemperatureVerifyTemplate") as DataTemplate;
                    }
                // CTE calibration always gets the TMA layout. Unlike the temperature cases, it
                // does not check the instrument type.
                case MercuryProcedureType.CalibrationCTE:
                    return element.FindResource("TMACTECalTemplate") as DataTemplate;
                case MercuryProcedureType.CalibrationStdHeatCapacity: 
                   return element.FindResource("HeatCpCalTemplate") as DataTemplate;
                // The choice depends on the runtime type of the test object, not on the instrument
                // service. A test implementing ISdtTest gets the SDT layout, and any other test
                // gets the plain one.
                case MercuryProcedureType.CalibrationRevHeatCapacity:
                    if (test is ISdtTest)
                    {
                        return element.FindResource("SdtRevHeatCpCalTemplate") as DataTemplate;
                    }
                    else
                    {
                        return element.FindResource("RevHeatCpCalTemplate") as DataTemplate;
                    }
                case MercuryProcedureType.ModulatedConventional:
                    return element.FindResource("ModConventionalTemplate") as DataTemplate;
                case MercuryProcedureType.ModulatedHeatOnly:
                    return element.FindResource("ModHeatOnlyTemplate") as DataTemplate;
                case MercuryProcedureType.ModulatedQuasiIsothermal:
                    return element.FindResource("ModQuasiTemplate") as DataTemplate;
                case MercuryProcedureType.ModulatedTGQuasiIsothermal:
                    return element.FindResource("ModQuasiTemplate2") as DataTemplate;
                case MercuryProcedureType.ModulatedStandard:
                    return element.FindResource("ModTGAStandard") as DataTemplate;
                case MercuryProcedureType.ModulatedHiRes:
                    return element.FindResource("ModHiRes") as DataTemplate;
                case MercuryProcedureType.SdtModulatedHiRes:
                    return element.FindResource("SdtModHiRes") as DataTemplate;
                case MercuryProcedureType.CalibrationTgaDta:
                    return element.FindResource("TgaDtaCal") as DataTemplate;
                // ModulatedTGConventional reuses the ModulatedConventional layout.
                case MercuryProcedureType.ModulatedTGConventional:
                    return element.FindResource("ModConventionalTemplate") as DataTemplate;
                // This case and several mechanical cases after it follow one pattern. A TMARH
                // instrument gets the key containing TmaRH, and every other instrument type, plain
                // TMA included, gets the generic key. For example, TempRamp on a TMARH resolves to
                // TempRampTmaRHTemplate, and on an SDT650 to TempRampTemplate.
                case MercuryProcedureType.TempRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("TempRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("TempRampTemplate") as DataTemplate;
                case MercuryProcedureType.ForceRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("ForceRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("ForceRampTemplate") as DataTemplate;
                case MercuryProcedureType.IsoStrainTempRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("IsoStrainTmaRHTemperatureRamp") as DataTemplate;
                    }
                    return element.FindResource("IsoStrainTemperatureRamp") as DataTemplate;
                case MercuryProcedureType.StressRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("StressRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("StressRampTemplate") as DataTemplate;
                case MercuryProcedureType.StrainRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("StrainRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("StrainRampTemplate") as DataTemplate;
                // Stress relaxation, iso-strain standard and stress/strain creep share one
                // TMARH/generic pair of keys, both ending in 2.
                case MercuryProcedureType.StressRelaxation:
                case MercuryProcedureType.TMAIsoStrainStandard:
                case MercuryProcedureType.TMAStressStrainCreep:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("StressCreepTmaRHTemplate2") as DataTemplate;
                    }
                    return element.FindResource("StressCreepTemplate2") as DataTemplate;
                // The motion procedures from here through AllMotion map one-to-one to keys and
                // never look at the instrument.
                case MercuryProcedureType.MotionCycle:
                    return element.FindResource("MfgMotionCycle") as DataTemplate;
                case MercuryProcedureType.ProbeMotion:
                    return element.FindResource("ProbeMotion") as DataTemplate;
                case MercuryProcedureType.FurnaceMotion:
                    return element.FindResource("FurnaceMotion") as DataTemplate;
                case MercuryProcedureType.ProbeShuttleMotion:
                    return element.FindResource("ProbeShuttleMotion") as DataTemplate;
                case MercuryProcedureType.AllMotion:
                    return element.FindResource("AllMotion") as DataTemplate;
                // ModulatedTempRamp has a single key with no TMARH check, unlike DynamicTempRamp
                // just below.
                case MercuryProcedureType.ModulatedTempRamp:
                    return element.FindResource("ModulatedTempRamp") as DataTemplate;
                case MercuryProcedureType.DynamicTempRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("DynamicTempRampTmaRH") as DataTemplate;
                    }
                    return element.FindResource("DynamicTempRamp") as DataTemplate;
                case MercuryProcedureType.CalibrationMTMACTE:
                    return element.FindResource("TMAMTMACTECalTemplate") as DataTemplate;
                case MercuryProcedureType.AdsorptionDesorptionSA:
                    return element.FindResource("AdsorptionDesorptionSaTemplate") as DataTemplate;
                // AdsorptionDesorptionTmaRH maps to the TMARH adsorption/desorption layout whatever the
                // instrument type.
                case MercuryProcedureType.AdsorptionDesorptionTmaRH:
                    return element.FindResource("AdsorptionDesorptionTmaRHTemplate") as DataTemplate;
                // HumidityRamp uses the TMARH layout on TMARH instruments and the Sa layout on
                // all others.
                case MercuryProcedureType.HumidityRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("HumidityRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("HumidityRampSaTemplate") as DataTemplate;
                // The Isohume kinds and the sorption isotherms map one-to-one to keys without an
                // instrument check. The sorption isotherm is split by procedure type into TmaRH
                // and SA kinds rather than by instrument type.
                case MercuryProcedureType.Isohume:
                    return element.FindResource("IsohumeTemplate") as DataTemplate;
                case MercuryProcedureType.IsohumeStep:
                    return element.FindResource("IsohumeStepSaTemplate") as DataTemplate;
                case MercuryProcedureType.IsohumeRamp:
                    return element.FindResource("IsohumeRampSaTemplate") as DataTemplate;
                case MercuryProcedureType.SorptionIsothermTmaRH:
                    return element.FindResource("SorptionIsothermTmaRHTemplate") as DataTemplate;
                case MercuryProcedureType.SorptionIsothermSA:
                    return element.FindResource("SorptionIsothermSaTemplate") as DataTemplate;
                case MercuryProcedureType.SaltDeliquescence:
                    return element.FindResource("SaltDeliquescenceSaTemplate") as DataTemplate;
                case MercuryProcedureType.HumidityVerificationSA:
                    return element.FindResource("HumidityVerificationSaTemplate") as DataTemplate;
                // The step and isothermal procedures from here to the end of the switch also map
                // one-to-one and ignore the instrument.
                case MercuryProcedureType.TempStep:
                    return element.FindResource("TempStepTemplate") as DataTemplate;
                case MercuryProcedureType.DynamicStep:
                    return element.FindResource("DynamicStepTemplate") as DataTemplate;
                case MercuryProcedureType.IsoStrainStep:
                    return element.FindResource("IsoStrainStepTemplate") as DataTemplate;
                case MercuryProcedureType.DynamicIso:
                    return element.FindResource("DynamicIsothermalTemplate") as DataTemplate;
                case MercuryProcedureType.IsoStrainIso:
                    return element.FindResource("IsoStrainIsothermalTemplate") as DataTemplate;
                case MercuryProcedureType.CalibrationIsothermalKCell:
                    return element.FindResource("IsothermalKCellCalTemplate") as DataTemplate;
                case MercuryProcedureType.TemperatureRamp:
                    return element.FindResource("TemperatureRampTemplate") as DataTemplate;
                case MercuryProcedureType.IsothermalToRamp:
                    return element.FindResource("IsothermalToRampTemplate") as DataTemplate;
                case MercuryProcedureType.IsothermalCoinCell:
                    return element.FindResource("IsothermalCoinCellTemplate") as DataTemplate;
            }
            // Reached only when the item's TestType matches no case above, so the selector
            // supplies no template for that item.
            return null;
        }
    }
}

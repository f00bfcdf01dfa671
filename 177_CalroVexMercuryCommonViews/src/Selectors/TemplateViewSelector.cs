using System.Windows;
using System.Windows.Controls;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;

namespace CalroVex.MercuryCommonViews.Selectors
{
    /// <summary>
    /// Chooses the DataTemplate for a test step from its procedure kind, and for some kinds also
    /// from the instrument type, model or calibration standard. Templates are looked up by key from
    /// the container's resources, so every key named here has to be reachable from that element or
    /// FindResource throws.
    /// </summary>
    internal class TemplateViewSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // FindResource needs a FrameworkElement; any other container gets no template.
            var element = container as FrameworkElement;

            if (element == null)
            {
                return null;
            }

            // Stays as Standard only when the item is not an ITest, and that case returns before
            // the switch.
            var testType = MercuryProcedureType.Standard;

            ITest test = item as ITest;

            if (test != null)
            {
                // Reads the type through a second cast of item, which yields the same object as
                // test.
                testType = (item as ITest).TestType;
            }

            // Non-ITest items and tests with no instrument service get no template, so the
            // Standard default set above is never used to pick one. This check also lets the
            // instrument-specific branches below dereference InstrumentService without a further
            // null test.
            if (test?.InstrumentService == null)
            {
                return null;
            }

            switch (testType)
            {
                case MercuryProcedureType.Standard:
                    return element.FindResource("StandardTemplate") as DataTemplate;
                case MercuryProcedureType.CellConditioning:
                    return element.FindResource("CellConditioningTemplate") as DataTemplate;
                case MercuryProcedureType.Cyclic:
                    return element.FindResource("CyclicTemplate") as DataTemplate;
                case MercuryProcedureType.Cyclic2:
                    return element.FindResource("CyclicTemplate2") as DataTemplate;
                case MercuryProcedureType.MfgBaseline:
                    return element.FindResource("MfgBaselineTemplate") as DataTemplate;
                case MercuryProcedureType.MfgStabilization:
                    return element.FindResource("MfgStabilizationTemplate") as DataTemplate;
                case MercuryProcedureType.HeatCoolHeat:
                    return element.FindResource("HeatCoolHeatTemplate") as DataTemplate;
                case MercuryProcedureType.Isothermal:
                    return element.FindResource("IsothermalTemplate") as DataTemplate;
                // Ramp and ExtendedRamp share one layout.
                case MercuryProcedureType.Ramp:
                case MercuryProcedureType.ExtendedRamp:
                    return element.FindResource("RampTemplate") as DataTemplate;
                case MercuryProcedureType.HeatFlow:
                    return element.FindResource("HeatFlowTemplate") as DataTemplate;
                case MercuryProcedureType.Ramp2:
                    return element.FindResource("Ramp2Template") as DataTemplate;
                case MercuryProcedureType.TGARamp:
                    return element.FindResource("TGRamp") as DataTemplate;
                case MercuryProcedureType.BulbCheck:
                    return element.FindResource("BulbCheck") as DataTemplate;
                case MercuryProcedureType.HeatHold:
                    return element.FindResource("HeatHold") as DataTemplate;
                case MercuryProcedureType.HiResConstant:
                    return element.FindResource("HiResConstant") as DataTemplate;
                case MercuryProcedureType.HiResDynamic:
                    return element.FindResource("HiResDynamic") as DataTemplate;
                case MercuryProcedureType.StepwiseIso:
                    return element.FindResource("StepWiseIsothermal") as DataTemplate;
                // Both Curie calibration kinds share the same model-based choice.
                case MercuryProcedureType.CurieCalNoPreMelt:
                case MercuryProcedureType.CurieCal:
                    // Model is compared before the quad models, so RDSCX75 gets its own Curie
                    // layout; all other models fall back to the generic CuriePoint template.
                    if (test.InstrumentService.Cortex.Model == MercuryInstrumentModels.RDSCX75)
                    {
                        return element.FindResource("RuboCuriePoint") as DataTemplate;
                    }

                    // Both quad models share the 750 variant of the Curie layout.
                    if (test.InstrumentService.Cortex.Model == MercuryInstrumentModels.RDSQuad1500 ||
                        test.InstrumentService.Cortex.Model == MercuryInstrumentModels.RDSQuad750)
                    {
                        return element.FindResource("RuboCuriePoint750") as DataTemplate;
                    }

                    return element.FindResource("CuriePoint") as DataTemplate;
                case MercuryProcedureType.WeightCal:
                    return element.FindResource("WeightCalTemplate") as DataTemplate;
                case MercuryProcedureType.MagnetCal:
                    return element.FindResource("MagnetCal") as DataTemplate;
                // All three ModTGADeltaCp kinds use the Tzero layout.
                case MercuryProcedureType.ModTGADeltaCp:
                case MercuryProcedureType.ModTGADeltaCp2:
                case MercuryProcedureType.ModTGADeltaCp3:
                    return element.FindResource("TzeroTemplate") as DataTemplate;
                // The three heat capacity calibration kinds pick a layout in this order: an SDT650
                // with a Curie temperature standard first, then any TMA, then the generic
                // temperature calibration layout.
                case MercuryProcedureType.HeatCapCalMethyl2Hcr:
                case MercuryProcedureType.HeatCapCalMethyl3Quart:
                case MercuryProcedureType.HeatCapCalMethylRuby:
                    // The cast to MercuryTemperatureKCellStandard is only reached after
                    // StandardType is checked to be Temperature; a Temperature standard of another
                    // class would make this cast throw rather than fall through to the other
                    // branches.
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
                // Follows the same instrument checks as the calibration kinds above, except that
                // TMA and the default branch use verification layouts; an SDT650 with a Curie
                // standard still gets the calibration layout with no pre-melt.
                case MercuryProcedureType.ThermalVerificationCalCurie:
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
                case MercuryProcedureType.TmaTempCalibration:
                    return element.FindResource("TMACTECalTemplate") as DataTemplate;
                case MercuryProcedureType.HeatCapRevHeatCpCalMethylRuby: 
                   return element.FindResource("HeatCpCalTemplate") as DataTemplate;
                case MercuryProcedureType.RevHeatCapCalMethyl3Quart:
                    // Chooses by the test's own interface, not by the instrument type as the
                    // neighbouring cases do.
                    if (test is ISdtTest)
                    {
                        return element.FindResource("SdtRevHeatCpCalTemplate") as DataTemplate;
                    }
                    else
                    {
                        return element.FindResource("RevHeatCpCalTemplate") as DataTemplate;
                    }
                case MercuryProcedureType.ModTGAConventional:
                    return element.FindResource("ModConventionalTemplate") as DataTemplate;
                case MercuryProcedureType.ModTGAHeatOnly:
                    return element.FindResource("ModHeatOnlyTemplate") as DataTemplate;
                case MercuryProcedureType.ModTGAQuasi:
                    return element.FindResource("ModQuasiTemplate") as DataTemplate;
                case MercuryProcedureType.ModTGAQuasi2:
                    return element.FindResource("ModQuasiTemplate2") as DataTemplate;
                case MercuryProcedureType.ModStandard:
                    return element.FindResource("ModTGAStandard") as DataTemplate;
                case MercuryProcedureType.ModHiRes:
                    return element.FindResource("ModHiRes") as DataTemplate;
                case MercuryProcedureType.SdtModHiRes:
                    return element.FindResource("SdtModHiRes") as DataTemplate;
                case MercuryProcedureType.TgaDtaCal:
                    return element.FindResource("TgaDtaCal") as DataTemplate;
                // MTGAMCTE reuses the ModTGAConventional layout.
                case MercuryProcedureType.MTGAMCTE:
                    return element.FindResource("ModConventionalTemplate") as DataTemplate;
                // The TMA ramp and creep kinds below each have a TMARH variant; every other
                // instrument type gets the plain layout.
                case MercuryProcedureType.TmaTemperatureRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("TempRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("TempRampTemplate") as DataTemplate;
                case MercuryProcedureType.TmaForceRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("ForceRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("ForceRampTemplate") as DataTemplate;
                case MercuryProcedureType.TMA_IsostrainTempRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("IsoStrainTmaRHTemperatureRamp") as DataTemplate;
                    }
                    return element.FindResource("IsoStrainTemperatureRamp") as DataTemplate;
                case MercuryProcedureType.TmaStressRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("StressRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("StressRampTemplate") as DataTemplate;
                case MercuryProcedureType.TmaStrainRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("StrainRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("StrainRampTemplate") as DataTemplate;
                // Stress relaxation, iso-strain standard and stress/strain creep all share one
                // creep layout per instrument type.
                case MercuryProcedureType.TmaStressRelaxation:
                case MercuryProcedureType.TMAIsoStrainStandard:
                case MercuryProcedureType.TMAStressStrainCreep:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("StressCreepTmaRHTemplate2") as DataTemplate;
                    }
                    return element.FindResource("StressCreepTemplate2") as DataTemplate;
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
                case MercuryProcedureType.TMATempRampMod:
                    return element.FindResource("ModulatedTempRamp") as DataTemplate;
                case MercuryProcedureType.TempModDynamicRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("DynamicTempRampTmaRH") as DataTemplate;
                    }
                    return element.FindResource("DynamicTempRamp") as DataTemplate;
                case MercuryProcedureType.TmaMTMACteCalibration:
                    return element.FindResource("TMAMTMACTECalTemplate") as DataTemplate;
                case MercuryProcedureType.SaIsothermStandard:
                    return element.FindResource("AdsorptionDesorptionSaTemplate") as DataTemplate;
                // TMAStandard maps to the TMARH adsorption/desorption layout whatever the
                // instrument type.
                case MercuryProcedureType.TMA_STANDARD:
                    return element.FindResource("AdsorptionDesorptionTmaRHTemplate") as DataTemplate;
                // SaHumidityRamp uses the TMARH layout on TMARH instruments and the Sa layout on
                // all others.
                case MercuryProcedureType.SAHumidityRamp:
                    if (test.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMARH)
                    {
                        return element.FindResource("HumidityRampTmaRHTemplate") as DataTemplate;
                    }
                    return element.FindResource("HumidityRampSaTemplate") as DataTemplate;
                case MercuryProcedureType.TMAMoistureSorption:
                    return element.FindResource("IsohumeTemplate") as DataTemplate;
                case MercuryProcedureType.MoistureSorptionSa:
                    return element.FindResource("IsohumeStepSaTemplate") as DataTemplate;
                case MercuryProcedureType.SAIsohumeRamp:
                    return element.FindResource("IsohumeRampSaTemplate") as DataTemplate;
                case MercuryProcedureType.TmaSorptionIsotherm:
                    return element.FindResource("SorptionIsothermTmaRHTemplate") as DataTemplate;
                case MercuryProcedureType.SASorptionIsotherm:
                    return element.FindResource("SorptionIsothermSaTemplate") as DataTemplate;
                case MercuryProcedureType.SASaltDeliquescence:
                    return element.FindResource("SaltDeliquescenceSaTemplate") as DataTemplate;
                case MercuryProcedureType.SAHumidityVerification:
                    return element.FindResource("HumidityVerificationSaTemplate") as DataTemplate;
                case MercuryProcedureType.TMA_TempRamp:
                    return element.FindResource("TempStepTemplate") as DataTemplate;
                case MercuryProcedureType.TMATempRampDynamic:
                    return element.FindResource("DynamicStepTemplate") as DataTemplate;
                case MercuryProcedureType.TMAIsoStrain:
                    return element.FindResource("IsoStrainStepTemplate") as DataTemplate;
                case MercuryProcedureType.DynamicIso:
                    return element.FindResource("DynamicIsothermalTemplate") as DataTemplate;
                case MercuryProcedureType.TMAIsoStrainIsothermal:
                    return element.FindResource("IsoStrainIsothermalTemplate") as DataTemplate;
                case MercuryProcedureType.ThermocoupleCal:
                    return element.FindResource("IsothermalKCellCalTemplate") as DataTemplate;
                case MercuryProcedureType.TemperatureRamp:
                    return element.FindResource("TemperatureRampTemplate") as DataTemplate;
                case MercuryProcedureType.SaRamptoIsothermal:
                    return element.FindResource("IsothermalToRampTemplate") as DataTemplate;
                case MercuryProcedureType.ThermocoupleCoinCell:
                    return element.FindResource("IsothermalCoinCellTemplate") as DataTemplate;
            }
            // Procedure kinds with no case here get no template.
            return null;
        }
    }
}

/*
 * Chooses the data template a WPF items control uses to show each test segment, based on the
 * segment's SegmentType. SelectTemplate first checks that the container is a FrameworkElement and
 * the item is a Segment. It then switches on the type and fetches a named resource with
 * FindResource, so the lookup climbs from the container through its ancestors to the application
 * resources. Many types share the generic keys template1, template2 and template3, while others
 * have a dedicated template. SelectGas also reads a property of the segment, and types not listed
 * get null.
 */
namespace CalroVex.MercuryCommonViews.SegmentUI {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CalroVex.MercuryCommonTestService.Enums;
    using CalroVex.MercuryCommonTestService.Model;

    /// <summary>
    /// Custom TemplateSelector for Segment UI
    /// </summary>
    internal class SegmentTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// SelectTemplate.
        /// </summary>
        /// <param name="item">item.</param>
        /// <param name="container">container.</param>
        /// <returns>DataTemplate.</returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container) {
            // FindResource needs a FrameworkElement as the starting point of its resource search,
            // so any other kind of container yields null before the item is even looked at.
            var element = container as System.Windows.FrameworkElement;
            if (element == null) { return null; }

            // Items that are not Segment instances, including null, also yield null, so the switch
            // below is reached only with an actual segment.
            var segment = item as Segment;
            if (segment == null) { return null; }

            // Each case returns straight from FindResource, which throws if no resource with that
            // key is found along the container's resource chain, so each key named here must exist
            // in a dictionary reachable from the container. A resource that exists but is not a
            // DataTemplate comes back as null through the as cast. For example, a segment whose
            // Type is Dwell falls through the stacked labels to the template1 return.
            switch (segment.Type) {
                case SegmentType.Ramp:
                case SegmentType.AnnealedRamp:
                case SegmentType.Dwell:
                case SegmentType.ModulateHeatFlow:
                case SegmentType.Isothermal:
                case SegmentType.ModulateNV:
                case SegmentType.Cool:
                case SegmentType.ModulateXY:
                case SegmentType.MassFlowControllerCalibration:
                case SegmentType.Hold:
                case SegmentType.PressureRamp:
                    // The eleven types stacked above all share template1, and more types reach
                    // template1 from later cases, so editing that one resource changes every one
                    // of them.
                    return element.FindResource("template1") as DataTemplate;
                case SegmentType.Execute:
                    return element.FindResource("template2") as DataTemplate;
                case SegmentType.Step:
                    return element.FindResource("template3") as DataTemplate;
                case SegmentType.UserTemplate:
                    return element.FindResource("StepSegment") as DataTemplate;
                case SegmentType.PID:
                    return element.FindResource("HeaterPIDSegment") as DataTemplate;
                case SegmentType.RuboPID:
                    return element.FindResource("RuboHeaterPIDSegment") as DataTemplate;
                case SegmentType.IoRamp:
                    return element.FindResource("IncrementTemplate") as DataTemplate;
                case SegmentType.ModulateTemperature:
                    return element.FindResource("ModulateTemperature") as DataTemplate;
                case SegmentType.SelectGas:
                    // The as cast relies on each segment of type SelectGas being a
                    // SelectGasSegment object; any other object here would make the HasAuxiliary
                    // read throw a NullReferenceException.
                    var selectGasSegment = segment as SelectGasSegment;
                    // HasAuxiliary true selects the SelectGasTGASegmentTemplate key and false
                    // selects SelectGasSegmentTemplate, which makes this the case whose choice
                    // depends on segment data and not on the type alone.
                    if (selectGasSegment.HasAuxiliary)
                        return element.FindResource("SelectGasTGASegmentTemplate") as DataTemplate;
                    else
                        return element.FindResource("SelectGasSegmentTemplate") as DataTemplate;
                // These two types share OnOffSegmentTemplate with the On_Off, On_RH, On_LP and
                // On_Driver group further down, so both cases return the same resource.
                case SegmentType.On_HeatFlow:
                case SegmentType.On_Dilatometry:
                    return element.FindResource("OnOffSegmentTemplate") as DataTemplate;
                case SegmentType.Repeat:
                    return element.FindResource("RepeatTemplate") as DataTemplate;
                case SegmentType.RepeatUntil:
                    return element.FindResource("RepeatUntilTemplate") as DataTemplate;
                case SegmentType.Abort_HeatFlow:
                    return element.FindResource("AbortHeatFlowTemplate") as DataTemplate;
                case SegmentType.Abort_Weight:
                    return element.FindResource("AbortWeightTemplate") as DataTemplate;
                case SegmentType.Abort_Combination:
                    return element.FindResource("AbortComboTemplate") as DataTemplate;
                case SegmentType.Abort_TMA:
                    return element.FindResource("AbortTMATemplate") as DataTemplate;
                case SegmentType.Abort_STMA_RH:
                    return element.FindResource("AbortTmaRHTemplate") as DataTemplate;
                case SegmentType.Abort_SA:
                    return element.FindResource("AbortSATemplate") as DataTemplate;
                case SegmentType.On_Off:
                case SegmentType.On_RH:
                case SegmentType.On_LP:
                case SegmentType.On_Driver:
                    return element.FindResource("OnOffSegmentTemplate") as DataTemplate;
                // ConditionalRamp is mapped to ShutterSegmentTemplate, a key whose name differs
                // from the type's, so search for the key, not the type name, when tracing its
                // layout.
                case SegmentType.ConditionalRamp:
                    return element.FindResource("ShutterSegmentTemplate") as DataTemplate;
                // These six types reuse the generic template2 and have no template of their own.
                case SegmentType.Calculate_EPR:
                case SegmentType.Start_Trigger:
                case SegmentType.Match_Measurement:
                case SegmentType.MoveTableDragble:
                case SegmentType.RampToApplyForceInTGA:
                case SegmentType.RampDown:
                    return element.FindResource("template2") as DataTemplate;
                case SegmentType.LidOpenCloseSegment:
                    return element.FindResource("LidOpenCloseTemplate") as DataTemplate;
                case SegmentType.MoveBasePan:
                    return element.FindResource("MovePanTemplate") as DataTemplate;
                case SegmentType.ElectromagnetForce:
                    return element.FindResource("ElectromagnetTemplate") as DataTemplate;
                case SegmentType.Camera:
                    return element.FindResource("CameraTemplate") as DataTemplate;
                case SegmentType.CameraDynamic:
                    return element.FindResource("CameraDynamicTemplate") as DataTemplate;
                case SegmentType.HighResolution:
                    return element.FindResource("HiResTemplate") as DataTemplate;
                case SegmentType.GasFlow:
                    return element.FindResource("BlendedGasFlowTemplate") as DataTemplate;
                case SegmentType.GasRamp:
                    return element.FindResource("BlendedGasRampTemplate") as DataTemplate;
                case SegmentType.GasStep:
                    return element.FindResource("BlendedStepTemplate") as DataTemplate;
                case SegmentType.GasIncrement:
                    return element.FindResource("BlendedIncrementTemplate") as DataTemplate;
                case SegmentType.SelectGasType:
                    return element.FindResource("BlendedSelectGasTypeTemplate") as DataTemplate;
                case SegmentType.GasLineAndPressure:
                    return element.FindResource("GasLineAndPressure") as DataTemplate;
                // template2 also serves these three types, besides the earlier groups, and the
                // same key appears again for the abort and placeholder types below.
                case SegmentType.LoadVerify:
                case SegmentType.SynchTest:
                case SegmentType.WaitForTarget:
                    return element.FindResource("template2") as DataTemplate;
                case SegmentType.EquilibratePressure:
                    return element.FindResource("EquilibratePressure") as DataTemplate;
                case SegmentType.IncrementPressure:
                    return element.FindResource("IncrementPressure") as DataTemplate;
                case SegmentType.ModulatePressure:
                    return element.FindResource("StepPressure") as DataTemplate;
                case SegmentType.EquilibrateTP:
                    return element.FindResource("EquilibrateTP") as DataTemplate;
                case SegmentType.H2ORamp:
                case SegmentType.H2ORampDown:
                    return element.FindResource("H20FlowRampTemplate") as DataTemplate;
                // DSCRamp and DSCAnnealedRamp reuse template1, the same resource as Ramp and
                // AnnealedRamp at the top of the switch.
                case SegmentType.DSCRamp:
                case SegmentType.DSCAnnealedRamp:
                    return element.FindResource("template1") as DataTemplate;

                // SegmentNone and Unknown are given template2 explicitly, so such segments still
                // get a template instead of the null returned by the default branch.
                case SegmentType.Abort_MutexGC:
                case SegmentType.SegmentNone:
                case SegmentType.Unknown:
                    return element.FindResource("template2") as DataTemplate;

                case SegmentType.Abort_PPH:
                case SegmentType.Abort_MutexH2O:
                    return element.FindResource("template3") as DataTemplate;

                // The pressure pulse and modulation types share template1 with the ramp group at
                // the top.
                case SegmentType.PressurePulse:
                case SegmentType.PressureModulation:
                    return element.FindResource("template1") as DataTemplate;
                //DMA UI template
                case SegmentType.DMA:
                    // DMA is the one type mapped to the templateStress key.
                    return element.FindResource("templateStress") as DataTemplate;
                case SegmentType.Abort_Rate:
                    return element.FindResource("template3") as DataTemplate;
                // StepTemperature reuses the ModulateTemperature resource also returned for
                // SegmentType.ModulateTemperature, while ModulatePressure above maps to the
                // StepPressure key, so key names and type names do not match one to one.
                case SegmentType.StepTemperature:
                    return element.FindResource("ModulateTemperature") as DataTemplate;
                case SegmentType.StepForce:
                    return element.FindResource("ModulateForce") as DataTemplate;
                //TMA
                case SegmentType.TmaDisplaceRecover:
                    return element.FindResource("TmaDisplaceRecoverTemplate") as DataTemplate;
                case SegmentType.HPPressureRamp:
                    return element.FindResource("template1") as DataTemplate;
                case SegmentType.Load_Unload:
                    return element.FindResource("template3") as DataTemplate;
                // Abort_Rate_TGA gets template3 while Abort_Range_TGA gets template2; the abort
                // types in this switch are split between these two keys and a few dedicated
                // templates, so each abort case must be checked on its own.
                case SegmentType.Abort_Rate_TGA:
                    return element.FindResource("template3") as DataTemplate;
                case SegmentType.Abort_Range_TGA:
                    return element.FindResource("template2") as DataTemplate;
                case SegmentType.HPTGAGasBlending:
                    return element.FindResource("HPTGAGasBlending750") as DataTemplate;
                case SegmentType.Abort_Force_RH:
                    return element.FindResource("template3") as DataTemplate;
                case SegmentType.Abort_OutOfRange:
                case SegmentType.Abort_OutSigma:
                    return element.FindResource("template2") as DataTemplate;
                case SegmentType.FacilitateMaintenance:
                    return element.FindResource("template1") as DataTemplate;
                case SegmentType.SelectEquilibrateGas:
                    return element.FindResource("template1") as DataTemplate;
                //SSA
                case SegmentType.HUMIDITY:
                    // HUMIDITY and the two humidity abort types Abort_Nanobalance and Abort_TMARH
                    // below use StepHumidity templates, while the other humidity abort types here
                    // use template3.
                    return element.FindResource("StepHumidityTemplate") as DataTemplate;
                case SegmentType.HumidityAbortCombo_RH:
                    return element.FindResource("template3") as DataTemplate;
                case SegmentType.SSA_TEMP_INCREMENT:
                    return element.FindResource("template1") as DataTemplate;
                case SegmentType.Abort_OutOfBounds_RH:
                    return element.FindResource("template3") as DataTemplate;
                case SegmentType.HumidityAbortRateOOB_RH:
                    return element.FindResource("template3") as DataTemplate;
                // Abort_Nanobalance and Abort_TMARH use the StepHumidity abort templates, not the
                // AbortSATemplate and AbortTmaRHTemplate returned for Abort_SA and Abort_STMA_RH
                // earlier.
                case SegmentType.Abort_Nanobalance:
                    return element.FindResource("StepHumidityAbortSATemplate") as DataTemplate;
                case SegmentType.Abort_TMARH:
                    return element.FindResource("StepHumidityAbortTmaRHTemplate") as DataTemplate;

                // The four Sa gas types use the SABlended templates, in parallel with the GasFlow,
                // GasRamp, GasIncrement and GasStep cases that use the Blended ones.
                case SegmentType.SaGasFlow:
                    return element.FindResource("SABlendedGasFlowTemplate") as DataTemplate;
                case SegmentType.SaLinearRamp:
                    return element.FindResource("SABlendedRampTemplate") as DataTemplate;
                case SegmentType.SaGasIncrement:
                    return element.FindResource("SABlendedIncrementTemplate") as DataTemplate;
                case SegmentType.SaGasStep:
                    return element.FindResource("SABlendedStepTemplate") as DataTemplate;
                // Any SegmentType value without a case returns null, so that type gets no template
                // from this selector until a case for it is added here.
                default: 
                    return null;
            }
        }

    }
}

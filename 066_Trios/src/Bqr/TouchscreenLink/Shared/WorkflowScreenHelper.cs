/*
 * Builds the touchscreen data for one workflow screen of a method, including the gap value it
 * should show. GetWorkFlowScreenDTOWithCorrectGap picks the gap either from the stored screen
 * model or from the instrument's current geometry through a per-screen resolver table, and reports
 * failure through an ok flag and an error code. GetWorkflowScreenDtoFromWorkflow always uses the
 * stored gap and returns null when the screen is absent. Both scale the gap by dividing by 1e-06,
 * so 0.001 becomes 1000.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using SampleWorkflowScreenInformation = Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using static CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes.ErrorCodes;

namespace Trios.Bqr.TouchscreenLink.Shared
{

    public static class WorkflowScreenHelper
    {
        /// <summary>
        /// Maps each screen to the geometry value used when its gap is derived; screens not listed
        /// here have no derivable gap and cause NoGapFoundForGeometry.
        /// </summary>
        private static readonly IReadOnlyDictionary<
            WorkflowScreen,
            Func<RheologyGeometry?, double?>
        > s_gapResolver =
            new Dictionary<WorkflowScreen, Func<RheologyGeometry?, double?>>
            {
                [WorkflowScreen.BeforeZero] = geometry => geometry?.BackoffDistance,
                [WorkflowScreen.AtZeroPrepare] = geometry => geometry?.BackoffDistance,
                [WorkflowScreen.SampleMethodGap] = geometry =>
                    (geometry as IRequiresTrimGap)?.TrimGap +
                    geometry?.Gap,
                [WorkflowScreen.UnlockSample] = geometry => geometry?.Gap,
                [WorkflowScreen.AtHome] = geometry => geometry?.BackoffDistance,
                [WorkflowScreen.CleanAfterSampleRun] = geometry => geometry?.BackoffDistance,
                [WorkflowScreen.CleanAfterSampleFailure] = geometry => geometry?.BackoffDistance,
                [WorkflowScreen.Finish] = geometry => geometry?.BackoffDistance
            };
        public static (
            bool ok,
            SampleWorkflowScreenInformation.WorkflowScreenDTO? dto,
            ErrorCodeDetails error
        ) GetWorkFlowScreenDTOWithCorrectGap(
            IInstrumentArFactory instrumentArFactory,
            BqrWorkFlowScreenModel? sampleValue,
            WorkflowScreen workflowScreen)
        {
            if (sampleValue is null)
            {
                // A missing screen model is reported as WorkflowNotFound before any instrument
                // access.
                return (false, null, WorkflowNotFound);
            }
            double? gapInMicrons = null;

            // These steps take the stored gap from the method unless their GapAction is Derived.
            var requiresDerivedGap =
                WorkflowScreen.AtZeroPrepare == workflowScreen ||
                WorkflowScreen.AtHome == workflowScreen ||
                WorkflowScreen.CleanAfterSampleRun == workflowScreen ||
                WorkflowScreen.CleanAfterSampleFailure == workflowScreen ||
                WorkflowScreen.Finish == workflowScreen;

            // The stored gap wins for the listed steps unless they are Derived, and for any step
            // marked Absolute; for example AtHome with a Derived action falls to the next branch
            // and gets BackoffDistance. A step outside the list with any other action leaves the
            // gap null.
            if ((requiresDerivedGap && sampleValue.GapAction != BqrWorkFlowGapAction.Derived) ||
                sampleValue.GapAction == BqrWorkFlowGapAction.Absolute)
            {
                gapInMicrons = sampleValue.Gap / 1e-06;
            }
            else if (sampleValue.GapAction == BqrWorkFlowGapAction.Derived)
            {
                // The instrument is queried only on the derived path, so a missing geometry
                // matters only there.
                var instrumentAr = instrumentArFactory.GetInstrumentAr();

                if (instrumentAr.GetCurrentGeometry() is not RheologyGeometry geometry)
                {
                    return (false, null, NoActiveGeometryFound);
                }
                if (s_gapResolver.TryGetValue(workflowScreen, out var resolver))
                {
                    // A resolver may return null, which passes through the division as null and
                    // still yields a successful DTO.
                    gapInMicrons = resolver(geometry) / 1e-06;
                }
                else
                {
                    return (false, null, NoGapFoundForGeometry);
                }
            }

            var dto = new SampleWorkflowScreenInformation.WorkflowScreenDTO(
                gapInMicrons,
                sampleValue.Title,
                sampleValue.Instructions,
                sampleValue.Image,
                sampleValue.Action,
                sampleValue.GapAction == BqrWorkFlowGapAction.Derived);

            // On success the error slot holds a default value, so callers must test ok before
            // reading it.
            return (true, dto, default!);
        }
        public static SampleWorkflowScreenInformation.WorkflowScreenDTO? GetWorkflowScreenDtoFromWorkflow(
            IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> sourceWorkflow,
            WorkflowScreen workflowScreen)
        {
            // Returns null when the screen is missing from the workflow instead of an error code.
            if (sourceWorkflow.TryGet(workflowScreen, out var sampleValue))
            {
                // Unlike the method above, this never consults the geometry, but it still flags
                // Derived screens.
                return new SampleWorkflowScreenInformation.WorkflowScreenDTO(
                    sampleValue.Gap / 1e-06,
                    sampleValue.Title,
                    sampleValue.Instructions,
                    sampleValue.Image,
                    sampleValue.Action,
                    sampleValue.GapAction == BqrWorkFlowGapAction.Derived);
            }
            return null;
        }
    }
}

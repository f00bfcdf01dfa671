/*
 * Three powder-procedure result transformations change an open results file in place and return
 * null rather than a new file, always reporting base file index 0. The shear transformation runs
 * the pre-shear steady-state and shear peak analyses through the document's active view when its
 * two summary zones are missing. It then rebuilds both summary zones by pairing adjacent zones
 * whose scalar pools hold the needed values, optionally prorating the shear stresses. The wall
 * friction prep class narrows its base class to zones whose procedure step is a powder wall
 * friction step. The wall friction transformation runs only the pre-shear analysis and gathers
 * every qualifying zone into a single summary zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.Analysis.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Common.Analysis.Transformations
{
    #region PowderShearAnalysisTransformation
    /// <summary>
    /// PowderShearAnalysisTransformation creates two summary zones with the pre-shear and shear points of the yield locus ramps in
    /// the current file, with the shear stress prorated if checked in the settings
    /// </summary>
    /// <permissions> Anyone can create a PowderShearAnalysisTransformation.</permissions>
    public sealed class PowderShearAnalysisTransformation : ResultsTransformation
    {
        public override string TransformationName => Resource2.PowderShearAnalysisTransformationName;
        public override string FileNameModifier => "";
        /// <summary>A type string that should overridden by all derived classes to differentiate transformations of the same type.</summary>
        [Localizable(false)]
        public static readonly string TypeString = "PowderShearAnalysisTransformation";
        public override string Type => TypeString;

        /// <summary>
        /// Key of a user setting that CreateSummaryZones reads, passing true as the default, to
        /// decide whether shear stresses are prorated.
        /// </summary>
        [Localizable(false)]
        public static readonly string PowderShearAnalysisApplyProrating = "PowderShearAnalysisApplyProrating";

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Overlays all zones on one graph. The flag is set because Transform adds zones to
                // the existing file instead of producing a new document.
                var DV = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph);
                DV.AddViewsForTransformationsWithNoNewDocument = true;
                return DV;
            }
        }
        public override Guid ChainedAnalysisModel => AnalysisModels.YieldLocus;


        /// <summary>
        /// Enabled only when exactly one file is passed and it has at least one powder zone whose
        /// ramp is pre-shear or shear. It stops at the first match. An empty list or two or more
        /// files returns false.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            if (results.Count == 1)
            {
                var res = results[0];
                for (int i = 0, count = res.Count; i < count; i++)
                {
                    var z = res[i];
                    var pType = z.ProcedureType;
                    // The integer ramp type is cast for every zone, but the procedure type test
                    // rejects the cast value for non-powder zones.
                    var rType = (PowderRampType)z.RampType;
                    if (pType == ProcedureType.Powder && (rType == PowderRampType.PShear || rType == PowderRampType.Shear))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The step-index overload is never offered, so the transformation always applies to the
        /// whole file.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // Uses only the first file with an empty step list, so callers rely on CanTransform
            // having confirmed exactly one file.
            return Transform(results[0], new List<int>(), out baseFileIndex);
        }

        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            baseFileIndex = 0;

            // check if pre-shear and shear analysis already exists
            if (!FileContainsPowderShearAnalysis(results))
            {
                // We need to reset all the axis variables since we do not know
                // what exact variables are active (pre-converting a file with 'no zone content'
                // will result in all axis variables being Unknown which will be a problem
                System.Diagnostics.Debug.Assert(results.Doc.ActivePhysicalView is IAnalyseableView);
                IAnalyseableView view = (IAnalyseableView)results.Doc.ActivePhysicalView;
                // Axis variables are reset before analysing so the analyses do not run against
                // Unknown axis variables.
                view.ResetAxisVariablesToDefaults();
                // CreateSummaryZones only collects zones whose scalar pools hold the pre-shear and
                // shear-peak scalars. That is why both analyses are run over applicable zones, in
                // this order, whenever a summary zone is missing.
                view.ExecuteAnalysisOnApplicableZones(AnalysisModels.PreshearSteadyStateStress);
                view.ExecuteAnalysisOnApplicableZones(AnalysisModels.ShearPeakStress);
            }


            // Runs even when the summaries already existed, because CreateSummaryZones deletes and
            // rebuilds them from the current scalars.
            CreateSummaryZones(results);

            // Null is returned because the results now live in the modified input file.
            return null;
        }

        /// <summary>
        /// True only when both summary zones exist. If only one is present, the analyses are run
        /// again.
        /// </summary>
        bool FileContainsPowderShearAnalysis(IResultsFile results)
        {
            return results.GetZone(ProcedureType.Analysis, (int)AnalysisRampType.PowderPreshearSummary) != null &&
                results.GetZone(ProcedureType.Analysis, (int)AnalysisRampType.PowderShearSummary) != null;
        }

        void CreateSummaryZones(IResultsFile results)
        {
            // remove the summary zone if it already exists
            var i = 0;
            // The index is not advanced after a removal, because the next zone shifts into slot i.
            // For example, with summaries at 5 and 6, removing 5 moves the old 6 to 5, and that
            // zone is checked and removed too.
            while (i < results.Count)
            {
                var z = results[i];
                if ((z.ProcedureType == ProcedureType.Analysis &&
                    (z.RampType == (int)AnalysisRampType.PowderPreshearSummary || z.RampType == (int)AnalysisRampType.PowderShearSummary)))
                {
                    results.RemoveZone(i);
                }
                else
                {
                    i++;
                }
            }

            // Both summary zones stay outside the file until the end, so the scan below cannot
            // read them as source zones.
            var preshearSummaryZone = CreateTransformedZone(AnalysisRampType.PowderPreshearSummary, Resource2.PowderAnalysisPreshearSummaryZoneName);
            var shearSummaryZone = CreateTransformedZone(AnalysisRampType.PowderShearSummary, Resource2.PowderAnalysisShearSummaryZoneName);

            // create scalar data from pre-shear results
            i = 0;
            // Stops at Count - 1 so that i + 1 is always a valid index. Zone i must carry the
            // pre-shear scalars and zone i + 1 the shear-peak scalars, each with a temperature. A
            // match consumes both zones; otherwise the window slides by one. For zones A, B, C
            // where A lacks its scalars, i = 0 fails and i = 1 pairs B with C.
            while (i < results.Count - 1)
            {
                var preshearZone = results[i];
                var shearZone = results[i + 1];
                var hasPreshearScalars = preshearZone.ScalarPool;
                var hasShearScalars = shearZone.ScalarPool;

                if (hasPreshearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisNormalStressAtPreshearSteadyStateStress) &&
                    hasPreshearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisPreshearSteadyStateStress) &&
                    hasPreshearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisTemperature) &&
                    hasShearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisNormalStressAtShearPeakStress) &&
                    hasShearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisShearPeakStress) &&
                    hasShearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisTemperature))
                {
                    var preshearMatrix = preshearSummaryZone.Matrix;
                    // PointCount is read before AddPoint, so the index addresses the row about to
                    // be added.
                    var preshearIndex = preshearMatrix.PointCount;
                    preshearMatrix.AddPoint();
                    preshearMatrix.SetValue(VariableConstants.NormalStress, preshearIndex, preshearZone.ScalarPool[AnalysisScalarIds.PowderAnalysisNormalStressAtPreshearSteadyStateStress].GetDouble(), FromExperiment.Yes);
                    preshearMatrix.SetValue(VariableConstants.ShearStress, preshearIndex, preshearZone.ScalarPool[AnalysisScalarIds.PowderAnalysisPreshearSteadyStateStress].GetDouble(), FromExperiment.Yes);
                    // The step name records which source zone produced the point, using the string
                    // storage set up in CreateTransformedZone.
                    preshearMatrix.SetValue(VariableConstants.StepName, preshearIndex, preshearZone.Name, FromExperiment.Yes);
                    preshearMatrix.SetValue(VariableConstants.Temperature, preshearIndex, preshearZone.ScalarPool[AnalysisScalarIds.PowderAnalysisTemperature].GetDouble(), FromExperiment.Yes);

                    var shearMatrix = shearSummaryZone.Matrix;
                    var shearIndex = shearMatrix.PointCount;
                    shearMatrix.AddPoint();
                    shearMatrix.SetValue(VariableConstants.NormalStress, shearIndex, shearZone.ScalarPool[AnalysisScalarIds.PowderAnalysisNormalStressAtShearPeakStress].GetDouble(), FromExperiment.Yes);
                    shearMatrix.SetValue(VariableConstants.ShearStress, shearIndex, shearZone.ScalarPool[AnalysisScalarIds.PowderAnalysisShearPeakStress].GetDouble(), FromExperiment.Yes);
                    shearMatrix.SetValue(VariableConstants.StepName, shearIndex, shearZone.Name, FromExperiment.Yes);
                    shearMatrix.SetValue(VariableConstants.Temperature, shearIndex, shearZone.ScalarPool[AnalysisScalarIds.PowderAnalysisTemperature].GetDouble(), FromExperiment.Yes);

                    // Each match adds exactly one point to each matrix, so row k of the pre-shear
                    // matrix and row k of the shear matrix come from the same pair. Proration
                    // relies on this.
                    i += 2;
                }
                else
                {
                    i++;
                }
            }


            // Reduce shear stress
            bool reduceShearStress = (bool)MainApp.App.Prefs.GetUserSetting(PowderShearAnalysisApplyProrating, true);
            // The chosen prorating state is stored on the shear summary zone whether or not it is
            // applied.
            shearSummaryZone.ScalarPool[AnalysisScalarIds.YieldLocusShearDataProrating].SetValue(reduceShearStress);
            if (reduceShearStress)
            {
                // The mean is taken once from the unmodified pre-shear matrix. Each shear point is
                // then scaled by that mean divided by its own pair's pre-shear stress. For
                // example, pre-shear values 10 and 12 give a mean of 11, so a shear value of 8
                // paired with 10 becomes 8 × 11 / 10 = 8.8.
                var preshearMean = preshearSummaryZone.Matrix.GetMean(VariableConstants.ShearStress);
                for (int pointIndex = 0; pointIndex < shearSummaryZone.Matrix.PointCount; pointIndex++)
                {
                    shearSummaryZone.Matrix.SetValue(VariableConstants.ShearStress, pointIndex, shearSummaryZone.Matrix.GetDouble(VariableConstants.ShearStress, pointIndex) * preshearMean / preshearSummaryZone.Matrix.GetDouble(VariableConstants.ShearStress, pointIndex), FromExperiment.Yes);
                }
            }

            shearSummaryZone.Matrix.CalculatorActive = false;
            preshearSummaryZone.Matrix.CalculatorActive = false;

            // Both zones are appended at the end of the file, with the pre-shear summary placed
            // before the shear summary.
            results.InsertZone(results.Count, preshearSummaryZone, FromExperiment.Yes, false, false, false, false);
            results.InsertZone(results.Count, shearSummaryZone, FromExperiment.Yes, false, false, false, false);
        }

        /// <summary>
        /// Builds an empty analysis zone that can be deleted. It has the normal stress, shear
        /// stress and temperature variables plus a string-stored step name, matching the four
        /// values written per point.
        /// </summary>
        IResultsZone CreateTransformedZone(AnalysisRampType rampType, string name)
        {
            var zone = new AnalysisZone
            {
                CanDelete = true,
                ProcedureType = ProcedureType.Analysis,
                RampType = (int)rampType,
                Name = name
            };
            zone.Matrix.AddVariable(VariableConstants.NormalStress);
            zone.Matrix.AddVariable(VariableConstants.ShearStress);
            zone.Matrix.AddVariable(VariableConstants.StepName, ValueStorageType.String);
            zone.Matrix.AddVariable(VariableConstants.Temperature);
            return zone;
        }
    }
    #endregion // PowderShearAnalysisTransformation

    #region PowderWallFrictionAnalysisPrepTransformation
    /// <summary>
    /// PowderWallFrictionAnalysisPrepTransformation targets the wall friction steps of powder procedures.
    /// </summary>
    /// <permissions> Anyone can create a PowderWallFrictionAnalysisPrepTransformation.</permissions>
    public sealed class PowderWallFrictionAnalysisPrepTransformation : PowderShearAnalysisPrepTransformation
    {
        public override string TransformationName => string.Empty;
        public override string FileNameModifier => Resource2.FileNameModifierWallFrictionAnalysisPrep;

        /// <summary>A type string that should overridden by all derived classes to differentiate transformations of the same type.</summary>
        [Localizable(false)]
        public static readonly string TypeString = "PowderWallFrictionAnalysisPrepTransformation";
        public override string Type => TypeString;

        /// <summary>
        /// The test reads the ramp and procedure type from the scalars of the zone's procedure
        /// step, not from the zone itself. It returns false when the file has no procedure or when
        /// the step id is not found there.
        /// </summary>
        protected override bool IsTargetResults(IResultsZone zone)
        {
            ScalarBucket _;
            if(zone.File.Procedure != null && zone.File.Procedure.ContainsStep(zone.ProcedureStepId, out _))
            {
                // Only steps stored as powder procedures with a wall friction ramp are targeted.
                return _[ScalarIds.ProcedureType].GetInt() == (int)ProcedureType.Powder && _[ScalarIds.RampType].GetInt() == (int)PowderRampType.WallFriction;
            }
            return false;
        }
    }
    #endregion // PowderWallFrictionAnalysisPrepTransformation

    #region PowderWallFrictionAnalysisTransformation
    /// <summary>
    /// PowderWallFrictionAnalysisTransformation creates a summary zone with the pre-shear steady state points of the ramps in
    /// the current file
    /// </summary>
    /// <permissions> Anyone can create a PowderWallFrictionAnalysisTransformation.</permissions>
    public sealed class PowderWallFrictionAnalysisTransformation : ResultsTransformation
    {
        public override string TransformationName => "";
        public override string FileNameModifier => "";
        /// <summary>A type string that should overridden by all derived classes to differentiate transformations of the same type.</summary>
        [Localizable(false)]
        public static readonly string TypeString = "PowderWallFrictionAnalysisTransformation";
        public override string Type => TypeString;

        /// <summary>
        /// Same overlay view as the shear transformation, because this Transform also writes into
        /// the existing file.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var DV = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph);
                DV.AddViewsForTransformationsWithNoNewDocument = true;
                return DV;
            }
        }
        public override Guid ChainedAnalysisModel => AnalysisModels.WallFriction;


        /// <summary>
        /// Requires exactly one file containing a powder shear zone. Unlike the shear
        /// transformation, pre-shear zones alone do not enable it.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            if (results.Count == 1)
            {
                var res = results[0];
                for (int i = 0, count = res.Count; i < count; i++)
                {
                    var z = res[i];
                    var pType = z.ProcedureType;
                    var rType = (PowderRampType)z.RampType;
                    if (pType == ProcedureType.Powder && rType == PowderRampType.Shear)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            return Transform(results[0], new List<int>(), out baseFileIndex);
        }

        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            // Base file index is always 0 because the single input file is modified in place.
            baseFileIndex = 0;

            // check if wall friction summary already exists
            if (results.GetZone(ProcedureType.Analysis, (int)AnalysisRampType.PowderWallFrictionSummary) == null)
            {
                // We need to reset all the axis variables since we do not know
                // what exact variables are active (pre-converting a file with 'no zone content'
                // will result in all axis variables being Unknown which will be a problem
                System.Diagnostics.Debug.Assert(results.Doc.ActivePhysicalView is IAnalyseableView);
                IAnalyseableView view = (IAnalyseableView)results.Doc.ActivePhysicalView;
                // Axis variables are reset for the same reason as in the shear transformation.
                // Only the pre-shear steady-state analysis is run, since the summary uses only
                // pre-shear scalars.
                view.ResetAxisVariablesToDefaults();
                view.ExecuteAnalysisOnApplicableZones(AnalysisModels.PreshearSteadyStateStress);
            }

            // The summary is rebuilt every time, because CreateSummaryZones removes any existing
            // wall friction summary first.
            CreateSummaryZones(results);

            return null;
        }

        void CreateSummaryZones(IResultsFile results)
        {
            // remove the summary zone if it already exists
            var i = 0;
            // Same removal pattern as above: i only advances when nothing is removed.
            while (i < results.Count)
            {
                var z = results[i];
                if ((z.ProcedureType == ProcedureType.Analysis &&
                    z.RampType == (int)AnalysisRampType.PowderWallFrictionSummary))
                {
                    results.RemoveZone(i);
                }
                else
                {
                    i++;
                }
            }

            var zone = CreateTransformedZone(AnalysisRampType.PowderWallFrictionSummary, Resource2.PowderAnalysisWallFrictionSummaryZoneName);
            
            // Captured after the removals, so the new zone is appended after all remaining zones.
            // The loop below adds no zones, so the count does not change.
            var insertLocation = results.Count;

            // create scalar data from pre-shear results
            for (i = 0; i < results.Count; i++)
            {
                var preshearZone = results[i];
                var preshearScalars = preshearZone.ScalarPool;

                if (preshearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisNormalStressAtPreshearSteadyStateStress) &&
                    preshearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisPreshearSteadyStateStress) &&
                    preshearScalars.ContainsScalar(AnalysisScalarIds.PowderAnalysisTemperature))
                {
                    // The variable name reflects the source scalars, but points go into the single
                    // wall friction summary zone.
                    var preshearMatrix = zone.Matrix;
                    var preshearIndex = preshearMatrix.PointCount;
                    preshearMatrix.AddPoint();
                    preshearMatrix.SetValue(VariableConstants.NormalStress, preshearIndex, preshearScalars[AnalysisScalarIds.PowderAnalysisNormalStressAtPreshearSteadyStateStress].GetDouble(), FromExperiment.Yes);
                    preshearMatrix.SetValue(VariableConstants.ShearStress, preshearIndex, preshearScalars[AnalysisScalarIds.PowderAnalysisPreshearSteadyStateStress].GetDouble(), FromExperiment.Yes);
                    preshearMatrix.SetValue(VariableConstants.StepName, preshearIndex, preshearZone.Name, FromExperiment.Yes);
                    preshearMatrix.SetValue(VariableConstants.Temperature, preshearIndex, preshearScalars[AnalysisScalarIds.PowderAnalysisTemperature].GetDouble(), FromExperiment.Yes);
                }
            }

            results.InsertZone(insertLocation, zone, FromExperiment.Yes, false, false, false, false);
        }

        IResultsZone CreateTransformedZone(AnalysisRampType rampType, string name)
        {
            // Unlike the shear summaries, this builds a plain ResultsZone and turns the calculator
            // off here instead of just before insertion.
            var zone = new ResultsZone
            {
                CanDelete = true,
                ProcedureType = ProcedureType.Analysis,
                RampType = (int)rampType,
                Name = name
            };
            var z = zone.Matrix;
            z.AddVariable(VariableConstants.NormalStress);
            z.AddVariable(VariableConstants.ShearStress);
            z.AddVariable(VariableConstants.StepName, ValueStorageType.String);
            z.AddVariable(VariableConstants.Temperature);
            z.CalculatorActive = false;
            return zone;
        }
    }
    #endregion // PowderWallFrictionAnalysisTransformation
}

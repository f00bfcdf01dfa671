/*
 * Recasts oscillation steps that hold one row per harmonic into one oscillation step per harmonic,
 * working on a clone of the results file. CanTransform picks oscillation zones that have a
 * Harmonic column and are not already flagged as recast, and Transform uses it to choose the steps
 * when none are given. Transform adds one new Multiwave zone per row of the first selected step.
 * Each new zone gets one point per selected step, is flagged as recast and is marked for the
 * generic calculator. Transform then removes the original zones that are not of the
 * Harmonics_OLAUS procedure type and returns the clone as its single file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    /// <summary>
    /// This transform recasts the harmonic data that are stored in an olaus file into the standard OSC/CSS format.
    /// </summary>
    public class FTRecastHarmonicsTransformation : ResultsTransformation
    {
        #region Overrides of TransformationBase

        [Localizable(false)]
        public override string Type => "FTRecastHarmonicsTransformation";

        public override string FileNameModifier => Resources.FileNameModifierOscillation;

        public override string TransformationName => Resources.TransformationNameOscillation;

        /// <summary>
        /// Checks if the give file can be transformed.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // True only when the FT option reports present, the zone is an oscillation step with a
            // Harmonic column, and the recast flag scalar is missing or false; every zone this
            // transform creates sets that flag to true, so such zones are not selected again.
            bool result = FTRheologyOption.Present
                          && ((IResultsFileMain) results)[index].ProcedureType == CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Oscillation
                          && ((IResultsFileMain) results)[index].Matrix.ContainsVariable(VariableConstants.Harmonic) &&
                          (((IHasScalars) results[index]).ScalarPool.MainBucket.Contains(ScalarIds.FTRecastHarmonicsApplied) == false ||
                           !((IHasScalars) results[index]).ScalarPool[ScalarIds.FTRecastHarmonicsApplied].GetBool());
            return result;

        }

        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="stepIndices"></param>
        /// <remarks>This transform modifies the source file.</remarks>
        /// <returns></returns>
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            var output = new List<IResultsFile>();

            // All edits go to this clone, which is the only file in the output list; the input
            // file is only read below, for the point count and the interfacial check.
            IResultsFile newResults = results.Clone() as IResultsFile;
            CheckParameter.ForAsFailure(newResults);

            if (newResults != null)
            {
                output.Add(newResults);

                // With no indices given, every zone of the clone that passes CanTransform is
                // chosen, in ascending order; the same indices are then used against the input
                // file as well as the clone.
                if (stepIndices == null)
                {
                    stepIndices = new List<int>();
                    for (int i = 0; i < newResults.Count; i++)
                    {
                        if (CanTransform(newResults, i))
                        {
                            stepIndices.Add(i);
                        }
                    }
                }

                // The original zone count is captured before new zones are appended, so the
                // deletion loop at the end only visits the original zones.
                int zoneCount = newResults.Count;
                List<int> harmonics = new List<int>();
                // One harmonic number per row of the first selected step, counted from 1, so row k
                // of each selected step is read as harmonic k+1; for example a step with 5 rows
                // gives harmonics 1 to 5 and so five new zones, the first named as the fundamental
                // and the rest numbered 2 to 5.
                for (int i = 0; i < ((IResultsZoneMain)((IResultsFileMain)results)[stepIndices[0]]).Matrix.PointCount; i++)
                {
                    harmonics.Add(i + 1);
                }

                const CommonComponents.ResultsHandler.InstrumentGeneral.OscillationRampType NEW_RAMPTYPE = CommonComponents.ResultsHandler.InstrumentGeneral.OscillationRampType.Multiwave;

                // The interfacial oscillatory stress column in the first selected step decides the
                // column layout of every new zone: without it a fixed column list is added, and
                // with it the first selected step's own columns are copied.
                bool hasIOS = ((IResultsZoneMain)((IResultsFileMain) results)[stepIndices[0]]).Matrix.ContainsVariable(RheologyVariableConstants.OscillatoryStressInterfacial);
                // create the new oscillation step for each harmonic we did earlier
                for (int harmonicListIndex = 0; harmonicListIndex < harmonics.Count; harmonicListIndex++)
                {
                    // add new zone
                    IResultsZone newZone = ((IResultsFileMain)newResults).AddZone(CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Oscillation);

                    // RampType NEVER preserved by AddZone (special case, since ramptype must be valid for data type)
                    newZone.RampType = (int)NEW_RAMPTYPE;

                    // name it
                    newZone.Name = harmonicListIndex == 0
                        ? Resources.RecastHarmonicFundamentalStepName
                        : string.Format(Resources.RecastHarmonicStepName, (harmonicListIndex + 1).ToString(CultureInfo.CurrentCulture));

                    // flag as having been FTRecastHarmonicsed
                    newZone.ScalarPool[ScalarIds.FTRecastHarmonicsApplied].SetValue(true);

                    // add the necessary variables
                    if (!hasIOS)
                    {
                        // Fixed column set for the non-interfacial case; the two hidden modulus
                        // columns are added here and then hidden from the user.
                        newZone.Matrix.AddVariable(VariableConstants.GPrime);
                        newZone.Matrix.AddVariable(VariableConstants.GDoublePrime);
                        newZone.Matrix.AddVariable(VariableConstants.Delta);
                        newZone.Matrix.AddVariable(VariableConstants.AngularFrequency);
                        newZone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                        newZone.Matrix.AddVariable(VariableConstants.Temperature);
                        newZone.Matrix.AddVariable(VariableConstants.OscillatoryStress);
                        newZone.Matrix.AddVariable(VariableConstants.OscillatoryStrain);
                        newZone.Matrix.AddVariable(VariableConstants.HarmonicIntensity);
                        newZone.Matrix.AddVariable(RheologyVariableConstants.HarmonicPhase);
                        newZone.Matrix.AddVariable(VariableConstants.Harmonic);
                        newZone.Matrix.AddVariable(RheologyVariableConstants.ChebishevE);
                        newZone.Matrix.AddVariable(RheologyVariableConstants.ChebishevV);
                        newZone.Matrix.AddVariable(RheologyVariableConstants.GPrimeHidden);
                        newZone.Matrix.AddVariable(RheologyVariableConstants.GDoublePrimeHidden);

                        newZone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GPrimeHidden, true);
                        newZone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GDoublePrimeHidden, true);
                    }
                    else
                    {
                        // Columns come from the first selected step in the clone, added with an
                        // unknown default value type, and the two hidden modulus columns are then
                        // hidden as in the other branch.
                        var vars = ((IResultsZoneMain)((IResultsFileMain)newResults)[stepIndices[0]]).Matrix.GetVariables();
                        foreach (var guid in vars)
                        {
                            newZone.Matrix.AddVariable(guid, ResultsColumn.DefaultValueType.Unknown);
                        }
                        newZone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GPrimeHidden, true);
                        newZone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GDoublePrimeHidden, true);
                    }

                    // copy the points over from the olaus steps to this new step
                    for (int stepIndicesIndex = 0; stepIndicesIndex < stepIndices.Count; stepIndicesIndex++)
                    {
                        // Row j of the new zone comes from selected step j, so each harmonic zone
                        // has one point per selected step in selection order; for example the zone
                        // for harmonic 3 takes row 2 of every selected step, copying all of the
                        // new zone's columns.
                        ResultsMatrix sourceMatrix = ((IResultsZoneMain)((IResultsFileMain)newResults)[stepIndices[stepIndicesIndex]]).Matrix;

                        // add new point
                        newZone.Matrix.AddPoint();

                        // copy the single harmonic from the source matrix for this point
                        newZone.Matrix.CopyPointFrom(sourceMatrix, harmonics[harmonicListIndex] - 1, stepIndicesIndex, newZone.Matrix.GetVariables());

                        //now since the OS harmonics file didn't record this value, we have to fill it in.
                        if (harmonicListIndex > 0)
                        {
                            // For the second and later harmonics the strain is overwritten with
                            // the strain from row 0, the fundamental row, of the same source step;
                            // the fundamental zone keeps the strain it copied.
                            newZone.Matrix.SetValue(VariableConstants.OscillatoryStrain, stepIndicesIndex,
                                sourceMatrix.GetDouble(VariableConstants.OscillatoryStrain, 0), FromExperiment.Yes);
                        }

                        // we will not be updating the progress i.e. we will not call NewZoneProcessed & RaiseZoneProcessed event
                    }

                    // flag as needing re-evaluation
                    ((IResultsZoneEx)newZone).UseGenericCalculator = true;

                    // Calculated variables are added only in the fixed-column case; in the
                    // interfacial case the column set stays as copied.
                    if (!hasIOS)
                    {
                        newZone.Matrix.AddAvailableCalculatedVariables();
                    }
                }

                // delete source zones
                for (int i = zoneCount - 1; i >= 0; i--)
                {
                    // Runs backwards so a removal does not shift indices still to be visited;
                    // Harmonics_OLAUS zones are kept and every other original zone is removed,
                    // including the selected oscillation steps, while the appended harmonic zones
                    // lie at or beyond zoneCount and are not visited.
                    if (((IResultsZoneMain)((IResultsFileMain)newResults)[i]).ProcedureType != CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Harmonics_OLAUS)
                    {
                        newResults.RemoveZone(i);
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Default views to apply automatically
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews =>
        new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.UserDefinedMaybeOSC);
        #endregion
    }
}

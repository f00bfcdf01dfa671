/*
 * Turns FTRheology waveform steps and OwpoFFT spectrum steps in results files into Oscillation
 * steps with one row per harmonic, and can add a summary zone with one row per converted step. The
 * batch path runs in two passes over memory clones. The first pass checks that every FT step has
 * whole cycles and the needed columns, then asks the user for the harmonic count and the
 * suppression options. The second pass runs Crunch or CrunchPowerSpectrum for each step, then
 * AddData and AddSummaryData, and finally deletes the original zones. The calculation methods
 * share their results through the protected fields, so each must finish before the next step
 * overwrites them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.FTRheology;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using static CalroVex.CommonComponents.ResultsHandler.ResultsColumn;
#endregion Using Directives

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    /// <summary>
    /// This transforms an FT segment to an Oscillation segment.
    /// </summary>
    public class FFT_ToOscillationTransformation : ResultsTransformation, IRealTimeTransform
    {
        #region Fields

        /// <summary>
        /// Set per file from the first selected step's columns. It decides which columns are used,
        /// interfacial or bulk, for stress, G' and G'' in every later method, so it must be set
        /// before CreateSummaryStep and CreateNewStep run.
        /// </summary>
        protected bool _isInterfacial;
        /// <summary>
        /// Harmonic count handed to the DFT. It is assigned just before each Crunch call: from the
        /// dialog on the batch path, or a fixed 100 in DoTransform.
        /// </summary>
        protected int harmonics;
        /// <summary>
        /// Number of harmonic rows produced by the last crunch call. AddData adds one point per
        /// element, so this count and the arrays below must come from the same crunch.
        /// </summary>
        protected int elementCount;
        /// <summary>
        /// Fundamental angular frequency in rad/s. AddData multiplies it by the harmonic number to
        /// get each row's frequency, and divides the imaginary moduli by it.
        /// </summary>
        protected double omega;
        protected double temperature;
        /// <summary>
        /// Mean experiment time over the analysed window, or a step scalar for spectrum steps. The
        /// same value is written to every harmonic row.
        /// </summary>
        protected double inputTime;
        /// <summary>
        /// Stress amplitude estimate that AddData stores as the FTInputStress scalar of the new
        /// step.
        /// </summary>
        protected double inputStress;
        /// <summary>
        /// Complex modulus per harmonic, with G' as the real part and G'' as the imaginary part.
        /// Each entry is the harmonic's stress magnitude over the fundamental strain magnitude,
        /// rotated by the harmonic's stress phase minus n times the fundamental strain phase.
        /// </summary>
        protected Complex[] xmod;
        /// <summary>
        /// Per-harmonic arrays, each sized elementCount. Both crunch methods reallocate them and
        /// AddData reads them by row index. The phase arrays are reduced to the range 0 to 2π
        /// before AddData sees them.
        /// </summary>
        protected double[] stressMagnitudeHarmonic;
        protected double[] stressPhaseHarmonic;
        protected double[] stressRelativeMagnitudeHarmonic;
        protected double[] stressRelativePhaseHarmonic;
        protected double[] stressRelativePhaseHarmonicDeg;
        protected double[] strainMagnitudeHarmonic;
        protected double[] strainPhaseHarmonic;
        protected double[] phaseHarmonic;
        /// <summary>
        /// Fundamental strain and stress amplitudes. The strain amplitude divides every xmod entry,
        /// and its square divides the third-harmonic intensity to give the Q value.
        /// </summary>
        protected double displacementMagnitudeFundamental;
        protected double stressMagnitudeFundamental;
        /// <summary>
        /// Flags read by AddData. The first blanks row 0 of the intensity, harmonic-phase and
        /// Chebishev columns. The second blanks G' and G'' above the fundamental, while the hidden
        /// copies keep the values.
        /// </summary>
        protected bool suppressHarmonicVariablesInFundamental;
        protected bool suppressModulusVariablesInHarmonics;

        private const double ArPointsPerSecond = 976.5625;

        #endregion Fields

        #region Base Overrides

        /// <summary>
        /// A derived class returning false gets DFT output that includes intermediate bins.
        /// elementCount then becomes harmonics·cycleCount+1 and the fundamental sits at index
        /// cycleCount instead of 0.
        /// </summary>
        protected virtual bool HarmonicsOnly => true;

        /// <summary>
        /// When true, the per-file Transform appends a summary zone and adds one row to it for each
        /// step it converts.
        /// </summary>
        protected virtual bool SummaryRequired => true;

        [System.ComponentModel.Localizable(false)]
        public override string Type => "FFT_ToOscillationTransformation";

        public override string FileNameModifier => "-h";

        public override string TransformationName => "FT Extract Harmonics transformation";

        /// <summary>
        /// Indicates if the segment can be transformed.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool canTransform = false;

            // A step is accepted when the FT option is present and either of two cases holds. The
            // first is an FTRheology step whose ramp is one of the two sinusoidal-plus types and
            // whose columns pass CheckVariables. The second is any OwpoFFT step. For example, an
            // FTRheology step with a Standard_SinusoidalPlus ramp but no compliance column is
            // rejected.
            if (FTRheologyOption.Present &&
                 (!(results[index].ProcedureType != ProcedureType.FTRheology ||
                 ((results[index].RampType != (int)OscillationRampType.Standard_SinusoidalPlus &&
                   results[index].RampType != (int)OscillationRampType.StandardConstant_SinusoidalPlus) ||
                  !CheckVariables(results[index], out _))) || results[index].ProcedureType == ProcedureType.OwpoFFT))
            {
                // The test short-circuits. Non-RSA files pass without the controlled-variable
                // scalar being read, and RSA steps without that scalar pass as well. Only an RSA
                // step whose controlled variable is stress is refused.
                if (!(results.InstrumentRange == InstrumentRange.RSA && results[index].ScalarPool.ContainsScalar(RheologyScalarIds.ControlledVariableId)) ||
                    results[index].ScalarPool[RheologyScalarIds.ControlledVariableId].GetGuid() != VariableConstants.Stress)
                {
                    // Reached only when both the procedure test and the instrument test hold;
                    // otherwise the method returns the false default.
                    canTransform = true;
                }
            }

            return canTransform;
        }

        /// <summary>
        /// Transforms the results returning a list of the new files created.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> theResults, out int baseFileIndex)
        {
            // Delegates to the private overload so single-file and batch calls share the same
            // validation, dialog and calculation.
            CheckParameter.ForNull(theResults, null);

            // One null entry per file tells the private overload to choose the suitable steps
            // itself through GetSuitableStepIndices.
            List<List<int>> stepIndices = new List<List<int>>();
            for (int i = 0; i < theResults.Count; i++)
            {
                stepIndices.Add(null);
            }
            return Transform(theResults, stepIndices, out baseFileIndex);
        }

        /// <summary>
        /// Transforms the results and with desired maximum harmonics returning 
        /// a list of the new files created.
        /// </summary>
        private List<IResultsFile> Transform(List<IResultsFile> theResults,
                                             List<List<int>> theStepIndices,
                                             out int baseFileIndex)
        {
            // Check properties
            CheckParameter.ForNull(theResults, null);
            CheckParameter.ForNull(theStepIndices, null);

            //-----------------------------------------------------------------
            // Create the list of the new Results and merge them into
            // a list of IResultsFile objects.
            List<IResultsFile> newFileList = new List<IResultsFile>();
            // This overload leaves baseFileIndex at -1 on every path.
            baseFileIndex = -1;

            // Gather some data now so we can verify with the user
            // to determine how many harmonics they require.
            List<double> fundamentalFrequencies = new List<double>();
            // Each of these three lists gets one entry per FT step that passes CheckCycles, in the
            // same order. They are the rows shown in the harmonics dialog.
            List<double> nyquistFrequencies = new List<double>();
            List<string> stepNames = new List<string>();

            string errorString = string.Empty;
            string warnString = string.Empty;
            bool canProceed = true;
            bool stepFound = false;

            // First pass, for validation only. Each file is cloned so that applying limits here
            // leaves the caller's file untouched. The second pass clones the original again.
            for (int count = 0; count < theResults.Count; count++)
            {
                IResultsFile file = theResults[count];

                // Get a memory copy of the file
                file = (IResultsFile)file.Clone();
                // A file whose clone is null is skipped in this pass. The calculation pass still
                // visits it, cloning again.
                if (file == null)
                {
                    continue;
                }

                // Resolved step indices are written back into theStepIndices, so the calculation
                // pass reuses exactly this list without repeating CanTransform.
                if (theStepIndices[count] == null)
                {
                    theStepIndices[count] = GetSuitableStepIndices(file);
                }

                foreach (int stepIndex in theStepIndices[count])
                {
                    // Only FTRheology steps need cycle detection and column checks. OwpoFFT steps
                    // pass through unchecked and add nothing to the dialog lists.
                    if (file[stepIndex].ProcedureType == ProcedureType.FTRheology)
                    {
                        IResultsZone srcStep = file[stepIndex];
                        // Reduce points if limits are active
                        if (LimitsActive)
                        {
                            // Trims the clone's points. The calculation pass reapplies the limits
                            // to its own clone, so both passes analyse the same points.
                            ApplyLimits(srcStep);
                        }
                        stepFound = true;
                        int cycleCount;
                        int startPoint;
                        int
                            endPoint;
                        double fundamentalFrequency;
                        double nyquistFrequency;
                        string failReason;
                        string warning;
                        // Each FT step must contain at least one whole cycle. A failure adds its
                        // reason and blocks the batch, while a pass adds one row of frequencies
                        // and a "file - step" name for the dialog.
                        if (!CheckCycles(srcStep,
                                         out cycleCount,
                                         out startPoint,
                                         out endPoint,
                                         out fundamentalFrequency,
                                         out nyquistFrequency,
                                         out failReason,
                                         out warning))
                        {
                            errorString = "{0}\n{1}".FormatWith(errorString, failReason);
                            canProceed = false;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(warning))
                            {
                                // Warnings come from the near-complete-cycle case and do not stop
                                // the batch.
                                warnString = "{0}\n{1}".FormatWith(warnString, warning);
                            }
                            fundamentalFrequencies.Add(fundamentalFrequency);
                            nyquistFrequencies.Add(nyquistFrequency);
                            stepNames.Add(@"{0} - {1}".FormatWith(file.Name, file[stepIndex].Name));
                        }
                        // The column check runs even when the cycle check failed, so every failing
                        // step in every file contributes its reason.
                        if (!CheckVariables(file[stepIndex], out failReason))
                        {
                            errorString = "{0}\n{1}".FormatWith(errorString, failReason);
                            canProceed = false;
                        }
                    }
                }
            }

            // A single failing step in any file cancels the whole batch, before the dialog
            // appears, by returning the empty list.
            if (!canProceed)
            {
                return newFileList;
            }

            if (canProceed)
            {
                //-------------------------------------------------------------
                // Now get the data needed at this level, max harmonics and
                // variables that can be made hidden.
                int maxHarmonics = 0;
                string additionalString = string.Empty;
                // The dialog is shown only when at least one FT step was found. With only OwpoFFT
                // steps, maxHarmonics stays 0 and CrunchPowerSpectrum later takes the suppression
                // flags from each step's scalars.
                if (stepFound)
                {
                    var form = new TransformFTToOscillationForm(stepNames, fundamentalFrequencies, nyquistFrequencies);

                    // Cancelling leaves canProceed false and the list empty. The form's values are
                    // copied into the fields whatever the result.
                    canProceed = form.ShowDialog(App.MainForm) == DialogResult.OK;
                    maxHarmonics = form.MaxHarmonic;
                    suppressHarmonicVariablesInFundamental = form.SuppressHarmonicVariablesInFundamental;
                    suppressModulusVariablesInHarmonics = form.SuppressModulusVariablesInHarmonics;
                    additionalString = form.AdditionalTextForResultsLog;
                    form.Dispose();
                }
                if (canProceed)
                {
                    //---------------------------------------------------------
                    // Finally, go through each file in theResults and calculate
                    // the outputs.
                    Cursor oldCursor = App.MainForm.Cursor;
                    // The wait cursor covers the whole calculation pass. The previous cursor is
                    // restored after the last file.
                    App.MainForm.Cursor = Cursors.WaitCursor;

                    // Second pass. Each original file is cloned and converted on its own with the
                    // same maxHarmonics and the step lists fixed in the first pass. A file that
                    // produces no new step adds nothing.
                    for (int count = 0; count < theResults.Count; count++)
                    {
                        newFileList.AddRange(Transform(theResults[count], theStepIndices[count], maxHarmonics));
                    }

                    App.MainForm.Cursor = oldCursor;

                    // Set only when the calculation pass ran, so a cancelled or failed batch
                    // leaves the previous log text in place.
                    AdditionalTextForResultsLog = additionalString;
                }
            }
            return newFileList;
        }

        /// <summary>
        /// Transforms the results and returns a list of the new files created.
        /// </summary>
        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            CheckParameter.ForNull(results, null);
            CheckParameter.ForNull(stepIndices, null);

            // Wraps the single file and its step list in one-element lists so they go through the
            // same validation and dialog as a batch.
            List<IResultsFile> results_arr = new List<IResultsFile> { results };
            List<List<int>> stepIndices_arr = new List<List<int>> { stepIndices };

            return Transform(results_arr, stepIndices_arr, out baseFileIndex);
        }

        /// <summary>
        /// Transforms and returns a new file with a new step that has all the
        /// resulting information.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="stepIndices"></param>
        /// <param name="maxHarmonic"></param>
        /// <returns></returns>
        protected virtual List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, int maxHarmonic)
        {
            CheckParameter.ForNull(results, null);
            CheckParameter.ForNull(stepIndices, null);

            //-----------------------------------------------------------------
            // Create the list of the new Results and merge them into
            // a list of IResultsFile objects.
            List<IResultsFile> newFileList = new List<IResultsFile>();

            // Get a memory copy of the file
            IResultsFile newResults = (IResultsFile)results.Clone();
            // Nothing is returned for a file whose clone is null. The calculation below always
            // works on a fresh clone of the caller's file.
            if (newResults == null)
            {
                return newFileList;
            }

            // Lets a direct caller pass null to convert every step that CanTransform accepts.
            if (stepIndices == null)
            {
                stepIndices = GetSuitableStepIndices(newResults);
            }

            // Flag to ensure we only add the file once to the list of results
            bool addResults = true;

            // Need to keep count of the original steps, as we will be appending
            // zones, only to delete the original ones
            int originalZoneCount = newResults.Count;

            // Check for the variable denoting that this is an interfacial tool
            _isInterfacial = stepIndices.Count > 0 && (newResults[stepIndices[0]].Matrix.ContainsVariable(RheologyVariableConstants.ShearStressInterfacial) ||
                                                       newResults[stepIndices[0]].Matrix.ContainsVariable(RheologyVariableConstants.OscillatoryStressInterfacial));

            //-----------------------------------------------------------------
            // Add a new step summary
            IResultsZone summaryStep = null;
            int summaryPointIndex = 0;
            // The summary zone is created after _isInterfacial is set, so it gets the matching
            // stress column. It is appended after the original zones and becomes the file's first
            // zone once the originals are removed.
            if (SummaryRequired && stepIndices.Count > 0)
            {
                summaryStep = CreateSummaryStep(newResults);
            }

            //-----------------------------------------------------------------
            // Now go through all the FT steps and perform the
            // harmonic analysis.
            foreach (int stepIndex in stepIndices)
            {
                // Each new zone is appended at the end, and the originals stay until the final
                // loop. That keeps every index in stepIndices valid while this loop runs.
                IResultsZone srcStep = newResults[stepIndex];
                IResultsZone newStep = null;

                // Reduce points if limits are active
                if (LimitsActive)
                {
                    ApplyLimits(srcStep);
                }

                // FTRheology steps go through cycle detection and the DFT. Any other selected
                // step, which CanTransform only admits as OwpoFFT, already holds a spectrum and is
                // read row by row.
                if (srcStep.ProcedureType == ProcedureType.FTRheology)
                {
                    int cycleCount;
                    int startPoint;
                    int endPoint;
                    double fundamentalFrequency;
                    double nyquistFrequency;
                    string failReason;
                    string warning;

                    // The locals are bound to CheckCycles' out parameters by position. Its second
                    // out, the cycle count, lands in the local named startPoint, and Crunch takes
                    // its cycle count in the same third position, so the two calls must stay
                    // matched.
                    bool oscCompleted = CheckCycles(srcStep, out startPoint, out cycleCount, out endPoint,
                                                    out fundamentalFrequency, out nyquistFrequency,
                                                    out failReason, out warning);
                    // On the batch path every FT step here already passed CheckCycles during
                    // validation, so this branch is taken for each of them.
                    if (oscCompleted)
                    {
                        //add the newFiles list
                        if (addResults)
                        {
                            // The clone is added to the output once, on its first converted step.
                            // If no step converts, the clone is dropped.
                            newFileList.Add(newResults);
                            addResults = false;
                        }

                        // Create the new step
                        newStep = CreateNewStep(newResults, srcStep);

                        // Perform the math calculation to do the transform
                        harmonics = maxHarmonic;
                        // harmonics must be set before Crunch because Crunch derives elementCount
                        // from it.
                        Crunch(srcStep, newStep, startPoint, cycleCount, endPoint);
                        // AddData reads the fields Crunch just filled, so it must run before the
                        // next step's crunch overwrites them.
                        AddData(newStep);
                    }
                } 
                else
                {
                    //add the newFiles list
                    if (addResults)
                    {
                        newFileList.Add(newResults);
                        addResults = false;
                    }

                    // Create the new step
                    newStep = CreateNewStep(newResults, srcStep);

                    // Perform the math calculation to do the transform
                    CrunchPowerSpectrum(srcStep, newStep);
                    // Same order as the FT branch: CrunchPowerSpectrum fills the shared fields and
                    // sets both suppression flags, then AddData writes them.
                    AddData(newStep);
                }

                //(start)-------------------------------------------------------
                // Add summary info
                if (SummaryRequired)
                {
                    // summaryPointIndex counts the steps processed, so summary row k belongs to
                    // the k-th processed step. AddSummaryData reads the row 0 values and the
                    // scalars that AddData has just written.
                    AddSummaryData(summaryStep, newStep, summaryPointIndex++);
                }
                //(end)---------------------------------------------------------
            }

            //-----------------------------------------------------------------
            // Remove the original steps
            for (int count = originalZoneCount - 1; count >= 0; count--)
            {
                // Zones are deleted from the highest index down, so no removal shifts an index
                // still waiting. For example, with 3 originals, a summary and 2 new zones, zones
                // 2, 1 and 0 go, and the summary becomes zone 0.
                newResults.RemoveZone(count);
            }

            return newFileList;
        }

        /// <summary>
        /// Returns whether analyzed step has a complete cycle.
        /// </summary>
        protected bool CheckCycles(IResultsZone step,
                                    out int cycleCount,
                                    out int startPoint,
                                    out int endPoint,
                                    out double fundamentalFrequency,
                                    out double nyquistFrequency,
                                    out string error,
                                    out string warn)
        {
            // Displacement drives cycle detection for every instrument range. RSA values are first
            // centred on the midpoint of their range so that sign changes fall around that centre.
            var disp = step.Matrix.GetDoubles(step.Matrix.GetVariableIndex(VariableConstants.Displacement), 0, step.Matrix.PointCount, true);
            if (step.File.InstrumentRange == InstrumentRange.RSA)
            {
                CentreValues(disp);
            }

            // Defaults
            startPoint = 0;
            // With these defaults, a step without enough crossings returns false with a zero
            // window and zero frequencies.
            endPoint = 0;
            cycleCount = 0;
            fundamentalFrequency = 0.0;
            nyquistFrequency = 0.0;
            error = null;
            warn = null;
            List<int> zeroCount = new List<int>();
            var ptCount = step.Matrix.PointCount;
            // prevZero starts at -5, and a crossing must be more than five samples after the last
            // accepted one. That suppresses chatter near zero and also rules out a crossing at i =
            // 0. For example, crossings at i = 3 and i = 7 give only 3, because 7 - 3 is 4.
            int prevZero = -5;
            for (int i = 0; i < ptCount - 1; i++)
            {
                double d0 = disp[i];
                double d1 = disp[i + 1];
                if ((d0 < 0.0 && d1 >= 0.0 || d1 < 0.0 && d0 >= 0.0) && i - prevZero > 5)
                {
                    // Stores the first sample after the sign change. A change counts when one side
                    // is negative and the other is zero or above.
                    zeroCount.Add(i + 1);
                    prevZero = i;
                }
            }

            int numZero = zeroCount.Count;
            // Two crossings show half a cycle. A full cycle is taken as twice the spacing, ending
            // at the last sample. For example, crossings at 10 and 60 expect 100 points: 120
            // points give the window 20 to 119 with one cycle, 98 points (within 3) shrink the
            // window to all 98 points with a warning, and 95 points fail with an error.
            if (numZero == 2)
            {
                //then it has a complete cycle
                var expectedPoints = (zeroCount[1] - zeroCount[0]) * 2;
                if (ptCount < expectedPoints && ptCount >= expectedPoints - 3)
                {
                    expectedPoints = ptCount;
                    warn = @"Resources.FTRheologyNearlyACompleteCycle-{0}".FormatWith(step.Name);
                }

                if (ptCount < expectedPoints)
                {
                    error = @"Resources.FTRheologyNotACompleteCycle-{0}".FormatWith(step.Name);
                }
                else
                {
                    startPoint = ptCount - expectedPoints;
                    endPoint = ptCount - 1;
                    cycleCount = 1;
                }
            }
            else if (numZero > 0)
            {
                // With more crossings, the window runs from the first crossing to just before the
                // last crossing that closes a whole cycle. For example, 5 crossings give start z0,
                // end z4−1 and 2 cycles, while 4 crossings give end z2−1 and 1 cycle. One crossing
                // gives 0 cycles, and error then stays null.
                if (numZero % 2 == 1)
                {
                    startPoint = zeroCount[0];
                    endPoint = zeroCount[numZero - 1] - 1;
                    cycleCount = (numZero - 1) / 2;
                }
                else
                {
                    startPoint = zeroCount[0];
                    endPoint = zeroCount[numZero - 2] - 1;
                    cycleCount = (numZero - 2) / 2;
                }
            }

            // Frequencies are in cycles per second of zone time. For example, 2 cycles over 2 s
            // give 1 Hz, and 1000 sample intervals over those 2 s give a Nyquist value of 250.
            if (cycleCount > 0)
            {
                var timeStart = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, startPoint);
                var timeEnd = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, endPoint);
                fundamentalFrequency = cycleCount / (timeEnd - timeStart);
                nyquistFrequency = (endPoint - startPoint) / (timeEnd - timeStart) / 2.0;
            }

            bool canProceed = cycleCount > 0;
            return canProceed;
        }

        /// <summary>
        /// Applies the standard ARES 'N2 centring offset' on the passed values
        /// </summary>
        void CentreValues(double[] values)
        {
            // Despite the names, posMax ends as the smallest value and negMax as the largest.
            // Their midpoint is subtracted from every value in place, so values from 2 to 6 become
            // −2 to 2. An empty array is left as it is.
            double posMax = double.PositiveInfinity;
            double negMax = double.NegativeInfinity;

            // Get the adjustment
            var elementCount = values.Length;
            if (elementCount > 0)
            {
                for (int pos = 0; pos < elementCount; pos++)
                {
                    var dd = values[pos];

                    if (dd < posMax)
                    {
                        posMax = dd;
                    }

                    if (dd > negMax)
                    {
                        negMax = dd;
                    }
                }

                var centreRefPoint = (posMax + negMax) / 2.0;

                //-------------------------------------------------------------
                // Loop through all the N2 displacement values and offset them
                // since ARES always uses the centre of the oscillation for
                // it displacement measuring routines.
                for (int pos = 0; pos < elementCount; pos++)
                {
                    values[pos] -= centreRefPoint;
                }
            }
        }

        /// <summary>
        /// Checks if all variable is present.
        /// </summary>
        protected bool CheckVariables(IResultsZone step, out string error)
        {
            bool canProceed = true;
            error = null;

            // RSA steps need Displacement. Other ranges need either the AresG2TransComplData
            // column or the second fixed column id. A miss yields a message naming the step.
            if (step.File.InstrumentRange == InstrumentRange.RSA)
            {
                if (!step.Matrix.ContainsVariable(VariableConstants.Displacement))
                {
                    error = @"Resources.FTRheologyMissingTransComplData-{0}".FormatWith(step.Name);
                    canProceed = false;
                }
            }
            else
            {
                if (!step.Matrix.ContainsVariable(AresG2TransComplData) &&
                   !step.Matrix.ContainsVariable(new Guid("19926a77-9a46-4854-8f4d-46b6bbe1918f")))
                {
                    error = @"Resources.FTRheologyMissingTransComplData-{0}".FormatWith(step.Name);
                    canProceed = false;
                }
            }

            return canProceed;
        }

        /// <summary>
        /// Crunches!!!
        /// </summary>
        protected void Crunch(IResultsZone step,
                              IResultsZone newStep,
                              int cycleCount,
                              int startPoint,
                              int endPoint)
        {
            // The geometry supplies the inertia, compliance, strain constant and stress constant
            // used in both corrections below.
            var geometry = ((IHasGeometry)step.File).Geometry as RheologyGeometry;
            CheckParameter.ForNull(geometry, null);
            if (geometry == null)
            {
                return;
            }

            // Index of the fundamental in the transformed data
            int fundamentalIndex = HarmonicsOnly ? 0 : cycleCount;

            // Number of elements returned by the DFT
            elementCount = HarmonicsOnly ? harmonics : harmonics * cycleCount + 1;

            //-----------------------------------------------------------------
            // Get the point count.
            int usedPointCount = endPoint - startPoint + 1;

            // OMEGA
            // Use those values to get our full range of frequency...
            double time1 = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, startPoint);
            // With the window's end times, 3 cycles from 0.0 s to 1.5 s give 2 Hz, which is about
            // 12.57 rad/s for omega.
            double time2 = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, endPoint);

            // Angular frequency from the number of cycles between the
            // selected start and end points.
            omega = (cycleCount) / (time2 - time1) * (2.0 * Math.PI);

            //-----------------------------------------------------------------
            // Get the input stress
            double maxValue = double.MaxValue;
            double minValue = double.MinValue;
            double sumTime = 0;
            var shearStress = _isInterfacial ? RheologyVariableConstants.ShearStressInterfacial : VariableConstants.ShearStress;

            // Despite the names, maxValue tracks the window's minimum and minValue its maximum.
            // inputStress is the mean of their absolute values, which is half the peak-to-peak
            // range for a wave that crosses zero: −48 to 52 gives 50. The same loop sums
            // experiment time so inputTime becomes its window mean.
            for (int index = startPoint; index <= endPoint; index++)
            {
                double tempValue = step.Matrix.GetDouble(shearStress, index);
                if (tempValue < maxValue)
                {
                    maxValue = tempValue;
                }

                if (tempValue > minValue)
                {
                    minValue = tempValue;
                }

                sumTime += step.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, index);
            }

            inputStress = (Math.Abs(minValue) + Math.Abs(maxValue)) / 2.0;
            inputTime = sumTime / (endPoint - startPoint + 1);
                

            //------------------------------------------------------------------
            // Now we need a DFT object to do the calculations
            var DFT = new DFT();

            // The strain
            Complex[] fn1 = DFT.Transform(step.Matrix, VariableConstants.Strain, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);

            // The stress
            Complex[] fy = DFT.Transform(step.Matrix, shearStress, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);

            // The transducer compliance data for the inertia correction
            Complex[] viscous = DFT.Transform(step.Matrix, AresG2TransComplData, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);

            // Copy the stress so it can be corrected
            Complex[] stress = new Complex[elementCount];
            // The stress coefficients go into new Complex objects so the inertia correction below
            // writes to entries separate from the DFT output.
            for (int index = 0; index < elementCount; index++)
            {
                stress[index] = new Complex(fy[index].Real, fy[index].Imag);
            }

            // Inertial Correction 
            double inertiaTransducer = (step.File.Options.ScalarPool.MainBucket.Contains(RheologyScalarIds.TransducerInertia)) ? step.File.Options.ScalarPool.MainBucket[RheologyScalarIds.TransducerInertia].GetDouble() : 0.000108;
            // Transducer inertia comes from the file options scalar when it is present, otherwise
            // from the fixed fallback, and is added to the geometry inertia. The term
            // I·ω²·StressConstant is then scaled per harmonic by the compliance-data coefficient's
            // modulus.
            double inertiaGeometry = geometry.Inertia;
            double inertia = inertiaTransducer + inertiaGeometry;
            double inertialCamp = inertia * omega * omega * geometry.StressConstant;

            // Inertial correction Exposed in Results
            for (int pos = 0; pos < elementCount; pos++)
            {
                // Only the real part of each stress coefficient is shifted by the inertia term.
                stress[pos].Real += viscous[pos].Modulus * inertialCamp;
            }


            //------------------------------------------------------------------
            // Correct the strain for compliance
            Complex[] strain = new Complex[elementCount];
            // The strain coefficients are copied the same way before the compliance correction.
            for (int index = 0; index < elementCount; index++)
            {
                strain[index] = new Complex(fn1[index].Real, fn1[index].Imag);
            }

            // Total compliance is a fixed lower term plus the geometry's two compliance values.
            // Multiplied by the strain constant over the stress constant, it becomes the factor of
            // corrected stress subtracted from the strain.
            double lowerComplianceCorrection = 0.00022811;
            double compliance = geometry.Compliance + geometry.LowerCompliance;
            double correction = lowerComplianceCorrection + compliance;
            double displacementCorrection = geometry.StrainConstant;

            // Check if geometry strain constant varies
            if (geometry.FactorsVary)
            {
                // When geometry factors vary, the strain constant is looked up at the mean gap
                // over the window. For example, gaps of 1.00, 1.02 and 0.98 give a lookup at 1.00.
                double gapAverage = 0.0;
                for (int i = 0; i < usedPointCount; i++)
                {
                    gapAverage += step.Matrix.GetDouble(VariableConstants.Gap, startPoint + i);
                }
                gapAverage /= usedPointCount;
                displacementCorrection = geometry.GetFactor(RheologyScalarIds.StrainConstant, RheologyScalarIds.Gap, gapAverage);
            }
            double compliaceCamp = correction * displacementCorrection / geometry.StressConstant;

            // Compliance correction Exposed in Results
            for (int pos = 0; pos < elementCount; pos++)
            {

                // The correction uses the already inertia-corrected stress, so this loop must
                // follow the inertia loop.
                strain[pos].Real -= compliaceCamp * stress[pos].Real;
                strain[pos].Imag -= compliaceCamp * stress[pos].Imag;
            }

            //-----------------------------------------------------------------
            // Set the amplitudes and phases
            displacementMagnitudeFundamental = strain[fundamentalIndex].Modulus;
            stressMagnitudeFundamental = stress[fundamentalIndex].Modulus;
            double stackedStrainPhase = strain[fundamentalIndex].Argument + Math.PI / 2.0;
            double stackedStressPhase = stress[fundamentalIndex].Argument + Math.PI / 2.0;

            stressMagnitudeHarmonic = new double[elementCount];
            stressPhaseHarmonic = new double[elementCount];
            stressRelativeMagnitudeHarmonic = new double[elementCount];
            stressRelativePhaseHarmonic = new double[elementCount];
            stressRelativePhaseHarmonicDeg = new double[elementCount];
            strainMagnitudeHarmonic = new double[elementCount];
            strainPhaseHarmonic = new double[elementCount];
            phaseHarmonic = new double[elementCount];

            // reductionFactor is the harmonic number n when HarmonicsOnly is true, so pos 2 gives
            // 3. Otherwise it is pos/cycleCount, which equals 1 at the fundamental. The relative
            // stress phase is φσn + π/2 − n(φσ1 + π/2), and the delta phase is φσn − n·φγ1.
            for (int pos = 0; pos < elementCount; pos++)
            {
                stressMagnitudeHarmonic[pos] = stress[pos].Modulus;
                stressPhaseHarmonic[pos] = stress[pos].Argument + Math.PI / 2.0;
                stressRelativeMagnitudeHarmonic[pos] = stressMagnitudeHarmonic[pos] /
                                                        stressMagnitudeFundamental;
                double reductionFactor = HarmonicsOnly ? pos + 1 : (double)pos / cycleCount;
                stressRelativePhaseHarmonic[pos] = stressPhaseHarmonic[pos] + Math.PI / 2.0 -
                                                   reductionFactor * (stackedStressPhase + Math.PI / 2.0);

                stressRelativePhaseHarmonicDeg[pos] = stressRelativePhaseHarmonic[pos] / Math.PI * 180.0;
                strainMagnitudeHarmonic[pos] = strain[pos].Modulus;
                strainPhaseHarmonic[pos] = strain[pos].Argument + Math.PI / 2.0;
                phaseHarmonic[pos] = stressPhaseHarmonic[pos] - (reductionFactor) * (stackedStrainPhase);

                // Reduction runs after the derived phases are formed from unreduced values. That
                // gives the same result modulo 2π.
                stressPhaseHarmonic[pos] = Reduce(stressPhaseHarmonic[pos]);
                strainPhaseHarmonic[pos] = Reduce(strainPhaseHarmonic[pos]);
                stressRelativePhaseHarmonic[pos] = Reduce(stressRelativePhaseHarmonic[pos]);
                phaseHarmonic[pos] = Reduce(phaseHarmonic[pos]);
            }

            // For n = index+1, xmod is |σn|/|γ1| times (cos, sin) of (φσn − n·φγ1). At the
            // fundamental this is G' = (σ/γ)cos δ and G'' = (σ/γ)sin δ. For example, σ = 500, γ =
            // 0.1 and δ = π/6 give about 4330 and 2500.
            xmod = new Complex[elementCount];
            for (int index = 0; index < elementCount; index++)
            {
                xmod[index] = new Complex(0.0, 0.0);
                xmod[index].Real = (stressMagnitudeHarmonic[index] * Math.Cos(stressPhaseHarmonic[index] -
                                    (index + 1) * stackedStrainPhase)) / displacementMagnitudeFundamental;
                xmod[index].Imag = (stressMagnitudeHarmonic[index] * Math.Sin(stressPhaseHarmonic[index] -
                                    (index + 1) * stackedStrainPhase)) / displacementMagnitudeFundamental;
            }

            // Some extra info
            int numPoints = step.Matrix.PointCount;
            // Temperature is averaged over every point of the step, not only the analysed window.
            temperature = 0.0;
            for (int index = 0; index < numPoints; index++)
            {
                temperature += step.Matrix.GetDouble(VariableConstants.Temperature, index);
            }
            temperature = (temperature / numPoints);
        }

        /// <summary>
        /// Special implementation to compute a FFT power spectrum curve.
        /// </summary>
        private void CrunchPowerSpectrum(IResultsZone step,
                                         IResultsZone newStep)
        {
            // Omega, input stress, experiment time and temperature are read from step scalars
            // rather than computed, so the step must carry all four.
            var oscillatoryStress = _isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress;
            omega = ((SuperValue)step.ScalarPool[ScalarIds.AngularFrequency]).GetDouble();
            inputStress = ((SuperValue)step.ScalarPool[RheologyScalarIds.FTInputStress]).GetDouble();
            inputTime = ((SuperValue)step.ScalarPool[RheologyScalarIds.FTExperimentTime]).GetDouble();
            temperature = ((SuperValue)step.ScalarPool[ScalarIds.Temperature]).GetDouble();

            //-----------------------------------------------------------------
            // Get the number of harmonics in the zone.
            int numPoints = step.Matrix.PointCount;
            // The Harmonic column's last row gives the harmonic count. elementPos spaces the
            // samples: with 1000 rows and 10 harmonics, index 0 reads row 100 and index 9 would
            // read row 1000, so it is capped at 999.
            elementCount = step.Matrix.GetInt(VariableConstants.Harmonic, numPoints - 1);
            int elementPos = numPoints / elementCount;

            //-----------------------------------------------------------------
            // Set the amplitudes and phases
            stressMagnitudeHarmonic = new double[elementCount];
            stressPhaseHarmonic = new double[elementCount];
            stressRelativeMagnitudeHarmonic = new double[elementCount];
            stressRelativePhaseHarmonic = new double[elementCount];
            stressRelativePhaseHarmonicDeg = new double[elementCount];
            strainMagnitudeHarmonic = new double[elementCount];
            strainPhaseHarmonic = new double[elementCount];
            phaseHarmonic = new double[elementCount];

            // The fundamental's phases are taken from harmonic 0 inside the loop, before any
            // higher harmonic uses them. Unlike in Crunch, no π/2 offset is added.
            double stackedStrainPhase = 0.0;
            double stackedStressPhase = 0.0;
            xmod = new Complex[elementCount];
            for (int harmonicIndex = 0; harmonicIndex < elementCount; harmonicIndex++)
            {
                // Harmonic h is sampled at row (h + 1) * elementPos, capped at the last row.
                int sampleIndex = Math.Min((harmonicIndex + 1) * elementPos, numPoints - 1);
                stressMagnitudeHarmonic[harmonicIndex] = step.Matrix.GetDouble(oscillatoryStress, sampleIndex);
                strainMagnitudeHarmonic[harmonicIndex] = step.Matrix.GetDouble(VariableConstants.OscillatoryStrain, sampleIndex);
                stressPhaseHarmonic[harmonicIndex] = step.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, sampleIndex);
                strainPhaseHarmonic[harmonicIndex] = step.Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, sampleIndex);

                // Row 0 sets the fundamental magnitudes, so later relative magnitudes and every
                // xmod entry divide by its values.
                if (harmonicIndex == 0)
                {
                    displacementMagnitudeFundamental = strainMagnitudeHarmonic[harmonicIndex];
                    stackedStrainPhase = strainPhaseHarmonic[harmonicIndex];
                    stressMagnitudeFundamental = stressMagnitudeHarmonic[harmonicIndex];
                    stackedStressPhase = stressPhaseHarmonic[harmonicIndex];
                }

                // Same formulas as in Crunch with n = harmonicIndex+1: delta is φσn − n·φγ1, and
                // the relative phase is φσn + π/2 − n(φσ1 + π/2).
                phaseHarmonic[harmonicIndex] = stressPhaseHarmonic[harmonicIndex] -
                    (harmonicIndex + 1) * stackedStrainPhase;
                stressRelativeMagnitudeHarmonic[harmonicIndex] = stressMagnitudeHarmonic[harmonicIndex] /
                                                               stressMagnitudeFundamental;
                stressRelativePhaseHarmonic[harmonicIndex] = stressPhaseHarmonic[harmonicIndex] + Math.PI / 2.0 -
                                                             (harmonicIndex + 1) * (stackedStressPhase + Math.PI / 2.0);

                stressPhaseHarmonic[harmonicIndex] = Reduce(stressPhaseHarmonic[harmonicIndex]);
                strainPhaseHarmonic[harmonicIndex] = Reduce(strainPhaseHarmonic[harmonicIndex]);
                stressRelativePhaseHarmonic[harmonicIndex] = Reduce(stressRelativePhaseHarmonic[harmonicIndex]);
                phaseHarmonic[harmonicIndex] = Reduce(phaseHarmonic[harmonicIndex]);

                xmod[harmonicIndex] = new Complex(0.0, 0.0);
                xmod[harmonicIndex].Real = (stressMagnitudeHarmonic[harmonicIndex] * Math.Cos(stressPhaseHarmonic[harmonicIndex] -
                                            (harmonicIndex + 1) * stackedStrainPhase)) / displacementMagnitudeFundamental;
                xmod[harmonicIndex].Imag = (stressMagnitudeHarmonic[harmonicIndex] * Math.Sin(stressPhaseHarmonic[harmonicIndex] -
                                             (harmonicIndex + 1) * stackedStrainPhase)) / displacementMagnitudeFundamental;
            }

            // The flags from the step's scalars replace any dialog choice. They take effect
            // because AddData is called right after this method.
            suppressModulusVariablesInHarmonics = ((SuperValue)step.ScalarPool[RheologyScalarIds.FTSuppressModulusVariablesInHarmonics]).GetBool();
            suppressHarmonicVariablesInFundamental = ((SuperValue)step.ScalarPool[RheologyScalarIds.FTSuppressHarmonicVariablesInFundamental]).GetBool();
        }


        #endregion Base Overrides

        /// <summary>
        /// Creates a new results zone for an OSC from an FT segment.
        /// </summary>
        protected virtual IResultsZone CreateNewStep(IResultsFile newResults, IResultsZone step)
        {
            // The Oscillation zone is appended after all existing zones. The per-file Transform
            // relies on that when it removes the originals by index.
            IResultsZone newStep = newResults.AddZone(ProcedureType.Oscillation, AddDefaultVariables.Zone);

            newStep.RampType = 1;  // Constant

            newStep.Name = @"{0} {1}"
                .FormatWith(step.Name, @"Resources.FileNameModifierOscillation");

            //-----------------------------------------------------------------
            // Add the variables that are created by the script as a result of the
            // analysis.
            newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime);
            // Interfacial or bulk G' and G'' columns follow _isInterfacial, which AddData uses the
            // same way when writing values.
            newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime);
            newStep.Matrix.AddVariable(VariableConstants.Delta);
            newStep.Matrix.AddVariable(VariableConstants.AngularFrequency);
            newStep.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            newStep.Matrix.AddVariable(VariableConstants.Temperature);

            //-----------------------------------------------------------------
            // Data needed to display results.
            newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress);
            newStep.Matrix.AddVariable(VariableConstants.OscillatoryStrain);
            // These columns receive the per-harmonic stress, strain, intensity, phase, harmonic
            // number and Chebishev values written by AddData.
            newStep.Matrix.AddVariable(VariableConstants.HarmonicIntensity);
            newStep.Matrix.AddVariable(RheologyVariableConstants.HarmonicPhase);
            newStep.Matrix.AddVariable(VariableConstants.Harmonic);
            newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevE);
            newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevV);
            newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevEIntensity);
            newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevVIntensity);

            //-----------------------------------------------------------------
            // Add hidden variables to hold the values for G' and G''
            // that are not suppressed in the harmonics
            newStep.Matrix.AddVariable(RheologyVariableConstants.GPrimeHidden);
            newStep.Matrix.AddVariable(RheologyVariableConstants.GDoublePrimeHidden);

            // The hidden copies always hold the unsuppressed G' and G'' for every harmonic, even
            // when the visible columns are blanked.
            newStep.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GPrimeHidden, true);
            newStep.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GDoublePrimeHidden, true);

            // Interfacial steps get seven extra modulus, viscosity and compliance columns, created
            // with Data defaults. AddData fills them when the suppression rules allow.
            if (_isInterfacial)
            {
                newStep.Matrix.AddVariable(RheologyVariableConstants.GStarInterfacial, DefaultValueType.Data);
                newStep.Matrix.AddVariable(RheologyVariableConstants.EtaStarInterfacial, DefaultValueType.Data);
                newStep.Matrix.AddVariable(RheologyVariableConstants.JStarInterfacial, DefaultValueType.Data);
                newStep.Matrix.AddVariable(RheologyVariableConstants.EtaPrimeInterfacial, DefaultValueType.Data);
                newStep.Matrix.AddVariable(RheologyVariableConstants.EtaDoublePrimeInterfacial, DefaultValueType.Data);
                newStep.Matrix.AddVariable(RheologyVariableConstants.JPrimeInterfacial, DefaultValueType.Data);
                newStep.Matrix.AddVariable(RheologyVariableConstants.JDoublePrimeInterfacial, DefaultValueType.Data);
            }

            // Calculated columns are added after all data columns, so the generic calculator can
            // derive them from the columns added above.
            newStep.UseGenericCalculator = true;
            newStep.Matrix.AddAvailableCalculatedVariables();

            return newStep;
        }

        /// <summary>
        /// Reduces a value to lie between 0 and 2 * Pi.
        /// </summary>
        double Reduce(double value)
        {
            // The ±1000 bounds limit the loops, and values beyond them come back unchanged. Within
            // range the result lies in 0 to 2π: 7.0 becomes about 0.717 and −1.0 about 5.283.
            if (value < 1000.0)
            {
                while (value >= 2.0 * Math.PI)
                {
                    value -= 2.0 * Math.PI;
                }
            }
            if (value > -1000.0)
            {
                while (value < 0.0)
                {
                    value += 2.0 * Math.PI;
                }
            }
            return value;
        }

        /// <summary>
        /// Adds the data to the passed step and reducing if specified.
        /// </summary>
        protected virtual void AddData(IResultsZone newStep)
        {
            //-----------------------------------------------------------------
            // Get base values for the Chebyshev intensities
            double baseGPrime = 0;
            // These base values come from row 0 and divide every row's Chebishev values to give
            // the intensities. Row 0 therefore has an intensity of 1 unless it is suppressed.
            double baseGDoublePrime = 0;

            //-----------------------------------------------------------------
            // Now set up the harmonics
            for (int pos = 0; pos < elementCount; pos++)
            {
                double reXmod = xmod[pos].Real;
                double imXmod = xmod[pos].Imag;
                // Only odd harmonics (n = 1, 3, 5) carry Chebishev values, with signs +, −, + from
                // (−1)^(pos/2). Even harmonics get NaN. For example, G'_3 = −50 gives e3 = 50, and
                // with e1 = 1000 its intensity is 0.05. v is G''/ω.
                double reSf = (pos % 2) == 0 ? reXmod * Math.Pow(-1.0, pos / 2) : double.NaN;
                double imSf = (pos % 2) == 0 ? imXmod / omega : double.NaN;

                // The base values are captured at pos 0, before the intensity columns are written
                // below, so row 0 can use them too.
                if (pos == 0)
                {
                    baseGPrime = reSf;
                    baseGDoublePrime = imSf;
                }

                // The new zone starts empty, so each appended point is row pos. One row is written
                // per harmonic, in order.
                newStep.Matrix.AddPoint();
                // Each row's frequency is n·ω. For example, with ω = 10 rad/s the third harmonic's
                // row reads 30.
                newStep.Matrix.SetValue(VariableConstants.AngularFrequency, pos, omega * (pos + 1), FromExperiment.Yes);

                var gPrime = _isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime;
                // With modulus suppression on, only the fundamental keeps a visible G'. Rows above
                // it show NaN while the hidden column gets reXmod.
                var gPrimeHidden = suppressModulusVariablesInHarmonics && pos > 0 ? double.NaN : reXmod;
                newStep.Matrix.SetValue(gPrime, pos, gPrimeHidden, FromExperiment.Yes);
                newStep.Matrix.SetValue(RheologyVariableConstants.GPrimeHidden, pos, reXmod, FromExperiment.Yes);

                var gDoublePrime = _isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime;
                var gDoublePrimeHidden = suppressModulusVariablesInHarmonics && pos > 0 ? double.NaN : imXmod;
                newStep.Matrix.SetValue(gDoublePrime, pos, gDoublePrimeHidden, FromExperiment.Yes);
                newStep.Matrix.SetValue(RheologyVariableConstants.GDoublePrimeHidden, pos, imXmod, FromExperiment.Yes);

                newStep.Matrix.SetValue(VariableConstants.Temperature,
                                       pos, temperature, FromExperiment.Yes);
                newStep.Matrix.SetValue(VariableConstants.Delta,
                                       pos, phaseHarmonic[pos], FromExperiment.Yes);

                var shearStress = _isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress;
                newStep.Matrix.SetValue(shearStress, pos, stressMagnitudeHarmonic[pos], FromExperiment.Yes);
                newStep.Matrix.SetValue(VariableConstants.OscillatoryStrain, pos, strainMagnitudeHarmonic[pos], FromExperiment.Yes);

                // Fundamental suppression blanks row 0 of the intensity, phase and Chebishev
                // columns, because relative to itself they say nothing new.
                var harmonicIntensity = suppressHarmonicVariablesInFundamental && pos == 0 ? double.NaN : stressRelativeMagnitudeHarmonic[pos];
                newStep.Matrix.SetValue(VariableConstants.HarmonicIntensity, pos, harmonicIntensity, FromExperiment.Yes);

                var harmonicPhase = suppressHarmonicVariablesInFundamental && pos == 0 ? double.NaN : stressRelativePhaseHarmonic[pos];
                newStep.Matrix.SetValue(RheologyVariableConstants.HarmonicPhase, pos, harmonicPhase, FromExperiment.Yes);

                newStep.Matrix.SetValue(VariableConstants.Harmonic, pos, pos + 1, FromExperiment.Yes);

                var chebyshevE = suppressHarmonicVariablesInFundamental && pos == 0 ? double.NaN : reSf;
                newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevE, pos, chebyshevE, FromExperiment.Yes);

                var chebyshevV = suppressHarmonicVariablesInFundamental && pos == 0 ? double.NaN : imSf;
                newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevV, pos, chebyshevV, FromExperiment.Yes);

                newStep.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds,
                                       pos, inputTime, FromExperiment.Yes);

                // Each row is divided by the row 0 base values, so the third harmonic's intensity
                // is e3/e1 as in the example above.
                var chebyshevEIntensity = suppressHarmonicVariablesInFundamental && pos == 0 ? double.NaN : reSf / baseGPrime;
                newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevEIntensity, pos, chebyshevEIntensity, FromExperiment.Yes);

                var chebyshevVIntensity = suppressHarmonicVariablesInFundamental && pos == 0 ? double.NaN : imSf / baseGDoublePrime;
                newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevVIntensity, pos, chebyshevVIntensity, FromExperiment.Yes);


                // For interfacial steps the fundamental always gets the extra columns, and higher
                // harmonics get them only when modulus suppression is off. For example, G' = 3 and
                // G'' = 4 give |G*| = 5 and J* = 0.2, and at 2 rad/s η* = 2.5.
                if (_isInterfacial && (pos == 0 || !suppressModulusVariablesInHarmonics))
                {
                    var modulus = Math.Sqrt((reXmod * reXmod) + (imXmod * imXmod));
                    var fluidity = 1.0 / modulus;
                    var viscAngularFrequency = omega * (pos + 1);
                    var phase = phaseHarmonic[pos];
                    newStep.Matrix.SetValue(RheologyVariableConstants.GStarInterfacial, pos, modulus, FromExperiment.Yes);
                    newStep.Matrix.SetValue(RheologyVariableConstants.EtaStarInterfacial, pos, modulus / viscAngularFrequency, FromExperiment.Yes);
                    newStep.Matrix.SetValue(RheologyVariableConstants.JStarInterfacial, pos, fluidity, FromExperiment.Yes);
                    newStep.Matrix.SetValue(RheologyVariableConstants.EtaPrimeInterfacial, pos, imXmod / viscAngularFrequency, FromExperiment.Yes);
                    newStep.Matrix.SetValue(RheologyVariableConstants.EtaDoublePrimeInterfacial, pos, reXmod / viscAngularFrequency, FromExperiment.Yes);
                    newStep.Matrix.SetValue(RheologyVariableConstants.JPrimeInterfacial, pos, fluidity * Math.Cos(phase), FromExperiment.Yes);
                    newStep.Matrix.SetValue(RheologyVariableConstants.JDoublePrimeInterfacial, pos, fluidity * Math.Sin(phase), FromExperiment.Yes);
                }
            }

            //-----------------------------------------------------------------
            // Add the scalars for the OSC (value must be added after the points in 
            // a zone).
            double overtones = 0.0;
            double summation = 0.0;
            double sommation = 0.0;
            double sumermation = 0.0;
            // Only odd harmonics are summed, with n = index+1. summation is Σn·G'n, overtones is
            // Σ(−1)^((n−1)/2)·G'n, and the viscous sums do the same with G''n, each divided by ω.
            // For example, G'1 = 100 and G'3 = −10 give summation 70 and overtones 110.
            for (int index = 0; index < elementCount; index += 2)
            {
                double reXmod = xmod[index].Real;
                double imXmod = xmod[index].Imag;
                summation += (index + 1) * reXmod;
                overtones += Math.Pow(-1.0, (index / 2)) * reXmod;
                sumermation += (index + 1) * Math.Pow(-1.0, (index / 2)) * imXmod;
                sommation += imXmod;
            }
            sommation /= omega;
            sumermation /= omega;
            // Stiffening is (overtones − summation)/overtones, so the example gives (110 − 70)/110
            // ≈ 0.364. Thickening is formed the same way from the viscous sums.
            double strain = (overtones - summation) / overtones;
            double strainRate = (sommation - sumermation) / sommation;
            // Reads row 2, the third harmonic when HarmonicsOnly is true, and divides it by the
            // squared fundamental strain. Steps with fewer than three rows get 0.
            double qvalue = (elementCount >= 3) ?
                             newStep.Matrix.GetDouble(VariableConstants.HarmonicIntensity, 2) / (displacementMagnitudeFundamental * displacementMagnitudeFundamental)
                             : 0;

            newStep.ScalarPool[ScalarIds.QValue].SetValue(qvalue);
            newStep.ScalarPool[RheologyScalarIds.StiffeningParameter].SetValue(strain);
            newStep.ScalarPool[RheologyScalarIds.ThickeningParameter].SetValue(strainRate);
            newStep.ScalarPool[RheologyScalarIds.FTInputStress].SetValue(inputStress);
            newStep.ScalarPool[RheologyScalarIds.LargeStrainModulus].SetValue(overtones);
            newStep.ScalarPool[RheologyScalarIds.MinimumStrainModulus].SetValue(summation);
            newStep.ScalarPool[RheologyScalarIds.LargeStrainRateViscosity].SetValue(sommation);
            newStep.ScalarPool[RheologyScalarIds.MinimumStrainRateViscosity].SetValue(sumermation);

            // The third-harmonic Chebishev intensities exist only with at least three rows;
            // otherwise these scalars are not set here.
            if (elementCount >= 3)
            {
                newStep.ScalarPool[RheologyScalarIds.ChebishevE3Intensity].SetValue((elementCount >= 3) ?
                    newStep.Matrix.GetDouble(RheologyVariableConstants.ChebishevEIntensity, 2) : double.NaN);
                newStep.ScalarPool[RheologyScalarIds.ChebishevV3Intensity].SetValue((elementCount >= 3) ?
                    newStep.Matrix.GetDouble(RheologyVariableConstants.ChebishevVIntensity, 2) : double.NaN);
            }
        }

        /// <summary>
        /// Gets all index limits of suitable steps in the current result.
        /// </summary>
        protected List<int> GetSuitableStepIndices(IResultsFile results)
        {
            List<int> stepIndices = new List<int>();
            // Uses this class's CanTransform, not the real-time interface version that accepts
            // everything.
            for (int pos = 0; pos < results.Count; pos++)
            {
                if (CanTransform(results, pos))
                {
                    stepIndices.Add(pos);
                }
            }

            return stepIndices;
        }

        /// <summary>
        /// Returns a new summary step.
        /// </summary>
        private IResultsZone CreateSummaryStep(IResultsFile newResults)
        {
            // The summary zone is appended after the existing zones, and each converted step later
            // adds one row to it.
            IResultsZone summaryStep = newResults.AddZone(ProcedureType.OwpoSummary);
            summaryStep.Name = @"Resources.FTSummaryStepName";
            
            summaryStep.Matrix.AddVariable(VariableConstants.AngularFrequency);
            summaryStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress);
            summaryStep.Matrix.AddVariable(VariableConstants.OscillatoryStrain);
            
            summaryStep.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            summaryStep.Matrix.AddVariable(VariableConstants.Temperature);
            
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.LargeStrainModulus);
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.MinimumStrainModulus);
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.LargeStrainRateViscosity);
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.MinimumStrainRateViscosity);
            summaryStep.Matrix.AddVariable(VariableConstants.QValue);
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.StiffeningParameter);
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.ThickeningParameter);
            
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevE3Intensity);
            summaryStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevV3Intensity);

            // The summary starts with this ramp type. AddSummaryData may replace it once the
            // second row exists.
            summaryStep.RampType = (int)OscillationRampType.StandardConstant_SinusoidalPlus;

            summaryStep.Matrix.AddAvailableCalculatedVariables();

            return summaryStep;
        }

        /// <summary>
        /// Add summary info.
        /// </summary>
        private void AddSummaryData(IResultsZone summaryStep, IResultsZone step, int index)
        {
            // The row appended here is the index passed in, because summary rows are added in step
            // order.
            summaryStep.Matrix.AddPoint();

            // Row 0 of the converted step is the fundamental, so the summary holds fundamental
            // values only.
            summaryStep.Matrix.SetValue(VariableConstants.AngularFrequency,
                                   index,
                                   step.Matrix.GetDouble(VariableConstants.AngularFrequency, 0),
                                   FromExperiment.Yes);
            summaryStep.Matrix.SetValue(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress,
                                   index,
                                   step.Matrix.GetDouble(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, 0),
                                   FromExperiment.Yes);
            summaryStep.Matrix.SetValue(VariableConstants.OscillatoryStrain,
                                   index,
                                   step.Matrix.GetDouble(VariableConstants.OscillatoryStrain, 0),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds,
                                   index,
                                   step.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0),
                                   FromExperiment.Yes);
            summaryStep.Matrix.SetValue(VariableConstants.Temperature,
                                   index,
                                   step.Matrix.GetDouble(VariableConstants.Temperature, 0),
                                   FromExperiment.Yes);

            // These values come from the scalars AddData has just stored on the step, so AddData
            // must run first.
            summaryStep.Matrix.SetValue(RheologyVariableConstants.LargeStrainModulus,
                                   index,
                                   ((SuperValue)step.ScalarPool[RheologyScalarIds.LargeStrainModulus]).GetDouble(),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(RheologyVariableConstants.MinimumStrainModulus,
                                   index,
                                   ((SuperValue)step.ScalarPool[RheologyScalarIds.MinimumStrainModulus]).GetDouble(),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(RheologyVariableConstants.LargeStrainRateViscosity,
                                   index,
                                   ((SuperValue)step.ScalarPool[RheologyScalarIds.LargeStrainRateViscosity]).GetDouble(),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(RheologyVariableConstants.MinimumStrainRateViscosity,
                                   index,
                                   ((SuperValue)step.ScalarPool[RheologyScalarIds.MinimumStrainRateViscosity]).GetDouble(),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(VariableConstants.QValue,
                                   index,
                                   ((SuperValue)step.ScalarPool[ScalarIds.QValue]).GetDouble(),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(RheologyVariableConstants.StiffeningParameter,
                                   index,
                                   ((SuperValue)step.ScalarPool[RheologyScalarIds.StiffeningParameter]).GetDouble(),
                                   FromExperiment.Yes);

            summaryStep.Matrix.SetValue(RheologyVariableConstants.ThickeningParameter,
                                   index,
                                   ((SuperValue)step.ScalarPool[RheologyScalarIds.ThickeningParameter]).GetDouble(),
                                   FromExperiment.Yes);
            // Row 2 is the third harmonic when HarmonicsOnly is true. A step with fewer than three
            // rows gets NaN.
            summaryStep.Matrix.SetValue(RheologyVariableConstants.ChebishevE3Intensity,
                                   index,
                                   (step.Matrix.PointCount >= 3) ?
                                   step.Matrix.GetDouble(RheologyVariableConstants.ChebishevEIntensity, 2) :
                                   double.NaN,
                                   FromExperiment.Yes);
            summaryStep.Matrix.SetValue(RheologyVariableConstants.ChebishevV3Intensity,
                                   index,
                                    (step.Matrix.PointCount >= 3) ?
                                    step.Matrix.GetDouble(RheologyVariableConstants.ChebishevVIntensity, 2) :
                                    double.NaN,
                                    FromExperiment.Yes);

            // The ramp type is decided once, from the first two rows. For example, strains of 0.10
            // and 0.12 differ by about 17%, above 3%, so the ramp becomes Standard_SinusoidalPlus.
            // Frequencies of 10 and 1 rad/s give |10 − 1| = 9, above 1.03, so StandardConstant,
            // set second, wins.
            if (index == 1)
            {
                double frequency = summaryStep.Matrix.GetDouble(VariableConstants.AngularFrequency, 0);
                double currFrequency = summaryStep.Matrix.GetDouble(VariableConstants.AngularFrequency, 1);
                double currStrain = summaryStep.Matrix.GetDouble(VariableConstants.OscillatoryStrain, 1);
                double prevStrain = summaryStep.Matrix.GetDouble(VariableConstants.OscillatoryStrain, 0);
                if (Math.Abs((prevStrain / currStrain) - 1.0) > 0.03)
                {
                    summaryStep.RampType = (int)OscillationRampType.Standard_SinusoidalPlus;
                }
                if (Math.Abs((frequency / currFrequency) - 1.0) > 1.03)
                {
                    summaryStep.RampType = (int)OscillationRampType.StandardConstant;
                }
            }
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Converted files open in the oscillation-versus-frequency view.
                ResultsDocDefaultViews views = new ResultsDocDefaultViews(false,
                                                                          ResultsDocDefaultViewType.OscillationVsFrequency);
                return views;
            }
        }

        /// <summary>
        /// Any step can perform a STEP_FT and let this function to convert it to OSC_FT.
        /// </summary>
        bool IRealTimeTransform.CanTransform(IResultsFile results, int index)
        {
            // The real-time interface accepts every step. Cycle and column checks happen in
            // DoTransform.
            return true;
        }

        IResultsZone IRealTimeTransform.CreateNewStep(IResultsFile newResults, IResultsZone sourceStep)
        {
            // The real-time path builds its destination zone with the same column set as the batch
            // path.
            IResultsZone destStep = CreateNewStep(newResults, sourceStep);
            return destStep;
        }

        /// <summary>
        /// Actual calculation function.
        /// </summary>
        public bool DoTransform(IResultsZone sourceStep, IResultsZone destinationStep)
        {
            // These lists and the warning text are filled only locally and take no part in the
            // result.
            List<double> fundamentalFrequencies = new List<double>();
            List<double> nyquistFrequencies = new List<double>();
            List<string> stepNames = new List<string>();

            string errorString = string.Empty;
            string warnString = string.Empty;
            bool canProceed = true;

            // Limits trim the source step in place here, because this path has no clone.
            if (LimitsActive) ApplyLimits(sourceStep);
            int startPoint;
            int endPoint;
            double fundamentalFrequency;
            double nyquistFrequency;
            int cycleCount;
            string failReason;
            string warning;
            // The result of CheckCycles is not inspected. The window and cycle count it produces
            // go straight into Crunch.
            CheckCycles(sourceStep, out cycleCount, out startPoint, out endPoint, out fundamentalFrequency, out nyquistFrequency, out failReason, out warning);
            fundamentalFrequencies.Add(fundamentalFrequency);
            nyquistFrequencies.Add(nyquistFrequency);


            // The returned flag reflects only this column check.
            if (!CheckVariables(sourceStep, out failReason))
            {
                errorString = "{0}\n{1}".FormatWith(errorString, failReason);
                canProceed = false;
            }

            // Fixed number of harmonics for the real-time transform.
            int maxHarmonic = 100;

            // The real-time path always suppresses both the fundamental's harmonic columns and the
            // higher harmonics' modulus columns.
            suppressHarmonicVariablesInFundamental = true;

            suppressModulusVariablesInHarmonics = true;

            harmonics = maxHarmonic;
            // The arguments follow Crunch's parameter order directly: cycle count, then start
            // point, then end point.
            Crunch(sourceStep, destinationStep, cycleCount, startPoint, endPoint);
            AddData(destinationStep);

            return canProceed;
        }

        /// <summary>
        /// Column id for the compliance data. CheckVariables accepts it (or one other id) for
        /// non-RSA steps, and Crunch transforms it for the inertia correction.
        /// </summary>
        private readonly Guid AresG2TransComplData = new Guid("8c22c91e-29b0-4f5f-adb6-db5a7307c6f5");
    }
}

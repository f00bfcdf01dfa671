/*
 * Turns time-domain stress and strain signals into steps of frequency against amplitude. For each
 * chosen source zone, CreateNewStep adds a Rheology_FFT zone with frequency, oscillatory stress
 * and oscillatory strain columns. BuildFFTSource pulls time, shear stress and strain into a
 * TAMatrix in that column order, and ToPowerSpectrum runs the FFT on the stress and strain columns
 * and writes one row per pair of spectrum values. The batch Transform does this on a background
 * task into a new results file that it returns at once, while the real-time interface runs the
 * same steps synchronously for one source and one destination zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    public class GeneralFFTTransformation : ResultsTransformation, IRealTimeTransform
    {
        /// <summary>
        /// Order matters: ToPowerSpectrum reads column 0 as time, 1 as stress and 2 as strain of
        /// the matrix built from this list.
        /// </summary>
        readonly List<Guid> sourceSignals = new List<Guid> { VariableConstants.ExperimentTimeSeconds, VariableConstants.ShearStress, VariableConstants.Strain };
        /// <summary>
        /// Also order-dependent: index 0 is the frequency column, 1 the stress amplitude and 2 the
        /// strain amplitude.
        /// </summary>
        readonly List<Guid> destSignals = new List<Guid> { VariableConstants.Frequency, VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain };

        public override string TransformationName => Resources.TransformationNameGeneralFFT;

        public override string FileNameModifier => Resources.FileNameModifierGeneralFFT;

        [Localizable(false)]
        public override string Type => "GeneralFFTTransformation";

        protected override bool HasForm => false;

        protected override bool CanTransform(IResultsFile results, int index)
        {
            var zone = ((IResultsFileMain)results)[index];
            return ((IResultsZoneMain)zone).Matrix.ContainsVariables(sourceSignals) && FTRheologyOption.Present;
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            var output = new List<IResultsFile>();

            // The new file is returned before the background task fills it, so a caller may see it
            // with fewer zones or points than it ends with.
            var newResults = new AnalysisResultsFile(false, true);
            CheckParameter.ForNull(newResults);
            output.Add(newResults);

            void action()
            {
                try
                {
                    // An empty index list means every transformable zone of the input, and the
                    // found indices are appended to the caller's own list.
                    if (stepIndices.Count == 0)
                    {
                        for (int i = 0; i < results.Count; i++)
                        {
                            if (CanTransform(results, i))
                                stepIndices.Add(i);
                        }
                    }

                    var stopwatch = Stopwatch.StartNew();

                    foreach (int resultsIndex in stepIndices)
                    {

                        var sourceZone = ((IResultsFileMain)results)[resultsIndex];
                        var destZone = CreateNewStep(newResults, sourceZone);

                        // populate the timefreqs matrix
                        var fftSource = BuildFFTSource(sourceZone);
                        ToPowerSpectrum(fftSource, destZone);
                    }
                }
                catch (Exception e)
                {
                    // Any exception ends the whole batch and is reported as an error notification
                    // with code 40001 and no dialog; zones already written stay in the new file.
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 40001, e.Message, e);
                }
            };

            // The task is started and not awaited, so Transform returns before any zone is built.
            System.Threading.Tasks.Task.Factory.StartNew(action);

            return output;
        }

        TAMatrix BuildFFTSource(IResultsZone sourceZone)
        {
            ResultsMatrix m = ((IResultsZoneMain)sourceZone).Matrix;
            var sourceMat = new TAMatrix(m, sourceSignals, true);
            return sourceMat;
        }

        protected void ToPowerSpectrum(TAMatrix m, IResultsZone destZone)
        {
            int rowCount = m.RowCount;
            // Mean sample spacing, from the span divided by the interval count; for example 100 rows
            // over 0 to 9.9 s give 0.1 s. A single row gives no valid spacing, and an empty matrix fails on
            // the index.
            var timeStep = (m[rowCount - 1, 0] - m[0, 0]) / (rowCount - 1);

            var sw = Stopwatch.StartNew();
            // The FFT runs separately on the stress column and on the strain column with the same
            // time step; only the second item of each result is kept, and the output frequencies
            // are computed from factor below.
            var ffttorque = FFTHandler.DoFFT(timeStep, m.GetColumn(1).ToArray()).Item2;
            var timefreqsStress = FFTHandler.ToPowerSpectrum(timeStep, ffttorque);
            var timeFreqs = timefreqsStress.Item1;
            var stressInPhase = timefreqsStress.Item2;

            var fftstrain = FFTHandler.DoFFT(timeStep, m.GetColumn(2).ToArray()).Item2;
            var strainInPhase = FFTHandler.ToPowerSpectrum(timeStep, fftstrain).Item2;

            // All points are added inside a transaction opened on the destination zone and closed
            // when this block ends.
            using (var t = Transaction.On(destZone))
            {
                var destMatrix = ((IResultsZoneMain)destZone).Matrix;
                int freqCol = destMatrix.GetVariableIndex(destSignals[0]);
                int stressCol = destMatrix.GetVariableIndex(destSignals[1]);
                int strainCol = destMatrix.GetVariableIndex(destSignals[2]);

                var halfLen = rowCount / 2;
                var timeFreqs2 = timeFreqs;

                // Frequency spacing between output rows; with 100 rows at 0.1 s, halfLen is 50 and
                // factor is 1 / (0.1 * 50) = 0.2.
                double factor = 1.0 / (timeStep * halfLen);

                // i walks the spectrum two values at a time up to halfLen while rowIdx counts
                // output rows, so 100 input rows give i = 0, 2, ..., 48 and 25 rows at frequencies
                // 0, 0.2, ..., 4.8.
                for (int rowIdx = 0, i = 0; i < halfLen; i+=2)
                {

                    double freq = rowIdx * factor;
                    // Each pair of spectrum values is combined and the magnitude of the pair
                    // is stored.
                    double stressAmp = Math.Sqrt(stressInPhase[i] * stressInPhase[i] + stressInPhase[i + 1] * stressInPhase[i + 1]);
                    double strainAmp = Math.Sqrt(strainInPhase[i] * strainInPhase[i] + strainInPhase[i + 1] * strainInPhase[i + 1]);

                    // Values are written at rowIdx, which is the point just added only when the
                    // destination matrix starts empty, as it does when it comes from
                    // CreateNewStep.
                    destMatrix.AddPoint();
                    destMatrix.SetValue(freqCol, rowIdx, freq, FromExperiment.Yes);
                    destMatrix.SetValue(stressCol, rowIdx, stressAmp, FromExperiment.Yes);
                    destMatrix.SetValue(strainCol, rowIdx, strainAmp, FromExperiment.Yes);
                    rowIdx++;
                }
            }
        }

        protected IResultsZone CreateNewStep(IResultsFile newResults, IResultsZone step)
        {
            // The zone gets no default variables, only the three destination columns, and is named
            // after the source step followed by the file name modifier.
            var fftZone = ((IResultsFileMain)newResults).AddZone(CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Rheology_FFT, ResultsFile.AddDefaultVariables.No, false, false, false);
            fftZone.Name = string.Format("{0} {1}", step.Name, FileNameModifier);
            foreach (var guid in destSignals)
            {
                fftZone.Matrix.AddVariable(guid);
            }

            return fftZone;
        }

        #region IRealTimeTransform

        bool IRealTimeTransform.CanTransform(IResultsFile results, int index)
        {
            // Unlike the protected check, the real-time path accepts any zone without checking its
            // columns or the option.
            return true;
        }
        IResultsZone IRealTimeTransform.CreateNewStep(IResultsFile newResults, IResultsZone sourceStep)
        {
            var destStep = CreateNewStep(newResults, sourceStep);
            return destStep;
        }

        /// <summary>
        /// Runs the same build and spectrum steps as the batch path, but on the caller's thread and
        /// without its exception handler; returns true once they complete.
        /// </summary>
        public bool DoTransform(IResultsZone sourceStep, IResultsZone destinatonStep)
        {
            var fftSource = BuildFFTSource(sourceStep);
            ToPowerSpectrum(fftSource, destinatonStep);
            return true;
        }

        #endregion
    }
}

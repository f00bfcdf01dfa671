/*
 * Keeps a procedure's arbitrary-wave preview in step with its scalars. When the procedure is
 * created, or when a wave scalar or the oscillation controlled variable changes, UpdateMiniPlot
 * rebuilds the preview. It builds the waveform through ArbyWaveHdlr.BuildArbyWavePlot and stores
 * it as a comma-separated string together with a normalization factor. Per-wave error texts from
 * that build are copied into the matching error scalars by position. Every changed scalar first
 * goes through equation persistence, and changes outside the wave set are passed on to the base
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.ArbitraryWave;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    internal class ArbitraryWaveStepScalarHandler : StepScalarHandler
    {
        /// <summary>
        /// Holds six groups, one per wave, each with the wave's id, equation id and time id. It is
        /// used only to decide whether a changed scalar belongs to the waveform.
        /// </summary>
        private readonly List<GuidPair> _waveScalars = new List<GuidPair>
        {
            new GuidTriple(
                RheologyScalarIds.ProcedureWave1,
                RheologyScalarIds.ProcedureWave1Equation,
                RheologyScalarIds.ProcedureWave1Time),
            new GuidTriple(
                RheologyScalarIds.ProcedureWave2,
                RheologyScalarIds.ProcedureWave2Equation,
                RheologyScalarIds.ProcedureWave2Time),
            new GuidTriple(
                RheologyScalarIds.ProcedureWave3,
                RheologyScalarIds.ProcedureWave3Equation,
                RheologyScalarIds.ProcedureWave3Time),
            new GuidTriple(
                RheologyScalarIds.ProcedureWave4,
                RheologyScalarIds.ProcedureWave4Equation,
                RheologyScalarIds.ProcedureWave4Time),
            new GuidTriple(
                RheologyScalarIds.ProcedureWave5,
                RheologyScalarIds.ProcedureWave5Equation,
                RheologyScalarIds.ProcedureWave5Time),
            new GuidTriple(
                RheologyScalarIds.ProcedureWave6,
                RheologyScalarIds.ProcedureWave6Equation,
                RheologyScalarIds.ProcedureWave6Time)
        };

        /// <summary>
        /// Entry i receives errorList[i] from the plot build, so the order must follow wave number
        /// one to six.
        /// </summary>
        private readonly List<Guid> _waveErrorTextGuids = new List<Guid>
        {
            RheologyScalarIds.ProcedureWave1EquationErrorText,
            RheologyScalarIds.ProcedureWave2EquationErrorText,
            RheologyScalarIds.ProcedureWave3EquationErrorText,
            RheologyScalarIds.ProcedureWave4EquationErrorText,
            RheologyScalarIds.ProcedureWave5EquationErrorText,
            RheologyScalarIds.ProcedureWave6EquationErrorText
        };

        public ArbitraryWaveStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected ArbitraryWaveStepScalarHandler()
        {
        }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // Builds the preview before the base handler runs its own creation handling.
            UpdateMiniPlot(scalarBucket);
            base.ProcedureCreated(scalarBucket);
        }

        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Runs for every changed scalar, before the decision on whether the preview must be
            // rebuilt.
            ProcedureWaveEquationPersistence.TryPersistCanonicalEquationString(scalarBucket, scalarId);
            var index = ProcedureScalarHandlerGeneral.ListIndexOf(_waveScalars, scalarId);

            // Wave and controlled-variable changes only rebuild the preview and never reach the
            // base handler.
            if (index >= 0 || scalarId == ARScalarIds.ARProcedureOscillationControlledVariable)
            {
                UpdateMiniPlot(scalarBucket);
            }
            else
            {
                base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
            }
        }

        private void UpdateMiniPlot(ScalarBucket scalarBucket)
        {
            // Clears the image text and sets the 1e+35 wave maximum in a transaction of its own,
            // committed before the rebuild starts.
            using (Transaction.On(scalarBucket))
            {
                scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText].SetValue(string.Empty);
                scalarBucket[RheologyScalarIds.ProcedureWaveMax].SetValue(1e+35f);
            }

            using (Transaction.On(scalarBucket))
            {
                ushort[] waveform;
                double normalizationFactor;
                string[] errorList;

                // 512 is passed as the last argument. On success this fills waveform,
                // normalizationFactor and errorList.
                if (ArbyWaveHdlr.BuildArbyWavePlot(scalarBucket, out waveform, out normalizationFactor, out errorList,
                    512))
                {
                    for (var i = 0; i < errorList.Length; i++)
                    {
                        // Skips error slots whose scalar is not in this bucket. A slot is written
                        // only when its text differs, so an unchanged message causes no change.
                        if (scalarBucket.Contains(_waveErrorTextGuids[i]))
                        {
                            if (scalarBucket[_waveErrorTextGuids[i]].GetString() != errorList[i])
                            {
                                scalarBucket[_waveErrorTextGuids[i]].SetValue(errorList[i]);
                            }
                        }
                    }

                    // Joins the samples with commas and no trailing separator, so {0, 32768,
                    // 65535} becomes "0,32768,65535". Invariant culture keeps the digits free of
                    // locale formatting.
                    var dataString = string.Empty;
                    foreach (var value in waveform)
                    {
                        if (!string.IsNullOrEmpty(dataString))
                        {
                            dataString += ",";
                        }

                        dataString += value.ToString(CultureInfo.InvariantCulture);
                    }

                    scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText].SetValue(dataString);
                    scalarBucket[RheologyScalarIds.ProcedureWaveMax].SetValue(normalizationFactor);
                }
                else
                {
                    // On failure the image text stays empty from the first transaction, and a wave
                    // maximum of 0 marks that no plot exists.
                    scalarBucket[RheologyScalarIds.ProcedureWaveMax].SetValue(0.0);
                }
            }
        }
    }
}

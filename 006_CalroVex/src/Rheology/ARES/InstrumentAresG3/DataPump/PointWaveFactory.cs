/*
 * Converts point-wave payloads into ResultsMatrix tables of raw waveform samples. BuildPointWave
 * picks a builder by wave type. Each builder looks up fixed TocDefs in the zone metadata to find
 * byte offsets, reads float amplitudes and signed-byte sample arrays, and writes each sample as
 * raw/128 times its amplitude, one column per variable. A missing amplitude falls back to 1. A
 * missing sample array leaves the matrix with its columns but no points.
 * TryTakeStdyWaveformForPoint instead takes a waveform already pending in the instrument's data
 * log.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class PointWaveFactory
    {
        // This factory is called for every JPW that comes through from the script engine. This method returns an empty
        // matrix if it cannot process the point wave that was requested.
        internal static ResultsMatrix BuildPointWave(PointWaveType pointWaveType, IReadOnlyList<ZonePointValueMetadata> zoneFormat, ReadOnlySpan<byte> payload)
        {
            // LinearOSP shares the oscillatory builder but reads the OSP/DMA TocDef set.
            // Unsupported types return a matrix with no variables.
            return pointWaveType switch
            {
                PointWaveType.Shear or PointWaveType.Linear or PointWaveType.LinearOSP
                    => BuildOscWaveformMatrix(pointWaveType, zoneFormat, payload),
                PointWaveType.Orthogonal
                    => BuildOspWaveformMatrix(pointWaveType, zoneFormat, payload),
                _ => new ResultsMatrix(),
            };
        }

        /// <summary>
        /// Linear scan that returns the first entry with a matching TocDef, so a later duplicate is
        /// never seen. On a miss the out value is the default struct.
        /// </summary>
        private static bool TryGetZonePointValueMetadataForTocDef(
    IReadOnlyList<ZonePointValueMetadata> zonePointValueMetadataList,
    TocDef tocDef,
    out ZonePointValueMetadata metadata)
        {
            for (int i = 0, count = zonePointValueMetadataList.Count; i < count; i++)
            {
                ZonePointValueMetadata candidateMetadata = zonePointValueMetadataList[i];
                if (candidateMetadata.TocDef == tocDef)
                {
                    metadata = candidateMetadata;
                    return true;
                }
            }

            metadata = default(ZonePointValueMetadata);
            return false;
        }

        /// <summary>
        /// Columns follow s_oscWaveformVariables: 0 is the sample index, 1 is torque, 2 is
        /// displacement. The first sample array's element count sets the number of points.
        /// </summary>
        private static ResultsMatrix BuildOscWaveformMatrix(PointWaveType waveType, IReadOnlyList<ZonePointValueMetadata> zonePointValueMetadataList, ReadOnlySpan<byte> payload)
        {
            // Dictionary keys for wave type
            TocDef[] tdWave = waveType == PointWaveType.Shear ? s_tdWaveAres : waveType == PointWaveType.Linear ? s_tdWaveRSA : s_tdWaveOspDma;
            ResultsMatrix resultsMatrix = new ResultsMatrix();

            //Populate RAW Waveform ResultsMatrix Variables
            Guid[] vids = s_oscWaveformVariables;
            foreach (Guid vid in vids)
            {
                resultsMatrix.AddVariable(vid, ValueStorageType.DoubleVector);
            }

            // Extract required data to make RAW Waveform ResultsMatrix from the payload
            float torqueAmplitude = GetSingleValueFromPayload(zonePointValueMetadataList, payload, tdWave[0]);
            float displacementAmplitude = GetSingleValueFromPayload(zonePointValueMetadataList, payload, tdWave[1]);

            // Only this array's length is kept. The second array is indexed up to the same count,
            // so it must be at least as long or the span indexer throws.
            GetArrayValueFromPayload(zonePointValueMetadataList, payload, tdWave[2],
                out int length,  // create array length
                out ReadOnlySpan<sbyte> torqueRaw,
                out bool haveTorqueRaw);
            GetArrayValueFromPayload(zonePointValueMetadataList, payload, tdWave[3],
                out _,
                out ReadOnlySpan<sbyte> displacementRaw,
                out bool haveDisplacementRaw);

            // If either array is missing, the matrix keeps its three variables but gets no points.
            if (haveTorqueRaw && haveDisplacementRaw)
            {
                resultsMatrix.AddPoint(length);

                for (int i = 0; i < length; i++)
                {
                    // Samples are signed bytes in -128..127, so raw/128 lies in [-1, 0.9921875].
                    // For example, raw -64 with amplitude 2.0 gives -1.0, and raw 127 with the
                    // fallback amplitude 1 gives 0.9921875.
                    double torque = (torqueRaw[i] / 128.0) * torqueAmplitude;
                    double displacement = (displacementRaw[i] / 128.0) * displacementAmplitude;

                    // Set Data
                    resultsMatrix.SetValue(0, i, (double)i, FromExperiment.No);
                    resultsMatrix.SetValue(1, i, torque, FromExperiment.No);
                    resultsMatrix.SetValue(2, i, displacement, FromExperiment.No);
                }
            }

            return resultsMatrix;
        }

        // Orthogonal Superposition (aka 3D) waves
        private static ResultsMatrix BuildOspWaveformMatrix(PointWaveType waveType, IReadOnlyList<ZonePointValueMetadata> zonePointValueMetadataList, ReadOnlySpan<byte> payload)
        {

            // Uses the same scaling over five columns ordered as s_ospWaveformVariables. All four
            // arrays must be present and the length positive before a point is added; otherwise
            // the matrix has only its variables.
            ResultsMatrix resultsMatrix = new ResultsMatrix();

            // Populate RAW Waveform ResultsMatrix Variables
            Guid[] vids = s_ospWaveformVariables;
            foreach (Guid vid in vids)
            {
                resultsMatrix.AddVariable(vid, ValueStorageType.DoubleVector);
            }

            // Extract required data to make RAW Waveform ResultsMatrix from the payload
            float torqueAmplitude = GetSingleValueFromPayload(zonePointValueMetadataList, payload, TocDef.d3toLim_uN);
            float displacementAmplitude = GetSingleValueFromPayload(zonePointValueMetadataList, payload, TocDef.d3daDpmLim_um);
            float normalForceAmplitude = GetSingleValueFromPayload(zonePointValueMetadataList, payload, TocDef.d3tnLim_uN);
            float normalDisplacementAmplitude = GetSingleValueFromPayload(zonePointValueMetadataList, payload, TocDef.nfrod_um);

            // The other three arrays are indexed up to this array's element count, so each must
            // hold at least that many bytes.
            GetArrayValueFromPayload(zonePointValueMetadataList, payload, TocDef.num, // 215
                out int length, out ReadOnlySpan<sbyte> torqueRaw, out bool haveTorqueRaw);
            GetArrayValueFromPayload(zonePointValueMetadataList, payload, TocDef.deSine_Raw, // 216
                out _, out ReadOnlySpan<sbyte> displacementRaw, out bool haveDisplacementRaw);
            GetArrayValueFromPayload(zonePointValueMetadataList, payload, TocDef.daSine_Raw, // 217
                out _, out ReadOnlySpan<sbyte> normalForceRaw, out bool haveNormalForceRaw);
            GetArrayValueFromPayload(zonePointValueMetadataList, payload, TocDef.tnl,
                out _, out ReadOnlySpan<sbyte> normalDisplacementRaw, out bool haveNormalDisplacementRaw);

            if (haveTorqueRaw && haveDisplacementRaw && haveNormalForceRaw && haveNormalDisplacementRaw && length > 0)
            {
                resultsMatrix.AddPoint(length);

                for (int i = 0; i < length; i++)
                {
                    double torque = (torqueRaw[i] / 128.0) * torqueAmplitude;
                    double displacement = (displacementRaw[i] / 128.0) * displacementAmplitude;
                    double normalForce = (normalForceRaw[i] / 128.0) * normalForceAmplitude;
                    double normalDisplacement = (normalDisplacementRaw[i] / 128.0) * normalDisplacementAmplitude;

                    // Set Data
                    resultsMatrix.SetValue(0, i, (double)i, FromExperiment.No);
                    resultsMatrix.SetValue(1, i, torque, FromExperiment.No);
                    resultsMatrix.SetValue(2, i, displacement, FromExperiment.No);
                    resultsMatrix.SetValue(3, i, normalForce, FromExperiment.No);
                    resultsMatrix.SetValue(4, i, normalDisplacement, FromExperiment.No);
                }
            }

            return resultsMatrix;

        }

        /// <summary>
        /// Views ElementCount bytes from StartOffsetInPayload as signed bytes without copying, so
        /// the span is only valid while the payload is. Slice throws ArgumentOutOfRangeException if
        /// the range runs past the payload.
        /// </summary>
        private static void GetArrayValueFromPayload(
                    IReadOnlyList<ZonePointValueMetadata> zoneFormat,
                    ReadOnlySpan<byte> payload,
                    TocDef valueTocDef,
                    out int arrayLength,
                    out ReadOnlySpan<sbyte> array, out bool haveArray)
        {
            if (TryGetZonePointValueMetadataForTocDef(zoneFormat, valueTocDef, out ZonePointValueMetadata zonePointValueMetadata))
            {
                arrayLength = zonePointValueMetadata.ElementCount;
                array = MemoryMarshal.Cast<byte, sbyte>(payload.Slice(zonePointValueMetadata.StartOffsetInPayload, arrayLength));
                haveArray = true;
            }
            else
            {
                arrayLength = 0;
                array = default;
                haveArray = false;
            }
        }

        /// <summary>
        /// The 1f fallback stops a missing amplitude from zeroing the samples and leaves them as
        /// plain raw/128 fractions.
        /// </summary>
        private static float GetSingleValueFromPayload(IReadOnlyList<ZonePointValueMetadata> zoneFormat, ReadOnlySpan<byte> payload, TocDef valueTocDef)
        {
            if (TryGetZonePointValueMetadataForTocDef(zoneFormat, valueTocDef, out ZonePointValueMetadata zonePointValueMetadata))
            {
                return SpanFunctions.ReadSingleFromSpan(payload.Slice(zonePointValueMetadata.StartOffsetInPayload));
            }
            else
            {
                return 1f;
            }
        }

        /// <summary>
        /// Each names the element-count TocDef of one wave set, matching the third entry of
        /// s_tdWaveAres, s_tdWaveRSA and s_tdWaveOspDma in turn.
        /// </summary>
        private const TocDef WaveAresPointValueElementCountTocDef = TocDef.num;
        private const TocDef WaveRSAPointValueElementCountTocDef = TocDef.rnum;
        private const TocDef WaveOspDmaPointValueElementCountTocDef = TocDef.psoNumSine;

        // Takes the pending waveform associated with the given one-based point number, if there is one.
        internal static bool TryTakeStdyWaveformForPoint(int pointNumberOneBased, out ResultsMatrix matrix, out Guid waveId)
        {
            // The out values are reset first, so each early false return leaves null and
            // Guid.Empty.
            matrix = null;
            waveId = Guid.Empty;

            if (pointNumberOneBased <= 0)
                return false;

            var g3 = MainApp.App as IHasInstrument;
            var ares = g3?.Instrument as ITartInstrument;

            // A waveform that is taken but has no points still returns false, with the out values
            // holding what TryTakePendingWaveform gave.
            if (ares?.DataLog != null && ares.DataLog.TryTakePendingWaveform(pointNumberOneBased, out matrix, out waveId))
                return matrix != null && matrix.PointCount > 0;
            return false;
        }

        // Mapping arrays for waveform constants
        private static readonly Guid[] s_ospWaveformVariables = {
            RheologyVariableConstants.WaveformX,
            RheologyVariableConstants.WaveformTorque,
            RheologyVariableConstants.WaveformDisplacement,
            RheologyVariableConstants.WaveformNormalForce,
            RheologyVariableConstants.WaveformNormalDisplacement };
        /// <summary>
        /// Entry order is the column index passed to SetValue. The first three entries match
        /// s_ospWaveformVariables, so columns 0 to 2 mean the same in both builders.
        /// </summary>
        private static readonly Guid[] s_oscWaveformVariables = {
            RheologyVariableConstants.WaveformX,
            RheologyVariableConstants.WaveformTorque,
            RheologyVariableConstants.WaveformDisplacement  };

        /// <summary>
        /// Entry order is torque amplitude, displacement amplitude, first sample array with its
        /// count, then second sample array.
        /// </summary>
        private static readonly TocDef[] s_tdWaveAres = { TocDef.tqlim, TocDef.deDpmLim, TocDef.num, TocDef.deSine_Raw };
        private static readonly TocDef[] s_tdWaveRSA = { TocDef.r_tqlim, TocDef.r_deDpmLim, TocDef.rnum, TocDef.r_deSine_Raw };
        private static readonly TocDef[] s_tdWaveOspDma = { TocDef.tm2Lim_uN, TocDef.deDpmLim_um, TocDef.psoNumSine, TocDef.tnl };
    }
}

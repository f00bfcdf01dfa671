/*
 * Supplies the Service page with the instrument files it may clear. ClearableFileTypes fixes the
 * list and its order. GetDisplayText pairs each type's label with its filename from MercuryFile.
 * ShouldShow hides entries the connected instrument does not use.
 */
using System;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Maps Service page instrument-owned clear actions to <see cref="MercuryKnownFileType"/>.
    /// </summary>
    public static class ServicePageInstrumentFileClear
    {
        private const string CalibrationHistoryLabel = "Calibration History File";
        private const string LastUsedAutoCalLabel = "Last Used Auto Cal Sequence File";
        private const string AutosamplerTrayLabel = "Autosampler Tray File";
        private const string DefaultCalSetLabel = "Default Calibration Set (For run based calibrations)";
        private const string UserCalSetsLabel = "User Calibration Sets (For run based calibrations)";

        /// <summary>
        /// Only these types have labels; GetDisplayText throws for any other.
        /// </summary>
        public static readonly MercuryKnownFileType[] ClearableFileTypes =
        {
            MercuryKnownFileType.CalibrationSummaries,
            MercuryKnownFileType.LastUsedAutoCalSeq,
            MercuryKnownFileType.TrayConfiguration,
            MercuryKnownFileType.DefaultCalibrations,
            MercuryKnownFileType.CalibrationSets
        };

        public static string GetDisplayText(MercuryKnownFileType type)
        {
            // Example: CalibrationSummaries shows as "Calibration History File: " followed by its
            // file name.
            return $"{GetLabel(type)}: {MercuryFile.GetFilenameForType(type)}";
        }

        /// <summary>
        /// Autosampler tray clear is only offered when the connected instrument supports autosampler.
        /// </summary>
        public static bool ShouldShow(MercuryKnownFileType type, IMercuryInstrument instrument)
        {
            if (instrument == null)
            {
                // With no instrument connected every entry is shown.
                return true;
            }

            switch (type)
            {
                // If Cortex is null the comparison is null against COINCELLDSC, which is unequal,
                // so the entry is shown.
                case MercuryKnownFileType.LastUsedAutoCalSeq:
                    // The CoinCellDSC does not use/show the Automated Calibration flow.
                    return instrument.Cortex?.Model != MercuryInstrumentModels.COINCELLDSC;
                case MercuryKnownFileType.TrayConfiguration:
                    return IsAutosamplerAvailable(instrument);
                default:
                    return true;
            }
        }

        private static string GetLabel(MercuryKnownFileType type)
        {
            switch (type)
            {
                case MercuryKnownFileType.CalibrationSummaries:
                    return CalibrationHistoryLabel;
                case MercuryKnownFileType.LastUsedAutoCalSeq:
                    return LastUsedAutoCalLabel;
                case MercuryKnownFileType.TrayConfiguration:
                    return AutosamplerTrayLabel;
                case MercuryKnownFileType.DefaultCalibrations:
                    return DefaultCalSetLabel;
                case MercuryKnownFileType.CalibrationSets:
                    return UserCalSetsLabel;
                default:
                    // Reached for any type outside ClearableFileTypes.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private static bool IsAutosamplerAvailable(IMercuryInstrument instrument)
        {
            try
            {
                // A null AutoSampler or a NotImplementedException from it both count as
                // unavailable, hiding the tray entry.
                return instrument.AutoSampler?.IsAvailable ?? false;
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }
    }
}

/*
 * Reads per-warning display flags from the BQR options JSON file, a dictionary from
 * BqrWarningSettings to bool. The file is reopened and deserialized on every query.
 */
using System.IO;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public sealed class WarningOptionsProviderFromFile : IWarningOptionsProviderFromFile
    {
        private readonly IFileProvider _fileProvider;
        private readonly IPreferences _preferences;

        public WarningOptionsProviderFromFile
        (
            IFileProvider fileProvider,
            IPreferences preferences
        )
        {
            _fileProvider = fileProvider.ThrowIfNull(nameof(fileProvider));
            _preferences = preferences;
        }

        /// <summary>
        /// The two public checks differ only in the key they look up.
        /// </summary>
        public bool CheckDisplayCleaningTemperatureWarningFromFile() =>
            GetWarningOptions(BqrWarningSettings.DisplayCleaningTemperatureWarning);

        public bool CheckDisplayInitialTemperatureWarningFromFile() =>
            GetWarningOptions(BqrWarningSettings.DisplayInitialTemperatureWarning);

        private bool GetWarningOptions(BqrWarningSettings setting)
        {
            var serializer = new JsonSerializer();
            serializer.Converters.Add(new ImmutableDictionaryJsonConverter());
            // The existence check below uses System.IO directly, while the stream is opened
            // through the injected file provider.
            string fileFullPath = BqrSettings.GetOptionsFullFilePath(_preferences);

            // A missing options file means every warning is displayed.
            if (!File.Exists(fileFullPath))
            {
                return true;
            }

            using Stream fileStream = _fileProvider.CreateFileStream(
                fileFullPath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read,
                FileOptions.SequentialScan);

            using var sr = new StreamReader(fileStream);
            using var r = new JsonTextReader(sr);
            IImmutableDictionary<BqrWarningSettings, bool> dictionary =
                serializer.Deserialize<IImmutableDictionary<BqrWarningSettings, bool>>(r);
            // Falls back to true both when the file holds JSON null and when the setting is
            // absent, so only an explicit false hides a warning.
            return dictionary?.Get(setting, true) ?? true;
        }
    }
}

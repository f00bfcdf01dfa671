/*
 * Loads BQR method definitions from the .tmth JSON files in the method directory configured in
 * preferences. Each public query rescans and deserializes the whole directory, then returns the
 * full list, only the enabled methods, or the first method with a given Id. Each file is read on a
 * thread-pool task, with up to three attempts on IOException. Files that deserialize to null are
 * skipped, and a missing directory raises DirectoryNotFoundException instead of returning an empty
 * result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    #region snippet_MethodProviderFromFiles

    public sealed class MethodProviderFromFiles : IMethodProvider
    {
        private readonly IFileProvider _fileProvider;
        private readonly IPreferences _preferences;
        private readonly IDcrLogger _dcrLogger;
        /// <summary>
        /// This is the total number of attempts per file, not the number of extra retries: the
        /// third IOException is rethrown.
        /// </summary>
        private const int RetryCount = 3;

        public MethodProviderFromFiles
        (
            IFileProvider fileProvider,
            IPreferences preferences,
            IDcrLogger dcrLogger
        )
        {
            _fileProvider = fileProvider.ThrowIfNull(nameof(fileProvider));
            _preferences = preferences.ThrowIfNull(nameof(preferences));
            _dcrLogger = dcrLogger;
            _dcrLogger.Info(() => $"Initialized {nameof(MethodProviderFromFiles)} with fileProvider: {fileProvider}, preferences: {preferences}");
        }

        public async ValueTask<IImmutableList<BqrMethodModel>> GetAllMethodsAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Fetching all methods with timeout: {timeoutMs}ms");
            IEnumerable<BqrMethodModel> methods = await GetAllMethodsAsync(cancellationToken).ConfigureAwait(false);
            return ImmutableList<BqrMethodModel>.Create(methods);
        }

        public async ValueTask<IImmutableList<BqrMethodModel>> GetMatchingMethodsAsync(
            Handlers.GetMethods.MethodFilterModel filter,
            CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Fetching matching methods with filter: {filter}");
            IEnumerable<BqrMethodModel> methods = await GetAllMethodsAsync(cancellationToken).ConfigureAwait(false);
            // Only methods whose Enabled flag is true are returned.
            return ImmutableList<BqrMethodModel>.Create(methods.Where(x => x.Enabled));
        }

        public async ValueTask<BqrMethodModel> GetMethodByIdAsync(Guid methodId, CancellationToken cancellationToken)
        {
            _dcrLogger.Info(() => $"Fetching method by ID: {methodId}");
            IEnumerable<BqrMethodModel> methods = await GetAllMethodsAsync(cancellationToken).ConfigureAwait(false);
            // If several files share an Id, the first in file enumeration order wins; null means
            // no file matched.
            return methods.FirstOrDefault(x => x.Id.Equals(methodId));
        }

        private async Task<IEnumerable<BqrMethodModel>> GetAllMethodsAsync(CancellationToken cancellationToken)
        {
            // A fresh serializer is built per scan and shared by every file in that scan; it
            // carries the immutable dictionary converter.
            var jsonSerializer = new JsonSerializer();
            jsonSerializer.Converters.Add(new ImmutableDictionaryJsonConverter());

            // Get the directory path from BqrSettings for BQR methods
            string bqrMethodDirectory = BqrSettings.GetMethodDirectory(_preferences);

            // Existence is checked through System.IO directly, while the file listing goes through
            // the injected file provider.
            if (Directory.Exists(bqrMethodDirectory))
            {
                _dcrLogger.Info(() => $"Directory exists: {bqrMethodDirectory}");
                // Get all .tmth files in the directory
                IEnumerable<string> filePaths = _fileProvider.GetFullFileNamesFromDirectoryWithSpecificSearch(
                    bqrMethodDirectory, "*.tmth", SearchOption.TopDirectoryOnly);

                var bqrMethodModels = new List<BqrMethodModel>();

                // Files are processed one at a time in the provider's order, so one slow or locked
                // file delays the rest. A file that still fails after its attempts propagates its
                // exception and ends the whole scan.
                foreach (string filePath in filePaths)
                {
                    BqrMethodModel bqrMethodModel = await
                        ProcessFileWithRetryAsync(filePath, jsonSerializer, cancellationToken).ConfigureAwait(false);
                    // A file that deserializes to null is logged and skipped.
                    if (bqrMethodModel == null)
                    {
                        _dcrLogger.Error(() => $"File contains no method: {filePath}");
                        continue;
                    }
                    bqrMethodModels.Add(bqrMethodModel);
                }

                return bqrMethodModels;
            }

            // Instead of returning empty list, log and throw exception. Empty list result might falsely imply
            // that the BQR directory was found, scanned successfully, but contains no methodology files.
            _dcrLogger.Error(() => $"Directory not found: {bqrMethodDirectory}");
            throw new DirectoryNotFoundException(bqrMethodDirectory);
        }

        private async Task<BqrMethodModel> ProcessFileWithRetryAsync(string filePath, JsonSerializer jsonSerializer,
            CancellationToken cancellationToken)
        {
            var retryCount = 0;
            // Example: the first two IOExceptions are logged and the loop tries again immediately,
            // with no delay; the third is logged and rethrown. Other exceptions, including
            // cancellation, propagate on the first attempt.
            while (retryCount < RetryCount)
            {
                try
                {
                    // The token only stops the task from starting; once ProcessFile is running,
                    // the token is not observed.
                    return await Task.Run(() => ProcessFile(filePath, jsonSerializer), cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (IOException ex) when (retryCount < RetryCount)
                {
                    retryCount++;
                    _dcrLogger.Error(() => $"Failed to process file: {filePath}, attempt {retryCount}: {ex}");
                    if (retryCount >= RetryCount)
                    {
                        _dcrLogger.Error(() => $"Exceeded maximum retry attempts ({RetryCount}) for processing file: {filePath}");
                        throw;
                    }
                }
            }

            throw new InvalidOperationException("Failed to process file after retries.");
        }

        /// <summary>
        /// Opens the file read-only with FileShare.Read. Opening therefore fails with an
        /// IOException while another process holds the file open for writing, which is the case the
        /// caller retries.
        /// </summary>
        private static BqrMethodModel ProcessFile(string filePath, JsonSerializer jsonSerializer)
        {
            using var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096,
                FileOptions.Asynchronous | FileOptions.SequentialScan);
            using var bufferedStream = new BufferedStream(fileStream);
            using var sr = new StreamReader(bufferedStream);
            using var jsonTextReader = new JsonTextReader(sr);
            // A JSON null literal deserializes to null, which the scan logs and skips.
            return jsonSerializer.Deserialize<BqrMethodModel>(jsonTextReader);
        }
    }

    #endregion
}

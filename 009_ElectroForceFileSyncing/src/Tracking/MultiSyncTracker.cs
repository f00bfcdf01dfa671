/*
 * Keeps one sync per file key and starts syncs as documents become active. The constructor
 * subscribes to the application's active-document event. Each change passes the new document to
 * TrackDocument, which keys syncable results by their full file name and hands them to TrackFile.
 * TrackFile creates and starts a sync only for a key it is not yet tracking, and StopTracking
 * stops that sync and drops it. HasSyncingFiles reports whether any tracked sync is still in the
 * Syncing state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElectroForce.FileSyncing.Syncing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace ElectroForce.FileSyncing.Tracking
{
    public class MultiSyncTracker : ISyncTracker
    {
        private readonly Dictionary<string, IFileSync> _syncingFiles;
        private readonly INotifyable2 _logger;

        public MultiSyncTracker(IDocViewApp docViewApp, INotifyable2 logger)
        {
            if (null == docViewApp)
            {
                throw new ArgumentNullException(nameof(docViewApp));
            }

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            _syncingFiles = new Dictionary<string, IFileSync>();

            // If the event args or the document is null, TrackDocument returns false and nothing
            // is tracked.
            docViewApp.ActiveDocumentChanged += (o, e) => { TrackDocument(e?.Document); };
        }

        public bool TrackDocument(IAppDoc document)
        {
            if (!(document is IResults results))
            {
                return false;
            }

            if (!(results.Results is ISyncableResults file))
            {
                return false;
            }

            // The results must also implement IResultsFileEx, because the cast supplies the key.
            var key = ((IResultsFileEx)results.Results).FullFileName;
            TrackFile(key, file);
            return true;
        }

        public void TrackFile(string key, ISyncableResults file)
        {
            if (null == key)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (null == file)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // A key that is already tracked keeps its existing sync, and CreateSync is not called
            // on the new file.
            if (!_syncingFiles.ContainsKey(key))
            {
                var sync = file.CreateSync();
                _syncingFiles.Add(key, sync);
                sync.Start();
                _logger.NotifyNoDialogDebug($"TrackFile: sync started for {key}", null, false);
            }
        }

        public void StopTracking(string key)
        {
            if (null == key)
            {
                throw new ArgumentNullException(nameof(key));
            }

            // A key that is not being tracked is ignored.
            if (_syncingFiles.TryGetValue(key, out var sync))
            {
                sync.Stop();
                _syncingFiles.Remove(key);
            }
        }

        public bool HasSyncingFiles()
        {
            return _syncingFiles.Values.Any(s => s.Status == SyncStatus.Syncing);
        }
    }
}

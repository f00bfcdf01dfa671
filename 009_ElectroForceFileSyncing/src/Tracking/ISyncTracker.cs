/*
 * Tracks syncs by string key: start tracking a file, stop tracking it, and ask whether any are
 * still syncing.
 */
using ElectroForce.FileSyncing.Syncing;

namespace ElectroForce.FileSyncing.Tracking
{
    public interface ISyncTracker
    {
        void TrackFile(string key, ISyncableResults file);
        void StopTracking(string key);
        bool HasSyncingFiles();
    }
}

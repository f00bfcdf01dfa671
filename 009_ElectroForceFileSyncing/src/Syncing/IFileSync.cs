/*
 * Defines a sync that can be started and stopped and reports a status, and the status values it
 * can report.
 */
namespace ElectroForce.FileSyncing.Syncing
{
    public interface IFileSync
    {
        void Start();
        void Stop();
        SyncStatus Status { get; }
    }

    public enum SyncStatus
    {
        Ready,
        Syncing,
        Done,
        Error,
        Complete = Done,
        NotRunning = Ready,
        Running = Syncing,
        /// <summary>
        /// Its implicit value follows Running (1), so AlreadyCompleted is 2, the same value as
        /// Done.
        /// </summary>
        AlreadyCompleted
    }
}

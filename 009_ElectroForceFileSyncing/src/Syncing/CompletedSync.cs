/*
 * A sync that always reports Done, and whose Start and Stop do nothing.
 */
namespace ElectroForce.FileSyncing.Syncing
{
    public class CompletedSync : IFileSync
    {
        public SyncStatus Status => SyncStatus.Done;
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}

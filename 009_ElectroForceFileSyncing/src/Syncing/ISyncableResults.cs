/*
 * Results that can create an IFileSync to sync themselves.
 */
namespace ElectroForce.FileSyncing.Syncing
{
    public interface ISyncableResults
    {
        IFileSync CreateSync();
    }
}

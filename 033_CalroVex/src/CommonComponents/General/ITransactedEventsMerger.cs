/*
 * Merges one SingleEventArgs into a MultipleEventArgs and returns a bool.
 */
namespace CalroVex.CommonComponents.General
{
    public interface ITransactedEventsMerger
    {
        bool Merge(MultipleEventArgs events, SingleEventArgs thisEvent);
    }
}

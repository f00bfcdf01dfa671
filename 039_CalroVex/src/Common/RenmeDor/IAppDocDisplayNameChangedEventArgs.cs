/*
 * Exposes a short and a long form of a name, both read-only.
 */
namespace CalroVex.Common.RenmeDor
{
    public interface IAppDocDisplayNameChangedEventArgs
    {
        string ShortName { get; }
        string LongName { get; }
    }
}

/*
 * Lists the kinds of listener, with unknown set to zero as the default.
 */
namespace QuadaRio
{
    public enum ListenerType
    {
        Unknown = 0,
        Broadcasting = 1,
        Multicasting = 2
    }
}

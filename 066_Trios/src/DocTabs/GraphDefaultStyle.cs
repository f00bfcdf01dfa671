/*
 * Names the default style set a graph can be given.
 */
namespace Trios.DocTabs
{
    public enum GraphDefaultStyle
    {
        Trios,
        Orchestrator,
        RA,
        UA
    }
}

/*
 * Sizing modes for a mini tool window, with None as zero.
 */
namespace Trios.DocTabs
{
    public enum MiniToolWindowSizing
    {
        None = 0,
        MatchContextMenuWidth = 1,
        MatchLarger = 2
    }
}

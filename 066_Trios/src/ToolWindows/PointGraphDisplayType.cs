/*
 * Whether point data is shown as a graph (0) or a table (1).
 */
namespace Trios.ToolWindows
{
    public enum PointGraphDisplayType
    {
        Graph = 0,
        Table = 1
    }
}

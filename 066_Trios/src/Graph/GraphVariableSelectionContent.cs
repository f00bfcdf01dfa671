/*
 * Which set of variables a graph variable selection offers.
 */
namespace Trios.Graph
{
    public enum GraphVariableSelectionContent
    {
        Standard,
        User,
        Extended,
        All
    }   
}

/*
 * Lets a host answer, for a command string, whether a graph command may run.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphCommandAllowedHandler
    {
        bool CommandAllowed(string command);
    }
}

/*
 * Callback asked whether a named graph command may run.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphCommandAllowedHandler
	{
		bool CommandAllowed(string command);
	}
}

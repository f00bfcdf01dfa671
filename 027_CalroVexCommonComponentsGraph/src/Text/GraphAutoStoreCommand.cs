/*
 * Holds an internal class that has no members.
 */
namespace CalroVex.CommonComponents.Graph.Text
{
	internal class GraphAutoStoreCommand
	{
	}
}

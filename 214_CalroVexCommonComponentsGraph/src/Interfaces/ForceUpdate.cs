/*
 * Yes/No switch passed to IGraphObject.Redraw to request a forced update.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public enum ForceUpdate
	{
		No,
		Yes
	}
}

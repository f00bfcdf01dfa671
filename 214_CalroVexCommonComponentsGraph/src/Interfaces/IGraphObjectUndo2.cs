/*
 * Adds a flag for ignoring settings-changed notifications.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphObjectUndo2
	{
		bool IgnoreSettingsChanged { get; set; }
	}
}

/*
 * LoadMemento restores state from a stream, and Undoing flags that an undo is running.
 */
using System.IO;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphObjectUndo
	{
		bool Undoing { get; set; }
		void LoadMemento(Stream stream);

        void OnPropertiesChanged();

	    bool CanUndo { get; }
    }
}

/*
 * Turns drawing of each DrawingPart on or off, one at a time or all at once, and reports its
 * state.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphObjectsEnabled
    {
        void Set(DrawingPart whatToDraw, bool enabled);
        void EnableAll();
        void DisableAll();
        bool Enabled(DrawingPart drawingPart);
    }
}

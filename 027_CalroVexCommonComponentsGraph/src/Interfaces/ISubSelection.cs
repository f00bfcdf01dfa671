namespace CalroVex.CommonComponents.Graph.Interfaces
{
    /// <summary>
    /// Marks a part of a graph object that a hit test found under the mouse (an axis label, a
    /// legend item, a data point, the mouse position); the display object that owns it reads it.
    /// </summary>
    public interface ISubSelection
    {
    }
}

/*
 * Drag enter, drag over and drop events, all handled by GenericEventHandler<T>.
 */
using CalroVex.PublicInterfaces.Core.Delegates;

namespace CalroVex.PublicInterfaces.Utils.Interfaces
{
    public interface IGenericDragDrop<T>
    {
        event GenericEventHandler<T> DragEnter;
        event GenericEventHandler<T> DragOver;
        event GenericEventHandler<T> DragDrop;
    }
}

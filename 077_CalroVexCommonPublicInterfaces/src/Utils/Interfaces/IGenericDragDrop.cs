namespace CalroVex.Common.PublicInterfaces.Utils.Interfaces
{
    using System.Diagnostics.CodeAnalysis;
    using CalroVex.Common.PublicInterfaces.Core.Delegates;

    /// <summary>
    /// Delegate Drag and Drop events interface.
    /// </summary>
    /// <typeparam name="T">Object passed.</typeparam>
    public interface IGenericDragDrop<T>
    {
        /// <summary>
        /// Occurs when drag enter event is requested.
        /// </summary>
        event GenericEventHandler<T> DragEnter;

        /// <summary>
        /// Occurs when drag over event is requested.
        /// </summary>
        event GenericEventHandler<T> DragOver;

        /// <summary>
        /// Occurs when drag drop event is requested.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = " it might be used for other types as well.")]
        event GenericEventHandler<T> DragDrop;
    }
}

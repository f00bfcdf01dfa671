using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Utils
{
    /// <summary>
    /// Interface which command routing subobjects may implement to get IsVisible propagated appropriately.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Runs the command.
        /// </summary>
        void Execute();
    }

    /// <summary>
    /// Attach and Detach come in a pair. Detach a context menu that was attached before it is
    /// thrown away.
    /// </summary>
    public interface ICommandRouter
    {
        void DetachContextMenu(ContextMenuStrip contextMenu);
        void AttachContextMenu(ContextMenuStrip contextMenu);
        void CheckAllVisibleButtons(object collectionToCheck);
    }
}

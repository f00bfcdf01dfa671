using System;

namespace CalroVex.Utils
{
    /// <summary>
    /// Carries the document an IDocViewApp document event is about (added, about to be removed,
    /// made active).
    /// </summary>
    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(IAppDoc document)
        {
            Document = document;
        }

        public IAppDoc Document { get; private set; }
    }

    /// <summary>
    /// Carries the document window that is closing or has been closed.
    /// </summary>
    public class ClosedViewEventArgs : EventArgs
    {
        public ClosedViewEventArgs(IAppDocWindow window)
        {
            Window = window;
        }

        public IAppDocWindow Window { get; private set; }
    }

    /// <summary>
    /// Raised by an IPropertiesView when its selected objects change; the new selection is read
    /// back through GetSelectedObjects.
    /// </summary>
    public class SelectedObjectEventArgs : EventArgs
    {
    }
}

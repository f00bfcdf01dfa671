/*
 * Event data carrying the graph object being edited in place, the RichTextBox used for that edit,
 * and a flag saying whether inline editing is active.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    public class GraphInlineEditEventArgs : EventArgs
    {
        public GraphInlineEditEventArgs(IGraphObject objectBeingEdited, RichTextBox richTextBox, bool isInlineEditing)
        {
            ObjectBeingEdited = objectBeingEdited;
            RichTextBox = richTextBox;
            IsInlineEditing = isInlineEditing;
        }

        protected GraphInlineEditEventArgs()
        {
            //protected
        }

        public IGraphObject ObjectBeingEdited { get; private set; }

        public RichTextBox RichTextBox { get; private set; }

        /// <summary>
        /// Unlike the other two properties, this one has a public setter, so a handler can change
        /// it after the event is raised.
        /// </summary>
        public bool IsInlineEditing { get; set; }
    }
}

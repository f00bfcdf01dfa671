using Divelements.SandRibbon;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// A change shown while the mouse rests on a ribbon widget (a colour swatch, a gallery
    /// button) of a graph. The command the change produced is kept so the preview can be reverted
    /// when the mouse moves off without a click.
    /// </summary>
    public class GraphPreviewOperation : LivePreviewOperation
    {
        public GraphPreviewOperation(WidgetBase previewItem, MainGraph graph)
        {
            PreviewItem = previewItem;
        }

        /// <summary>
        /// The widget the preview came from.
        /// </summary>
        public WidgetBase PreviewItem { get; private set; }

        /// <summary>
        /// The command of the previewed change, null until the change is made.
        /// </summary>
        public GraphCommand Command { get; set; }

        /// <summary>
        /// Undoes the previewed change, if any; the command is dropped so a second call does
        /// nothing.
        /// </summary>
        public void ForceRevert()
        {
            GraphCommand command = Command;
            Command = null;
            if (command != null)
            {
                command.Undo();
            }
        }

        /// <summary>
        /// Called by the ribbon when the widget is left without a click.
        /// </summary>
        protected override void Revert()
        {
            ForceRevert();
        }
    }
}

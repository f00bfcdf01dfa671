using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Copies selected graph objects to the clipboard and pastes them back into a graph
    /// </summary>
    internal class ClipboardObjects
    {
        /// <summary>
        /// Clipboard format used for graph objects
        /// </summary>
        public static string ClipboardFormat
        {
            // Copy and paste must use the same name; data placed under any other name is not found
            // by paste.
            get { return "CalroVex.CommonComponents.Graph.Objects"; }
        }

        /// <summary>
        /// Serializes all copyable selected objects of the graph onto the clipboard
        /// </summary>
        /// <param name="mainGraph">Graph whose selection is copied</param>
        public static void CopyToClipboard(MainGraph mainGraph)
        {
            GraphBaseObjectCollection objects = new GraphBaseObjectCollection(mainGraph);
            for (int index = 0; index < mainGraph.Selection.Count; index++)
            {
                // Only CanCopy objects are copied; with none, an empty collection still replaces
                // the clipboard content.
                if (mainGraph.Selection[index].CanCopy)
                {
                    objects.Add(mainGraph.Selection[index] as GraphBaseObject);
                }
            }

            MemoryStream stream = new MemoryStream();
            FastBinaryFormatter formatter = new FastBinaryFormatter();
            formatter.FastSerialize(stream, objects, null);
            DataObject dataObject = new DataObject(ClipboardFormat, stream);
            // Clipboard access needs an STA thread; unlike paste, this method catches nothing.
            Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Reads graph objects from the clipboard and places them into the graph
        /// </summary>
        /// <param name="mainGraph">Graph receiving the objects</param>
        /// <returns>An error message, or an empty string on success</returns>
        public static string PasteFromClipboard(MainGraph mainGraph)
        {
            string errorMessage = string.Empty;
            try
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject != null)
                {
                    // Null when the clipboard holds no graph objects; nothing is pasted and an
                    // empty string is returned.
                    MemoryStream stream = dataObject.GetData(ClipboardFormat) as MemoryStream;
                    if (stream != null)
                    {
                        // Rewinds in case the stream comes back positioned at its end after
                        // serialization.
                        stream.Seek(0, SeekOrigin.Begin);
                        GraphBaseObjectCollection objects = new GraphBaseObjectCollection(mainGraph);
                        FastBinaryFormatter formatter = new FastBinaryFormatter();
                        bool deserialized = formatter.FastDeserialize(stream, objects, null);
                        // A failed deserialization also returns an empty string, the same as
                        // success.
                        if (deserialized)
                        {
                            mainGraph.ReplaceObjects(objects, PromptToOverwrite.Yes);
                        }
                    }
                }
            }
            catch (ExternalException ex)
            {
                // ExternalException is raised when the clipboard cannot be opened;
                // ThreadStateException is raised when the calling thread is not STA.
                errorMessage = string.Format(Resources.NotifyPasteFailed, ex);
            }
            catch (ThreadStateException ex)
            {
                errorMessage = string.Format(Resources.NotifyPasteFailed, ex);
            }
            return errorMessage;
        }
    }
}

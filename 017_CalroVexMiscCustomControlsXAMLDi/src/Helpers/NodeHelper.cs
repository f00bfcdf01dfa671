using System.Linq;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Helpers
{
    /// <summary>
    /// helper class for handling dialog nodes
    /// </summary>
    public class NodeHelper
    {
        /// <summary>
        /// static method for deleting all sub nodes of a node
        /// </summary>
        /// <param name="parentNode">the parent of the sub nodes to be cleared, leaving this node</param>
        public static void DeleteAllSubNodes(CDialogNode parentNode)
        {
            // A null node is ignored.
            if (parentNode != null)
            {
                Grid masterGrid = parentNode.MasterGrid;
                if (masterGrid != null)
                {
                    // Rows are cleared together with the children so that stale row definitions do
                    // not keep grid space; ResizeNode is then called to recompute the layout.
                    masterGrid.Children.Clear();
                    masterGrid.RowDefinitions.Clear();
                }

                parentNode.ResizeNode();
            }
        }

        /// <summary>
        /// static method to return the number of children of a given node
        /// </summary>
        /// <param name="parent">a dialog node</param>
        /// <returns>an int representing the total number of children for this node</returns>
        public static int CountOfChildNodes(CDialogNode parent)
        {
            // Only master nodes have children; every child element counts, not just dialog nodes.
            return parent.IsMaster ? parent.MasterGrid.Children.Count : 0;
        }

        /// <summary>
        /// static method to return a child node from a parent by its child index (not id)
        /// </summary>
        /// <param name="parent">The parent Node</param>
        /// <param name="childNumber">int of the index in the list of children</param>
        /// <returns>The requested node or null if the index is outside of range or the node is not found</returns>
        public static CDialogNode NodeFromParentByNumber(CDialogNode parent, int childNumber)
        {
            CDialogNode requestedNode = null;

            if (parent.IsMaster)
            {
                foreach (System.Windows.UIElement element in parent.MasterGrid.Children)
                {
                    // Looks the node up by its grid row, not its position in the Children list, so
                    // the row number is the child number. The first match wins.
                    if (element is CDialogNode && Grid.GetRow(element) == childNumber )
                    {
                        requestedNode = element as CDialogNode;
                        break;
                    }
                }
            }
            

            return requestedNode;
        }
    }
}

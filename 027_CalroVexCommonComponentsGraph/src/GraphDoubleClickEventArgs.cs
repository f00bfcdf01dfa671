/*
 * Carries the mouse details of a graph double-click in a cancelable event argument.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph {
	public class GraphDoubleClickEventArgs : CancelEventArgs {
		public GraphDoubleClickEventArgs( MouseEventArgs args ) {
			MouseArgs = args;
		}

		public MouseEventArgs MouseArgs { get; private set; }
	}
}

using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Preview that marks which region of a main graph is zoomed. It adds no undo commands and
    /// blocks menus, leaving only the listed commands such as scaling and zoom.
    /// </summary>
    class ZoomHighlightGraphControl : PreviewGraphControl
    {
        private System.ComponentModel.IContainer components;

        public ZoomHighlightGraphControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            Enabled = true;

            // Do not add undo commands
            AddCommandToUndo = false;

            // No menus access
            Capabilities.AllAllowed = false;

            // But should still allow scaling and zoom in and out
            Capabilities.AllowListedCommands =
                Capabilities.ListedCommands.Allow;     // By default, allow all commands that are in the list
        }

        /// <summary>
        /// Set the zoom rectangle
        /// </summary>
        /// <param name="xAxis"></param>
        /// <param name="xMin"></param>
        /// <param name="xMax"></param>
        /// <param name="yAxis"></param>
        /// <param name="yMin"></param>
        /// <param name="yMax"></param>
        public void SetZoomRectangle(
            IAxis xAxis,
            double xMin,
            double xMax,
            IAxis yAxis,
            double yMin,
            double yMax)
        {
            SetHighlightRectangle(xAxis, xMin, xMax, yAxis, yMin, yMax);
        }

        /// <summary>
        /// Clear the zoom rectangle
        /// </summary>
        public void ClearZoomRectangle()
        {
            RemoveHighlightRectangle();
        }

        /// <summary>
        /// Copy the active axes for this graph
        /// </summary>
        /// <param name="graph"></param>
        public void CopyActiveAxesToThis(ElteVan graph)
        {
            // The graph must not be null; reading its axes throws before either axis here changes.
            ActiveXAxis = graph.ActiveXAxis;
            ActiveYAxis = graph.ActiveYAxis;
        }

        #region Forced Update of Curves for the Print View

        /// <summary>
        /// Update the curves on the different graphs on the view
        /// </summary>
        public void UpdateCurves()
        {
            // Used by print views to refresh their curves.
            ForceUpdateCurves();
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null unless set elsewhere;
            // the check keeps Dispose from throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // The following method can be modified in the Forms Designer.
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomHighlightGraphControl));
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // ZoomHighlightGraphControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "ZoomHighlightGraphControl";
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

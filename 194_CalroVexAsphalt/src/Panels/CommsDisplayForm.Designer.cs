using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.InstrumentARUI.General;

namespace CalroVex.Asphalt.Panels
{
    partial class CommsDisplayForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(CommsDisplayForm));
            _commsDisplayListView = new CommsDisplayListView();
            contextMenuStrip1 = new ContextMenuStrip(components);
            clearToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // _commsDisplayListView
            // 
            _commsDisplayListView.ContextMenuStrip = contextMenuStrip1;
            resources.ApplyResources(_commsDisplayListView, "_commsDisplayListView");
            _commsDisplayListView.HeaderStyle = ColumnHeaderStyle.None;
            _commsDisplayListView.InstrumentComms = null;
            _commsDisplayListView.Name = "_commsDisplayListView";
            _commsDisplayListView.UseCompatibleStateImageBehavior = false;
            _commsDisplayListView.View = View.Details;
            _commsDisplayListView.VirtualListSize = 300;
            _commsDisplayListView.VirtualMode = true;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                clearToolStripMenuItem,
                copyToolStripMenuItem});
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            // 
            // clearToolStripMenuItem
            // 
            clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(clearToolStripMenuItem, "clearToolStripMenuItem");
            clearToolStripMenuItem.Click += new EventHandler(clearToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(copyToolStripMenuItem, "copyToolStripMenuItem");
            copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
            // 
            // CommsDisplayForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_commsDisplayListView);
            DoubleBuffered = true;
            Name = "CommsDisplayForm";
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

        private CommsDisplayListView _commsDisplayListView;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem clearToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
    }
}

/*
 * Opens a form that shows a document's properties in a WPF property viewer. The constructor
 * creates a GenericPropertyViewer, sets its DataContext to the given document and places it in a
 * Windows Forms element host that fills the form, so the viewer shows whatever the document
 * exposes.
 */
using System;
using System.Windows.Forms;
using CalroVex.Utils;

namespace Trios
{
    public class DebugView : Form 
    {
        private LifetimeProvidingElementHost elementHost1;
        public DebugView(IAppDoc doc)
        {
            InitializeComponent();
			System.Windows.UIElement ge = new CalroVex.VelroLio.Controls.GenericPropertyView.GenericPropertyViewer();
			((CalroVex.VelroLio.Controls.GenericPropertyView.GenericPropertyViewer)ge).DataContext = doc;
			elementHost1.Child = ge;
        }
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(800, 450);
			this.elementHost1.TabIndex = 0;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = null;
			// 
			// DebugView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.elementHost1);
			this.Name = "DebugView";
			this.Text = "Result Doc Object Browser";
			this.ResumeLayout(false);

        }

        #endregion
    }
}

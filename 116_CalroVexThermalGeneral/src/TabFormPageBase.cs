/*
 * Lets a Form be hosted inside a Panel or TabPage instead of as its own window. The constructors
 * mark it non-top-level, add it to the parent's controls and subscribe to the parent's SizeChanged
 * event, which places and resizes it, and Dispose removes that subscription. Double-buffered,
 * user-painted drawing is switched on for the hosted form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// This form derived from Form allows itself to behave as TabPage
    /// </summary>
    public class TabFormPageBase : Form          // must be a public class!!!
    {
        protected TabPage parentTabPage = null;
        protected Panel parentPanel = null;
        protected Form mainForm = null;

        /// <summary>
        /// Does no hosting, so the form stays an ordinary top-level window.
        /// </summary>
        public TabFormPageBase() 
        {

        }

        public TabFormPageBase(Panel parent, Form mainForm)
        {
            parentPanel = parent;
            this.mainForm = mainForm;
            // Must come before Controls.Add, because WinForms rejects adding a top-level control
            // to another control.
            SetTopLevel(false); 
            if (null != parentPanel)
            {
                parentPanel.Controls.Add(this);
                parentPanel.SizeChanged += new EventHandler(OnParentSizechanged);                
            }
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);    
        }

        public TabFormPageBase(TabPage parentTabPage, Form mainForm)
        {
            this.parentTabPage = parentTabPage;
            this.mainForm = mainForm;
            SetTopLevel(false);
            if (null != parentTabPage)
            {
                parentTabPage.Controls.Add(this);
                parentTabPage.SizeChanged += new EventHandler(OnParentSizechanged);                
            }
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);    
        }

        /// <summary>
        /// Serves both constructors, since TabPage derives from Panel and the cast works for either
        /// parent. The form is placed 35 pixels above the parent's location and made 10 pixels
        /// narrower and shorter, e.g. a 400x300 parent gives a 390x290 form.
        /// </summary>
        private void OnParentSizechanged(Object sender, EventArgs e)
        {
            Location = new Point(((Panel)sender).Location.X, ((Panel)sender).Location.Y - 35);
            
            this.Width = ((Panel)sender).Width - 10;
            this.Height = ((Panel)sender).Height - 10;
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same instance and method compares equal, so this removes the
            // constructor's handler and the parent stops referencing the disposed form.
            if (disposing && parentPanel != null)
                parentPanel.SizeChanged -= new EventHandler(OnParentSizechanged);
            if (disposing && parentTabPage != null)
                parentTabPage.SizeChanged -= new EventHandler(OnParentSizechanged);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the form's resources stored under "$this" and sets its name, with layout
        /// suspended meanwhile.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabFormPageBase));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "TabFormPageBase";
            this.ResumeLayout(false);
        }
    }
}

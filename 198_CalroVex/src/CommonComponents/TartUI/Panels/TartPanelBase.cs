/*
 * Base docking panel that holds an ISuperTartDB reference, a 500 ms UI timer whose ticks call
 * Tick, sizing helpers and a disposal hook. Both constructors run InitializeComponent before
 * AddSpecialDisposer, because the disposer is registered in the components container the designer
 * creates. SpecialDispose calls disconnect, the override point where subclasses release event
 * handlers. init starts the timer and shrinks the panel to fit its content. onSizeChanged keeps a
 * floating tool window's size in step with the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;
using CalroVex.Common.FormHelper;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public partial class TartPanelBase : DockCntrlBase, ISpecialDispose
    {
        public static System.Drawing.Color ErrorButtonColor = System.Drawing.Color.IndianRed;
        public static System.Drawing.Color RunButtonColor = System.Drawing.Color.LightGreen;
        public static System.Drawing.Color IdleButtonColor = System.Drawing.Color.LightGray;

        protected ISuperTartDB tart;

        protected const int groupBoxOffset = 10;

        #region WorkerThread -- allow calls to control.Text thru updateControl delegates

        protected delegate void updateControlXThread(Control c, Scalar s);
        protected delegate void updateScalarXThread(Scalar s);
        #endregion

        #region Controls and Lifecycle

        /// <summary>
        /// Key for the parameterless constructor and the Name set by InitializeComponent.
        /// </summary>
        private const string KeyStr = "TartPanelBase";

        private SpecialDisposer specialDisposer;

        protected Timer uiTimer;
        private System.ComponentModel.IContainer components = null;
        public TartPanelBase()
            : base(KeyStr)
        {
            InitializeComponent();
            AddSpecialDisposer(); 
        }

        public TartPanelBase(string key, ISuperTartDB tart)
            : base(key)
        {
            InitializeComponent();
            this.tart = tart;
            
            this.ImageName = "TAGhost";
            AddSpecialDisposer(); 

        }

        /// <summary>
        /// Must run after InitializeComponent, which normally creates components. The null check
        /// only builds a container if none exists.
        /// </summary>
        private void AddSpecialDisposer()
        {
            if (components == null) // should never be true
                components = new System.ComponentModel.Container();               
            specialDisposer = new SpecialDisposer(components, this);
        }

        /// <summary>
        /// DockSize takes the size from before setGroupSize shrinks the panel to fit its content.
        /// </summary>
        protected virtual void init()
        {
            uiTimer.Enabled = true;
            DockSize = Size;
            setGroupSize();
        }

        protected virtual void disconnect() { }

        private void onUITimerTick(object sender, EventArgs e)
        {
            Tick();
        }

        /// <summary>
        /// Only visible children count, and only their right and bottom edges. A child at (10,20)
        /// sized 100x30 gives (110,50), and after the 3-pixel margin the panel becomes 113x53.
        /// </summary>
        protected virtual void setGroupSize()
        {
            Point p = new Point(0, 0);
            foreach (Control c in Controls)
            {
                if (c.Visible)
                {
                    int x = c.Location.X + c.Size.Width;
                    int y = c.Location.Y + c.Size.Height;
                    if (p.X < x)
                        p.X = x;
                    if (p.Y < y)
                        p.Y = y;
                }
            }
            p.Offset(3, 3);
            this.Size = new Size(p);
            
        }


        /// <summary>
        /// Acts only when hosted in a ToolWindow. With a 4-pixel frame border and a 20-pixel
        /// caption, a 113x53 panel gives a floating size of 121x81.
        /// </summary>
        private void onSizeChanged(object sender, EventArgs e)
        {
            ToolWindow tw = Parent as ToolWindow;
            if (tw != null)
            {
                Size sz = Size;
                sz.Width = sz.Width + 2* SystemInformation.FrameBorderSize.Width;
                sz.Height = sz.Height + (SystemInformation.ToolWindowCaptionHeight + 2 * SystemInformation.FrameBorderSize.Height);
                tw.FloatingSize = sz;
            }
        }

        #endregion

        protected string formatDbl(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Exp, 8, 3, false);
        }

        #region ISpecialDispose

        /// <summary>
        /// disconnect runs only for disposing true.
        /// </summary>
        public virtual void SpecialDispose(bool disposing)
        {
            if (disposing) disconnect();
        }

        #endregion
        /// <summary>
        /// The replacement is added before the placeholder is removed and takes its location, size
        /// and tab index. The placeholder must already have a parent, and it is removed here but
        /// not disposed.
        /// </summary>
        protected void ReplacePlaceholderControl(Control placeHolder, Control replacement)
        {
            Control parent = placeHolder.Parent;
            parent.Controls.Add(replacement);
            replacement.Location = placeHolder.Location;
            replacement.Size = placeHolder.Size;
            replacement.TabIndex = placeHolder.TabIndex;
            parent.Controls.Remove(placeHolder);
        }
    }
}

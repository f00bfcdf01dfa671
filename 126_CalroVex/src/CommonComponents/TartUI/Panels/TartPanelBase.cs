using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Base for dockable panels. It holds the database reference, a 500 ms UI timer, sizing to fit
    /// the visible children, and disposal that calls disconnect.
    /// </summary>
    public class TartPanelBase : DockCntrlBase, ISpecialDispose
    {
        protected ISuperTartDB tart;
        public static Color ErrorButtonColor = Color.IndianRed;
        public static Color RunButtonColor = Color.LightGreen;
        public static Color IdleButtonColor = Color.LightGray;

        protected delegate void updateControlXThread(Control c, Scalar s);
        protected delegate void updateScalarXThread(Scalar s);

        protected const int groupBoxOffset = 10;

        protected Timer uiTimer;
        private IContainer components = null;

        private const String KeyStr = "TartPanelBase";

        private SpecialDisposer specialDisposer;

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
            ImageName = "TAGhost";

            AddSpecialDisposer();

        }

        /// <summary>
        /// InitializeComponent has already created components. The null check covers the case where
        /// it has not, so the disposer always has a container to register with.
        /// </summary>
        private void AddSpecialDisposer()
        {
            if (components == null)
            {
                components = new Container();
            }

            specialDisposer = new SpecialDisposer(components, this);
        }

        /// <summary>
        /// The timer starts only here, so derived panels get no Tick until they call init. DockSize
        /// is taken before setGroupSize changes Size.
        /// </summary>
        protected virtual void init()
        {
            uiTimer.Enabled = true;

            DockSize = Size;
            setGroupSize();
        }

        /// <summary>
        /// 11/14/2012 prts 4
        /// This is a general disconnect for the event handlers
        /// that we need to remove as the panels/controls become
        /// invisible
        /// All derived classes should override this to disconnect
        /// their own event handlers
        /// Then in their own code, they should call the overridden
        /// function to make sure that the base event handlers
        /// are disconnected
        /// </summary>
        protected virtual void disconnect()
        {

        }

        // 7/10/2017 prts 32
        private void onUITimerTick(object sender, EventArgs e)
        {
            Tick();    // do the local stuff first
        }

        /// <summary>
        /// Sizes the panel to the bounding box of visible children plus a 3-pixel margin. For
        /// example, a child at (10, 10) sized 100×50 gives 113×63. Hidden children are ignored.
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

                    if (p.X < x) p.X = x;
                    if (p.Y < y) p.Y = y;
                }
            }

            p.Offset(3, 3);
            Size = new Size(p);

        }

        /// <summary>
        /// A floating tool window needs the panel size plus its frame and caption. For example,
        /// 200×100 with a frame of 4 and a caption of 18 gives 208×126.
        /// </summary>
        private void onSizeChanged(object sender, EventArgs e)
        {
            //  11/28/2012 - Handle resizing event of the user control and change the floating windows size appropriately
            var parentToolWindow = Parent as ToolWindow;
            if (parentToolWindow != null)
            {
                var calculatedSize = Size;
                // Nested control requires us to pad the calculated size with the system values
                calculatedSize.Width += 2 * SystemInformation.FrameBorderSize.Width;
                calculatedSize.Height += SystemInformation.ToolWindowCaptionHeight + (2 * SystemInformation.FrameBorderSize.Height);

                parentToolWindow.FloatingSize = calculatedSize;
            }

            //  12/13/2012 - End of Handle resizing event of the user control and change the floating windows size appropriately
        }

        /// <summary>
        /// Exponential format, 8 characters wide with 3 decimals.
        /// </summary>
        protected string formatDbl(double d)
        {
            return
                DoubleFormatter.Format(d,
                                       DoubleFormatter.DoubleFormat.Exponential,
                                       8, //Double fmt_doub8 was 8 total length
                                       3, //Double fmt_doub3 was 3 decimal length
                                       false);
        }

        /// <summary>
        /// Disconnects only on the managed-dispose path, because the handlers are managed objects.
        /// </summary>
        public virtual void SpecialDispose(bool disposing)
        {
            if (disposing)
                disconnect();
        }

        /// <summary>
        /// The replacement is added before the placeholder is removed, so the parent never loses
        /// the slot. It takes over the placeholder's position, size and tab order.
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

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TartPanelBase));
            this.uiTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // uiTimer
            // 
            this.uiTimer.Interval = 500;
            this.uiTimer.Tick += new System.EventHandler(this.onUITimerTick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TartPanelBase";
            this.SizeChanged += new System.EventHandler(this.onSizeChanged);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

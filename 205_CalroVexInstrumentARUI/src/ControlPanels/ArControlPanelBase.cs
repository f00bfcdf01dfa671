using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.Misc.CustomControls;

namespace CalroVex.InstrumentARUI.ControlPanels
{
    /// <summary>
    /// Base class for the AR instrument control panels. It polls visible panels every 500 ms, keeps
    /// one expander open at a time, and runs DisposeMain (and through it Disconnect) before its
    /// child controls are disposed.
    /// </summary>
    public class ArControlPanelBase : ControlStateViewBase, ISpecialDispose
    {
        #region constructor/initialization

        private const string KeyStr = "ArControlPanelBase";

        private readonly IInstrumentAr arInstrument;

        private System.ComponentModel.IContainer components = null;

        private SpecialDisposer specialDisposer;

        private System.Windows.Forms.Timer updateTimer;

        /// <summary>
        /// Designer constructor; Instrument stays null.
        /// </summary>
        public ArControlPanelBase()
            : base(KeyStr)
        {
            Initialize();
        }

        public ArControlPanelBase(string key)
            : base(key)
        {
            Initialize();
            ImageName = "TAGhost";
        }

        public ArControlPanelBase(string key, IInstrumentAr instrument)
            : base(key)
        {
            Initialize();
            arInstrument = instrument;
            ImageName = "TAGhost";
        }

        private void Initialize()
        {
            InitializeComponent();

            //	NOTE:	The special disposer calls our Disposing code "just before"
            //			the controls that comprise our composite UI get shutdown.
            specialDisposer = new SpecialDisposer(components, this);
        }

        #endregion constructor/initialization

        #region instrument access

        protected IInstrumentAr Instrument
        {
            get { return arInstrument; }
        }

        protected IArInstrumentControllers InstrumentControllers
        {
            get { return ArInstrumentHelper.GetInstrumentControllers(arInstrument); }
        }

        protected IArInstrumentGeometry InstrumentGeometry
        {
            get { return ArInstrumentHelper.GetInstrumentGeometry(arInstrument); }
        }

        protected IArOptions InstrumentOptions
        {
            get { return ArInstrumentHelper.GetInstrumentOptions(arInstrument); }
        }

        /// <summary>
        /// Set by a panel while it fills its controls from the instrument, so change handlers can
        /// tell a load from a user edit.
        /// </summary>
        protected bool Initializing { get; set; }

        protected System.ComponentModel.IContainer Components
        {
            get { return components; }
        }

        #endregion instrument access

        #region disposing

        /// <summary>
        /// Subclasses detach their instrument listeners here.
        /// </summary>
        protected virtual void Disconnect()
        {
        }

        /// <summary>
        /// Runs from SpecialDispose, before the child controls are torn down.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
            }
        }

        public virtual void SpecialDispose(bool disposing)
        {
            DisposeMain(disposing);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion disposing

        #region Periodic Timer

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Panels that are not on screen do no polling work.
            if (Visible)
            {
                UpdateControlsState();
            }
        }

        /// <summary>
        /// Shows the current instrument state in the panel; the base class has nothing to do.
        /// </summary>
        protected virtual void UpdateControlsState()
        {
        }

        #endregion Periodic Timer

        #region Expanders

        protected void CloseAllExpanders(ControlExpander[] expanders)
        {
            CheckParameter.ForNull(expanders, "expanders");

            foreach (ControlExpander e in expanders)
            {
                e.ExpandedState = false;
            }
        }

        /// <summary>
        /// When an expander opens, all the others in the group are closed and focus moves into it.
        /// </summary>
        protected void OnExpandedStateChanged(ControlExpander expanderBeingChanged, ControlExpander[] expanders)
        {
            CheckParameter.ForNull(expanderBeingChanged, "expanderBeingChanged");
            CheckParameter.ForNull(expanders, "expanders");

            if (expanderBeingChanged.ExpandedState)
            {
                foreach (ControlExpander e in expanders)
                {
                    if (e != expanderBeingChanged)
                    {
                        e.ExpandedState = false;
                    }
                }

                SetFocusToTextBox(expanderBeingChanged);
            }
        }

        protected void SetFocusToTextBox(ControlExpander expander)
        {
            Panel p = expander.AttachedPanel;

            if (p != null)
            {
                SetFocusToTextBox(p);
            }
        }

        protected void SetFocusToTextBox(Control panel)
        {
            // A control can take focus only while it is visible and enabled.
            TextBox tb = FindFirstActiveTextBox(panel);
            if (tb != null)
            {
                tb.Focus();
            }
        }

        private TextBox FindFirstActiveTextBox(Control panel)
        {
            // Depth-first in Controls order, including text boxes inside nested panels.
            TextBox textBox = null;
            foreach (Control ctrl in panel.Controls)
            {
                Panel panel2 = ctrl as Panel;
                if (panel2 != null)
                {
                    textBox = FindFirstActiveTextBox(panel2);
                }
                else
                {
                    TextBox tb = ctrl as TextBox;
                    if (tb != null && tb.Visible && tb.Enabled)
                    {
                        textBox = tb;
                    }
                }

                if (textBox != null)
                {
                    break;
                }
            }

            return textBox;
        }

        #endregion Expanders

        #region Event Handling

        private void onSizeChanged(object sender, EventArgs e)
        {
            // A floating panel's tool window grows by the border on both sides and the caption.
            ToolWindow tw = Parent as ToolWindow;
            if (tw != null)
            {
                Size floatingSize = Size;
                floatingSize.Width += 2 * SystemInformation.FrameBorderSize.Width;
                floatingSize.Height += SystemInformation.ToolWindowCaptionHeight + 2 * SystemInformation.FrameBorderSize.Height;
                tw.FloatingSize = floatingSize;
            }
        }

        #endregion Event Handling

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // ArControlPanelBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ArControlPanelBase";
            this.SizeChanged += new System.EventHandler(this.onSizeChanged);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Provides a base panel for instrument control views that refreshes itself on a timer and tears
 * down cleanly. A 500 ms timer calls the overridable UpdateControlsState, but only while the panel
 * is visible. A special disposer built over the components container calls SpecialDispose, which
 * runs the overridable Disconnect hook. Helpers read validation errors from the error provider,
 * run groups of expanders so that opening one closes the rest and focuses its first usable text
 * box, send stage commands to the instrument, and size combo boxes to their items. When the panel
 * sits in a ToolWindow, size changes resize that window to hold it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
namespace CalroVex.CommonComponents.TartUI.ControlPanels
{
    public class ARESControlPanelBase : ControlStateViewBase, ISpecialDispose
    {
        #region constructor/initialization

        /// <summary>
        /// Set only by the constructor that takes an instrument, so with the other constructors it
        /// stays null. DoStageCommand checks for that.
        /// </summary>
        private readonly AresG2Instrument aresInstrument;

        private const string KeyStr = "AresControlPanelBase";

        private System.ComponentModel.IContainer components = null;

        public ARESControlPanelBase()
            : base(KeyStr)
        {
            // InitializeComponent must run first: it creates the components container and the
            // timer that AddSpecialDisposer then wraps.
            Initialize();
        }

        public ARESControlPanelBase(string key, AresG2Instrument instrument)
            : base(key)
        {
            Initialize();
            aresInstrument = instrument;
            ImageName = "TAGhost";
        }

        public ARESControlPanelBase(string key)
            : base(key)
        {
            Initialize();
            ImageName = "TAGhost";
        }

        private SpecialDisposer specialDisposer;
        /// <summary>
        /// Initialize calls InitializeComponent first, which always creates the container, so the
        /// null check here only matters if this is called on its own.
        /// </summary>
        private void AddSpecialDisposer()
        {
            if (components == null)
            {
                components = new Container();
            }

            //	NOTE:	The special disposer calls our Disposing code "just before"
            //			the controls that comprise our composite UI get shutdown.
            specialDisposer = new SpecialDisposer(components, this);
        }

        protected void Initialize()
        {
            InitializeComponent();
            AddSpecialDisposer();
        }

        /// <summary>
        /// The base does nothing here. It is reached only through SpecialDispose with disposing
        /// true.
        /// </summary>
        protected virtual void Disconnect()
        {
            //offering a hook into the listeners created
        }

        #endregion constructor/initialization

        #region instrument access

        protected AresG2Instrument Instrument { get { return aresInstrument; } }
        #endregion instrument access

        #region Validation

        /// <summary>
        /// returns true if the passed control has an error.
        /// </summary>
        protected bool HasErrors(Control c)
        {
            // With no error provider the result is false, and an empty error string also counts as
            // no error.
            bool hasErrors = false;

            if (errorProvider != null)
            {
                string error = errorProvider.GetError(c);
                hasErrors = !string.IsNullOrEmpty(error);
            }

            return hasErrors;
        }
        /// <summary>
        /// Stops at the first control that has an error. An empty list returns false.
        /// </summary>
        protected bool HasErrors(List<Control> cc)
        {
            foreach (Control c in cc)
            {
                if (HasErrors(c)) return true;
            }
            return false;
        }

        #endregion Validation

        #region Event Handling

        /// <summary>
        /// Adds the window frame and caption to the panel size. For example, a 300x200 panel with a
        /// 4 px frame border and a 16 px caption gives 308 wide and 200+16+8 = 224 high.
        /// </summary>
        private void onSizeChanged(object sender, EventArgs e)
        {
            // Window and Control size are different!
            // onSizeChanged is called when the floating control size changes

            //assuming that if it has a parent, it must be floating
            ToolWindow tw = Parent as ToolWindow;
            if (tw != null)
            {
                Size floatingSize = Size;
                floatingSize.Width += 2 * SystemInformation.FrameBorderSize.Width;
                floatingSize.Height += SystemInformation.ToolWindowCaptionHeight + 2 * SystemInformation.FrameBorderSize.Width;
                tw.FloatingSize = floatingSize;
            }
        }

        #endregion //Event Handling

        #region ISpecialDispose Members

        /// <summary>
        /// Disconnect runs only when disposing is true, so a finalizer-style call leaves the
        /// listeners alone.
        /// </summary>
        public virtual void SpecialDispose(bool disposing)
        {
            if (disposing)
                //if THIS instance has been dispose(), then close all localized stuff
                Disconnect();
        }

        #endregion

        #region Periodic Timer

        /// <summary>
        /// Created in InitializeComponent on the components container, so it is disposed along with
        /// that container.
        /// </summary>
        private System.Windows.Forms.Timer updateTimer;

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Hidden panels skip the refresh, but the timer keeps ticking.
            if (Visible) UpdateControlsState();
        }

        protected virtual void UpdateControlsState()
        {
            //base class has nothing to do
        }

        #endregion //Periodic Timer

        #region Special Behavior

        protected void CloseAllExpanders(ControlExpander[] expanders)
        {
            CheckParameter.ForNull(expanders, "expanders");

            // A null array is rejected by CheckParameter before the loop. Null entries inside the
            // array are not checked.
            foreach (ControlExpander e in expanders) e.ExpandedState = false;
        }

        protected void OnExpandedStateChanged(ControlExpander expanderBeingChanged, ControlExpander[] expanders)
        {
            CheckParameter.ForNull(expanderBeingChanged, "expanderBeingChanged");
            CheckParameter.ForNull(expanders, "expanders");

            // Only an expand acts on the group. A collapse leaves the other expanders as they are.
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
            //	Set the focus to the first textbox in 'expander.Panel', if one is present.
            //	If a control needs to be focused, it must be VISIBLE and it must be ENABLED.

            Panel p = expander.AttachedPanel;

            // An expander with no attached panel leaves the focus unchanged.
            if (p != null)
            {
                TextBox tb = FindFirstActiveTextBox(p);
                if (tb != null) tb.Focus();
            }
        }

        protected void SetFocusToTextBox(Panel panel)
        {
            //	Set the focus to the first textbox in 'panel', if one is present.
            //
            //	If a control needs to be focused, it must be VISIBLE 
            //	and it must be ENABLED.

            TextBox tb = FindFirstActiveTextBox(panel);
            if (tb != null) tb.Focus();
        }

        /// <summary>
        /// Searches depth-first in Controls order, so a nested panel is searched fully before its
        /// later siblings. Text boxes inside containers that are not Panels are not found, and the
        /// result is null when nothing matches.
        /// </summary>
        private TextBox FindFirstActiveTextBox(Panel panel)
        {
            //	Find the first "Active" (visible and enabled) textbox within
            //	the passed 'panel'.  Note that this supports sub-panel 
            //	recursion, so a panel's textbox within another panel WILL
            //  be found.

            TextBox textBox = null;
            foreach (Control ctrl in panel.Controls)
            {
                Panel panel2 = ctrl as Panel;
                if (panel2 != null) textBox = FindFirstActiveTextBox(panel2);
                else
                {
                    TextBox tb = ctrl as TextBox;
                    if (tb != null)
                    {
                        // A hidden or disabled text box is skipped and the search goes on to the
                        // next control.
                        if (tb.Visible && tb.Enabled) textBox = tb;
                    }
                }

                if (textBox != null) break;
            }

            return textBox;
        }

        protected virtual void OptionButton_Click(object sender, EventArgs e)
        {
            // The sender is wrapped as a menu item and handed to the application. If the
            // application does not consume commands, the click is ignored.
            if (App is ICmdConsumer)
                (App as ICmdConsumer).HandleCmd(new MenuItemWrapper(sender));
        }

        protected void DoStageCommand(StageCommand cmd)
        {
            // This does nothing when no instrument was supplied or the instrument has no stage
            // control.
            if (Instrument != null && Instrument.StageControl != null)
                Instrument.StageControl.DoCmd(cmd);
        }

        protected void OnTareTransducerClick(Object sender, EventArgs e)
        {
            DoStageCommand(StageCommand.TareTransducer);
        }

        protected void OnRemoveTareTransducerClick(Object sender, EventArgs e)
        {
            DoStageCommand(StageCommand.ClearTransducerTare);
        }

        /// <summary>
        /// Sets the width to the widest item text plus 25 px. For example, items measuring 40 and
        /// 73 px give a width of 98. An empty list gives 25.
        /// </summary>
        protected void calcComboWidth(ComboBox comboBox)
        {
            int width = 0;
            foreach (Object obj in comboBox.Items)
            {
                int temp = TextRenderer.MeasureText(obj.ToString(), comboBox.Font).Width;
                if (temp > width)
                    width = temp;
            }
            comboBox.Width = width + cbWidthOffset;
        }

        private const int cbWidthOffset = 25;

        #endregion

        protected System.ComponentModel.IContainer Components
        {
            get { return components; }
        }

        /// <summary>
        /// Disposing the container also disposes the update timer it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigns a new container on every call, replacing any earlier one.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ARESControlPanelBase));
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // ARESControlPanelBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ARESControlPanelBase";
            this.SizeChanged += new System.EventHandler(this.onSizeChanged);
            this.ResumeLayout(false);
        }
    }
}

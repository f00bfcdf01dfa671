using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Misc.CustomControls;

namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{
    public class ARESControlPanelBase : ControlStateViewBase, ISpecialDispose
    {
        /// <summary>
        /// The reference to the ARES instrument
        /// </summary>
        private readonly AresG3Instrument aresInstrument;

        /// <summary>
        /// Constant string representing the ARES2 Control Panel
        /// </summary>
        private const string KeyStr = "AresControlPanelBase";

        private SpecialDisposer specialDisposer = null;

        /// <summary>
        /// Width of the comboBoxes will be calculated from the maximum width of drop down list by
        /// measuring the width of the each item in list.
        /// cbWidthOffset will be added with the calculated width, to obtain the final width.
        /// 25 will cover vertical scroll bars as well.
        /// </summary>
        private const int cbWidthOffset = 25;

        /// <summary>
        /// Constructor for AresControlPaneBase
        /// </summary>
        public ARESControlPanelBase() : base(KeyStr)
        {
            // Uses the panel's own key and leaves the instrument null, so DoStageCommand does
            // nothing for panels built this way.
            Initialize();
        }

        public ARESControlPanelBase(string key, AresG3Instrument instrument)
            : base(key)
        {
            // Initialize runs before the instrument is stored, so nothing reached from
            // InitializeComponent may use Instrument yet.
            Initialize();

            this.aresInstrument = instrument;
            this.ImageName = "TAGhost";
        }

        public ARESControlPanelBase(string key) : base(key)
        {
            Initialize();
            this.ImageName = "TAGhost";
        }

        /// <summary>
        /// InitializeComponent always creates components first, so the null check only matters if
        /// this is called from somewhere else.
        /// </summary>
        private void AddSpecialDisposer()
        {
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            // The special disposer is registered with the components container, so disposing the
            // container also calls SpecialDispose.
            specialDisposer = new SpecialDisposer(components, this);
        }

        /// <summary>
        /// The order matters: the designer code replaces components with a new container, so the
        /// disposer must be added after it or it would be lost.
        /// </summary>
        protected void Initialize()
        {
            // This line adds the controls to the panel.
            this.InitializeComponent();
            AddSpecialDisposer();
        }

        protected virtual void Disconnect()
        {

        }

        /// <summary>
        /// Reference to the Ares G3 Instrument
        /// </summary>
        protected AresG3Instrument Instrument
        {
            get { return aresInstrument; }
        }

        /// <summary>
        /// A control counts as having errors only when the error provider holds a non-empty message
        /// for it; with no error provider the answer is always false.
        /// </summary>
        protected bool HasErrors(Control c)
        {
            bool result = false;

            if (errorProvider != null)
            {
                string strError = errorProvider.GetError(c);
                result = !string.IsNullOrEmpty(strError);
            }

            return result;
        }

        /// <summary>
        /// Stops at the first control with an error; an empty list gives false.
        /// </summary>
        protected bool HasErrors(System.Collections.Generic.List<Control> cc)
        {
            foreach (Control c in cc)
            {
                if (HasErrors(c)) return true;
            }
            return false;
        }

        /// <summary>
        /// If the control panel is in a floating window we wish to autosize the number of rows
        /// so that all buttons and indicators are shown.
        /// Therefore whenever we are resized while in the floating state we calculate the
        /// extra space required.
        ///
        /// NOTE 1 : This requires that the layout is a TableLayoutPanel.
        /// NOTE 2 : The docking framework does not appear to support auto sizing panels like ours
        /// and this approach therefore does not work when when we are docked.
        /// Instead we currently use the space the docking manager gives us and arrange controls
        /// on the panel accordingly.
        /// </summary>
        void onSizeChanged(object sender, System.EventArgs e)
        {
            // Only a floating or docked ToolWindow parent is resized; any other parent leaves the
            // size untouched.
            ToolWindow tw = Parent as ToolWindow;

            if (tw != null)
            {
                // Get the windows chrome size
                System.Drawing.Size chromeSize = new Size();

                // To be able to set floating window size as per the control panel size,
                // requested size has to be adjusted to include the size added of by the windows
                // chrome.
                //
                // SystemInformation.FrameBorderSize does not provide the right values sometimes
                // due to the dpi scaling of the horizontal and vertical frame border size, there
                // is often a inconsistency.
                // Width is correct, but not height.
                // Therefore, it is safe to add the twice of the width for the chrome size.
                chromeSize.Width =  2 * SystemInformation.FrameBorderSize.Width;
                // The height takes the tool window caption plus top and bottom borders. For
                // example, a 3 px border and an 18 px caption give 6 px extra width and 24 px
                // extra height.
                chromeSize.Height = SystemInformation.ToolWindowCaptionHeight +
                                   (2 * SystemInformation.FrameBorderSize.Width);

                // 'base.Size' is the client size of control panel, the floating window
                // will consider this size as the clientsize+ chromesize.
                // To get the correct visible area, add the windows chrome size to the
                // required control panel window size.
                tw.FloatingSize = base.Size + chromeSize;
            }
        }
        #region ISpecialDispose Members
        /// <summary>
        /// SpecialDispose disconnects instrument from datachanged event and send message to instrument driver to stop update messages (NC1 state)
        /// </summary>
        public virtual void SpecialDispose(bool disposing)
        {
            // Only Disconnect runs here; components are released by Dispose, not by this method.
            if (disposing) Disconnect();
            // Do not dispose components, in this control panel base class, because it is used for two different control panels
        }
        #endregion

        /// <summary>
        /// updateTimer_Tick only updates the control state so it can consider security items.
        /// No instrument communications takes place here.
        /// This is to improve lack of response after entering run button and going through security checks.
        /// Instrument communication only triggers on DataChanged events.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Ticks every 500 ms whatever the visibility, but hidden panels skip the UI state
            // refresh.
            if (this.Visible)
                UpdateControlsState();
        }

        /// <summary>
        /// Developers should implement this in derived classes and update control state such as enabled/disabled.
        /// This function gets called:
        /// 1) Once a second when the control panel is visible, do not update instrument state, just UI state.
        /// 2) When receiving data changed events from the instrument (implemented in derived classes), this DOES
        ///    update instrument state.
        /// (It does not update indicators, indicators update when datachanged event triggers, typically from state change)
        /// </summary>
        protected virtual void UpdateControlsState()
        {

        }

        /// <summary>
        /// Used to close all expanders in the array.
        /// </summary>
        /// <param name="expanders"></param>
        protected void CloseAllExpanders(ControlExpander[] expanders)
        {
            // Closes every expander in the array, including one that is already closed.
            CalroVex.CommonComponents.General.CheckParameter.ForNull(expanders, "expanders");
            foreach (ControlExpander c in expanders)
            {
                c.ExpandedState = false;
            }
        }

        /// <summary>
        /// Used to close all expanders other than the one state changed
        /// </summary>
        /// <param name="expanders"></param>
        protected void OnExpandedStateChanged(ControlExpander expanderBeingChanged, ControlExpander[] expanders)
        {
            CalroVex.CommonComponents.General.CheckParameter.ForNull(expanderBeingChanged, "expanderBeingChanged");
            CalroVex.CommonComponents.General.CheckParameter.ForNull(expanders, "expanders");
            // Only an expander that has just opened closes the others, so collapsing one never
            // changes the rest.
            if (expanderBeingChanged.ExpandedState)
            {
                foreach (ControlExpander c in expanders)
                {
                    if (c != expanderBeingChanged)
                    {
                        c.ExpandedState = false;
                    }
                }
                // Focus moves only after the other expanders are closed, so it lands in the panel
                // that stays open.
                this.SetFocusToTextBox(expanderBeingChanged);
            }
        }

        /// <summary>
        /// Used to focus cursor to the first enabled and visible text box in the attached panel of the expander
        /// Recursively process all child controls
        /// </summary>
        /// <param name="Expander">expander which attached panel holds text box</param>
        protected void SetFocusToTextBox(ControlExpander expander)
        {
            // An expander with no attached panel leaves the focus where it is.
            Panel childPanel = expander.AttachedPanel;

            if (childPanel != null)
            {
                TextBox firstTextBox = this.FindFirstActiveTextBox(childPanel);
                if (firstTextBox != null) firstTextBox.Focus();
            }
        }

        /// <summary>
        /// Used to focus cursor to the first visible and enabled text box in the given panel and its children
        /// </summary>
        /// <param name="panel">Panel which holds text box, (Recursively process all child controls)</param>
        protected void SetFocusToTextBox(Panel panel)
        {
            TextBox firstTextBox = this.FindFirstActiveTextBox(panel);
            if (firstTextBox != null) firstTextBox.Focus();
        }

        /// <summary>
        /// Find the first first text box which is visible and enabled
        /// Recursively process child out put panels
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        private TextBox FindFirstActiveTextBox(System.Windows.Forms.Panel panel)
        {
            TextBox firstTextBox = null;
            // Controls are searched depth-first in collection order, so the first match comes from
            // the Controls order, not from screen position.
            foreach (Control c in panel.Controls)
            {
                Panel childPanel = c as Panel;

                // A nested panel's result replaces firstTextBox; if the panel has no match it
                // stays null and the search goes on with the next sibling.
                if (childPanel != null)
                    firstTextBox = this.FindFirstActiveTextBox(childPanel);
                else
                {
                    TextBox childTextBox = c as TextBox;
                    if (childTextBox != null)
                    {
                        // Hidden or disabled text boxes are skipped and the search goes on.
                        if (childTextBox.Visible && childTextBox.Enabled)
                            firstTextBox = childTextBox;
                    }
                }

                if (firstTextBox != null)
                {
                    break;
                }
            }
            return firstTextBox;
        }

        /// <summary>
        /// This calls the command consumer type found in the mainApp (e.g. mainform)
        /// this handles the button commands based on the key string of the button
        /// </summary>
        protected virtual void OptionButton_Click(object sender, System.EventArgs e)
        {
            // Does nothing if the main application does not consume commands; the handler picks
            // the command from the sender's key string.
            if (MainApp.App is ICmdConsumer)
                ((ICmdConsumer)MainApp.App).HandleCmd(new MenuItemWrapper(sender));
        }

        protected void DoStageCommand(StageCommand cmd)
        {
            // Does nothing when there is no instrument or no stage control, for example in a panel
            // built without an instrument.
            if ((Instrument != null) &&
                (Instrument.StageControl != null))
                Instrument.StageControl.DoCmd(cmd);
        }

        protected void OnTareTransducerClick(object sender, EventArgs e)
        {
            DoStageCommand(StageCommand.SetToForceControlSmartTare);
        }

        protected void OnRemoveTareTransducerClick(object sender, EventArgs e)
        {
            DoStageCommand(StageCommand.Default);
        }

        /// <summary>
        /// Set comboBox width as per the maximum width of contained items.
        /// (Items size is calculated by using TextRenderer.MeasureStringWidth (Items.Tostring()))
        /// Adjust the calculated size by by cbWidthOffset value .cbWidthOffset represents the
        /// width of scroll bar in dropdown list and width of padding between items and scroll bar.
        /// </summary>
        /// <param name="combobox">cannot be null or empty</param>
        protected void calcComboWidth(ComboBox comboBox)
        {
            // Ares ButtonText and PromptText Lengths were increased significantly, Esp.for French Translation.
            int maxItemWidth = 0, currentItemWidth;

            // An empty item list gives a width of just cbWidthOffset, so 25.
            foreach (object item in comboBox.Items)
            {
                // Measures with the combo's own font, so font changes made later are not taken
                // into account until this runs again.
                currentItemWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;

                if (currentItemWidth > maxItemWidth)
                    maxItemWidth = currentItemWidth;
            }
            // For example, a widest item of 140 px gives a combo width of 165 px.
            comboBox.Width = maxItemWidth + cbWidthOffset;
        }

        protected System.ComponentModel.IContainer Components
        {
            get { return components; }
        }
        #region Component Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ARESControlPanelBase";
            this.SizeChanged += new EventHandler(onSizeChanged);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer updateTimer;
        #endregion // End of Component Designer generated code
    }
}

namespace CalroVex.InstrumentARUI.Panels
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.InstrumentAR.Interfaces;

    /// <summary>
    /// The head control.
    /// </summary>
    public class HeadControl : UserControl
    {
        #region Fields

        /// <summary>
        /// The button currently held down from the keyboard.
        /// </summary>
        private object _buttonDown;

        /// <summary>
        /// The _instrument.
        /// </summary>
        private IInstrumentAr _instrument;

        /// <summary>
        /// The prompt text label.
        /// </summary>
        private Label promptTextLabel;

        /// <summary>
        /// The send down button.
        /// </summary>
        private Button buttonSendDown;

        /// <summary>
        /// The send up button.
        /// </summary>
        private Button buttonSendUp;

        /// <summary>
        /// The layout panel.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// The Container for all Components.
        /// </summary>
        private IContainer components = null;


        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="HeadControl"/> class.
        /// </summary>
        public HeadControl()
        {
            this.InitializeComponent();

            // Ensures a container exists so Dispose always has one to dispose, even if the
            // designer code created none.
            if (this.components == null)
            {
                this.components = new global::System.ComponentModel.Container();
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The Member instrument.
        /// </summary>
        public IInstrumentAr Instrument
        {
            get
            {
                return this._instrument;
            }

            set
            {
                // Unhooks from the old instrument before the swap and hooks to the new one after,
                // so the oven handler is never left on an instrument this control no longer holds;
                // setting the same instrument twice does not double-subscribe.
                this.DisconnectEvents();
                this._instrument = value;
                this.ConnectEvents();
            }
        }

        /// <summary>
        /// Gets the instrument controllers.
        /// </summary>
        protected IArInstrumentControllers InstrumentControllers
        {
            get
            {
                // Looked up anew on each access, so it always follows the current Instrument; it
                // is only reached after the instrument is known to be set, except in the button
                // handlers.
                return ArInstrumentHelper.GetInstrumentControllers(this.Instrument);
            }
        }

        /// <summary>
        /// Gets or sets the prompt text.
        /// </summary>
        [Localizable(true)]
        public string PromptText
        {
            get
            {
                return this.promptTextLabel.Text;
            }

            set
            {
                this.promptTextLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show head control buttons.
        /// </summary>
        public bool ShowHeadControlButtons
        {
            get
            {
                return this.buttonSendUp.Visible;
            }

            set
            {
                // Both buttons share one visibility; the getter reports only the up button.
                this.buttonSendUp.Visible = value;
                this.buttonSendDown.Visible = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public void Disconnect()
        {
            this.DisconnectEvents();
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Handles the Load event of the HeadControl control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void HeadControlLoad(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        /// <summary>
        /// The update controls.
        /// </summary>
        private void UpdateControls()
        {
            // Skipped in the designer, where no instrument or controllers exist.
            if (!this.DesignMode)
            {
                if (this.Instrument != null)
                {
                    // Only the up button is gated, on the oven status; the down button is never
                    // disabled here. NaN is passed as the second argument.
                    this.buttonSendUp.Enabled = this.InstrumentControllers.GapControl.CanMoveHeadUp(
                                                     this.InstrumentControllers.RequiredControl.OvenStatus, double.NaN);

                }
            }
        }
        /// <summary>
        /// Handles the MouseDown event of the button control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="MouseEventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonMouseDown(object sender, MouseEventArgs e)
        {
            // Mouse presses are not recorded in _buttonDown; only keyboard presses are, so
            // LostFocus and KeyUp stop only keyboard-started moves.
            this.StartCommand(sender);
        }

        /// <summary>
        /// Handles the MouseUp event of the button control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="MouseEventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonMouseUp(object sender, MouseEventArgs e)
        {
            // Stop is sent on every mouse-up, even if no move was started.
            this.EndCommand();
        }

        /// <summary>
        /// Handles the LostFocus event of the button control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonLostFocus(object sender, EventArgs e)
        {
            // Losing focus while a key is held would otherwise leave the head moving, since KeyUp
            // goes to whichever control then has focus.
            if (sender == this._buttonDown)
            {
                this._buttonDown = null;
                this.EndCommand();
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the button control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="KeyEventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonKeyDown(object sender, KeyEventArgs e)
        {
            // Key auto-repeat fires KeyDown repeatedly while held; the sender check sends the
            // start command only once per press.
            if ((e.KeyCode == Keys.Space || e.KeyCode == Keys.Return) && this._buttonDown != sender)
            {
                this._buttonDown = sender;
                this.StartCommand(sender);
            }
        }

        /// <summary>
        /// Handles the KeyUp event of the button control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="KeyEventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonKeyUp(object sender, KeyEventArgs e)
        {
            if (this._buttonDown == sender)
            {
                this._buttonDown = null;
                this.EndCommand();
            }
        }

        /// <summary>
        /// Starts a command.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void StartCommand(object sender)
        {
            GapControlCommand command;

            Control control = sender as Control;

            // The tag text, Up or Down as set in InitializeComponent, picks the gap command; a
            // button with no tag sends nothing.
            if ((sender as Button != null) && control.Tag != null)
            {
                 command = ArGapControlHelper.GetCommandFromTag(control.Tag.ToString());
            }
            else
            {
                // Menu items with a tag are also accepted, so the same logic can serve a context
                // menu.
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if (item != null && item.Tag != null)
                {
                    command = ArGapControlHelper.GetCommandFromTag(item.Tag.ToString());
                }
                else
                {
                    // No recognised source or tag: nothing is sent, so the later Stop is harmless.
                    return;
                }
            }
            Trace.WriteLine("StartCommand(): " + command.ToString());
            this.InstrumentControllers.GapControl.DoCommand(command);
        }

        /// <summary>
        /// Ends a command.
        /// </summary>
        private void EndCommand()
        {
            Trace.WriteLine("HeadControl.EndCommand() ");
            // Always sends Stop, whatever command was started; this is what ends movement when the
            // button is released.
            this.InstrumentControllers.GapControl.DoCommand(GapControlCommand.Stop);
        }

        /// <summary>
        /// Handles the OvenStateChanged event of the requiredControl control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="OvenStateEventArgs"/> instance containing the event data.
        /// </param>
        private void RequiredControlOvenStateChanged(object sender, OvenStateEventArgs e)
        {
            this.UpdateControls();
        }

        /// <summary>
        /// Connects the events.
        /// </summary>
        private void ConnectEvents()
        {
            if (this.Instrument != null)
            {
                // Keeps the up button's enabled state current as the oven state changes, not only
                // at load.
                this.InstrumentControllers.RequiredControl.OvenStateChanged += RequiredControlOvenStateChanged;
            }
        }

        /// <summary>
        /// Disconnects the events.
        /// </summary>
        private void DisconnectEvents()
        {
            if (this.Instrument != null)
            {
                this.InstrumentControllers.RequiredControl.OvenStateChanged -= RequiredControlOvenStateChanged;
            }
        }
        #endregion

        #region Class Overrides
        /// <summary>
        /// Disposes of the Main.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Unhooks from the instrument's controllers so they do not keep this disposed
                // control alive or call into it.
                this.DisconnectEvents();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Runs before the base dispose so the events are removed while Instrument is still
            // readable.
            this.DisposeMain(disposing);

            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(HeadControl));
            this.buttonSendDown = new global::System.Windows.Forms.Button();
            this.buttonSendUp = new global::System.Windows.Forms.Button();
            this.promptTextLabel = new global::System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSendDown
            // 
            this.buttonSendDown.BackColor = global::System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonSendDown, "buttonSendDown");
            this.buttonSendDown.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AdjustAnalysisParamSmalllDecrease;
            this.buttonSendDown.Name = "buttonSendDown";
            this.buttonSendDown.Tag = "Down";
            this.buttonSendDown.UseVisualStyleBackColor = false;
            this.buttonSendDown.KeyDown += this.ButtonKeyDown;
            this.buttonSendDown.KeyUp += this.ButtonKeyUp;
            this.buttonSendDown.LostFocus += this.ButtonLostFocus;
            this.buttonSendDown.MouseDown += this.ButtonMouseDown;
            this.buttonSendDown.MouseUp += this.ButtonMouseUp;
            // 
            // buttonSendUp
            // 
            this.buttonSendUp.BackColor = global::System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonSendUp, "buttonSendUp");
            this.buttonSendUp.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.AdjustAnalysisParamSmallIncrease;
            this.buttonSendUp.Name = "buttonSendUp";
            this.buttonSendUp.Tag = "Up";
            this.buttonSendUp.UseVisualStyleBackColor = false;
            this.buttonSendUp.KeyDown += this.ButtonKeyDown;
            this.buttonSendUp.KeyUp += this.ButtonKeyUp;
            this.buttonSendUp.LostFocus += this.ButtonLostFocus;
            this.buttonSendUp.MouseDown += this.ButtonMouseDown;
            this.buttonSendUp.MouseUp += this.ButtonMouseUp;
            // 
            // promptTextLabel
            // 
            resources.ApplyResources(this.promptTextLabel, "promptTextLabel");
            this.promptTextLabel.Name = "promptTextLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonSendDown, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.promptTextLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSendUp, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // HeadControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "HeadControl";
            this.Load += this.HeadControlLoad;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

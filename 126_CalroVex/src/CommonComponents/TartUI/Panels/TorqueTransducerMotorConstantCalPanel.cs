/*
 * Runs a panel that guides the user through measuring the torque transducer motor constant, with
 * the work done by a daemon the panel owns. The constructor creates and starts the daemon and
 * shows its current constant. Text typed into txtTP6 is parsed and checked by the daemon's
 * IsValidVoltage, and only then is Apply enabled. Apply passes the voltage to the daemon's Update,
 * shows the new constant and enables Commit if the daemon's CanCommit allows it. Commit calls the
 * daemon's Commit, while Cancel and Dispose close the daemon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Panels;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration Panel to measure torque transducer motor constant
    /// </summary>
    /// <remarks>
    /// Application: Torque Transducer Motor Constant (with analyzer module) Calibration
    /// Description: provides UI elements to measure calibration values after performing initial zero offset measurement
    /// </remarks>
    public class TorqueTransducerMotorConstantCalPanel : TartPanel 
    {
        #region public members
        /// <summary>
        /// Passed to the base constructor as this panel's key.
        /// </summary>
        public const string KeyStr = @"AresTorqueTransducerMotorConstalCalPanel";
        #endregion

        #region private members
        /// <summary>
        /// Created and started in the constructor, and set to null in Dispose.
        /// </summary>
        private TorqueXducerMotorCalDaemon _torqueXducerMotorCalDaemon;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox txtTP6;
        private Label label5;
        private TextBox txtMotorConstant;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private Button btnCommit;
        private Button btnApply;
        private ErrorProvider errorProviderTP6;
        private Button btnCancel;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region construction & destruction

        /// <summary>
        /// User control constructor.
        /// </summary>
        /// <param name="instr">
        /// TestRig object represents all the devices available.
        /// </param>
        public TorqueTransducerMotorConstantCalPanel(ITartInstrument instr,TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            InitializeComponent();

            // Create XducerMotorCal daemon
            _torqueXducerMotorCalDaemon = new TorqueXducerMotorCalDaemon(instr.SuperTart);
            // Start runs before the daemon's TorqueTransducerMotorConstant is read just below to
            // fill the read-only box.
            _torqueXducerMotorCalDaemon.Start();

            // initialize text boxes
            txtMotorConstant.Text = formatDbl(_torqueXducerMotorCalDaemon.TorqueTransducerMotorConstant);
            // Both actions start disabled: Apply waits for a valid voltage, and Commit waits for
            // an Apply whose result passes CanCommit.
            btnCommit.Enabled = false;
            btnApply.Enabled = false;

        }
        #endregion
        #region calibration methods

        /// <summary>
        /// On Commit button - commit contents of daemon to instrument/geomcalwrapper, and update buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCommit_Click(object sender, EventArgs e)
        {
            _torqueXducerMotorCalDaemon.Commit();
        }

        /// <summary>
        /// Text changed in the TP6 text box, if valid enable apply
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTP6_TextChanged(object sender, EventArgs e)
        {
            double inputValue;
            // TryParse uses the current culture, so empty or non-numeric text fails here and falls
            // through to the error path.
            if (Double.TryParse(txtTP6.Text, out inputValue))
            {
                if (_torqueXducerMotorCalDaemon.IsValidVoltage(inputValue))
                {
                    errorProviderTP6.Clear();
                    this.btnApply.Enabled = true;
                    // Returning here skips the code below that disables Apply and sets the error.
                    return;
                }
            }

            // If we get here, disable the Apply button and display an error
            btnApply.Enabled = false;
            // Reached both for unparseable text and for a number the daemon rejects.
            errorProviderTP6.SetError(txtTP6, "Out of range");
        }

        /// <summary>
        /// Update after Apply clicked, calculate Torque transducer motor constant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Apply is enabled only after the current text parsed and passed validation, so this
            // conversion gets text that TryParse accepted under the same culture.
            _torqueXducerMotorCalDaemon.Update(Convert.ToDouble(txtTP6.Text));
            txtMotorConstant.Text = formatDbl(_torqueXducerMotorCalDaemon.TorqueTransducerMotorConstant);
            // Commit becomes available only when the daemon says the updated result can be
            // committed.
            btnCommit.Enabled = _torqueXducerMotorCalDaemon.CanCommit;
        }

        /// <summary>
        /// Cancel: Close calibration, close Calibration window panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _torqueXducerMotorCalDaemon?.Close();
            // The panel closes its tab only when it sits two levels below a CalDocTab; with any
            // other grandparent, only the daemon is closed.
            if (this.Parent.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // The null check lets Dispose run again after the field has been cleared.
                _torqueXducerMotorCalDaemon?.Close();
                _torqueXducerMotorCalDaemon = null;
            }
            // components holds errorProviderTP6, which is created with it in InitializeComponent.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label(); 
            label4 = new Label();
            txtTP6 = new TextBox();
            label5 = new Label();
            txtMotorConstant = new TextBox();
            label6 = new Label();
            label7 = new Label();
            label8 = new Label();
            label9 = new Label();
            btnCommit = new Button();
            btnApply = new Button();
            errorProviderTP6 = new ErrorProvider(components);
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTP6)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 14);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(702, 26);
            label1.TabIndex = 0;
            label1.Text = "1.  Verify that the Calibration Tool (P/N: 708.01359) is mounted on the FRT shaft, the pulley is installed, the Torque Transducer Mode is set to FRT, \r\n" +
                "      and the Torque Range is set to HIGH.";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 55);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(771, 13);
            label2.TabIndex = 1;
            label2.Text = "2.  On the FRT Amplifier board, measure initial zero offset by placing volt-meter positive probe on TP5 and negative probe on TP6. The initial offset should be 0.0V.";
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 83);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(389, 13);
            label3.TabIndex = 2;
            label3.Text = "3.  Hang 400g of weight from the pulley, enter the voltage reading from the meter:\u200B";
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(12, 120);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(104, 13);
            label4.TabIndex = 3;
            label4.Text = "TP5 Vmeasured: ";
            //
            // txtTP6
            //
            txtTP6.Location = new System.Drawing.Point(122, 117);
            txtTP6.Name = "txtTP6";
            txtTP6.Size = new System.Drawing.Size(100, 20);
            txtTP6.TabIndex = 4;
            txtTP6.TextChanged += new EventHandler(txtTP6_TextChanged);
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(12, 155);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(216, 13);
            label5.TabIndex = 5;
            label5.Text = "Torque Transducer Motor Constant =";
            //
            // txtMotorConstant
            //
            txtMotorConstant.Location = new System.Drawing.Point(234, 152);
            txtMotorConstant.Name = "txtMotorConstant";
            txtMotorConstant.ReadOnly = true;
            txtMotorConstant.Size = new System.Drawing.Size(100, 20);
            txtMotorConstant.TabIndex = 6;
            txtMotorConstant.TabStop = false;
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(12, 186);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(205, 13);
            label6.TabIndex = 7;
            label6.Text = "4.  Verify acceptability of the above value:\u200B";
            //
            // label7
            //
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(42, 217);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(131, 13);
            label7.TabIndex = 8;
            label7.Text = "• Nominal = 2160(g-cm/A)\u200B";
            //
            // label8
            //
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(42, 248);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(207, 13);
            label8.TabIndex = 9;
            label8.Text = "• Acceptable range = 1944-2376 (g-cm/A)";
            //
            // label9
            //
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(12, 279);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(260, 13);
            label9.TabIndex = 10;
            label9.Text = "5.  Click “Commit” if the above values are acceptable.\u200B";
            //
            // btnCommit
            //
            btnCommit.Location = new System.Drawing.Point(15, 323);
            btnCommit.Name = "btnCommit";
            btnCommit.Size = new System.Drawing.Size(75, 23);
            btnCommit.TabIndex = 12;
            btnCommit.Text = "&Commit";
            btnCommit.UseVisualStyleBackColor = true;
            btnCommit.Click += new EventHandler(btnCommit_Click);
            //
            // btnApply
            //
            btnApply.Location = new System.Drawing.Point(234, 115);
            btnApply.Name = "btnApply";
            btnApply.Size = new System.Drawing.Size(75, 23);
            btnApply.TabIndex = 13;
            btnApply.Text = "&Apply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += new EventHandler(btnApply_Click);
            //
            // errorProviderTP6
            //
            errorProviderTP6.ContainerControl = this;
            //
            // btnCancel
            //
            btnCancel.Location = new System.Drawing.Point(98, 323);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 14;
            btnCancel.Text = "C&ancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            //
            // TorqueTransducerMotorConstantCalPanel
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCommit);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtMotorConstant);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtTP6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "TorqueTransducerMotorConstantCalPanel";
            this.Size = new System.Drawing.Size(821, 366);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTP6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        
    }
        #endregion

    }
}

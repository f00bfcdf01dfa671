/*
 * Builds a calibration panel where the operator types an offset voltage and a voltage read under a
 * hung weight. Each value goes to a daemon that checks it and works out a motor constant, and the
 * panel commits that constant once the daemon allows it. The constructor builds the controls, then
 * creates and starts the daemon and shows its current constant. Typing enables each Apply button
 * only when the text parses and the daemon accepts the value. Each Apply sends the value, then
 * refreshes the shown constant and the Commit button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration Panel to measure normal transducer motor constant
    /// </summary>
    /// <remarks>
    /// Application: Normal Transducer Motor Constant Calibration
    /// Description: the operator enters the offset voltage and the voltage read with 1000 g hung
    /// from the fixture; the daemon works out the motor constant, which is committed when in range.
    /// </remarks>
    public class NormalTransducerMotorConstantCalPanel : TartPanel
    {
        /// <summary>
        /// Passed to the TartPanel base as this panel's key.
        /// </summary>
        public const string KeyStr = @"AresNormalTransducerMotorConstantCalPanel";

        private readonly NormalXducerMotorCalDaemon _normalXducerMotorCalDaemon;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private TextBox txtOffset;
        private TextBox txtVRef1000;
        private TextBox txtMotorConstant;
        private Button btnApplyOffset;
        private Button btnApply;
        private Button btnCommit;
        private Button btnCancel;
        private ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components = null;

        public NormalTransducerMotorConstantCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            // InitializeComponent must run before the daemon lines, because the constructor then
            // writes to txtMotorConstant and the buttons that it creates.
            InitializeComponent();

            _normalXducerMotorCalDaemon = new NormalXducerMotorCalDaemon(instr.SuperTart);
            _normalXducerMotorCalDaemon.Start();

            txtMotorConstant.Text = formatDbl(_normalXducerMotorCalDaemon.NormalTransducerMotorConstant);
            // Each Apply waits for a voltage the daemon accepts; Commit waits for an in-range constant.
            btnApplyOffset.Enabled = false;
            btnApply.Enabled = false;
            btnCommit.Enabled = false;
        }

        private void txtOffset_TextChanged(object sender, EventArgs e)
        {
            double inputValue;
            // Text that fails to parse in the current culture, such as an empty box, counts as
            // invalid too, so the button is disabled and the error icon still reads "Out of
            // range".
            bool valid = Double.TryParse(txtOffset.Text, out inputValue) && _normalXducerMotorCalDaemon.IsValidOffset(inputValue);
            btnApplyOffset.Enabled = valid;
            errorProvider.SetError(txtOffset, valid ? string.Empty : "Out of range");
        }

        private void txtVRef1000_TextChanged(object sender, EventArgs e)
        {
            double inputValue;
            bool valid = Double.TryParse(txtVRef1000.Text, out inputValue) && _normalXducerMotorCalDaemon.IsValidVoltage(inputValue);
            btnApply.Enabled = valid;
            errorProvider.SetError(txtVRef1000, valid ? string.Empty : "Out of range");
        }

        private void btnApplyOffset_Click(object sender, EventArgs e)
        {
            _normalXducerMotorCalDaemon.UpdateOffset(Convert.ToDouble(txtOffset.Text));
            showConstant();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            _normalXducerMotorCalDaemon.Update(Convert.ToDouble(txtVRef1000.Text));
            showConstant();
        }

        private void showConstant()
        {
            txtMotorConstant.Text = formatDbl(_normalXducerMotorCalDaemon.NormalTransducerMotorConstant);
            // Whether the constant is in range is left to the daemon's CanCommit. Commit stays
            // disabled until the first Apply, because the constructor turns it off.
            btnCommit.Enabled = _normalXducerMotorCalDaemon.CanCommit;
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            _normalXducerMotorCalDaemon.Commit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _normalXducerMotorCalDaemon.Close();
            // Cancel looks exactly two levels up the parent chain. If no CalDocTab is found there,
            // only the daemon is closed and the panel stays open.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Bold labels get 8.25-point Microsoft Sans Serif bold; other labels keep the font they
        /// inherit.
        /// </summary>
        private static Label newLabel(string text, int x, int y, bool bold)
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Location = new Point(x, y);
            l.Text = text;
            if (bold)
                l.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            return l;
        }

        private static Button newButton(string text, int x, int y, EventHandler click)
        {
            Button b = new Button();
            b.Location = new Point(x, y);
            b.Size = new Size(75, 23);
            b.Text = text;
            b.UseVisualStyleBackColor = true;
            b.Click += click;
            return b;
        }

        /// <summary>
        /// The layout is built in code. Each control is placed at fixed pixel coordinates, with
        /// rows about 31 pixels apart. The errorProvider setup sits between BeginInit and EndInit
        /// so it is applied as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            errorProvider = new ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();

            label1 = newLabel("1.  Verify that the Calibration Tool is mounted and the Normal Transducer Mode is set to FRT.", 12, 14, false);
            label2 = newLabel("2.  With no weight hung, enter the offset voltage reading from the meter:", 12, 45, false);
            label3 = newLabel("Offset Vmeasured: ", 12, 76, true);
            txtOffset = new TextBox { Location = new Point(160, 73), Size = new Size(100, 20), Name = "txtOffset" };
            txtOffset.TextChanged += txtOffset_TextChanged;
            btnApplyOffset = newButton("Apply", 272, 71, btnApplyOffset_Click);
            label4 = newLabel("3.  Hang 1000g of weight, enter the voltage reading from the meter:", 12, 107, false);
            label5 = newLabel("1000g Vmeasured: ", 12, 138, true);
            txtVRef1000 = new TextBox { Location = new Point(160, 135), Size = new Size(100, 20), Name = "txtVRef1000" };
            txtVRef1000.TextChanged += txtVRef1000_TextChanged;
            btnApply = newButton("&Apply", 272, 133, btnApply_Click);
            label6 = newLabel("Normal Transducer Motor Constant =", 12, 173, true);
            txtMotorConstant = new TextBox { Location = new Point(234, 170), Size = new Size(100, 20), ReadOnly = true, TabStop = false, Name = "txtMotorConstant" };
            label7 = newLabel("4.  Verify acceptability of the above value: acceptable range = 1090-1262", 12, 204, false);
            label8 = newLabel("5.  Click \"Commit\" if the above value is acceptable.", 12, 235, false);
            btnCommit = newButton("&Commit", 15, 270, btnCommit_Click);
            btnCancel = newButton("C&ancel", 98, 270, btnCancel_Click);

            errorProvider.ContainerControl = this;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.AddRange(new Control[] { btnCancel, btnCommit, label8, label7, txtMotorConstant, label6, btnApply,
                txtVRef1000, label5, label4, btnApplyOffset, txtOffset, label3, label2, label1 });
            this.Margin = new Padding(5);
            this.Name = "NormalTransducerMotorConstantCalPanel";
            this.Size = new Size(821, 310);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

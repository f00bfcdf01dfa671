/*
 * A temperature entry box with a °C label and a check icon. The typed text is only parsed when
 * focus leaves the box. A number inside [MinTemp, MaxTemp] is stored in Temp, shown again in
 * exponential format, and time-stamped. Any text edit sets TextChangedFlag. CheckTimeValid
 * combines that flag with the time stamp, and CheckTempValid tests the stored Temp against the
 * limits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    public class TempFieldTC : UserControl
    {
        /// <summary>
        /// The time limit is in seconds and is only applied when HasTimeout is true.
        /// </summary>
        private const double timeoutTime = 60.0; // 60 seconds max to enter heat

        private FlowLayoutPanel flowLayoutPanel1;
        private TextBox textBox1;
        private Label label7;
        private PictureBox pictureBox1;
        private IContainer components = null;

        public DateTime LastChngDateTime
        {
            get; set;
        }

        private double _temp;
        public double Temp
        {
            get { return _temp; }
            // Setting Temp rewrites the text box, but it does not update LastChngDateTime. Only an
            // accepted entry in onLeave does that.
            set
            {
                _temp = value;
                textBox1.Text = formatDblValue(_temp);
            }
        }

        public string TempStr
        {
            get { return formatDblValue(_temp); }
        }

        public bool ReadOnly
        {
            get { return textBox1.ReadOnly; }
            set
            {
                // A read-only box is also taken out of the tab order.
                textBox1.ReadOnly = value;
                textBox1.TabStop = !value;
            }
        }

        /// <summary>
        /// Only shows or hides the check icon. Nothing in this control sets it from the range
        /// checks.
        /// </summary>
        public bool ValidTemp
        {
            get { return pictureBox1.Visible; }
            set { pictureBox1.Visible = value; }
        }

        // Step users would get error of invalid temp's onto the screen
        public bool CheckTempValid()
        {
            // The range is inclusive here, as it is in onLeave, so a typed value equal to MinTemp
            // or MaxTemp is stored.
            bool valid = (Temp <= MaxTemp) && (Temp >= MinTemp);

            return valid;
        }

        /// <summary>
        /// With a timeout, the entry counts only if it was accepted less than 60 seconds ago and
        /// the text has been edited. For example, accepting at 10:00:00 and checking at 10:00:45
        /// passes, but checking at 10:01:00 fails. Without a timeout, any accepted entry, however
        /// old, passes.
        /// </summary>
        public bool CheckTimeValid()
        {
            DateTime nowDate = DateTime.Now;

            TimeSpan diff = nowDate - LastChngDateTime;

            // changing the temperature ramp option mean the time of entry of the 
            // temperture really does not mean much
            if (HasTimeout)
                return (diff.TotalSeconds < timeoutTime) &&
                       TextChangedFlag;
            else
                return LastChngDateTime != DateTime.MinValue;
        }

        /// <summary>
        /// Both limits default to 0, so until they are set, only 0 is accepted.
        /// </summary>
        public double MinTemp { get; set; }

        public double MaxTemp { get; set; }
        #region constractor
        public TempFieldTC()
        {
            InitializeComponent();

            // Writing the text can raise TextChanged, so the flag is cleared below, after this
            // line.
            textBox1.Text = formatDblValue(Temp);
            LastChngDateTime = DateTime.MinValue;
            HasTimeout = true;
            
            ValidTemp = false;
            TextChangedFlag = false;
        }

        #endregion

        public bool TextChangedFlag { get; set; }

        public bool HasTimeout { get; set; }

        private string formatDblValue(double x)
        {
            return
                DoubleFormatter.Format(x,
                                       DoubleFormatter.DoubleFormat.Exponential,
                                       10, //Double fmt_doub10 was 10 total length
                                       2, //Double fmt_doub2 was 2 decimal length
                                       false);
        }

        private void onLeave(object sender, EventArgs e)
        {
            double d = Double.NaN;

            // Text that does not parse, or a number outside the limits, is left in the box as
            // typed. In that case Temp and the time stamp keep their old values.
            if (Double.TryParse(textBox1.Text, out d))
            {
                if (
                    (d >= MinTemp) &&
                    (d <= MaxTemp)
                    )
                {
                    Temp = d;
                    textBox1.Text = formatDblValue(Temp);

                    LastChngDateTime = DateTime.Now; // well this should get done everywhere....
                }
            }
        }

        private void onTextChanged(object sender, EventArgs e)
        {
            TextChangedFlag = true;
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.textBox1);
            this.flowLayoutPanel1.Controls.Add(this.label7);
            this.flowLayoutPanel1.Controls.Add(this.pictureBox1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(101, 26);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(3, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(52, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.TextChanged += new System.EventHandler(this.onTextChanged);
            this.textBox1.Leave += new System.EventHandler(this.onLeave);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(58, 6);
            this.label7.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(18, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "°C";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.smallcheck;
            this.pictureBox1.Location = new System.Drawing.Point(82, 6);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 85;
            this.pictureBox1.TabStop = false;
            // 
            // TempFieldTC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "TempFieldTC";
            this.Size = new System.Drawing.Size(102, 29);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * A modal labelling dialog: the user picks which parts of a curve point (time, temperature, X,
 * current Y, arrow) go into a point's stamp, and the form shows a live preview of the resulting
 * text. The check boxes are the only store of the choice; PointStampContents packs them into flags
 * and unpacks flags back into them. Each preview refresh goes through UpdatePreviewText to
 * GetLabel, which asks the curve to format the point with the current flags. The constructor must
 * run InitializeComponent before any of this, since every member reads the designer-built
 * controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Represents a form for labelling a point.
    /// </summary>
    internal class PointStampForm : Form
    {
        /// <summary>
        /// The curve and point index being labelled; both are fixed for the form's lifetime and are
        /// read on every preview refresh.
        /// </summary>
        private readonly IGraphCurve _curve;
        private readonly int _pointIndex;

        private Button okButton;
        private Button cancelButton;
        private GroupBox labelPointWithGroupBox;
        private CheckBox currentYAxisCheckBox;
        private CheckBox temperatureCheckBox;
        private CheckBox timeCheckBox;
        private CheckBox xAxisCheckBox;
        private Label labelPreview;
        private Panel panel2;
        private Label labelHeader;
        private PictureBox pictureBox1;
        private FlowLayoutPanel panel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private CheckBox drawArrowCheckBox;
        private TableLayoutPanel tableLayoutPanel1;
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the PointStampForm class.
        /// </summary>
        internal PointStampForm(IGraphCurve curve, int pointIndex)
        {
            InitializeComponent();
            _curve = curve;
            _pointIndex = pointIndex;
        }

        /// <summary>
        /// Gets the PointStampContents value specified by the user.
        /// </summary>
        public PointStampContents PointStampContents
        {
            // Builds the flag set from the check boxes, starting from no flags; for example, with
            // only Time and current Y checked, the result is Time | Y.
            get
            {
                PointStampContents contents = 0;
                if (timeCheckBox.Checked)
                {
                    contents |= PointStampContents.Time;
                }
                if (temperatureCheckBox.Checked)
                {
                    contents |= PointStampContents.Temperature;
                }
                if (xAxisCheckBox.Checked)
                {
                    contents |= PointStampContents.X;
                }
                if (currentYAxisCheckBox.Checked)
                {
                    contents |= PointStampContents.Y;
                }
                if (drawArrowCheckBox.Checked)
                {
                    contents |= PointStampContents.DrawArrow;
                }
                return contents;
            }
            // Each assignment to Checked can raise that box's CheckedChanged handler, which
            // refreshes the preview, so the setter may rebuild the label several times in a row.
            set
            {
                timeCheckBox.Checked = (value & PointStampContents.Time) != 0;
                temperatureCheckBox.Checked = (value & PointStampContents.Temperature) != 0;
                xAxisCheckBox.Checked = (value & PointStampContents.X) != 0;
                currentYAxisCheckBox.Checked = (value & PointStampContents.Y) != 0;
                drawArrowCheckBox.Checked = (value & PointStampContents.DrawArrow) != 0;
            }
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <returns></returns>
        public string GetLabel()
        {
            // A curve that does not implement IGraphCurveFormat gets an empty label, and so an
            // empty preview.
            var curveFormat = _curve as IGraphCurveFormat;
            // The stored index is first mapped through GetOriginalPointIndex, and the curve's own
            // index is what FormatPoint is given.
            return curveFormat != null ? curveFormat.FormatPoint(curveFormat.GetOriginalPointIndex(_pointIndex), PointStampContents) : string.Empty;
        }

        /// <summary>
        /// Fills the preview once the form loads, so it matches whatever flags were set before the
        /// form was shown.
        /// </summary>
        private void PointStampFormLoad(object sender, EventArgs e)
        {
            UpdatePreviewText();
        }

        private void UpdatePreviewText()
        {
            labelPreview.Text = GetLabel();
        }

        private void TimeCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            UpdatePreviewText();
        }

        private void TemperatureCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            UpdatePreviewText();
        }

        private void XAxisCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            UpdatePreviewText();
        }

        private void CurrentYAxisCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            UpdatePreviewText();
        }

        /// <summary>
        /// Widens the group box to fit its longest text: the caption and each check box text are
        /// measured in the form's font, and the widest wins. AutoSize is turned off so the new
        /// width is kept, and 30 pixels are added as margin around the text.
        /// </summary>
        private void labelPointWithGroupBox_Resize(object sender, EventArgs e)
        {
            using (Graphics graphics = CreateGraphics())
            {
                SizeF size = graphics.MeasureString(labelPointWithGroupBox.Text, Font);

                foreach (var control in labelPointWithGroupBox.Controls)
                {
                    if (control is CheckBox)
                    {
                        var curveFormat = control as CheckBox;
                        SizeF widthSize = graphics.MeasureString(curveFormat.Text, Font);
                        if (size.Width < widthSize.Width)
                        {
                            size = widthSize;
                        }
                    }
                }
                labelPointWithGroupBox.AutoSize = false;
                labelPointWithGroupBox.Width = (int)size.Width + 30;
            }            
        }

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
        /// Designer layout code: layout is suspended while localized resources give each control
        /// its text and position and the event handlers are wired, then it is resumed.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PointStampForm));
            okButton = new Button();
            cancelButton = new Button();
            labelPointWithGroupBox = new GroupBox();
            xAxisCheckBox = new CheckBox();
            currentYAxisCheckBox = new CheckBox();
            temperatureCheckBox = new CheckBox();
            timeCheckBox = new CheckBox();
            labelPreview = new Label();
            panel2 = new Panel();
            labelHeader = new Label();
            pictureBox1 = new PictureBox();
            panel1 = new FlowLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            drawArrowCheckBox = new CheckBox();
            flowLayoutPanel2 = new FlowLayoutPanel();
            tableLayoutPanel1 = new TableLayoutPanel();
            labelPointWithGroupBox.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // labelPointWithGroupBox
            // 
            resources.ApplyResources(labelPointWithGroupBox, "labelPointWithGroupBox");
            labelPointWithGroupBox.Controls.Add(xAxisCheckBox);
            labelPointWithGroupBox.Controls.Add(currentYAxisCheckBox);
            labelPointWithGroupBox.Controls.Add(temperatureCheckBox);
            labelPointWithGroupBox.Controls.Add(timeCheckBox);
            labelPointWithGroupBox.Name = "labelPointWithGroupBox";
            labelPointWithGroupBox.TabStop = false;
            labelPointWithGroupBox.Resize += labelPointWithGroupBox_Resize;
            // 
            // xAxisCheckBox
            // 
            resources.ApplyResources(xAxisCheckBox, "xAxisCheckBox");
            xAxisCheckBox.Name = "xAxisCheckBox";
            xAxisCheckBox.UseVisualStyleBackColor = true;
            xAxisCheckBox.CheckedChanged += XAxisCheckBoxCheckedChanged;
            // 
            // currentYAxisCheckBox
            // 
            resources.ApplyResources(currentYAxisCheckBox, "currentYAxisCheckBox");
            currentYAxisCheckBox.Name = "currentYAxisCheckBox";
            currentYAxisCheckBox.UseVisualStyleBackColor = true;
            currentYAxisCheckBox.CheckedChanged += CurrentYAxisCheckBoxCheckedChanged;
            // 
            // temperatureCheckBox
            // 
            resources.ApplyResources(temperatureCheckBox, "temperatureCheckBox");
            temperatureCheckBox.Name = "temperatureCheckBox";
            temperatureCheckBox.UseVisualStyleBackColor = true;
            temperatureCheckBox.CheckedChanged += TemperatureCheckBoxCheckedChanged;
            // 
            // timeCheckBox
            // 
            resources.ApplyResources(timeCheckBox, "timeCheckBox");
            timeCheckBox.Name = "timeCheckBox";
            timeCheckBox.UseVisualStyleBackColor = true;
            timeCheckBox.CheckedChanged += TimeCheckBoxCheckedChanged;
            // 
            // labelPreview
            // 
            resources.ApplyResources(labelPreview, "labelPreview");
            labelPreview.Name = "labelPreview";
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.BackgroundImage = Properties.Resources.FormHeader;
            panel2.Controls.Add(labelHeader);
            panel2.Controls.Add(pictureBox1);
            panel2.Name = "panel2";
            // 
            // labelHeader
            // 
            resources.ApplyResources(labelHeader, "labelHeader");
            labelHeader.BackColor = Color.Transparent;
            labelHeader.ForeColor = SystemColors.HotTrack;
            labelHeader.Name = "labelHeader";
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.Image = Properties.Resources.CurveValue1;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.White;
            panel1.Controls.Add(flowLayoutPanel1);
            panel1.Controls.Add(labelPreview);
            panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(labelPointWithGroupBox);
            flowLayoutPanel1.Controls.Add(drawArrowCheckBox);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // drawArrowCheckBox
            // 
            resources.ApplyResources(drawArrowCheckBox, "drawArrowCheckBox");
            drawArrowCheckBox.Name = "drawArrowCheckBox";
            drawArrowCheckBox.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            flowLayoutPanel2.Controls.Add(cancelButton);
            flowLayoutPanel2.Controls.Add(okButton);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panel2, 0, 0);
            tableLayoutPanel1.Controls.Add(panel1, 0, 1);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel2, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // PointStampForm
            // 
            AcceptButton = okButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            CancelButton = cancelButton;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PointStampForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += PointStampFormLoad;
            labelPointWithGroupBox.ResumeLayout(false);
            labelPointWithGroupBox.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

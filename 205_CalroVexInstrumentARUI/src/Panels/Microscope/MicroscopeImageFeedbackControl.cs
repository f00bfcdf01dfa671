/*
 * Wraps one MicroscopeImageControl under an information row that holds a cursor-position label and
 * a magnification label. Its properties and methods mostly forward to the inner control, so
 * callers drive the image the same way through either type. The inner control's three events are
 * re-raised with this control as sender. ImageSize resizes only the inner control and re-runs
 * layout around it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    public class MicroscopeImageFeedbackControl : UserControl, IMicroscopeImageControl, IPlaybackImageControl
    {
        private TableLayoutPanel mainPanel;
        private TableLayoutPanel informationPanel;
        private Label labelCursorPosition;
        private FlowLayoutPanel magnificationPanel;
        private Label label15;
        private Label labelMagnification;
        private MicroscopeImageControl microscopeImageControl;
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent already links the labels; the inner setters ignore unchanged values,
        /// so these repeat assignments have no further effect.
        /// </summary>
        public MicroscopeImageFeedbackControl()
        {
            this.InitializeComponent();

            this.microscopeImageControl.PositionInformationLabel = this.labelCursorPosition;
            this.microscopeImageControl.MagnificationLabel = this.labelMagnification;
        }

        [Browsable(false)]
        public Image Image
        {
            get
            {
                return this.microscopeImageControl.Image;
            }
        }

        /// <summary>
        /// Layout is suspended so the resize causes one layout pass for the panel and this control
        /// together.
        /// </summary>
        public Size ImageSize 
        {
            get
            {
                return this.microscopeImageControl.Size;
            }
            set
            {
                this.mainPanel.SuspendLayout();
                this.SuspendLayout();

                // Cannot use bounds because it changes the origin.
                this.microscopeImageControl.Size = value;

                this.mainPanel.ResumeLayout(false);
                this.mainPanel.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        [Browsable(false)]
        public double ObjectiveCalibration
        {
            get
            {
                return this.microscopeImageControl.ObjectiveCalibration;
            }
            set
            {
                this.microscopeImageControl.ObjectiveCalibration = value;
            }
        }

        [Browsable(false)]
        public MicroscopeDrawOverlay Overlay
        {
            get
            {
                return this.microscopeImageControl.Overlay;
            }
            set
            {
                this.microscopeImageControl.Overlay = value;
            }
        }

        [Browsable(false)]
        public Label PositionInformationLabel
        {
            get
            {
                return this.microscopeImageControl.PositionInformationLabel;
            }
            set
            {
                // Pass to the internal control.
                this.microscopeImageControl.PositionInformationLabel = value;
            }
        }

        [Browsable(false)]
        public Label MagnificationLabel
        {
            get
            {
                return this.microscopeImageControl.MagnificationLabel;
            }
            set
            {
                // Pass to the internal control.
                this.microscopeImageControl.MagnificationLabel = value;
            }
        }

        /// <summary>
        /// Read-only here; it changes only through zooming on the inner control.
        /// </summary>
        public double Magnification
        {
            get
            {
                return this.microscopeImageControl.Magnification;
            }
        }

        [Browsable(false)]
        public bool IsInError { get; set; }

        public event EventHandler MagnificationChanged;

        public event EventHandler StartPositionSetChanged;

        public event EventHandler ZoomChanged;

        public System.Drawing.Color LineColor
        {
            get
            {
                return this.microscopeImageControl.LineColor;
            }
            set
            {
                this.microscopeImageControl.LineColor = value;
            }
        }

        public int LineWidth
        {
            get
            {
                return this.microscopeImageControl.LineWidth;
            }
            set
            {
                this.microscopeImageControl.LineWidth = value;
            }
        }

        public bool IsZoomed
        {
            get
            {
                return this.microscopeImageControl.IsZoomed;
            }
        }

        public bool IsZooming
        {
            get
            {
                return this.microscopeImageControl.IsZooming;
            }
        }

        public void ShowError(string text)
        {
            this.microscopeImageControl.ShowError(text);
        }

        public void ShowImage(System.Drawing.Image image, bool isError)
        {
            this.microscopeImageControl.ShowImage(image, isError);
        }

        public void StartZoom()
        {
            this.microscopeImageControl.StartZoom();
        }

        public void EndZoom()
        {
            this.microscopeImageControl.EndZoom();
        }

        /// <summary>
        /// Re-raises with this control as sender so subscribers see the outer control.
        /// </summary>
        private void microscopeImageControl1_StartPositionSetChanged(object sender, EventArgs e)
        {
            EventHandler handler = this.StartPositionSetChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void microscopeImageControl1_ZoomChanged(object sender, EventArgs e)
        {
            EventHandler handler = this.ZoomChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void microscopeImageControl1_MagnificationChanged(object sender, EventArgs e)
        {
            EventHandler handler = this.MagnificationChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The information row sits above the image; the image control starts at 640×480 with no
        /// overlay and no calibration. The inner events are subscribed here, which makes the
        /// re-raising handlers work.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new TableLayoutPanel();
            this.informationPanel = new TableLayoutPanel();
            this.magnificationPanel = new FlowLayoutPanel();
            this.label15 = new Label();
            this.labelMagnification = new Label();
            this.labelCursorPosition = new Label();
            this.microscopeImageControl = new MicroscopeImageControl();
            this.mainPanel.SuspendLayout();
            this.informationPanel.SuspendLayout();
            this.magnificationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AutoSize = true;
            this.mainPanel.ColumnCount = 1;
            this.mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mainPanel.Controls.Add(this.informationPanel, 0, 0);
            this.mainPanel.Controls.Add(this.microscopeImageControl, 0, 1);
            this.mainPanel.Location = new Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 2;
            this.mainPanel.RowStyles.Add(new RowStyle());
            this.mainPanel.RowStyles.Add(new RowStyle());
            this.mainPanel.Size = new Size(640, 498);
            this.mainPanel.TabIndex = 0;
            // 
            // informationPanel
            // 
            this.informationPanel.AutoSize = true;
            this.informationPanel.ColumnCount = 2;
            this.informationPanel.ColumnStyles.Add(new ColumnStyle());
            this.informationPanel.ColumnStyles.Add(new ColumnStyle());
            this.informationPanel.Controls.Add(this.magnificationPanel, 0, 0);
            this.informationPanel.Controls.Add(this.labelCursorPosition, 0, 0);
            this.informationPanel.Dock = DockStyle.Top;
            this.informationPanel.Location = new Point(0, 0);
            this.informationPanel.Margin = new Padding(0);
            this.informationPanel.Name = "informationPanel";
            this.informationPanel.RowCount = 1;
            this.informationPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.informationPanel.Size = new Size(640, 17);
            this.informationPanel.TabIndex = 0;
            // 
            // magnificationPanel
            // 
            this.magnificationPanel.AutoSize = true;
            this.magnificationPanel.Controls.Add(this.label15);
            this.magnificationPanel.Controls.Add(this.labelMagnification);
            this.magnificationPanel.Dock = DockStyle.Right;
            this.magnificationPanel.Location = new Point(533, 0);
            this.magnificationPanel.Margin = new Padding(0);
            this.magnificationPanel.Name = "magnificationPanel";
            this.magnificationPanel.Size = new Size(107, 17);
            this.magnificationPanel.TabIndex = 7;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ImeMode = ImeMode.NoControl;
            this.label15.Location = new Point(3, 3);
            this.label15.Margin = new Padding(3, 3, 0, 1);
            this.label15.Name = "label15";
            this.label15.Size = new Size(73, 13);
            this.label15.TabIndex = 5;
            this.label15.Text = "Magnification:";
            // 
            // labelMagnification
            // 
            this.labelMagnification.AutoSize = true;
            this.labelMagnification.ImeMode = ImeMode.NoControl;
            this.labelMagnification.Location = new Point(76, 3);
            this.labelMagnification.Margin = new Padding(0, 3, 3, 1);
            this.labelMagnification.Name = "labelMagnification";
            this.labelMagnification.Size = new Size(28, 13);
            this.labelMagnification.TabIndex = 4;
            this.labelMagnification.Text = "1.00";
            // 
            // labelCursorPosition
            // 
            this.labelCursorPosition.AutoSize = true;
            this.labelCursorPosition.ImeMode = ImeMode.NoControl;
            this.labelCursorPosition.Location = new Point(3, 3);
            this.labelCursorPosition.Margin = new Padding(3, 3, 3, 1);
            this.labelCursorPosition.MinimumSize = new Size(0, 13);
            this.labelCursorPosition.Name = "labelCursorPosition";
            this.labelCursorPosition.Size = new Size(0, 13);
            this.labelCursorPosition.TabIndex = 4;
            // 
            // microscopeImageControl
            // 
            this.microscopeImageControl.BorderStyle = BorderStyle.FixedSingle;
            this.microscopeImageControl.ImageSize = new Size(640, 480);
            this.microscopeImageControl.IsInError = false;
            this.microscopeImageControl.LineColor = Color.Gold;
            this.microscopeImageControl.LineWidth = 1;
            this.microscopeImageControl.Location = new Point(0, 18);
            this.microscopeImageControl.MagnificationLabel = this.labelMagnification;
            this.microscopeImageControl.Margin = new Padding(0, 1, 0, 0);
            this.microscopeImageControl.Name = "microscopeImageControl";
            this.microscopeImageControl.ObjectiveCalibration = 0D;
            this.microscopeImageControl.Overlay = MicroscopeDrawOverlay.None;
            this.microscopeImageControl.PositionInformationLabel = this.labelCursorPosition;
            this.microscopeImageControl.Size = new Size(640, 480);
            this.microscopeImageControl.TabIndex = 1;
            this.microscopeImageControl.MagnificationChanged += new EventHandler(this.microscopeImageControl1_MagnificationChanged);
            this.microscopeImageControl.StartPositionSetChanged += new EventHandler(this.microscopeImageControl1_StartPositionSetChanged);
            this.microscopeImageControl.ZoomChanged += new EventHandler(this.microscopeImageControl1_ZoomChanged);
            // 
            // MicroscopeImageFeedbackControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.mainPanel);
            this.Name = "MicroscopeImageFeedbackControl";
            this.Size = new Size(643, 501);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.informationPanel.ResumeLayout(false);
            this.informationPanel.PerformLayout();
            this.magnificationPanel.ResumeLayout(false);
            this.magnificationPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

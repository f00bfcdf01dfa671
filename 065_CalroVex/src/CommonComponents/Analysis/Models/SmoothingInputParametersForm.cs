/*
 * Dialog for choosing a smoothing window, either as a percentage or as a fixed width, through a
 * track bar and an entry box that are kept in agreement with a value box. The value is held on a
 * display scale in the static _displayedWindow. Every slider move or accepted entry updates the
 * other controls and calls the view's AnalysisSmooth(true). The save button writes the converted
 * Window to the view's SmoothWindow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public class SmoothingInputParametersForm : Form, IAnalysisInputParametersForm
	{
		#region Constants
		/// <summary>
		/// Actual percent range that the displayed range 1..100 maps onto on a log scale.
		/// </summary>
		private const double ActualMinPercent = 0.1;
		private const double ActualMaxPercent = 20;

		private const double DisplayedMinPercent = 1;
		private const double DisplayedMaxPercent = 100;
		private const double DisplayedMinFixed = 5;
		private const double DisplayedMaxFixed = 10000;

		#endregion

		private bool _ignoreChanges = false;
		readonly private object _manipulator;

		readonly private IAnalyseableView _view;
		readonly private DerivativeAndSmoothingWindowType _windowType;

		private TrackBar trackBar;
		private TextBox textBoxInput;
		private Panel panel2;
		private Label labelUserVariablesHeader;
		private PictureBox pictureBox1;
		private Button okButton;
		private Label label2;
		private Label label1;
		private TextBox textBoxValue;
		private Button button1;
		private ToolTip toolTip1;
		private Button cancelButton;
		private FlowLayoutPanel flowLayoutPanel1;

		private IContainer components = null;

		public object Manipulator
		{
			get { return _manipulator; }
		}

		public double Window
		{
			get { return ConvertFromDisplay(_displayedWindow, _windowType); }
		}

		public SmoothingInputParametersForm(IAnalyseableView view, object manipulator, double startWindow, DerivativeAndSmoothingWindowType windowType)
		{
			InitializeComponent();

			_view = view;
			_manipulator = manipulator;

			_windowType = windowType;

			label1.Text = (IsFixed ? DisplayedMinFixed : DisplayedMinPercent).ToString(System.Globalization.CultureInfo.CurrentCulture);
			label2.Text = (IsFixed ? DisplayedMaxFixed : DisplayedMaxPercent).ToString(System.Globalization.CultureInfo.CurrentCulture);

			_displayedWindow = ConvertToDisplay(startWindow, _windowType);

			WriteToTextBox();
			WriteToTrackBar();
		}

		private bool IsFixed
		{
			get { return _windowType == DerivativeAndSmoothingWindowType.Fixed; }
		}

		/// <summary>
		/// Static, so every instance shares it and it carries over to the next dialog; the
		/// constructor replaces the default 20 with the converted start window.
		/// </summary>
		private static double _displayedWindow = 20;	// Save as sliding scale, we'll make up a value for fixed.

		#region Conversions
		/// <summary>
		/// In percent mode, the displayed value's position within 1..100 becomes the same fraction
		/// between log10(0.1) and log10(20). Displayed 1 gives 0.1, 100 gives 20, and 50.5 gives
		/// about 1.414. Fixed mode truncates to a whole width.
		/// </summary>
		static public double ConvertFromDisplay(double value, DerivativeAndSmoothingWindowType windowType)
		{
			if (windowType == DerivativeAndSmoothingWindowType.Fixed)
			{
				return (int)value;
			}

			return Math.Pow(10, (value - DisplayedMinPercent) / (DisplayedMaxPercent - DisplayedMinPercent) * (Math.Log10(ActualMaxPercent) - Math.Log10(ActualMinPercent)) + Math.Log10(ActualMinPercent));
		}

		/// <summary>
		/// Inverse of ConvertFromDisplay, so an actual 1.414 gives about 50.5. Fixed values pass
		/// through unchanged.
		/// </summary>
		static public double ConvertToDisplay(double value, DerivativeAndSmoothingWindowType windowType)
		{
			if (windowType == DerivativeAndSmoothingWindowType.Fixed)
			{
				return value;
			}

			return DisplayedMinPercent + (Math.Log10(value) - Math.Log10(ActualMinPercent)) / (Math.Log10(ActualMaxPercent) - Math.Log10(ActualMinPercent)) * (DisplayedMaxPercent - DisplayedMinPercent);
		}

		static public string WindowDescriptor(DerivativeAndSmoothingWindowType windowType, double windowWidth )
		{
			if (windowType == DerivativeAndSmoothingWindowType.Fixed)
			{
				return string.Format(Properties.Resources.WindowWidthFixed, windowWidth);
			}

			return string.Format(Properties.Resources.WindowWidthPercent, ConvertToDisplay(windowWidth, windowType));
		}
		#endregion

		private void WriteToTextBox()
		{
			// Truncates, so a displayed 50.5 reads as 50.
			textBoxValue.Text = ((int)_displayedWindow).ToString(System.Globalization.CultureInfo.CurrentCulture);
		}

		private void WriteToStep()
		{
			_view.AnalysisSmooth(true);
		}

		private void WriteToTrackBar()
		{
			_ignoreChanges = true;
			// Percent mode uses the displayed value directly, which matches the track bar's 1..100
			// range. Fixed mode places 5..10000 on 1..100 by log: 5 gives 1, 100 gives 40 and
			// 10000 gives 100.
			trackBar.Value = (int)(!IsFixed ? _displayedWindow : DisplayedMinPercent + (DisplayedMaxPercent - DisplayedMinPercent) * (Math.Log10(_displayedWindow) - Math.Log10(DisplayedMinFixed)) / (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)));
			_ignoreChanges = false;
		}

		private void trackBar_Scroll(object sender, EventArgs e)
		{
			if (!_ignoreChanges)
			{
				// Inverse of the fixed-mode mapping in WriteToTrackBar: position 1 gives 5 and
				// position 40 gives about 100.
				_displayedWindow = (!IsFixed ? trackBar.Value : Math.Pow(10, (trackBar.Value - DisplayedMinPercent) / (DisplayedMaxPercent - DisplayedMinPercent) * (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)) + Math.Log10(DisplayedMinFixed)));
				WriteToTextBox();
				WriteToStep();
			}
		}

		private void textBoxInput_KeyPress(object sender, KeyPressEventArgs e)
		{
			// If the Enter key is pressed, do validation
			if (e.KeyChar == '\r')
			{
				// Enter runs the same parse, clamp and apply path as leaving the box; the handler
				// reads neither argument.
				textBoxInput_Validating(null, null);
			}
		}

		private void textBoxInput_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double nextValue;

			// Only if there is an input
			if (!String.IsNullOrEmpty(textBoxInput.Text) && Double.TryParse(textBoxInput.Text, out nextValue))
			{
				_displayedWindow = nextValue;

				// Limit
				if (_displayedWindow < (IsFixed ? DisplayedMinFixed : DisplayedMinPercent))
				{
					_displayedWindow = (IsFixed ? DisplayedMinFixed : DisplayedMinPercent);
				}
				if (_displayedWindow > (IsFixed ? DisplayedMaxFixed : DisplayedMaxPercent))
				{
					_displayedWindow = (IsFixed ? DisplayedMaxFixed : DisplayedMaxPercent);
				}

				WriteToTrackBar();
				WriteToTextBox();

				WriteToStep();
				textBoxInput.Text = String.Empty;
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Saves the converted actual width, not the displayed one.
			_view.SmoothWindow = Window;
		}

		public void RefreshContents()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SmoothingInputParametersForm));
			this.trackBar = new TrackBar();
			this.textBoxInput = new TextBox();
			this.panel2 = new Panel();
			this.button1 = new Button();
			this.textBoxValue = new TextBox();
			this.label2 = new Label();
			this.label1 = new Label();
			this.labelUserVariablesHeader = new Label();
			this.pictureBox1 = new PictureBox();
			this.okButton = new Button();
			this.toolTip1 = new ToolTip(this.components);
			this.cancelButton = new Button();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			((ISupportInitialize)(this.trackBar)).BeginInit();
			this.panel2.SuspendLayout();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// trackBar
			// 
			resources.ApplyResources(this.trackBar, "trackBar");
			this.trackBar.Maximum = 100;
			this.trackBar.Minimum = 1;
			this.trackBar.Name = "trackBar";
			this.trackBar.TickFrequency = 25;
			this.trackBar.Value = 1;
			this.trackBar.Scroll += new EventHandler(this.trackBar_Scroll);
			// 
			// textBoxInput
			// 
			resources.ApplyResources(this.textBoxInput, "textBoxInput");
			this.textBoxInput.Name = "textBoxInput";
			this.textBoxInput.KeyPress += new KeyPressEventHandler(this.textBoxInput_KeyPress);
			this.textBoxInput.Validating += new CancelEventHandler(this.textBoxInput_Validating);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = SystemColors.Window;
			this.panel2.BackgroundImage = Properties.Resources.AnalysisHeader;
			this.panel2.BorderStyle = BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.button1);
			this.panel2.Controls.Add(this.textBoxValue);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.labelUserVariablesHeader);
			this.panel2.Controls.Add(this.trackBar);
			this.panel2.Controls.Add(this.textBoxInput);
			this.panel2.Controls.Add(this.pictureBox1);
			this.panel2.Name = "panel2";
			// 
			// button1
			// 
			this.button1.Image = Properties.Resources.save16;
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			// 
			// textBoxValue
			// 
			resources.ApplyResources(this.textBoxValue, "textBoxValue");
			this.textBoxValue.Name = "textBoxValue";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelUserVariablesHeader
			// 
			resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
			this.labelUserVariablesHeader.BackColor = Color.Transparent;
			this.labelUserVariablesHeader.ForeColor = SystemColors.HotTrack;
			this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Properties.Resources.AnalysisLimits;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.okButton);
			this.flowLayoutPanel1.Controls.Add(this.cancelButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// SmoothingInputParametersForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SmoothingInputParametersForm";
			((ISupportInitialize)(this.trackBar)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

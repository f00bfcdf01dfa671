using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.GeneralUI;


namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Provides the form for modifying the desmear window/time constant in an analysis step.
	/// </summary>
	public class DesmearInputParametersForm : Form, IAnalysisInputParametersForm
	{
		#region Constants

		/// <summary>
		/// The minimum value of the displayed range for derivative window width
		/// </summary>
		private const double DisplayedMinFixed = 0.01;
		/// <summary>
		/// The maximum value of the displayed range for derivative window width
		/// </summary>
		private const double DisplayedMaxFixed = 1000;

		#endregion


		#region Private members

		/// <summary>
		/// Set while the code moves a track bar, so its Scroll handler does not treat the move as
		/// user input.
		/// </summary>
		private bool _ignoreChanges;
		private readonly object _manipulator;

		/// <summary>
		/// The current value of the derivative window width
		/// </summary>
		private double _window = 1.0;

        /// <summary>
        /// The current value of the desmear time constant width
        /// </summary>
        private double _timeConstant = 2.0;

		/// <summary>
		/// The viewing graph that owns the step
		/// </summary>
		private readonly IAnalyseableView _view;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new form using the specified gui manipulator.
		/// </summary>
		public DesmearInputParametersForm(IAnalyseableView view, object manipulator, double window, double timeConstant)
		{
			InitializeComponent();
			_view = view;
			_manipulator = manipulator;

			_window = window;
            _timeConstant = timeConstant;

			WriteWindowToTextBox();
			WriteWindowToTrackBar();

			WriteTimeConstantToTextBox();
			WriteTimeConstantToTrackBar();
		}

		#endregion

		#region Class Methods and Properties

		/// <summary>
		/// Provides a suitable descriptor for the given input parameters.
		/// </summary>
		public static string WindowDescriptor(double windowWidth, double timeConstant)
		{
			return String.Format(Resources.Desmear, windowWidth, timeConstant);
		}

		/// <summary>
		/// Gets the manipulator object
		/// </summary>
		public object Manipulator
		{
			get
			{
				return _manipulator;
			}
		}

		/// <summary>
		/// The window width in the domain of the x data.
		/// </summary>
		public double Window
		{
			get
			{
				return _window;
			}
		}

        /// <summary>
        /// The desmear time constant in the domain of the x data.
        /// </summary>
        public double TimeConstant
        {
            get
            {
                return _timeConstant;
            }
        }
		#endregion

		#region Private Methods

		/// <summary>
		/// Writes the window width value to the textbox.
		/// </summary>
		private void WriteWindowToTextBox()
		{
            textBoxWindow.Text = _window.ToString("F3");
		}

        /// <summary>
        /// Writes the desmear time constant value to the textbox.
        /// </summary>
        private void WriteTimeConstantToTextBox()
        {
            textBoxTimeConstant.Text = _timeConstant.ToString("F3");
        }

		/// <summary>
		/// Asks the view to apply the desmear with the current parameters.
		/// </summary>
		private void WriteToStep()
		{
			_view.AnalysisDesmear(true);
		}

		/// <summary>
		/// Writes the window width value to the track bar, thus rescaling it for the track bar range.
		/// </summary>
		private void WriteWindowToTrackBar()
		{
			_ignoreChanges = true;
			// Maps the value onto track bar positions 1 to 100 on a log scale over 0.01 to 1000,
			// so 1.0 lands at (int)(1+99*0.4), which is position 40.
			trackBarWindow.Value = (int)(1.0 + 99.0 * (Math.Log10(_window) - Math.Log10(DisplayedMinFixed)) /
				(Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)));
			_ignoreChanges = false;
		}

        /// <summary>
        /// Writes the desmear time constant value to the track bar, thus rescaling it for the track bar range.
        /// </summary>
        private void WriteTimeConstantToTrackBar()
        {
            _ignoreChanges = true;
            trackBarTimeConstant.Value = (int)(1.0 + 99.0 * (Math.Log10(_timeConstant) - Math.Log10(DisplayedMinFixed)) /
                (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)));
            _ignoreChanges = false;
        }

		#endregion

		#region Private Methods

		/// <summary>
		/// Process track bar change of window width.
		/// </summary>
		private void trackBarWindow_Scroll(object sender, EventArgs e)
		{
			// Don't update while trackbar is being updated by a program--only respond to mouse clicks
			if (!_ignoreChanges)
			{
				// Inverse of the track bar mapping: position 1 gives 0.01 and position 100 gives
				// 1000, so positions move by a factor of about 1.098.
				_window = Math.Pow(10.0, (trackBarWindow.Value - 1) / 99.0 * (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)) +
					 Math.Log10(DisplayedMinFixed));

				WriteWindowToTextBox();
				WriteToStep();
			}
		}

        /// <summary>
        /// Process track bar change of time constant.
        /// </summary>
        private void trackBarTimeConstant_Scroll(object sender, EventArgs e)
        {
            // Don't update while trackbar is being updated by a program--only respond to mouse clicks
            if (!_ignoreChanges)
            {
                _timeConstant = Math.Pow(10.0, (trackBarTimeConstant.Value - 1) / 99.0 * (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)) +
                     Math.Log10(DisplayedMinFixed));

                WriteTimeConstantToTextBox();
                WriteToStep();
            }
        }

		/// <summary>
		/// Handles key press from the window width fields in this form.
		/// </summary>
		private void textBoxInput_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Enter validates at once instead of waiting for focus to leave.
				textBoxInput_Validating(null, null);
			}
		}

        /// <summary>
        /// Handles key press from the time constant input field in this form.
        /// </summary>
        private void textBoxTimeConstantInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                textBoxTimeConstantInput_Validating(null, null);
            }
        }

		/// <summary>
		/// Handles validation of the contents of the window width field in this form when the field loses focus.
		/// </summary>
		private void textBoxInput_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            double newWindow;
			if (!String.IsNullOrEmpty(textBoxWindowInput.Text) && double.TryParse(textBoxWindowInput.Text, out newWindow))
			{
				_window = newWindow;
				// Typed values are clamped to 0.01 through 1000, the range the track bar mapping
				// covers, since Log10 of zero or a negative value cannot give a track bar
				// position.
				if (_window < DisplayedMinFixed)
				{
					_window = DisplayedMinFixed;
				}
				if (_window > DisplayedMaxFixed)
				{
					_window = DisplayedMaxFixed;
				}

				// Track bar and text box are written from the clamped value before the view is
				// told to apply it.
				WriteWindowToTrackBar();
				WriteWindowToTextBox();

				WriteToStep();

				// The entry box is cleared after a good entry; text that does not parse is left as
				// typed and changes nothing.
				textBoxWindowInput.Text = string.Empty;
			}
		}

        /// <summary>
        /// Handles validation of the contents of the desmear time constant field in this form when the field loses focus.
        /// </summary>
        private void textBoxTimeConstantInput_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double newTimeConstant;
            if (!String.IsNullOrEmpty(textBoxTimeConstantInput.Text) &&
				double.TryParse(textBoxTimeConstantInput.Text, out newTimeConstant))
            {
                _timeConstant = newTimeConstant;
                // Same clamp as the window, for the same track bar mapping.
                if (_timeConstant < DisplayedMinFixed)
                {
                    _timeConstant = DisplayedMinFixed;
                }
                if (_timeConstant > DisplayedMaxFixed)
                {
                    _timeConstant = DisplayedMaxFixed;
                }

                WriteTimeConstantToTrackBar();
                WriteTimeConstantToTextBox();

                WriteToStep();
				
                textBoxTimeConstantInput.Text = string.Empty;
            }
        }
		#endregion

		#region IAnalysisParametersForm Members

		public void RefreshContents()
		{
		}
		#endregion

		#region Dispose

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

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesmearInputParametersForm));
			this.trackBarWindow = new System.Windows.Forms.TrackBar();
			this.textBoxWindowInput = new System.Windows.Forms.TextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.seconds = new System.Windows.Forms.Panel();
			this.textBoxTimeConstant = new System.Windows.Forms.TextBox();
			this.labelTimeConstant = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxTimeConstantInput = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.trackBarTimeConstant = new System.Windows.Forms.TrackBar();
			this.derivativePanel = new System.Windows.Forms.Panel();
			this.labelWindow = new System.Windows.Forms.Label();
			this.textBoxWindow = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelUserVariablesHeader = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.okButton = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cancelButton = new System.Windows.Forms.Button();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.trackBarWindow)).BeginInit();
			this.panel2.SuspendLayout();
			this.seconds.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTimeConstant)).BeginInit();
			this.derivativePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// trackBarWindow
			// 
			resources.ApplyResources(this.trackBarWindow, "trackBarWindow");
			this.trackBarWindow.Maximum = 100;
			this.trackBarWindow.Minimum = 1;
			this.trackBarWindow.Name = "trackBarWindow";
			this.trackBarWindow.TickFrequency = 25;
			this.trackBarWindow.Value = 1;
			this.trackBarWindow.Scroll += new System.EventHandler(this.trackBarWindow_Scroll);
			// 
			// textBoxWindowInput
			// 
			resources.ApplyResources(this.textBoxWindowInput, "textBoxWindowInput");
			this.textBoxWindowInput.Name = "textBoxWindowInput";
			this.textBoxWindowInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxInput_KeyPress);
			this.textBoxWindowInput.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInput_Validating);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.SystemColors.Window;
			this.panel2.BackgroundImage = Resources.AnalysisHeader;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.seconds);
			this.panel2.Controls.Add(this.derivativePanel);
			this.panel2.Controls.Add(this.labelUserVariablesHeader);
			this.panel2.Controls.Add(this.pictureBox1);
			this.panel2.Name = "panel2";
			// 
			// seconds
			// 
			resources.ApplyResources(this.seconds, "seconds");
			this.seconds.Controls.Add(this.textBoxTimeConstant);
			this.seconds.Controls.Add(this.labelTimeConstant);
			this.seconds.Controls.Add(this.label3);
			this.seconds.Controls.Add(this.textBoxTimeConstantInput);
			this.seconds.Controls.Add(this.label4);
			this.seconds.Controls.Add(this.trackBarTimeConstant);
			this.seconds.Name = "seconds";
			// 
			// textBoxTimeConstant
			// 
			resources.ApplyResources(this.textBoxTimeConstant, "textBoxTimeConstant");
			this.textBoxTimeConstant.Name = "textBoxTimeConstant";
			this.textBoxTimeConstant.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxInput_KeyPress);
			this.textBoxTimeConstant.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInput_Validating);
			// 
			// labelTimeConstant
			// 
			resources.ApplyResources(this.labelTimeConstant, "labelTimeConstant");
			this.labelTimeConstant.Name = "labelTimeConstant";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxTimeConstantInput
			// 
			resources.ApplyResources(this.textBoxTimeConstantInput, "textBoxTimeConstantInput");
			this.textBoxTimeConstantInput.Name = "textBoxTimeConstantInput";
			this.textBoxTimeConstantInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTimeConstantInput_KeyPress);
			this.textBoxTimeConstantInput.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTimeConstantInput_Validating);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// trackBarTimeConstant
			// 
			resources.ApplyResources(this.trackBarTimeConstant, "trackBarTimeConstant");
			this.trackBarTimeConstant.Maximum = 100;
			this.trackBarTimeConstant.Minimum = 1;
			this.trackBarTimeConstant.Name = "trackBarTimeConstant";
			this.trackBarTimeConstant.TickFrequency = 25;
			this.trackBarTimeConstant.Value = 1;
			this.trackBarTimeConstant.Scroll += new System.EventHandler(this.trackBarTimeConstant_Scroll);
			// 
			// derivativePanel
			// 
			resources.ApplyResources(this.derivativePanel, "derivativePanel");
			this.derivativePanel.Controls.Add(this.textBoxWindowInput);
			this.derivativePanel.Controls.Add(this.labelWindow);
			this.derivativePanel.Controls.Add(this.textBoxWindow);
			this.derivativePanel.Controls.Add(this.label1);
			this.derivativePanel.Controls.Add(this.label2);
			this.derivativePanel.Controls.Add(this.trackBarWindow);
			this.derivativePanel.Name = "derivativePanel";
			// 
			// labelWindow
			// 
			resources.ApplyResources(this.labelWindow, "labelWindow");
			this.labelWindow.Name = "labelWindow";
			// 
			// textBoxWindow
			// 
			resources.ApplyResources(this.textBoxWindow, "textBoxWindow");
			this.textBoxWindow.Name = "textBoxWindow";
			this.textBoxWindow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxInput_KeyPress);
			this.textBoxWindow.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInput_Validating);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// labelUserVariablesHeader
			// 
			resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
			this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Resources.AnalysisLimits;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
			// DesmearInputParametersForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DesmearInputParametersForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.trackBarWindow)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.seconds.ResumeLayout(false);
			this.seconds.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTimeConstant)).EndInit();
			this.derivativePanel.ResumeLayout(false);
			this.derivativePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TrackBar trackBarWindow;
		private System.Windows.Forms.TextBox textBoxWindowInput;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelUserVariablesHeader;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxTimeConstantInput;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label labelTimeConstant;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar trackBarTimeConstant;
		private System.Windows.Forms.TextBox textBoxWindow;
		private System.Windows.Forms.TextBox textBoxTimeConstant;
		private System.Windows.Forms.Panel seconds;
		private System.Windows.Forms.Panel derivativePanel;
		protected System.Windows.Forms.Label labelWindow;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}

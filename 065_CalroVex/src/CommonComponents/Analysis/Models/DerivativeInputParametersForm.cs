/*
 * Dialog for choosing the window width used by the derivative and second-derivative steps. It can
 * take the width from a trackbar or from typed text. The chosen width is kept as a displayed
 * value, a whole count in fixed mode or a position on a 1–100 scale in the other modes. The public
 * static conversions map the displayed value to and from the actual width, using a logarithmic
 * scale in percent mode. Every change rewrites the value text box and calls the view's
 * AnalysisAddDerivative. The save button stores the converted width in the view's derivative or
 * second-derivative window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
  public class DerivativeInputParametersForm : Form
  {
    /// <summary>
    /// The stored displayed value is converted to the actual width each time this is read, so it
    /// always follows the latest trackbar or text input.
    /// </summary>
    public double Window
    {
      get { return ConvertFromDisplay(_displayedWindow, _windowType); }

    }

    public DerivativeType Type { get; protected set; }
    public Guid RequiredXVariable { get; protected set; }

    private bool _ignoreChanges;
    private readonly IAnalyseableView _view;
    

    /// <summary>
    /// Actual percent widths run from 0.1 to 20, while the user sees 1 to 100. Fixed widths are
    /// shown directly, from 5 to 10000.
    /// </summary>
    private const double ActualMinPercent = 0.1;
    private const double ActualMaxPercent = 20.0;

    private const double DisplayedMinPercent = 1;
    private const double DisplayedMaxPercent = 100.0;
    private const double DisplayedMinFixed = 5;
    private const double DisplayedMaxFixed = 10000.0;

    private readonly DerivativeAndSmoothingWindowType _windowType;

    private static double _displayedWindow = 20.0; // Since this form is created anew each time, the static variable will save state between invocations.

    private TextBox textBoxValue;
    private Panel panel2;
    private Button button1;
    private ToolTip toolTip1;
    private Label label2;
    private Label label1;
    private Label labelUserVariablesHeader;
    private TrackBar trackBar;
    private TextBox textBoxInput;
    private PictureBox pictureBox1;
    private Button okButton;
    private Button cancelButton;
    private FlowLayoutPanel flowLayoutPanel1;

    public DerivativeInputParametersForm(IAnalyseableView view, DerivativeType type, Guid requiredXVariable, double startWindow, DerivativeAndSmoothingWindowType windowType)
    {
      InitializeComponent();

      _view = view;
      _windowType = windowType;

      Type = type;
      RequiredXVariable = requiredXVariable;
            // The two labels show the bounds of the current mode, 5 and 10000 for fixed and 1 and
            // 100 otherwise.
            label1.Text = (IsFixed ? DisplayedMinFixed : DisplayedMinPercent).ToString(CultureInfo.CurrentCulture);
            label2.Text = (IsFixed ? DisplayedMaxFixed : DisplayedMaxPercent).ToString(CultureInfo.CurrentCulture);

      _displayedWindow = ConvertToDisplay(startWindow, _windowType);

      WriteToTextBox();
      WriteToTrackBar();
    }

    private bool IsFixed { get { return _windowType == DerivativeAndSmoothingWindowType.Fixed; } }

    /// <summary>
    /// Fixed mode truncates to a whole number, for example 37.8 to 37. Otherwise the display value
    /// is mapped log-linearly from 1–100 onto 0.1–20. For example, 1 gives 0.1, 100 gives 20, and
    /// the default 20 gives about 0.28.
    /// </summary>
    public static double ConvertFromDisplay(double value, DerivativeAndSmoothingWindowType windowType)
    {
      if (windowType == DerivativeAndSmoothingWindowType.Fixed)
        return (int) value;

      return Math.Pow(10, (value - DisplayedMinPercent) / (DisplayedMaxPercent - DisplayedMinPercent) *
                          (Math.Log10(ActualMaxPercent) - Math.Log10(ActualMinPercent)) +
                          Math.Log10(ActualMinPercent));
    }

    /// <summary>
    /// Inverse of ConvertFromDisplay. For example, an actual width of 2 percent gives 1 + (log10 2
    /// + 1) / log10 200 × 99, which is about 57. A zero value gives negative infinity, and a
    /// negative value gives NaN.
    /// </summary>
    public static double ConvertToDisplay(double value, DerivativeAndSmoothingWindowType windowType)
    {
      if (windowType == DerivativeAndSmoothingWindowType.Fixed)
        return (int)value;

      return DisplayedMinPercent +
             ((Math.Log10(value) - Math.Log10(ActualMinPercent)) /
              (Math.Log10(ActualMaxPercent) - Math.Log10(ActualMinPercent)))*
             (DisplayedMaxPercent - DisplayedMinPercent);
    }

    /// <summary>
    /// Returns an empty string for any technique other than the least-squares window. Fixed widths
    /// are formatted as given, and every other window type is formatted through the log display
    /// mapping.
    /// </summary>
    public static string WindowDescriptor(DerivativeAndSmoothingWindowType windowType,
      DerivativeTechnique technique,
      double windowWidth)
    {
      if (technique != DerivativeTechnique.LeastSquaresWindow)
      {
            return string.Empty;
      }

      if (windowType == DerivativeAndSmoothingWindowType.Fixed)
      {
        return string.Format(Resources.WindowWidthFixed, windowWidth);
      }

      return string.Format(Resources.WindowWidthPercent, ConvertToDisplay(windowWidth, windowType));
    }

    private void WriteToTextBox()
    {
      textBoxValue.Text = ((int) _displayedWindow).ToString(CultureInfo.CurrentCulture);
    }

    private void WriteToStep()
    {
      _view.AnalysisAddDerivative(Type, RequiredXVariable, false);
    }

    private void WriteToTrackBar()
    {
      // While the flag is set, trackBar_Scroll returns early, so writing the value here cannot
      // feed back into _displayedWindow.
      _ignoreChanges = true;

      if (IsFixed)
      {
            // Maps a fixed count from 5–10000 logarithmically onto the 1–100 trackbar range set in
            // the designer. For example, 100 gives 1 + 99 × (2 − 0.699) / (4 − 0.699), which is
            // about 40.
            trackBar.Value = 
            (int)(DisplayedMinPercent + (DisplayedMaxPercent - DisplayedMinPercent) *
                                        (Math.Log10(_displayedWindow) - Math.Log10(DisplayedMinFixed)) /
                                        (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)));

      }
      else
      {
            trackBar.Value = (int)_displayedWindow;
      }
      

      _ignoreChanges = false;
    }

    private void trackBar_Scroll(object sender, EventArgs e)
    {
      if (_ignoreChanges)
        return;
      if (IsFixed)
      {
        // Inverse of the fixed mapping in WriteToTrackBar. Slider position 40 gives 10^(39/99 ×
        // 3.301 + 0.699), about 99.85, which the text box shows as 99.
        _displayedWindow = Math.Pow(10,
                                    ((trackBar.Value - DisplayedMinPercent)/(DisplayedMaxPercent - DisplayedMinPercent)*
                                     (Math.Log10(DisplayedMaxFixed) - Math.Log10(DisplayedMinFixed)) + Math.Log10(DisplayedMinFixed)));
      }
      else
      {
        _displayedWindow = trackBar.Value;
      }
      
      WriteToTextBox();
      WriteToStep();
    }

    private void textBoxInput_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
        textBoxInput_Validating(null, null);
    }

    /// <summary>
    /// Empty or unparsable text returns early, leaving every value and the typed text unchanged. A
    /// parsed value is clamped to the bounds of the current mode. It is then pushed to the
    /// trackbar, the value box and the view, and the input box is cleared. The Enter key path
    /// passes null arguments, which this method never reads.
    /// </summary>
    private void textBoxInput_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (string.IsNullOrEmpty(textBoxInput.Text))
        return;
      double displayedWindow;

      if (!double.TryParse(textBoxInput.Text, out displayedWindow))
      {
        return;
      }

      _displayedWindow = displayedWindow;

      if (_displayedWindow < (IsFixed ? DisplayedMinFixed : DisplayedMinPercent))
        _displayedWindow = IsFixed ? DisplayedMinFixed : DisplayedMinPercent;
      if (_displayedWindow > (IsFixed ? DisplayedMaxFixed : DisplayedMaxPercent))
        _displayedWindow = IsFixed ? DisplayedMaxFixed : DisplayedMaxPercent;

      WriteToTrackBar();
      WriteToTextBox();
      WriteToStep();
      textBoxInput.Text = string.Empty;
    }

    /// <summary>
    /// Derivative types other than these two leave the view unchanged.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
      if (Type == DerivativeType.SecondDerivative)
            _view.SecondDerivativeWindow = Window;
      else if (Type == DerivativeType.Derivative)
            _view.DerivativeWindow = Window;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DerivativeInputParametersForm));
      this.textBoxValue = new System.Windows.Forms.TextBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.button1 = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.labelUserVariablesHeader = new System.Windows.Forms.Label();
      this.trackBar = new System.Windows.Forms.TrackBar();
      this.textBoxInput = new System.Windows.Forms.TextBox();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.okButton = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.cancelButton = new System.Windows.Forms.Button();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // textBoxValue
      // 
      resources.ApplyResources(this.textBoxValue, "textBoxValue");
      this.textBoxValue.Name = "textBoxValue";
      // 
      // panel2
      // 
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.BackColor = System.Drawing.SystemColors.Window;
      this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
      this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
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
      this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.save16;
      resources.ApplyResources(this.button1, "button1");
      this.button1.Name = "button1";
      this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new System.EventHandler(this.button1_Click);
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
      this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
      this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
      this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
      // 
      // trackBar
      // 
      resources.ApplyResources(this.trackBar, "trackBar");
      this.trackBar.Maximum = 100;
      this.trackBar.Minimum = 1;
      this.trackBar.Name = "trackBar";
      this.trackBar.TickFrequency = 25;
      this.trackBar.Value = 1;
      this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
      // 
      // textBoxInput
      // 
      resources.ApplyResources(this.textBoxInput, "textBoxInput");
      this.textBoxInput.Name = "textBoxInput";
      this.textBoxInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxInput_KeyPress);
      this.textBoxInput.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInput_Validating);
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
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
      // DerivativeInputParametersForm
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
      this.Name = "DerivativeInputParametersForm";
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private IContainer components = null;

    #endregion
  }
}

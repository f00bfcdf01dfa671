using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// One line of a calibration summary: a heading (often with the current value) and the date of
    /// the last calibration, coloured by the calibration state.
    /// </summary>
    public class CalibrationSummary : UserControl
    {
        private readonly Label _header;
        private readonly Label _date;
        private DateTime _calDate;
        private CalibrationRequiredState _calState = CalibrationRequiredState.None;
        private bool _sizeToParent = true;

        public CalibrationSummary()
        {
            _header = new Label { AutoSize = true, Dock = DockStyle.Top, Font = new Font(Font, FontStyle.Bold) };
            _date = new Label { AutoSize = true, Dock = DockStyle.Top };
            Controls.Add(_date);
            Controls.Add(_header);
            AutoSize = true;
            ShowDate();
        }

        /// <summary>
        /// The heading text.
        /// </summary>
        public string HeaderText
        {
            get { return _header.Text; }
            set { _header.Text = value; }
        }

        /// <summary>
        /// Date of the last calibration; a date with no ticks means never calibrated.
        /// </summary>
        public DateTime CalDate
        {
            get { return _calDate; }
            set
            {
                _calDate = value;
                ShowDate();
            }
        }

        /// <summary>
        /// Calibration state; a required calibration shows its date in red.
        /// </summary>
        public CalibrationRequiredState CalState
        {
            get { return _calState; }
            set
            {
                _calState = value;
                _date.ForeColor = value == CalibrationRequiredState.Required || value == CalibrationRequiredState.NotDone
                    ? Color.Red
                    : SystemColors.ControlText;
            }
        }

        /// <summary>
        /// When true the summary takes the width of its parent.
        /// </summary>
        public bool SizeToParent
        {
            get { return _sizeToParent; }
            set
            {
                _sizeToParent = value;
                FitToParent();
            }
        }

        /// <summary>
        /// Shows a value of the variable in the heading: headerText is a format string whose {0} takes
        /// the value (times factor) in the current display units and {1} those units.
        /// </summary>
        public void ShowCurrentValueInHeader(double value, Guid variableId, string headerText, double factor)
        {
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
            IVariablesHandler variablesHandler = ((IVariablesApp)MainApp.App).VariablesHandler;
            string formatted = variable.Format(value * factor, variablesHandler.VariablePreferences, null, true, 0, false);
            string units = variable.GetCurrentUnits(variablesHandler.VariablePreferences, null);
            HeaderText = string.Format(CultureInfo.CurrentCulture, headerText, formatted, units);
        }

        /// <summary>
        /// Text for a printed report: the heading, with the date line given out.
        /// </summary>
        public string GetPrintText(out string calDateMsg)
        {
            calDateMsg = _date.Text;
            return HeaderText;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                Parent.Resize -= ParentResize;
                Parent.Resize += ParentResize;
            }
            FitToParent();
        }

        private void ParentResize(object sender, EventArgs e)
        {
            FitToParent();
        }

        private void FitToParent()
        {
            if (_sizeToParent && Parent != null)
            {
                Width = Parent.ClientSize.Width - Margin.Horizontal;
            }
        }

        private void ShowDate()
        {
            _date.Text = _calDate.Ticks == 0 ? "-" : _calDate.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Heading of a group of calibration summaries: a picture and a text.
    /// </summary>
    public class CalibrationSummaryHeader : UserControl
    {
        private readonly PictureBox _picture;
        private readonly Label _text;

        public CalibrationSummaryHeader()
        {
            _picture = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Dock = DockStyle.Left };
            _text = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Font, FontStyle.Bold) };
            Controls.Add(_text);
            Controls.Add(_picture);
            AutoSize = true;
        }

        public void SetText(string text)
        {
            _text.Text = text;
        }

        public void SetImage(Image image)
        {
            _picture.Image = image;
        }
    }

    /// <summary>
    /// Heading of a calibration section: its text and the calibration state it shows.
    /// </summary>
    public class CalibrationSectionHeader : UserControl
    {
        private readonly Label _text;
        private CalibrationRequiredState _state = CalibrationRequiredState.None;

        public CalibrationSectionHeader()
        {
            _text = new Label { AutoSize = true, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Font, FontStyle.Bold) };
            Controls.Add(_text);
        }

        public string HeaderText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        /// <summary>
        /// Calibration state; a required calibration shows the heading in red.
        /// </summary>
        public CalibrationRequiredState State
        {
            get { return _state; }
            set
            {
                _state = value;
                _text.ForeColor = value == CalibrationRequiredState.Required || value == CalibrationRequiredState.NotDone
                    ? Color.Red
                    : SystemColors.ControlText;
            }
        }
    }
}

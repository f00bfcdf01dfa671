/*
 * Temperature entry box with a °C label and a check icon. The Temp setter writes formatted text.
 * When focus leaves the box, onLeave accepts typed text only if it parses and lies within MinTemp
 * and MaxTemp, then updates Temp and LastChngDateTime. Any edit, including one from the Temp
 * setter, sets TextChangedFlag, which CheckTimeValid reads. ValidTemp only shows or hides the
 * icon, and nothing here sets it from the checks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public partial class TempFieldTC : UserControl
    {
        /// <summary>
        /// In seconds; used only when HasTimeout is true.
        /// </summary>
        const double timeoutTime = 60.0;

        #region Fields
        private double _temp = 0.0;

        public DateTime LastChngDateTime { get; set; }

        public double Temp
        {
            get { return _temp; }
            // Writing the text raises TextChanged, so setting Temp also sets TextChangedFlag.
            set { _temp = value; textBox1.Text = formatDblValue(_temp); }
        }

        public string TempStr 
        { 
            get { return formatDblValue(_temp); }
        }

        public bool ReadOnly
        {
            get { return textBox1.ReadOnly; }
            set { textBox1.ReadOnly = value; textBox1.TabStop = !value; }
        }

        public bool ValidTemp
        {
            get { return pictureBox1.Visible; }
            set { pictureBox1.Visible = value; }
        }

        /// <summary>
        /// Inclusive bounds, as in onLeave.
        /// </summary>
        public bool CheckTempValid()
        {
            bool b = (Temp <= MaxTemp) && (Temp >= MinTemp);
            return b;
        }

        /// <summary>
        /// With HasTimeout, a value accepted 30 s ago with the flag set is valid, and one accepted
        /// 60 s ago is not. Without it, any value accepted since construction counts as valid.
        /// </summary>
        public bool CheckTimeValid()
        {
            DateTime dtNow = DateTime.Now;
            TimeSpan ts = dtNow - LastChngDateTime;
            if(HasTimeout)
                return ts.TotalSeconds < timeoutTime && TextChangedFlag;
            else
                return LastChngDateTime != DateTime.MinValue;
        }

        /// <summary>
        /// MinTemp and MaxTemp both default to zero, so only 0 passes CheckTempValid or onLeave
        /// until they are set.
        /// </summary>
        public double MinTemp { get; set; }
        public double MaxTemp { get; set; }
        public bool TextChangedFlag { get; set; }
        public bool HasTimeout { get; set; }
        #endregion

        #region Lifecycle
        /// <summary>
        /// The flag is cleared after the initial text is written, so that write does not count as a
        /// change.
        /// </summary>
        public TempFieldTC()
        {
            InitializeComponent();
            textBox1.Text = formatDblValue(Temp);
            LastChngDateTime = DateTime.MinValue;
            HasTimeout = true;
            ValidTemp = false;
            TextChangedFlag = false;
        }
        #endregion


        #region Private Methods

           private string formatDblValue(double x)
           {
               return DoubleFormatter.Format(x, DoubleFormatter.DoubleFormat.Exp, 10, 2, false);
           }

        private void onLeave(object sender, EventArgs e)
        {
            double dTemp = double.NaN;
            // Unparsable or out-of-range text is left as typed; Temp and LastChngDateTime keep
            // their previous values.
            if (double.TryParse(textBox1.Text, out dTemp))
            {
                if (dTemp >= MinTemp && dTemp <= MaxTemp)
                {
                    Temp = dTemp;
                    textBox1.Text = formatDblValue(Temp);
                    LastChngDateTime = DateTime.Now;
                }
            }
        }

        private void onTextChanged(object sender, EventArgs e)
        {
            TextChangedFlag = true;
        }
        #endregion
    }
}

/*
 * Dialog that collects the target frequency, its unit, the model choice and the WLF or Arrhenius
 * constants for the temperature ramp transformation. Values live in static fields, so each new
 * dialog opens with the last accepted values, and the transformation reads them through the
 * properties after OK. WriteToForm fills the controls at construction, the combo box handlers
 * update the unit text and which fields are visible, and buttonOk_Click parses the text back into
 * the fields.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using MainApp = CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    public partial class ToTemperatureRampTransformationForm : Form
    {
        #region Fields

        /// <summary>
        /// Ea is in kJ/mol, since the transformation multiplies it by 1000 against R in J/(mol K).
        /// </summary>
        private static double _c1 = 6.35;
        private static double _c2 = 100.0;
        private static double _ea = 59.0;
        /// <summary>
        /// Always held in Hz. The default of about 15.915 Hz displays as 100 rad/s because the
        /// angular unit is selected at start.
        /// </summary>
        private static double _frequency = 100.0 / (2 * Math.PI);
        private static bool _inAngularFrequency = true;
        private static TTSMasterCurveModel _model = TTSMasterCurveModel.WLF;

        #endregion

        #region Properties       

        public double C1
        {
            get
            {
                return _c1;
            }
        }

        public double C2
        {
            get
            {
                return _c2;
            }
        }

        public double Ea
        {
            get
            {
                return _ea;
            }
        }

        public double Frequency
        {
            get
            {
                return _frequency;
            }
        }

        public TTSMasterCurveModel Model
        {
            get
            {
                return _model;
            }
        }

        public bool InAngularFrequency
        {
            get
            {
                return _inAngularFrequency;
            }
        }

        #endregion

        #region Ctor

        public ToTemperatureRampTransformationForm()
        {
            InitializeComponent();
            WriteToForm();
        }

        private void WriteToForm()
        {
            IVariablePreferences preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            IVariableDisplay freqVariable = VariablesManager.Instance.FindVariable(_inAngularFrequency ? VariableConstants.AngularFrequency : VariableConstants.Frequency);
            // Converts the stored Hz value to rad/s for display when the angular unit is selected.
            textBoxFrequency.Text = freqVariable.Format(_inAngularFrequency ? _frequency * 2 * Math.PI : _frequency, preferences, null);

            textBoxC1.Text = (_c1).ToString();
            textBoxC2.Text = _c2.ToString();
            textBoxEa.Text = _ea.ToString();
            // Setting SelectedIndex raises SelectedIndexChanged, so both handlers run here as
            // well. The combo index and the model enum value are cast directly into each other.
            comboBoxModel.SelectedIndex = (int)_model;
            comboBoxFrequencyVariable.SelectedIndex = _inAngularFrequency ? 1 : 0;

            WriteUnits();

            AdjustVisibility();
        }

        private void AdjustVisibility()
        {
            // Index 1 shows the C1 and C2 fields and hides Ea; any other index does the reverse.
            bool wlf = (comboBoxModel.SelectedIndex == 1);
            labelEa.Visible = !wlf;
            labelEaUnits.Visible = !wlf;
            textBoxEa.Visible = !wlf;

            labelC1.Visible = wlf;
            textBoxC1.Visible = wlf;
            labelC2Units.Visible = wlf;
            labelC2.Visible = wlf;
            textBoxC2.Visible = wlf;
        }        

        private void WriteUnits()
        {
            IVariablePreferences preferences;
            IVariableDisplay freqVariable = GetVariable(out preferences);
            labelFrequencyUnits.Text = freqVariable.GetCurrentUnits(preferences, null);
        }

        private IVariableDisplay GetVariable(out IVariablePreferences preferences)
        {
            preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            return VariablesManager.Instance.FindVariable(_inAngularFrequency ? VariableConstants.AngularFrequency : VariableConstants.Frequency);
        }
        #endregion

        #region Event Handlers       

        private void comboBoxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdjustVisibility();
        }

        private void comboBoxFrequencyVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the static field at once, so the unit choice persists even if the dialog is
            // cancelled. The number already typed is not converted and is read in the new unit at
            // OK.
            _inAngularFrequency = (comboBoxFrequencyVariable.SelectedIndex == 1);
            WriteUnits();
        }

        /// <summary>
        /// A field whose text does not parse keeps its previous value. All three constants are
        /// parsed whether or not they are visible.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Get the values
            double temp;
            if (double.TryParse(textBoxC1.Text, out temp))
            {
                _c1 = temp;
            }
            if (double.TryParse(textBoxC2.Text, out temp))
            {
                _c2 = temp;
            }
            if (double.TryParse(textBoxEa.Text, out temp))
            {
                _ea = temp;
            }

            IVariablePreferences preferences;
            NumberParseErrorCode errorCode;
            IVariableDisplay freqVariable = GetVariable(out preferences);
            IVariableParse freqVariableParse = freqVariable as IVariableParse;
            if (freqVariableParse != null)
            {
                if (freqVariableParse.TryParse(textBoxFrequency.Text, preferences, new VariableOverride(), out temp, out errorCode))
                {
                    // Stored in Hz, so 100 rad/s becomes 100 / (2π) ≈ 15.915. A failed parse, or a
                    // variable without IVariableParse, leaves the previous frequency in place.
                    _frequency = _inAngularFrequency ? temp / (2 * Math.PI) : temp;
                }
            }
            
            _model = (TTSMasterCurveModel)comboBoxModel.SelectedIndex;
        }
        #endregion       
}    }

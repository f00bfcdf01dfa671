/*
 * Provides a base dialog for kinetics transforms. It reads the variable preferences from the
 * application, builds a formatter from them and looks up the temperature and conversion variables,
 * so derived forms can show units. It supplies validation handlers that derived forms attach to
 * conversion text boxes; these flag entries outside the inclusive conversionMinValue to
 * conversionMaxValue range. It also has a helper that sizes a combo box to its widest item, and it
 * disconnects the formatter when the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class KineticsFormBase : Form, IResultsLogAdditionalText
    {
        private IContainer components;
        private ErrorProvider errorProvider1;

        protected AnalysisFormatter analysisFormatter;

        public KineticsFormBase()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Chains to the parameterless constructor so the designer controls exist before the
        /// preferences, formatter and variables are set. Only this constructor sets them, so
        /// tempUnits, convUnits and closing the form rely on it.
        /// </summary>
        public KineticsFormBase(ResultsTransformation transform)
            : this()
        {
            preferences = (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            analysisFormatter = new AnalysisFormatter(preferences);

            this.transform = transform;

            tempVariable = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
            convVariable = VariablesManager.Instance.FindVariable(AnalysisThermalVariableConstants.ReactionConversion);
        }

        public virtual bool QueryForm()
        {
            return true;
        }

        protected string tempUnits => tempVariable.GetCurrentUnits(preferences);
        protected string convUnits => convVariable.GetCurrentUnits(preferences);

        public virtual string AdditionalTextForResultsLog =>
            "kineticsFormBase.AdditionalTextForResultsLog";

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(KineticsFormBase));
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // KineticsFormBase
            // 
            resources.ApplyResources(this, "$this");
            Name = "KineticsFormBase";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.onFormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private void onFormClosed(object sender, FormClosedEventArgs e)
        {
            analysisFormatter.Disconnect();
        }

        /// <summary>
        /// Rejects text that does not parse as a double or falls outside the inclusive range (0 to
        /// 1 by default) by showing the range message and cancelling, which keeps focus in the box.
        /// A sender that is not a TextBox also cancels, with no message.
        /// </summary>
        protected void OnConvValidating(object sender, CancelEventArgs e)
        {
            bool bFail = true;
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                double tempDouble = Double.NaN;
                if (Double.TryParse(tb.Text, out tempDouble))
                {
                    if (tempDouble >= conversionMinValue && tempDouble <= conversionMaxValue)
                        bFail = false;
                }
                if (bFail)
                    errorProvider1.SetError(tb,
                        string.Format(Resources.ConversionRangeStringTemplate, conversionMinValue,
                            conversionMaxValue));
            }

            e.Cancel = bFail;
        }

        /// <summary>
        /// Runs only when validation was not cancelled, so this is where an earlier range error is
        /// cleared.
        /// </summary>
        protected void OnConvValidated(object sender, System.EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
                errorProvider1.SetError(tb, "");
        }

        private const int cbWidthOffset = 25;

        /// <summary>
        /// The width is the widest item's text, as rendered in the combo's font, plus 25 pixels; an
        /// empty item list gives a width of 25.
        /// </summary>
        protected void calcComboWidth(ComboBox comboBox)
        {
            int maxWidth = 0;
            foreach (Object o in comboBox.Items)
            {
                int width = TextRenderer.MeasureText(o.ToString(), comboBox.Font).Width;
                if (width > maxWidth)
                    maxWidth = width;
            }

            comboBox.Width = maxWidth + cbWidthOffset;
        }

        private readonly Variable tempVariable;
        private readonly Variable convVariable;

        protected ResultsTransformation transform;
        protected IVariablePreferences preferences;

        protected double conversionMaxValue = 1.0;
        protected double conversionMinValue;
    }
}

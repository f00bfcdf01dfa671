/*
 * Shows a model's display equation as rich text, one stacked control per calculated parameter, and
 * a conversion-range selector whose explicit min/max boxes are shown only for the explicit choice.
 * The model constructor builds the controls, fills them from the model, binds them through the
 * base class's attachModel and then sizes the combo. The parameterless constructor only builds the
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;

using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    /// <summary>
    /// Analysis input parameters form.
    /// </summary>
    public sealed partial class IsoKineticsCommonInputParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The model which is attached to this view.</param>
        public IsoKineticsCommonInputParametersForm(AnalysisModel model)
            :
        base(model)
        {
            // This must run first, because every later step reads or adds to controls that
            // InitializeComponent creates.
            InitializeComponent();
            
            this.modelGroupBox.Text = model.Name;

            buildACPList();

            makeRichText();

            attachModel();

            calcComboWidth(this.ConvRangeType);
        }

        /// <summary>
        /// Constructor required for designer.
        /// </summary>
        public IsoKineticsCommonInputParametersForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stacks one parameter control per calculated parameter down the panel with a 2-pixel gap,
        /// so heights of 24 give tops of 0, 26 and 52.
        /// </summary>
        private void buildACPList()
        {
            int iTop = 0;

            foreach (AnalysisCalculatedParameter acp in Model.Parameters)
            {
                AnalysisParamControl apc = new AnalysisParamControl(acp);
                apc.Location = new Point(2, iTop);
                iTop += apc.Size.Height + 2;
                this.analysisParamPanel.Controls.Add(apc);

                ApcList.Add(apc);
            }
        }

        /// <summary>
        /// Expands the variable markup in the display equation to RTF, then wraps it with font,
        /// variable-font and color tables taken from the box's own font and colors, so the equation
        /// matches the box.
        /// </summary>
        private void makeRichText()
        {
            string sEquation = Model.DisplayEquation;

            string sRichTextEqn = VariablesRichTextHelper.ExpandVariableTextToRichText(sEquation, this.equationRtfBox.Font);

            string rtfText = RichTextHandler.MakeRichTextPackage(
                sRichTextEqn,
                new FontSettings(this.equationRtfBox.Font),
                VariablesFontHelper.GetVariableFontTable(this.equationRtfBox.Font),
                RichTextHandler.MakeColorTableString(new Color[] { this.equationRtfBox.ForeColor,
                                                                    this.equationRtfBox.BackColor }, AddInitialBlackEntry.Yes));
            this.equationRtfBox.Rtf = rtfText;
        }

        private void onConvRangeTypeChng(object sender, EventArgs e)
        {
            ConvRangeType CRT = (ConvRangeType)this.ConvRangeType.SelectedIndex;
            // The enum is written with its full name because the combo field of the same name
            // hides it inside this class.
            this.explicitRangeFlowPanel.Visible = CRT == CalroVex.CommonComponents.Analysis.Models.Kinetics.ConvRangeType.Explicit;
        }
    }
}

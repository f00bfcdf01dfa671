using System;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// The UI form for handling input to Endset2 Analysis.
    /// </summary>
    public partial class Endset2InputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        // The Endset2Step object belonging to the Endset2Model to which the UI form is attached.
        private Endset2Step step;
        // Allows to distinguish changes made by user from changes made by UI logic.
        private bool writeChangesToStep = true;

        /// <summary>
        /// The constructor which initializes the UI elements.
        /// </summary>
        /// <param name="model">
        /// The Endset2Model object to which the UI form is attached.
        /// </param>
        public Endset2InputParametersForm(Endset2Model model)
        {
            InitializeComponent();
            Attach(model);
        }

        private void onsetTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (writeChangesToStep)
            {
                // The combo box index is cast straight to TangentType, so item order in the
                // designer must match the enum order.
                step.EndsetTangentType = (TangentType)onsetTangentComboBox.SelectedIndex;
            }
        }

        private void transitionTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (writeChangesToStep)
            {
                step.TransitionTangentType = (TangentType)transitionTangentComboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Reflects the current configuration of a given Endset2Model object on the UI elements.
        /// </summary>
        /// <param name="model">
        /// The Endset2Model object to which the UI form is attached.
        /// </param>
        public void Attach(Endset2Model model)
        {
            if (model != null)
            {
                step = model.Step as Endset2Step;
            }

            if (step != null)
            {
                // Suspends write-back so setting the combo boxes from the step does not fire the
                // handlers and write the same values back.
                writeChangesToStep = false;

                onsetTangentComboBox.SelectedIndex = (int)step.EndsetTangentType;
                transitionTangentComboBox.SelectedIndex = (int)step.TransitionTangentType;

                writeChangesToStep = true;
            }
        }

        /// <summary>
        /// Refreshes the current configuration of the attached Endset2Model object.
        /// </summary>
        public void RefreshContents()
        {
            // Passing null keeps the step already attached and only reloads the combo boxes from
            // it.
            Attach(null);
        }
    }
}

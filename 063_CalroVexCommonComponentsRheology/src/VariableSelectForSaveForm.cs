/*
 * A dialog that lets the user tick which of the passed-in variables to save. On load it fills the
 * list, pre-ticks the first two entries and disables the checkbox of the item at the list's
 * top-left corner. Every selection change refreshes the count label. SelectedVariables always
 * places the experiment-time id first, and OK accepts only when that list holds between three and
 * six ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.GeneralUI.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public partial class VariableSelectForSaveForm : Form
    {
        public const int MaximumSignals = 6;
        public const int PreselectedSignals = 2;
        public const int MinimumSignals = 3;

        public VariableSelectForSaveForm(List<IVariableDisplay> variables, IVariablePreferences preferences)
        {
            Variables = variables;
            Preferences = preferences;
            InitializeComponent();
        }

        public List<IVariableDisplay> Variables { get; set; }
        public IVariablePreferences Preferences { get; set; }

        public Collection<Guid> SelectedVariables
        {
            get
            {
                // Experiment time counts toward the total even when it is not ticked, so ticking
                // two other variables already gives three ids.
                Collection<Guid> selectedVariables = variablesList.GetSelectedVariables().Ids;
                if (!selectedVariables.Contains(VariableConstants.ExperimentTimeSeconds))
                {
                    selectedVariables.Insert(0, VariableConstants.ExperimentTimeSeconds);
                }
                else
                {
                    // If experiment time is ticked but not first, it is moved to index 0; for
                    // example, [A, T, B] becomes [T, A, B].
                    int index = selectedVariables.IndexOf(VariableConstants.ExperimentTimeSeconds);
                    if (index != 0)
                    {
                        selectedVariables.RemoveAt(index);
                        selectedVariables.Insert(0, VariableConstants.ExperimentTimeSeconds);
                    }
                }
                return selectedVariables;
            }
        }

        private void VariableSelectForSaveForm_Load(object sender, EventArgs e)
        {
            List<VariableWrapper> displayVariables = new List<VariableWrapper>();
            List<IVariableDisplay> selectedVariables = new List<IVariableDisplay>();
            for (int i = 0; i < Variables.Count; i++)
            {
                displayVariables.Add(new VariableWrapper(Variables[i], Preferences, null));
                // Only the first PreselectedSignals (two) variables, in the given order, start
                // ticked.
                if (i < PreselectedSignals)
                {
                    selectedVariables.Add(Variables[i]);
                }
            }
            variablesList.Fill(displayVariables, new List<VariableWrapper>(), new List<VariableWrapper>(), new List<IVariableDisplay>(), VariablesListContent.Standard);
            variablesList.SelectVariables(selectedVariables);
            // This is skipped on an empty list, where no item would be found at that point.
            if (variablesList.Items.Count > 0)
            {
                ((VariablesListViewItem)variablesList.GetItemAt(0, 0)).CheckBox.Enabled = false;
            }
            ShowSelectionCount();
        }

        private void ShowSelectionCount()
        {
            Collection<Guid> selectedVariables = SelectedVariables;
            // The resource format receives the current count, then the minimum, then the maximum.
            selectionCountLabel.Text = string.Format(Resources.SaveAsOMNNumOfVariablesMessage,
                selectedVariables.Count, MinimumSignals, MaximumSignals);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Collection<Guid> selectedVariables = SelectedVariables;
            // Because experiment time is always included, the count is at least one. Outside three
            // to six, the user is warned and the dialog stays open.
            if (selectedVariables.Count == 0 || selectedVariables.Count > MaximumSignals ||
                selectedVariables.Count < MinimumSignals)
            {
                TAMessageBox.Show(this, Text, string.Format(Resources.VariableSelectionErrorDialogueBoxContentOutOfRange,
                    MinimumSignals, MaximumSignals), MessageBoxIcon.Exclamation);

                return;
            }
            // Setting DialogResult closes a modally shown form with OK.
            DialogResult = DialogResult.OK;
        }

        private void variablesList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ShowSelectionCount();
        }
    }
}

/*
 * Dialog that collects baseline-subtraction settings: a baseline results file from a combo box,
 * the variables to process from a checkable list, the base variable type, add or subtract,
 * name-and-units or units-only matching, and a range limit. The Parameters property builds a fresh
 * BaselineSubtractionParameters from the controls on every read, and its setter pushes values back
 * into them. Most control changes refill the variable list from the chosen baseline file and ask
 * the view to rerun "AnalysisBaselineSubtraction", so the analysis tracks the settings live. The
 * Initializing flag silences that chain while the constructor adds files, selects the baseline and
 * fills the variables, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.Properties;

namespace Trios.Analysis
{
    public partial class BaselineSubtractionParametersForm : Form, IAnalysisInputParametersForm
    {
        #region Private Fields

        /// <summary>
        /// View that receives the "AnalysisBaselineSubtraction" command each time a setting
        /// changes.
        /// </summary>
        private readonly IAnalyseableView _view;
        /// <summary>
        /// Variable selection carried across list refills, so switching baseline file or match mode
        /// re-checks the same ids where they still exist. It starts as the caller's own list
        /// object, and the units-only dedupe in FillVariableList removes entries from whatever list
        /// it is given.
        /// </summary>
        private List<Guid> _lastSelectedVariableIds;

        /// <summary>
        /// Backing value for AnalysisPerformedOk, which also drives the OK button's Enabled state.
        /// </summary>
        private bool _analysisPerformedOk;

        #endregion

        #region Public Methods and Operators

        public BaselineSubtractionParametersForm(IAnalyseableView view, object manipulator,
            List<BaselineFileInformation> availableFiles,
            List<IVariableDisplay> availableVariables,
            BaselineSubtractionParameters parameters,
            IVariablePreferences variablePreferences)
        {
            try
            {
                // Initializing stays true until the finally block, so the CheckedChanged and
                // SelectedIndexChanged events raised while controls are set neither refill lists
                // nor run the analysis; the finally block clears it even if a step throws.
                Initializing = true;
                InitializeComponent();

                _view = view;
                Manipulator = manipulator;
                Preferences = variablePreferences;
                // Order matters: this setter runs before any file is in the combo box, so its
                // baseline selection finds nothing; FillFileList then adds the files, Baseline
                // selects the caller's file by Id, and only then is the variable list filled for
                // that file.
                Parameters = parameters;
                AvailableBaseLineFiles = availableFiles;
                AvailableVariables = availableVariables;
                _lastSelectedVariableIds = parameters.SelectedBaselineVariableIds;

                FillFileList();
                Baseline = parameters.BaseLine;
                FillVariableList(parameters.SelectedBaselineVariableIds);

                // Keep the caller's matching mode, which the list was filled for
                DoMatchNameAndUnits = parameters.DoMatchNameAndUnits;
                // Subscribed last, so the checks made by the initial fill do not reach the
                // units-clearing handler.
                variablesListView1.VariableCheckedChanged += variablesListView1_VariableCheckedChanged;
            }
            finally
            {
                Initializing = false;
            }
        }

        private IVariablePreferences Preferences { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// True only while the constructor runs; handlers and PerformAnalysis test it to skip
        /// refills and analysis runs.
        /// </summary>
        private bool Initializing { get; set; }

        private List<BaselineFileInformation> AvailableBaseLineFiles { get; set; }

        /// <summary>
        /// The file behind the current combo selection, or null when nothing is selected or the
        /// item is not a FileItem; setting it goes through SelectBaseline.
        /// </summary>
        private IResultsFile Baseline
        {
            get
            {
                IResultsFile results = null;
                if (comboBoxFile.SelectedIndex >= 0)
                {
                    FileItem fileItem = comboBoxFile.SelectedItem as FileItem;
                    if (fileItem != null)
                    {
                        results = fileItem.File;
                    }
                }

                return results;
            }
            set { SelectBaseline(value); }
        }

        private List<IVariableDisplay> AvailableVariables { get; set; }

        /// <summary>
        /// Built fresh from the list view's checked variables on each read, so every caller gets a
        /// new list.
        /// </summary>
        private List<Guid> SelectedVariableIds
        {
            get
            {
                VariableDisplayCollection selectedVariables = variablesListView1.GetSelectedVariables();
                return selectedVariables.Select(selectedVariable => selectedVariable.Id).ToList();
            }
        }

        /// <summary>
        /// Reads as Other when neither radio button is checked; setting Other unchecks both.
        /// </summary>
        private BaselineSubtractionBaseVariableType BaseVariableType
        {
            get
            {
                if (radioButtonTime.Checked)
                    return BaselineSubtractionBaseVariableType.Time;
                return radioButtonTemperature.Checked ? BaselineSubtractionBaseVariableType.Temperature : BaselineSubtractionBaseVariableType.Other;
            }
            set
            {
                radioButtonTime.Checked = value == BaselineSubtractionBaseVariableType.Time;

                radioButtonTemperature.Checked = value == BaselineSubtractionBaseVariableType.Temperature;
            }
        }

        /// <summary>
        /// The getter always yields Guid.Empty and the setter discards its value, so every
        /// parameters object built here carries an empty base variable.
        /// </summary>
        private Guid BaseVariable
        {
            get { return Guid.Empty; }
            set
            {
            }
        }

        /// <summary>
        /// Setting false checks Subtract, so exactly one of the pair ends up checked.
        /// </summary>
        private bool DoAdd
        {
            get { return radioButtonAdd.Checked; }
            set
            {
                radioButtonAdd.Checked = value;
                radioButtonSubtract.Checked = !value;
            }
        }

        /// <summary>
        /// True checks name-and-units matching, false checks units-only matching.
        /// </summary>
        private bool DoMatchNameAndUnits
        {
            get { return radioButtonNameAndUnits.Checked; }
            set
            {
                radioButtonNameAndUnits.Checked = value;
                radioButtonUnits.Checked = !value;
            }
        }

        private bool DoLimitToReferenceRange
        {
            get { return checkBoxLimitToRange.Checked; }
            set { checkBoxLimitToRange.Checked = value; }
        }

        public object Manipulator { get; private set; }

        /// <summary>
        /// Each read builds a new object from the current controls, leaves the active and
        /// equivalent id lists null, and calls GetVariablesToProcess on it with the form's
        /// available variables and preferences before returning it.
        /// </summary>
        public BaselineSubtractionParameters Parameters
        {
            get
            {
                var parameters = new BaselineSubtractionParameters
                    {
                        BaseLine = Baseline,
                        SelectedBaselineVariableIds = SelectedVariableIds,
                        SelectedActiveVariableIds = null,
                        EquivalentVariableIds = null,
                        BaseVariableType = BaseVariableType,
                        BaseVariable = BaseVariable,
                        DoAdd = DoAdd,
                        DoMatchNameAndUnits = DoMatchNameAndUnits,
                        DoLimitToReferenceRange = DoLimitToReferenceRange
                    };

                parameters.GetVariablesToProcess(AvailableVariables, Preferences);

                return parameters;
            }
            set
            {
                // A null value falls back to a default-constructed parameters object.
                BaselineSubtractionParameters parameters = value ?? new BaselineSubtractionParameters();


                Baseline = parameters.BaseLine;
                BaseVariable = parameters.BaseVariable;
                BaseVariableType = parameters.BaseVariableType;
                DoAdd = parameters.DoAdd;
                DoLimitToReferenceRange = parameters.DoLimitToReferenceRange;
                DoMatchNameAndUnits = parameters.DoMatchNameAndUnits;

                // During construction the list is filled explicitly once the file list exists, so
                // it is skipped here.
                if (!Initializing)
                {
                    FillVariableList(parameters.SelectedBaselineVariableIds);
                }
            }
        }

        /// <summary>
        /// The OK button is enabled only while this is true.
        /// </summary>
        public bool AnalysisPerformedOk
        {
            get { return _analysisPerformedOk; }
            set
            {
                _analysisPerformedOk = value;
                okButton.Enabled = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Does nothing; the variable list is refilled by the form's own event handlers.
        /// </summary>
        public void RefreshContents()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the view's baseline subtraction command with no argument; skipped while
        /// Initializing so the settings applied in the constructor don't each trigger a run.
        /// </summary>
        private void PerformAnalysis()
        {
            if (!Initializing)
            {
                _view.ExecuteCommand("AnalysisBaselineSubtraction", null);
            }
        }

        /// <summary>
        /// Adds one combo entry per distinct file Id and selects the entry whose file equals the
        /// BaseLine reported by the Parameters getter, which reads the current combo selection;
        /// when none matches, activeFileIndex stays 0 and the first entry is selected. Selecting
        /// raises comboBoxFile_SelectedIndexChanged, which does nothing while Initializing.
        /// </summary>
        private void FillFileList()
        {
            int activeFileIndex = 0;
            foreach (BaselineFileInformation record in AvailableBaseLineFiles)
            {
                AddFileItem(record.File);
                if (Parameters.BaseLine == record.File)
                {
                    activeFileIndex = comboBoxFile.Items.Count - 1;
                }
            }

            if (comboBoxFile.Items.Count > 0)
            {
                comboBoxFile.SelectedIndex = activeFileIndex;
            }
        }

        /// <summary>
        /// Files whose Id is already listed are skipped. The display name is the file name without
        /// folder or extension, e.g. "run1.tri" gives "run1", and is empty when the document has no
        /// file name.
        /// </summary>
        private void AddFileItem(IResultsFile file)
        {
            if (FindFileInList(file) == null)
            {
                string name = string.Empty;
                string fileName = file.Doc.FileName;
                if (!string.IsNullOrEmpty(fileName))
                {
                    name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                }

                comboBoxFile.Items.Add(new FileItem { Name = name, File = file });
            }
        }

        /// <summary>
        /// Matches entries by file Id rather than by reference, so another object for the same file
        /// still finds its entry; returns null when nothing matches.
        /// </summary>
        private FileItem FindFileInList(IResultsFile file)
        {
            FileItem foundFileInList = null;
            foreach (object item in comboBoxFile.Items)
            {
                FileItem reference = item as FileItem;
                if (reference != null)
                {
                    if (reference.File != null)
                    {
                        // A null file matches no entry.
                        if (file != null && file.Id == reference.File.Id)
                        {
                            foundFileInList = reference;
                            break;
                        }
                    }
                }
            }

            return foundFileInList;
        }

        /// <summary>
        /// Unlike FindFileInList this compares references, so it finds a record only for the exact
        /// IResultsFile object held in AvailableBaseLineFiles; null when absent.
        /// </summary>
        private BaselineFileInformation FindBaseline(IResultsFile file)
        {
            BaselineFileInformation record =
                AvailableBaseLineFiles.FirstOrDefault(@record => @record.File == file);
            return record;
        }

        /// <summary>
        /// Falls back to the first entry when the file is not listed, which includes a null file;
        /// with an empty combo box nothing is selected. A changed selection also raises
        /// comboBoxFile_SelectedIndexChanged.
        /// </summary>
        private void SelectBaseline(IResultsFile file)
        {
            if (comboBoxFile.Items.Count > 0)
            {
                FileItem item = FindFileInList(file);
                if (item != null)
                {
                    comboBoxFile.SelectedItem = item;
                }
                else
                {
                    comboBoxFile.SelectedIndex = 0;
                }
            }

            if (!Initializing)
            {
                // Refill with the remembered selection, since the candidates depend on the chosen
                // file.
                FillVariableList(_lastSelectedVariableIds);
            }
        }

        /// <summary>
        /// Builds the candidates from the chosen baseline file's variables, skipping
        /// Parameters.ActualBaseVariable. In name-and-units mode a candidate must share an Id with
        /// one of AvailableVariables; in units-only mode it must share current units with any of
        /// them. With no baseline or no matching record the list is filled empty.
        /// </summary>
        private void FillVariableList(List<Guid> variablesToSelect)
        {
            var availableVariables = new List<IVariableDisplay>();
            IResultsFile currentFile = Baseline;

            if (currentFile != null)
            {
                BaselineFileInformation baselineFileInfo = FindBaseline(currentFile);

                if (baselineFileInfo != null)
                {
                    Guid baseVariableId = Parameters.ActualBaseVariable;

                    foreach (IVariableDisplay variable in baselineFileInfo.AvailableVariables)
                    {
                        if (variable.Id != baseVariableId)
                        {
                            if (DoMatchNameAndUnits)
                            {
                                // If the variables must share the same name and units, only find variables with the baseline variable's name

                                if (AvailableVariables.Any(availableVariable => variable.Id == availableVariable.Id))
                                {
                                    availableVariables.Add(variable);
                                }
                            }
                            else
                            {
                                // Variable names don't have to match; only units and variable type.

                                if (AvailableVariables.Any(availableVariable => variable.GetCurrentUnits(Preferences, null) == availableVariable.GetCurrentUnits(Preferences, null)))
                                {
                                    availableVariables.Add(variable);
                                }
                            }
                        }
                    }
                }
            }

            // Example: selected ids A (°C), B (Pa), C (°C); for A the inner loop walks from the
            // end, removes C and leaves [A, B], so the earlier entry of each units group wins. Ids
            // VariablesManager cannot find are kept, and the removal edits the passed list itself.
            if (!DoMatchNameAndUnits)
            {
                // Be sure there are no duplicate units in the lists. Can't have them named the same either.
                for (int index = 0; index < variablesToSelect.Count; index++)
                {
                    Variable var = VariablesManager.Instance.FindVariable(variablesToSelect[index]);
                    if (var != null)
                    {
                        for (int index2 = variablesToSelect.Count - 1; index2 > index; index2--)
                        {
                            Variable var2 = VariablesManager.Instance.FindVariable(variablesToSelect[index2]);
                            if (var2 != null)
                            {
                                if (var2.GetCurrentUnits(Preferences, null) ==
                                    var.GetCurrentUnits(Preferences, null))
                                {
                                    variablesToSelect.RemoveAt(index2);
                                }
                            }
                        }
                    }
                }
            }


            FillVariableList(availableVariables, variablesToSelect);
        }

        /// <summary>
        /// Wraps each candidate for display, fills the list view with them, then checks the
        /// candidates whose ids appear in variablesToSelect, in that order; the unchecked, disabled
        /// and checked lists handed to Fill are all empty at that point.
        /// </summary>
        private void FillVariableList(IEnumerable<IVariableDisplay> variablesToAdd, IEnumerable<Guid> variablesToSelect)
        {
            var unchecked_items = new List<VariableWrapper>();
            var disabled_items = new List<VariableWrapper>();
            var variablesToCheck = variablesToAdd.Select(variable => new VariableWrapper(variable, Preferences, null)).ToList();
            var checkedVariables = new List<IVariableDisplay>();

            variablesListView1.Fill(variablesToCheck, unchecked_items, disabled_items, checkedVariables, VariablesListContent.Parameter);

            foreach (Guid variableId in variablesToSelect)
            {
                // Checked items are looked up among the variables added to the list, so ids missing
                // from it are silently dropped.
                checkedVariables.AddRange(variablesToAdd.Where(variable => variableId == variable.Id));
            }

            variablesListView1.SelectVariables(checkedVariables);

            // A lone candidate is checked automatically unless it is already the only checked
            // variable, and the last step disables the list so it stays that way; zero candidates
            // also leave the list disabled.
            if (variablesToCheck.Count == 1 && SelectedVariableIds.Count != 1)
            {
                variablesListView1.SelectVariables(new List<IVariableDisplay> { variablesToCheck[0].Variable });
            }

            // Remembered only after the checks are final, so later refills restore this selection.
            RememberSelectedVariables();

            variablesListView1.Enabled = variablesToCheck.Count > 1;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Refill before analysing so the analysis sees the new file's variables and the
        /// carried-over selection.
        /// </summary>
        private void comboBoxFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Initializing)
            {
                FillVariableList(_lastSelectedVariableIds);
                PerformAnalysis();
            }
        }

        private void variablesListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Initializing)
            {
                RememberSelectedVariables();
                PerformAnalysis();
            }
        }

        /// <summary>
        /// Only a newly checked variable in units-only mode can clash with others that share its
        /// units.
        /// </summary>
        private void variablesListView1_VariableCheckedChanged(object sender, VariableCheckedEventArgs e)
        {
            if (e.Checked && !DoMatchNameAndUnits)
            {
                ClearItemsWithSameUnits(e.Variable);

            }
        }

        /// <summary>
        /// Keeps the just-checked variable and the checked ones with different units, dropping the
        /// others with its units; ids VariablesManager cannot resolve are dropped too. Example: A
        /// (°C) and B (Pa) checked, user checks C (°C): kept [B, C], 2 differs from 3, so the list
        /// is re-checked with B and C and remembered.
        /// </summary>
        private void ClearItemsWithSameUnits(IVariableDisplay variableJustSelected)
        {
            // Check to see if there are selected items with the same units
            if (variablesListView1.Items.Count > 0 && !DoMatchNameAndUnits)
            {
                var selectedList = new VariableDisplayCollection();

                foreach (Guid variableId in SelectedVariableIds)
                {
                    Variable selectedVariable = VariablesManager.Instance.FindVariable(variableId);
                    if (selectedVariable != null)
                    {
                        if (selectedVariable.Id != variableJustSelected.Id)
                        {
                            if (selectedVariable.GetCurrentUnits(Preferences, null) != variableJustSelected.GetCurrentUnits(Preferences, null))
                            {
                                selectedList.Add(selectedVariable);
                            }
                        }
                        else
                        {
                            selectedList.Add(selectedVariable);
                        }
                    }
                }

                if (selectedList.Count != SelectedVariableIds.Count)
                {
                    variablesListView1.SelectVariables(selectedList);
                    RememberSelectedVariables();
                }
            }
        }

        /// <summary>
        /// Skipped when the list is empty, so a baseline with no usable variables does not wipe the
        /// remembered selection, and switching back to a file that has them restores it.
        /// </summary>
        private void RememberSelectedVariables()
        {
            if (variablesListView1.Items.Count > 0)
            {
                _lastSelectedVariableIds = SelectedVariableIds;
            }
        }

        /// <summary>
        /// CheckedChanged fires for the button losing the check and the one gaining it; reacting
        /// only to the checked one runs the analysis once per switch.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            var control = sender as RadioButton;

            if (control != null)
            {
                if (control.Checked)
                {
                    PerformAnalysis();
                }
            }
        }

        /// <summary>
        /// Runs on both checking and unchecking; PerformAnalysis itself skips during
        /// initialization.
        /// </summary>
        private void checkBoxLimitToRange_CheckedChanged(object sender, EventArgs e)
        {
            PerformAnalysis();
        }

        /// <summary>
        /// Shared by the base variable type and match mode buttons. Match mode decides the
        /// candidate filter and the units dedupe, and the refill reads Parameters, which includes
        /// the base variable type, so the list is refilled before analysing.
        /// </summary>
        private void radioButtonAffectsVariables_CheckedChanged(object sender, EventArgs e)
        {
            if (!Initializing)
            {
                var control = sender as RadioButton;

                if (control != null)
                {
                    if (control.Checked)
                    {
                        FillVariableList(_lastSelectedVariableIds);
                        PerformAnalysis();
                    }
                }
            }
        }

        /// <summary>
        /// The button's DialogResult is OK, so without setting None the dialog would close after
        /// the prompt; None keeps it open until at least one variable is checked.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (SelectedVariableIds.Count == 0)
            {
                TAMessageBox.Show(this, Resources.BaselineTitle, Resources.BaselineVariableSelectPrompt,
                                  MessageBoxIcon.Exclamation);
                DialogResult = DialogResult.None;
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        /// <summary>
        /// Combo box entry; ToString supplies the text the combo shows for it.
        /// </summary>
        private class FileItem
        {
            public override string ToString()
            {
                return Name;
            }
            public string Name { get; set; }
            public IResultsFile File { get; set; }
        }
    }
}

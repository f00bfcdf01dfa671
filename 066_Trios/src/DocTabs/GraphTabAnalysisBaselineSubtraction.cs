using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using System.Windows.Forms;
using Trios.Properties;
using CalroVex.CommonComponents.General;
using Trios.Analysis;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.DocTabs
{
    internal class GraphTabAnalysisBaselineSubtraction : GraphTabAnalysisMultiBase, IGraphTabAnalysisHelperVariables
    {
        readonly ProcedureTypeMatch[] _procedureTypeMatches;
        readonly InstrumentGeneral.ProcedureType[] _rampTypeMatchNeeded;
        /// <summary>
        /// Static, so it is shared by every graph tab; non-null only while a new analysis is being
        /// set up.
        /// </summary>
        static BaselineSubtractionParametersForm _parameterForm;
        /// <summary>
        /// False when the command was run with ready parameters; also passed on to later
        /// recalculations and to accepting the manipulation.
        /// </summary>
        private bool _showDialogs;

        public GraphTabAnalysisBaselineSubtraction(GraphTab graphTab)
            : base(graphTab)
        {
            // No procedure type groups or ramp type requirements are defined, so zones match
            // only on equal procedure types.
            _procedureTypeMatches = new ProcedureTypeMatch[0];
            _rampTypeMatchNeeded = new InstrumentGeneral.ProcedureType[0];
        }

        protected override ResultsDocUndoableAction Action => ResultsDocUndoableAction.BaselineSubtraction;

        /// <summary>
        /// Notification 12600 reports failures; 12602 is used to log a successful change.
        /// </summary>
        protected override ushort ExceptionNotificationNumber => 12600;

        protected override string ExceptionMessageFormat => Resources.BaselineFailed;

        #region Overridden methods
        public override string[] SupportedCommands => new string[] { "AnalysisBaselineSubtraction" };

        public override bool CanExecuteCommand(string command, out bool visible)
        {
            visible = true;

            if (command == "AnalysisBaselineSubtraction")
            {
                return CanPerformAnalysis(out visible);
            }

            return false;
        }

        public override void ExecuteCommand(string command, object param)
        {
            if (command == "AnalysisBaselineSubtraction")
            {
                PerformAnalysis(param);
            }
        }

        public void OnGraphVariablesChanged()
        {
            // see if the manipulator file is for baseline subtraction
            CurveManipulatorFile manipulatorFile = this.GraphTab.CurveManipulatorHelper.FindFileCurveManipulator();
            if (manipulatorFile != null)
            {
                if (manipulatorFile.ManipulationType == CurveManipulationType.Model)
                {
                    BaselineSubtractionParameters baselineParameters = manipulatorFile.Settings as BaselineSubtractionParameters;
                    if (baselineParameters != null)
                    {
                        // if yes check that our list of variables matches list from graph calling to make changes
                        List<IVariableDisplay> currentVariables = GetAvailableVariables();
                        List<Guid> selectedVariableIds = baselineParameters.SelectedBaselineVariableIds;
                        bool variablesAdded = false;
                        // Walks backwards so RemoveAt does not shift the indices still to be
                        // visited.
                        for (int i = selectedVariableIds.Count - 1; i >= 0; --i)
                        {
                            Guid variableId = selectedVariableIds[i];
                            bool currentVariablesContainsVariableId = false;
                            foreach (IVariableDisplay currentVariable in currentVariables)
                            {
                                if (currentVariable.Id == variableId)
                                {
                                    currentVariablesContainsVariableId = true;
                                    break;
                                }
                            }
                            // if they don't match then delete variable from selection list and variable.
                            if (!currentVariablesContainsVariableId)
                            {
                                selectedVariableIds.RemoveAt(i);
                                variablesAdded = true;
                            }
                        }
                        // Update changes if there were any
                        if (variablesAdded)
                        {
                            // Only removals set this flag; the loop never adds ids, so a true
                            // value means stale variables were pruned and the zones must be
                            // recalculated.
                            manipulatorFile.ChangeVariables(baselineParameters.SelectedActiveVariableIds, baselineParameters.ActualBaseVariable);
                            manipulatorFile.Settings = baselineParameters;
                            PerformAllZones(manipulatorFile, baselineParameters, null, Resources.BaselineTitle, true);
                        }
                    }
                }
            }
        }
        #endregion 

        #region Helper methods
        /// <summary>
        /// Groups procedure types that may be used as each other's baseline even when the types
        /// differ.
        /// </summary>
        class ProcedureTypeMatch
        {
            public ProcedureTypeMatch(InstrumentGeneral.ProcedureType[] matchingProcedureTypes)
            {
                MatchingProcedureTypes = matchingProcedureTypes;
            }

            public InstrumentGeneral.ProcedureType[] MatchingProcedureTypes { get; set; }
        }

        private bool CanPerformAnalysis(out bool visible)
        {
            // Visibility depends only on the host document being a thermal results file; the
            // returned value also requires that a usable baseline file is open.
            visible = GraphTab.HostDocument != null && GraphTab.HostDocument.Results.IsThermalResultsFile;
            bool showCommand = CanPerformAnalysis(null);
            if (showCommand)
            {
                // There must be at least 1 open document that contains a matching procedure, variable name and units for the feature to show up. 
                List<IVariableDisplay> displayedVariables = GetAvailableVariables();
                showCommand = AnyAvailableBaselineFiles(displayedVariables);
            }
            return showCommand;
        }

        /// <summary>
        /// Called after either of the baseline subtraction commands has been executed with the appropriate param value
        /// </summary>
        private void PerformAnalysis(object param)
        {
            // A live settings form means this command came from that form's own changes, so the
            // existing manipulator is updated rather than a new one created.
            if (null != _parameterForm)
            {
                // Changes have been made in the settings form, add them to the manipulator and re-calculate all zones
                CurveManipulatorFile manipulatorFile = _parameterForm.Manipulator as CurveManipulatorFile;
                CheckParameter.ForNull(manipulatorFile);
                if (manipulatorFile != null)
                {
                    var parameters = _parameterForm.Parameters;
                    manipulatorFile.ChangeVariables(parameters.SelectedActiveVariableIds, parameters.ActualBaseVariable);
                    manipulatorFile.Settings = _parameterForm.Parameters;
                    _parameterForm.AnalysisPerformedOk = PerformAllZones(manipulatorFile, _parameterForm.Parameters, _parameterForm, Resources.BaselineTitle, _showDialogs);
                }
            }
            else
            {
                // We are needing to start a new Baseline Subtraction analysis, set up our parameters.
                BaselineSubtractionParameters parameters = null;
                _showDialogs = true;
                // Check to see if we are running the command and whether it matches the default parameters
                if (param is BaselineSubtractionParameters)
                {
                    parameters = param as BaselineSubtractionParameters;
                    // Parameters passed in with the command run silently; they are only validated
                    // when their baseline file is among the available baselines.
                    _showDialogs = false;
                }

                // Add a manipulator
                CurveManipulator manipulatorFile = AddManipulatorIfRequired(ref parameters);
                if (manipulatorFile != null)
                {
                    try
                    {
                        if (CanPerformAnalysis(manipulatorFile))
                        {
                            manipulatorFile.UpdateCurveColor(true);
                            List<IVariableDisplay> variables = GetAvailableVariables();
                            var baselines = GetAvailableBaselineFiles(variables, parameters.BaseLine, out bool containsBaseLine);
                            bool validateParameters = false;
                            // With no dialog and a baseline that is not open or no longer matches,
                            // nothing is applied and the finally block rejects the manipulator.
                            if (_showDialogs || containsBaseLine)
                            {
                                validateParameters = true;

                                // Create a new Baseline Track Settings form
                                _parameterForm = new BaselineSubtractionParametersForm(GraphTab, manipulatorFile, baselines, variables, parameters, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences);

                                // Show the form and ensure an analysis is performed
                                _parameterForm.AnalysisPerformedOk = PerformAllZones(manipulatorFile, _parameterForm.Parameters, null, Resources.BaselineTitle, true);

                                if (_showDialogs)
                                {
                                    validateParameters = _parameterForm.ShowDialog() == DialogResult.OK;
                                }

                                if (validateParameters)
                                {
                                    var newParameters = _parameterForm.Parameters;
                                    // The undo entry is added before the manipulation is accepted,
                                    // so the accepted state can be reverted in one step.
                                    manipulatorFile.AddUndo(new ResultsDocCommand(ResultsDocUndoableAction.BaselineSubtraction, string.Empty), CurveManipulatorUndoableAction.None);
                                    _parameterForm = null;
                                    manipulatorFile.UpdateCurveColor();
                                    GraphTab.CurveManipulatorHelper.AcceptCurveManipulation(manipulatorFile, _showDialogs);
                                    LogBaselineNotification(newParameters);
                                    // Clear the manipulator variable so the rejection logic isn't used.
                                    manipulatorFile = null;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Always cleared, even on cancel or exception, so the next command starts
                        // a new analysis instead of being routed as a settings-form update.
                        _parameterForm = null;
                        // If the variable is not null at this point then remove it from our manipulator list. 
                        if (manipulatorFile != null)
                        {
                            GraphTab.CurveManipulatorHelper.RejectCurveManipulation(manipulatorFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs baseline subtraction and adds it to the pass curve manipulator
        /// </summary>
        protected override void Perform(IResultsZone zoneToProcess, CurveManipulator manipulator, object parameters, bool storeSettings)
        {
            BaselineSubtractionParameters baselineParameters = parameters as BaselineSubtractionParameters;
            if (baselineParameters != null && CanPerformAnalysis(manipulator) && GraphTab.HostDocument != null)
            {
                var oldCursor = MainApp.App.MainForm.Cursor;
                using (var docTransactions = Transaction.On(GraphTab.HostDocument))
                {
                    MainApp.App.MainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    // Mark this zone as the selected zone
                    var selectedZoneId = GraphTab.SelectedZoneId;
                    GraphTab.SelectedZoneId = zoneToProcess.Id;
                    using (var zoneTransactions = Transaction.On(zoneToProcess))
                    {
                        // Zones with no points are skipped but still count as processed, so they
                        // are not reported as failures.
                        if (zoneToProcess.Matrix.PointCount > 0)
                        {
                            // create the model
                            var model = AnalysisManager.Instance.Create(AnalysisModels.BaselineSubtraction) as BaselineSubtractionModel;
                            CheckParameter.ForNull(model);
                            if (model != null)
                            {
                                model.BaselineParameters = baselineParameters;
                                var xVariableId = model.BaselineParameters.ActualBaseVariable;
                                var variableIds = GetVariablesToProcess(baselineParameters);
                                if (this.ContainsAnyVariables(zoneToProcess, xVariableId, variableIds))
                                {
                                    // May be empty after ContainsAnyVariables pruned it, even
                                    // though that method only returns true when it found a match.
                                    if (variableIds.Count > 0)
                                    {
                                        if (GraphTab.AnalysisSetInputData(zoneToProcess.Id, model, xVariableId, baselineParameters.SelectedActiveVariableIds, false, false))
                                        {
                                            PerformModel(zoneToProcess, model, manipulator, baselineParameters.SelectedActiveVariableIds, parameters);
                                            StoreErrorMessage(model);
                                        }
                                        else
                                        {
                                            HandleSetInputDataError(model);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // return the selected zone back to its previous selection (this current zone may not have been passed into the procedure, can be loaded zone or view only zone)
                    GraphTab.SelectedZoneId = selectedZoneId;
                }
                // Restored after the document transaction is disposed, so the wait cursor also
                // covers the commit.
                MainApp.App.MainForm.Cursor = oldCursor;
            }
        }

        /// <summary>
        /// Ensures the passed zone contains the xVariableId and at least one with matching ids in variableIds
        /// </summary>
        private bool ContainsAnyVariables(IResultsZone zoneToProcess, Guid xVariableId, List<Guid> variableIds)
        {
            // Returns false at once if the zone lacks the x variable, and leaves variableIds
            // unchanged in that case.
            bool containsAny = false;
            // ensure it contains the xVariable
            if (zoneToProcess.Matrix.ContainsVariable(xVariableId))
            {
                //check for each variable in zone
                for (int i = variableIds.Count - 1; i >= 0; --i)
                {
                    Guid variableId = variableIds[i];
                    if (zoneToProcess.Matrix.ContainsVariable(variableId))
                    {
                        // Does not break, so every id is checked and every missing one is pruned.
                        containsAny = true;
                    }
                    else
                    {
                        variableIds.RemoveAt(i);
                    }
                }
            }

            return containsAny;
        }

        /// <summary>
        /// Notifies the log of the use of Baseline Subtraction feature.
        /// </summary>
        /// <param name="parameters">Parameters used for subtraction.</param>
        private void LogBaselineNotification(BaselineSubtractionParameters parameters)
        {
            string actionDescription = MakeActionDescription(parameters);
            // Nothing is logged when the description is empty.
            if (!string.IsNullOrEmpty(actionDescription))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Change, 12602, actionDescription);
            }
        }

        /// <summary>
        /// Gets a description of the analysis performed for baseline subtraction.
        /// </summary>
        /// <param name="parameters">The data used for the description.</param>
        /// <returns>Description of action.</returns>
        protected override string MakeActionDescription(object parameters)
        {
            var baselineParameters = parameters as BaselineSubtractionParameters;
            if (null != baselineParameters)
            {
                // Returns UndoBaselineNone when there is no baseline or no active variables, so
                // the log still records the change.
                if (baselineParameters.BaseLine != null && baselineParameters.SelectedActiveVariableIds.Count > 0)
                {
                    StringBuilder variableNames = new StringBuilder();
                    foreach (Guid variableId in baselineParameters.SelectedActiveVariableIds)
                    {
                        // Ids with no variable display are left out of the name list without an
                        // error.
                        IVariableDisplay variableDisplay = FindVariable(variableId);
                        if (variableDisplay != null)
                        {
                            if (variableNames.Length > 0)
                            {
                                // Separates names with the current culture's list separator, so
                                // the logged text follows the user's locale.
                                variableNames.Append(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                            }
                            variableNames.Append(variableDisplay.GetCurrentName(EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, "{0}"));
                        }
                    }
                    // The resource string is chosen by DoAdd; its arguments are the joined
                    // variable names and the baseline's full file name.
                    return string.Format(baselineParameters.DoAdd ? Resources.UndoBaselineAddition : Resources.UndoBaselineSubtraction, variableNames, baselineParameters.BaseLine.FullFileName);
                }
                else
                {
                    return Resources.UndoBaselineNone;
                }
            }
            // An empty string is returned for other parameter types, which LogBaselineNotification
            // treats as nothing to log.
            return string.Empty;
        }

        /// <summary>
        /// Get the variables to be processed by the use of the parameters.
        /// </summary>
        /// <param name="parameters">Contains variableIds of variables to be processed and flag for if name and units must match.</param>
        /// <returns>List of variableIds to process.</returns>
        private List<Guid> GetVariablesToProcess(BaselineSubtractionParameters parameters)
        {
            List<Guid> ids = new List<Guid>();
            var availableVariables = GetAvailableVariables();
            List<IVariableDisplay> variablesWithSettingsChanged = new List<IVariableDisplay>();
            // Without name matching, a graph variable qualifies when its current units equal those
            // of any selected baseline variable; for example, every variable shown in mW would
            // qualify when one selected baseline variable is in mW.
            if (!parameters.DoMatchNameAndUnits)
            {
                foreach (Guid variableId in parameters.SelectedBaselineVariableIds)
                {
                    var variable = GraphTabAnalysisMultiBase.FindVariable(variableId);
                    if (variable != null)
                    {
                        variablesWithSettingsChanged.Add(variable);
                    }
                }
            }
            foreach (IVariableDisplay graphVariable in availableVariables)
            {
                if (parameters.DoMatchNameAndUnits)
                {
                    if (parameters.SelectedBaselineVariableIds.Contains(graphVariable.Id))
                    {
                        ids.Add(graphVariable.Id);
                    }
                }
                else
                {
                    bool graphVariableFoundInChangedVariable = false;
                    foreach (IVariableDisplay changedVariable in variablesWithSettingsChanged)
                    {
                        if (graphVariable.GetCurrentUnits(EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences) ==
                            changedVariable.GetCurrentUnits(EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences))
                        {
                            graphVariableFoundInChangedVariable = true;
                            break;
                        }
                    }

                    if (graphVariableFoundInChangedVariable)
                    {
                        ids.Add(graphVariable.Id);
                    }
                }
            }

            return ids;
        }

        private CurveManipulator AddManipulatorIfRequired(ref BaselineSubtractionParameters parameters)
        {
            if (parameters == null)
            {
                parameters = new BaselineSubtractionParameters
                {
                    SelectedBaselineVariableIds = GraphTab.SelectedYVariablesId,
                    SelectedActiveVariableIds = GraphTab.SelectedYVariablesId,
                    EquivalentVariableIds = GraphTab.SelectedYVariablesId
                };
            }

            CurveManipulatorFile manipulatorFile = null;

            if (GraphTab.Graph != null)
            {
                // try and find it in the existing list
                manipulatorFile = GraphTab.CurveManipulatorHelper.FindFileCurveManipulator();
                if (manipulatorFile != null)
                {
                    // Do Nothing
                }
                else
                {
                    // try and add it if it doesn't exist - do this here so that we don't add it if the user cancels the dialog
                    manipulatorFile = GraphTab.CurveManipulatorHelper.AddFileManipulatorIfRequired();
                    if (manipulatorFile != null)
                    {
                        manipulatorFile.SaveAdjustedZoneY(parameters.SelectedBaselineVariableIds);
                    }
                }
            }
            if (manipulatorFile != null)
            {
                // An existing file manipulator is reused and given this analysis type and
                // settings, replacing whatever it held.
                manipulatorFile.ManipulationType = CurveManipulationType.Model;
                manipulatorFile.SubManipulationType = AnalysisModels.BaselineSubtraction;
                manipulatorFile.Settings = parameters;
            }
            return manipulatorFile;
        }

        /// <summary>
        /// Gets all available Baseline files given available variables.
        /// </summary>
        private List<BaselineFileInformation> GetAvailableBaselineFiles(List<IVariableDisplay> displayedVariables, IResultsFile checkBaseLine, out bool containsBaseLine)
        {
            List<BaselineFileInformation> list = new List<BaselineFileInformation>();
            // look through the open documents
            var documents = EuphylliaAppWrap.Instance.ResultsManager.GetDocuments();
            containsBaseLine = false;
            foreach (var doc in documents)
            {
                ResultsDoc results = doc as ResultsDoc;
                // We don't allow you to base off your self.
                if (results != null && results != GraphTab.HostDocument && results.Results != null)
                {
                    List<Guid> availableVariableIds = new List<Guid>();
                    bool matched = false;
                    // Look at each zone to see it it has a procedure that is use able.
                    foreach (IResultsZone zone in results.Results)
                    {
                        if (AnyMatchingProcedure(zone))
                        {
                            matched = true;

                            // add the unique ids onto our variable id list
                            List<Guid> variableIds = zone.Matrix.GetVariables();
                            foreach (Guid id in variableIds)
                            {
                                if (!availableVariableIds.Contains(id))
                                {
                                    availableVariableIds.Add(id);
                                }
                            }
                        }
                    }
                    // Check to see if we had any matching files.
                    if (matched)
                    {
                        // We want to show all data sets that have both the same units and the same variable name since there may be different spellings
                        List<IVariableDisplay> commonVariables = FindCommonVariables(availableVariableIds, displayedVariables);
                        if (commonVariables.Count > 0)
                        {
                            list.Add(new BaselineFileInformation(results.Results, commonVariables));
                            // The parameters' baseline counts only when its file is open and
                            // shares at least one variable unit with the graph.
                            if (checkBaseLine == results.Results)
                            {
                                // Flags that the parameters base line is included in the list so that we know to validate the parameters even when we are not showing the dialog.
                                containsBaseLine = true;
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Tells if there are any baseline files available.
        /// </summary>
        /// <returns>if any files are available.</returns>
        private bool AnyAvailableBaselineFiles(List<IVariableDisplay> displayedVariables)
        {
            bool any = false;
            // look through the open documents
            var documents = EuphylliaAppWrap.Instance.ResultsManager.GetDocuments();
            foreach (var doc in documents)
            {
                ResultsDoc results = doc as ResultsDoc;
                // We don't allow you to base off your self.
                if (results != null && results != GraphTab.HostDocument && results.Results != null)
                {
                    List<Guid> availableVariableIds = new List<Guid>();
                    bool matched = false;
                    // Look at each zone to see it it has a procedure that is use able.
                    foreach (IResultsZone zone in results.Results)
                    {
                        if (AnyMatchingProcedure(zone))
                        {
                            matched = true;

                            // add the unique ids onto our variable id list
                            List<Guid> variableIds = zone.Matrix.GetVariables();
                            foreach (Guid id in variableIds)
                            {
                                if (!availableVariableIds.Contains(id))
                                {
                                    availableVariableIds.Add(id);
                                }
                            }
                        }
                    }
                    // Check to see if we had any matching files.
                    if (matched)
                    {
                        // We want to show all data sets that have both the same units and the same variable name since there may be different spellings
                        List<IVariableDisplay> commonVariables = FindCommonVariables(availableVariableIds, displayedVariables);
                        if (commonVariables.Count > 0)
                        {
                            any = true;
                            break;
                        }
                    }
                }
            }
            return any;
        }

        /// <summary>
        /// Finds the common variables given the baselineAvailableVariableids and the displayed variables within a graph.
        /// </summary>
        /// <param name="baselineAvailableVariableIds">Baseline files available variables.</param>
        /// <param name="displayedVariables">Displayed variables within graph.</param>
        /// <returns>List of common variables between available and from the graph.</returns>
        private List<IVariableDisplay> FindCommonVariables(IEnumerable<Guid> baselineAvailableVariableIds, List<IVariableDisplay> displayedVariables)
        {
            var commonVariables = new List<IVariableDisplay>();
            IVariablePreferences preferences = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;
            foreach (Guid variableId in baselineAvailableVariableIds)
            {
                IVariableDisplay baselineVariable = FindVariable(variableId);
                if (baselineVariable != null)
                {
                    bool isVariableDisplayed = false;
                    // Does not break on a match; the result is the same either way, it only scans
                    // further.
                    foreach (var displayedVariable in displayedVariables)
                    {
                        if (baselineVariable.GetCurrentUnits(preferences) == displayedVariable.GetCurrentUnits(preferences))
                        {
                            isVariableDisplayed = true;
                        }
                    }
                    if (isVariableDisplayed)
                    {
                        commonVariables.Add(baselineVariable);
                    }
                }
            }
            return commonVariables;
        }

        /// <summary>
        /// Checks to see if the zone (baselineZone) has a matching procedure to our original test zone.
        /// </summary>
        private bool AnyMatchingProcedure(IResultsZone baselineZone)
        {
            bool matched = false;
            foreach (IResultsZone zone in GraphTab.HostDocument.Results)
            {
                if (MatchingProcedure(zone, baselineZone))
                {
                    matched = true;
                    break;
                }
            }
            return matched;
        }

        /// <summary>
        /// Matches when the procedure types are equal (ramp types must also agree for types listed
        /// in _rampTypeMatchNeeded), or when both types appear in one ProcedureTypeMatch group.
        /// </summary>
        private bool MatchingProcedure(IResultsZone originalZone, IResultsZone zone)
        {
            bool matched = false;
            if (originalZone.ProcedureType == zone.ProcedureType)
            {
                if (_rampTypeMatchNeeded.Contains(zone.ProcedureType))
                {
                    matched = originalZone.RampType == zone.RampType;
                }
                else
                {
                    matched = true;
                }
            }
            else
            {
                foreach (var match in _procedureTypeMatches)
                {
                    // if the second zone matches anyone of our list then we don't need to continue to look, but if the first is not of that type, the it it doesn't match.
                    if (match.MatchingProcedureTypes.Contains(zone.ProcedureType) && match.MatchingProcedureTypes.Contains(originalZone.ProcedureType))
                    {
                        matched = true;
                        break;
                    }
                }
            }

            return matched;
        }

        /// <summary>
        /// Y-axis variables that are user editable and present in the first curve's original
        /// matrix, each listed once.
        /// </summary>
        private List<IVariableDisplay> GetAvailableVariables()
        {
            List<IVariableDisplay> variableDisplays = new List<IVariableDisplay>();
            // first check Y axis variables
            foreach (CalroVex.CommonComponents.Graph.IAxis axis in GraphTab.Graph.YAxes)
            {
                foreach (IVariableDisplay variableDisplay in axis.DisplayedVariables)
                {
                    // Editability is judged against the first curve's original matrix only, so the
                    // graph must have at least one curve; an empty Curves list throws here.
                    if (GraphTab.Graph.Curves[0].OriginalResultsMatrix.IsVariableUserEditable(variableDisplay.Id))
                    {
                        AddYAxisVariablesToList(variableDisplay, variableDisplays);
                    }
                }
            }

            // Drop variables the original matrix does not hold; an editable flag alone does not
            // mean the data exists to subtract from.
            IEnumerable<IVariableDisplay> variableDisplaysNotInMatrix = variableDisplays.Where(rv => !GraphTab.Graph.Curves[0].OriginalResultsMatrix.ContainsVariable(rv.Id));
            List<IVariableDisplay> variableDisplaysNotInMatrixList = variableDisplaysNotInMatrix.ToList();
            foreach (var variable in variableDisplaysNotInMatrixList)
            {
                variableDisplays.Remove(variable);
            }
            return variableDisplays;
        }

        private void AddYAxisVariablesToList(IVariableDisplay variable, List<IVariableDisplay> variables)
        {
            // Duplicates are checked by reference equality unless IVariableDisplay defines its own
            // equality.
            if (!variables.Contains(variable))
            {
                variables.Add(variable);
            }
        }

        /// <summary>
        /// The command argument is ignored; true when any displayed Y-axis variable is user
        /// editable.
        /// </summary>
        protected override bool AnyVariablesUserEditable(string command)
        {
            bool any = false;

            // At least one variable on an Y value must be editable for this feature to use the graph variables
            foreach (CalroVex.CommonComponents.Graph.IAxis axis in GraphTab.Graph.YAxes)
            {
                // Does not break after a match; later axes are still scanned.
                if (axis.DisplayedVariables.Any(displayedVariable => AnyVariablesUserEditable(displayedVariable.Id)))
                {
                    any = true;
                }
            }
            return any;
        }

        /// <summary>
        /// The given manipulator is left out of the check for an existing one, so the analysis can
        /// recalculate through its own manipulator but not start when another is active.
        /// </summary>
        private bool CanPerformAnalysis(CurveManipulator manipulatorToIgnore)
        {
            // Blocked while updates are delayed, while another analysis or auto analysis is
            // running, on a file overlay, or on results that are not thermal.
            if (!GraphTab.DelayedUpdateEnabled && GraphTab.SupportsAnalysis && GraphTab.HostDocument != null && GraphTab.HostDocument.Results.IsThermalResultsFile &&
                !GraphTab.IsAnalysisOrAutoAnalysisActive && !GraphTab.IsFileOverlay)
            {
                bool any = GraphTab.CurveManipulatorHelper.GetAnyCurveManipulatorForFile(manipulatorToIgnore);
                if (!any)
                {
                    if (AnyVariablesUserEditable(string.Empty))
                        return true;
                }
            }
            return false;
        }
        #endregion
    }
}

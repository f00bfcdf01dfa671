/*
 * Applies a linear transform to the selected X variable or the single selected Y variable across
 * every displayed zone of the current results file. ExecuteCommand hands the X and Y commands to
 * PerformAnalysis. When no parameter form is held in the static field, PerformAnalysis builds
 * parameters, either from the command argument or from the last saved values, and gets a file
 * curve manipulator. It then shows the parameter form, or runs it directly without a dialog. While
 * that form is held, another call to PerformAnalysis runs PerformAllZones instead, which calls
 * Perform for each zone; Perform runs the linear transform model and writes results back through
 * PerformModel. Afterwards the manipulator is accepted, or it is rejected in the finally block,
 * and successful interactive runs keep their values in SavedParameters in display units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Variables;
using Trios.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.Properties;

namespace Trios.DocTabs
{
    /// <summary>
    /// Offsetting the Linear Transform
    /// </summary>
    internal class GraphTabAnalysisLinearTransform : GraphTabAnalysisMultiBase
    {
        /// <summary>
        /// Static, so it is shared by every instance. It is non-null only while PerformAnalysis
        /// holds a form, and that switches PerformAnalysis into its branch that re-runs all zones.
        /// It is cleared both after acceptance and in the finally block.
        /// </summary>
        private static LinearTransformParametersForm _parameterForm;
        /// <summary>
        /// It is true for interactive runs, where no parameters were passed with the command. Its
        /// value is passed as storeSettings to PerformAllZones and as the flag to
        /// AcceptCurveManipulation, so non-interactive runs never update SavedParameters.
        /// </summary>
        private bool _showDialogs;

        /// <summary>
        /// Gets or sets the saved parameters.
        /// </summary>
        /// <value>The saved parameters.</value>
        private List<double> SavedParameters { get; set; }

        /// <summary>
        /// Gets the actions.
        /// </summary>
        protected override ResultsDocUndoableAction Action
        {
            // The base PerformModel uses this to build the per-zone undo command.
            get { return ResultsDocUndoableAction.LinearTransform; }
        }

        /// <summary>
        /// Gets the ExceptionNotificationNumber.
        /// </summary>
        protected override UInt16 ExceptionNotificationNumber
        {
            get { return 12601; }
        }

        /// <summary>
        /// Gets the ExceptionMessageFormat.
        /// </summary>
        protected override string ExceptionMessageFormat
        {
            get { return Properties.Resources.LinearTransformFailed; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphTabAnalysisLinearTransform"/> class.
        /// </summary>
        /// <param name="graphTab">The graph tab.</param>
        public GraphTabAnalysisLinearTransform(GraphTab graphTab)
            : base(graphTab)
        {
        }

        /// <summary>
        /// Gets the supported commands.
        /// </summary>
        public override string[] SupportedCommands
        {
            // The plain command passes the base CanExecuteCommand check, but ExecuteCommand does
            // not act on it.
            get { return new[] { "AnalysisLinearTransform", "AnalysisLinearTransformX", "AnalysisLinearTransformY" }; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="param">The parameter.</param>
        /// <remarks>
        /// If the parameter has an instance of the settings-class the linear transform is performed without dialog,
        /// else it will load the last used settings.
        /// </remarks>
        public override void ExecuteCommand(string command, object param = null)
        {
            // Any other command, including the plain AnalysisLinearTransform, does nothing here.
            if (command == "AnalysisLinearTransformX" || command == "AnalysisLinearTransformY")
            {
                PerformAnalysis(command, param);
            }
        }

        /// <summary>
        /// Performs the analysis.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="param">The parameters</param>
        protected void PerformAnalysis(string command, object param)
        {
            // This branch is reached only while a form created further down is alive. It runs the
            // transform on all zones with the form's current values instead of building a new
            // manipulator.
            if( _parameterForm != null)
            {
                var manipulator = _parameterForm.Manipulator as CurveManipulatorFile;
                CheckParameter.ForNull(manipulator);
                if (manipulator != null)
                {
                    // The manipulator's settings are replaced first, so it carries the same
                    // parameters that PerformAllZones passes to each zone.
                    manipulator.Settings = _parameterForm.Parameters;
                    // The window title depends on the command. The outcome is stored on the form,
                    // and it is false when PerformAllZones showed an error message.
                    _parameterForm.AnalysisPerformedOk = PerformAllZones(manipulator, _parameterForm.Parameters, _parameterForm, IsXAxis(command) ? Resources.LinearTransformX : Resources.LinearTransformY, _showDialogs);
                }
            }
            else
            {
                LinearTransformParameters linearParameters = null;
                // This defaults to interactive mode. Only a parameter object of the right type
                // turns the dialog off.
                _showDialogs = true;                
                // A param of any other type is treated as absent, and the saved settings are
                // loaded instead.
                if (param is LinearTransformParameters)
                {
                    linearParameters = param as LinearTransformParameters;
                    IAxisConvert axisConvert = GetActiveAxisAndVariable(linearParameters, out var activeVariable) as IAxisConvert;
                    // Only SubtractValue2 is turned from display units into base units here. It is
                    // left as given if the selected axis has no IAxisConvert.
                    if (axisConvert != null)
                    {
                        // linearParameters is the same reference as param, so the caller's object
                        // is changed in place.
                        linearParameters.SubtractValue2 = axisConvert.DisplayValueToBaseValue(linearParameters.SubtractValue2, activeVariable.Id);
                    }
                    // With no dialog, _showDialogs stays false, so the values passed in are not
                    // saved as the last used settings.
                    _showDialogs = false;
                }
                // When linearParameters is still null, this creates it and fills it from the saved
                // settings through the ref argument.
                var manipulator = AddManipulatorIfRequired(command, ref linearParameters);

                // The manipulator is null when the graph is missing or no file manipulator could
                // be found or added, and then nothing happens.
                if (manipulator != null)
                {
                    LinearTransformParametersForm parameterForm = null;
                    try
                    {
                        // The new manipulator is passed as the one to ignore. Without that, its
                        // own existence would make the base check fail.
                        if (CanPerformAnalysis(command, manipulator))
                        {
                            manipulator.UpdateCurveColor(true);
                            // The saved range gives the bounds that the form is told about through
                            // MinValue and MaxValue.
                            var axisRange = manipulator.GetRangeSavedValues();

                            IAxis activeAxis = GetActiveAxisAndVariable(linearParameters, out var activeVariable);
                            // The form is kept in both the static field and a local. The field is
                            // cleared before the finally block runs, so the local is what lets the
                            // form still be disposed.
                            _parameterForm = parameterForm = new LinearTransformParametersForm(GraphTab, manipulator, activeVariable, activeAxis, linearParameters)
                            {
                                MinValue = axisRange.Min,
                                MaxValue = axisRange.Max,
                                ValueStorageType = GetValueStorageType(activeVariable.Id),
                                VariableOverrideCollection = null,
                            };

                            var execAnalysis = true;
                            if (_showDialogs)
                            {
                                // While this modal dialog is open, _parameterForm is set, so calls
                                // back into PerformAnalysis take the all-zones branch. Cancel
                                // leaves execAnalysis false, and the manipulator is then rejected.
                                execAnalysis = _parameterForm.ShowDialog() == DialogResult.OK;
                            }
                            else
                            {
                                // The form's analysis runs directly. execAnalysis is set to true
                                // whatever the form reports, so the manipulator is always accepted
                                // on this path.
                                _parameterForm.PerformAnalysis(true);
                                execAnalysis = true;
                            }

                            if (execAnalysis )
                            {
                                // store the action before the updated curve is added to the undo collection at the end of curve adjustment
                                manipulator.AddUndo(
                                    new ResultsDocCommand(ResultsDocUndoableAction.LinearTransform, string.Empty),
                                    CurveManipulatorUndoableAction.None);

                                // Clearing the field here means that any re-entry during
                                // acceptance starts a new run instead of re-running the form.
                                _parameterForm = null;
                                manipulator.UpdateCurveColor();

                                // Setting manipulator to null right afterwards is what keeps the
                                // finally block from rejecting it.
                                GraphTab.CurveManipulatorHelper.AcceptCurveManipulation(manipulator, _showDialogs);
                                // we are using this manipulator and shall not reject it below
                                manipulator = null;
                            }
                        }
                    }
                    finally
                    {
                        // This runs on success, cancel and exception alike, so the static field
                        // never outlives this call.
                        _parameterForm = null;
                        parameterForm?.Dispose();
                        // this will release the manipulator in case of a cancel
                        if (manipulator != null)
                        {
                            // The manipulator is still non-null here only when the analysis was
                            // not allowed, was cancelled or threw before acceptance.
                            GraphTab.CurveManipulatorHelper.RejectCurveManipulation(manipulator);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the active axis and variable.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="activeVariable">The active variable.</param>
        private IAxis GetActiveAxisAndVariable(LinearTransformParameters parameters, out IVariableDisplay activeVariable)
        {
            // This indexes the first selected Y variable, so it needs at least one.
            // CanPerformAnalysis demands exactly one selected Y variable before any run.
            Guid variableId = parameters.IsXAxis ? GraphTab.SelectedXVariableId : GraphTab.SelectedYVariablesId[0];
            activeVariable = FindVariable(variableId);
            return parameters.IsXAxis ? GraphTab.SelectedXAxis : GraphTab.SelectedYAxes[0];
        }

        /// <summary>
        /// Performs the specified zone to process.
        /// </summary>
        /// <param name="zoneToProcess">The zone to process.</param>
        /// <param name="manipulator">The manipulator.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="storeSettings">if set to <c>true</c> store settings.</param>
        protected override void Perform(IResultsZone zoneToProcess, CurveManipulator manipulator, object parameters, bool storeSettings)
        {
            // Parameters of any other type make this a no-op for the zone.
            var linearParameters = parameters as LinearTransformParameters;

            if (linearParameters != null &&
                CanPerformAnalysis(GetCommand(linearParameters.IsXAxis), manipulator) &&
                GraphTab.HostDocument != null)
            {
                // The cursor is restored in the outer finally block, even when the model throws.
                var savedCursor = MainApp.App.MainForm.Cursor;

                try
                {
                    // The outer transaction is on the document and the inner one is on the zone.
                    // Zones with no points are skipped inside the document transaction.
                    using (var transaction = Transaction.On(GraphTab.HostDocument))
                    {
                        // adjust all zones that is displayed in the graph
                        if (zoneToProcess.Matrix.PointCount > 0)
                        {
                            MainApp.App.MainForm.Cursor = Cursors.WaitCursor;

                            // remember which zone that is selected
                            var savedZoneId = GraphTab.SelectedZoneId;

                            // The selected zone is switched temporarily so that
                            // AnalysisSetInputData works on this zone. The inner finally block
                            // restores the earlier selection.
                            GraphTab.SelectedZoneId = zoneToProcess.Id;
                            try
                            {
                                using (var transaction2 = Transaction.On(zoneToProcess))
                                {
                                    var linearTransformModel =
                                        AnalysisManager.Instance.Create(AnalysisModels.LinearTransform) as LinearTransformModel;
                                    CheckParameter.ForNull(linearTransformModel);

                                    if (linearTransformModel != null)
                                    {
                                        linearTransformModel.LinearTransformParameters = linearParameters;

                                        // need original point number and the original value 
                                        var originalPointIndex = GraphTab.SelectedXVariableId;
                                        // This is the column being transformed: the X variable for
                                        // an X transform, otherwise the first selected Y variable.
                                        var originalValueIndex = linearParameters.IsXAxis ? GraphTab.SelectedXVariableId : GraphTab.SelectedYVariablesId[0];

                                        var originalValueIndexes = new List<Guid>() { originalValueIndex };
                                        // The model takes the storage type of this zone's column,
                                        // which may differ between zones.
                                        linearTransformModel.ValueStorageType = zoneToProcess.Matrix.GetColumnStorageType(originalValueIndex);
                                        // set input data and if successful perform analysis
                                        if (
                                            GraphTab.AnalysisSetInputData(zoneToProcess.Id, linearTransformModel,
                                                originalPointIndex, originalValueIndexes, false, false))
                                        {
                                            var genVarList = new List<Guid>()
                                            {
                                                linearParameters.IsXAxis ? GraphTab.SelectedXVariableId :
                                                                           GraphTab.SelectedYVariablesId[0],
                                            };

                                            // PerformModel returns false only when the model
                                            // cannot run, after it has shown a warning. In that
                                            // case no error is recorded and nothing is saved.
                                            if (PerformModel(
                                                zoneToProcess,
                                                linearTransformModel,
                                                manipulator,
                                                genVarList,
                                                parameters))
                                            {
                                                // remember the parameters 
                                                if (!StoreErrorMessage(linearTransformModel) &
                                                    storeSettings)
                                                {
                                                    SaveSettings(linearParameters);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A registered input error becomes the fatal message.
                                            // PerformAllZones then stops at the next zone and
                                            // shows the message.
                                            HandleSetInputDataError(linearTransformModel);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // reset the selected zone
                                GraphTab.SelectedZoneId = savedZoneId;
                            }
                        }
                    }
                }
                finally
                {
                    MainApp.App.MainForm.Cursor = savedCursor;
                }
            }
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        /// <param name="linearParameters">The linear parameters.</param>
        private void SaveSettings(LinearTransformParameters linearParameters)
        {
            // The axis and variable are chosen by the parameters' IsXAxis flag, so X and Y runs
            // share one SavedParameters list.
            var axis = GetActiveAxisAndVariable(linearParameters, out var variableDisplay);
            IAxisConvert axisConvert = axis as IAxisConvert;

            List<double> values = linearParameters.GetValues();

            // Values are kept in display units, and LoadSettings converts them back to base units.
            // For example, if the axis shows base 0.5 as 500, then 500 is stored.
            if (axisConvert != null)
            {
                for (var i = 0; i < values.Count; i++)
                {
                    values[i] = axisConvert.BaseValueToDisplayValue(values[i], variableDisplay.Id);
                }
            }

            // This replaces the whole list, so only the latest successful interactive run is
            // remembered.
            this.SavedParameters = values;
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        /// <param name="linearParameters">The linear parameters.</param>
        private void LoadSettings(LinearTransformParameters linearParameters)
        {
            // The copy keeps the conversion below from changing SavedParameters. With nothing
            // saved yet, the default values also go through the display-to-base conversion.
            List<double> values = new List<double>(this.SavedParameters ?? LinearTransformParameters.GetDefaultValues());

            var axis = GetActiveAxisAndVariable(linearParameters, out var variableDisplay);
            IAxisConvert axisConvert = axis as IAxisConvert;

            if (axisConvert != null)
            {
                for (var i = 0; i < values.Count; i++)
                {
                    values[i] = axisConvert.DisplayValueToBaseValue(values[i], variableDisplay.Id);
                }
            }

            // The converted values are written onto the parameters that AddManipulatorIfRequired
            // goes on to use.
            linearParameters.SetValues(values);
        }

        /// <summary>
        /// Makes the action description.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected override string MakeActionDescription(object parameters)
        {
            // This builds the undo text for each zone. Parameters of any other type give an empty
            // string.
            var lt = parameters as LinearTransformParameters;
            if (lt != null)
            {
                var resourceString = lt.IsXAxis ? Properties.Resources.UndoLinearTransformX : Resources.UndoLinearTransformY;
          
                IVariableDisplay activeVariable;
                IAxis activeAxis = GetActiveAxisAndVariable(lt, out activeVariable);
                IAxisConvert axisConvert = activeAxis as IAxisConvert;
                var value1 = lt.SubtractValue1;
                var multiplier = lt.Multiplier;
                var divisor = lt.Divisor;
                var value2 = lt.SubtractValue2;

                // All four numbers shown, including the multiplier and the divisor, go through the
                // same base-to-display conversion for the active variable.
                if (axisConvert != null)
                {
                    // The selected variable of the axis is used for the conversion.
                    Guid variableId = activeVariable.Id;
                    value1 = axisConvert.BaseValueToDisplayValue(value1, variableId);
                    multiplier = axisConvert.BaseValueToDisplayValue(multiplier, variableId);
                    divisor = axisConvert.BaseValueToDisplayValue(divisor, variableId);
                    value2 = axisConvert.BaseValueToDisplayValue(value2, variableId);
                }

                // The values are placed into the equation format in this order: SubtractValue1,
                // Multiplier, Divisor, SubtractValue2. Each is formatted with the current UI
                // culture.
                var eq = string.Format(Properties.Resources.LinearTransformEquation, 
                                       value1.ToString(CultureInfo.CurrentCulture),
                                       multiplier.ToString(CultureInfo.CurrentCulture),
                                       divisor.ToString(CultureInfo.CurrentCulture),
                                       value2.ToString(CultureInfo.CurrentCulture));
                // The equation is then placed into the X or Y undo wording, chosen by IsXAxis.
                return string.Format(resourceString, eq);            
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds the manipulator if required.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameters">The settings</param>
        /// <returns>the added manipulator</returns>
        private CurveManipulator AddManipulatorIfRequired(string command, ref LinearTransformParameters parameters)
        {
            // No parameters were passed, so new ones are built for the command's axis and filled
            // from the last saved values.
            if (parameters == null)
            {
                parameters = new LinearTransformParameters()
                {
                    IsXAxis = IsXAxis(command)
                };
                LoadSettings(parameters);
            }

            CurveManipulatorFile manipulator = null;

            if (GraphTab.Graph != null)
            {
                // look if we already have a curve manipulator for the file
                manipulator = GraphTab.CurveManipulatorHelper.FindFileCurveManipulator();

                // An existing file manipulator is reused as it is, without saving the adjusted
                // zone for the selected variable again.
                if (manipulator != null)
                {
                }
                else
                {
                    // if not, add one
                    manipulator = GraphTab.CurveManipulatorHelper.AddFileManipulatorIfRequired();
                    // A newly added manipulator first saves the adjusted zones for the one
                    // variable this transform will change.
                    if (manipulator != null)
                    {
                        var variableId = new List<Guid>();
                        if (parameters.IsXAxis)
                        {
                            variableId.Add(GraphTab.SelectedXVariableId);
                        }
                        else
                        {
                            variableId.Add(GraphTab.SelectedYVariablesId[0]);
                        }
                        manipulator.SaveAdjustedZoneY(variableId);
                    }
                }
            }

            if (manipulator != null)
            {
                manipulator.ManipulationType = CurveManipulationType.Model;
                manipulator.SubManipulationType = AnalysisModels.LinearTransform;
                // From here on the command decides the axis, overriding any IsXAxis value carried
                // by passed-in parameters.
                parameters.IsXAxis =  IsXAxis(command);
                // The X variable is copied only when the X column itself is being transformed.
                manipulator.DoCopyXVariable = parameters.IsXAxis;

                manipulator.Settings = parameters;
            }

            return manipulator;
        }

        /// <summary>
        /// Determines whether [is x axis] [the specified command].
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>
        ///   <c>true</c> if [is x axis] [the specified command]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsXAxis(string command)
        {
            // Only the exact X command counts as X. The Y command, the plain command and any other
            // string count as Y.
            return command == "AnalysisLinearTransformX";
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <param name="isXAxis">if set to <c>true</c> [is x axis].</param>
        private static string GetCommand(bool isXAxis)
        {
            // This is the inverse of IsXAxis. Perform uses it to re-check for each zone whether
            // the analysis is allowed for the axis in the parameters.
            return isXAxis ? "AnalysisLinearTransformX" : "AnalysisLinearTransformY";
        }

        protected override bool AnyVariablesUserEditable(string command)
        {
            // The check uses only the variable that this command would change, looked up across
            // the displayed non-special curves.
            return AnyVariablesUserEditable(IsXAxis(command) ? GraphTab.SelectedXVariableId : GraphTab.SelectedYVariablesId[0]);
        }

        /// <summary>
        /// Determine if we can perform analysis.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="manipulatorToIgnore">The manipulator to ignore.</param>
        /// <returns>true if we can</returns>
        protected override bool CanPerformAnalysis(string command, CurveManipulator manipulatorToIgnore)
        {
            // The base checks come first: no delayed update, a thermal results file, no active
            // analysis or overlay, exactly one selected Y variable and no other manipulator.
            var canPerformAnalysis = base.CanPerformAnalysis(command, manipulatorToIgnore);
            if (canPerformAnalysis)
            {
                // only do linear transform if the axis scale is known
                if (IsXAxis(command))
                {
                    // Even when the base checks pass, the transform is refused until the target
                    // axis has a calculated scale.
                    canPerformAnalysis = GraphTab.SelectedXAxis.ScaleCalculated;
                }
                else
                {
                    canPerformAnalysis = GraphTab.SelectedYAxes[0].ScaleCalculated;
                }
            }

            return canPerformAnalysis;
        }
    }
}

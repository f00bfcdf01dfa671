using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using Trios.Analysis;

namespace Trios.DocTabs
{
    /// <summary>
    /// Base for graph-tab analyses that rerun one model over every zone of the file shown in the
    /// graph, write the results back into each zone's matrix and report errors after all zones are
    /// done.
    /// </summary>
    internal abstract class GraphTabAnalysisMultiBase : IGraphTabAnalysisHelper
    {
        /// <summary>
        /// Gets the action.
        /// </summary>
        protected abstract ResultsDocUndoableAction Action { get; }

        /// <summary>
        /// Gets the exception notification number.
        /// </summary>
        protected abstract ushort ExceptionNotificationNumber { get; }

        /// <summary>
        /// Gets the exception message format.
        /// </summary>
        protected abstract string ExceptionMessageFormat { get; }

        /// <summary>
        /// Gets the supported commands.
        /// </summary>
        public abstract string[] SupportedCommands { get; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="param">The parameter.</param>
        public abstract void ExecuteCommand(string command, object param = null);

        /// <summary>
        /// Performs the specified zone to process.
        /// </summary>
        /// <param name="zoneToProcess">The zone to process.</param>
        /// <param name="manipulator">The manipulator.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="storeSettings">if set to <c>true</c> store settings.</param>
        protected abstract void Perform(IResultsZone zoneToProcess, CurveManipulator manipulator, object parameters, bool storeSettings);

        /// <summary>
        /// Makes the action description.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected abstract string MakeActionDescription(object parameters);

        /// <summary>
        /// Determines whether [is any variables user editable] [the specified command].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is any variables user editable] [the specified command]; otherwise, <c>false</c>.
        /// </returns>
        protected abstract bool AnyVariablesUserEditable(string command);

        /// <summary>
        /// Gets the graph.
        /// </summary>
        protected GraphTab GraphTab { get; private set; }

        /// <summary>
        /// Set to the first fatal error only; once it is non-empty the zone loop in PerformAllZones
        /// stops.
        /// </summary>
        private string FatalErrorMessage { get; set; }
        /// <summary>
        /// Collects non-fatal calculation errors from all zones, joined by newlines, with a message
        /// skipped when it equals the whole text collected so far.
        /// </summary>
        private string CalculationErrorMessage { get; set; }

        protected GraphTabAnalysisMultiBase(GraphTab graphTab)
        {
            this.GraphTab = graphTab;
        }

        /// <summary>
        /// Determines whether this instance [can perform analysis] the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        /// <returns>
        ///   <c>true</c> if this instance [can perform analysis] the specified command; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanPerformAnalysis(string command, out bool visible)
        {
            // The command is only shown for thermal results files; a tab with no host document
            // hides it.
            visible = GraphTab.HostDocument != null && GraphTab.HostDocument.Results.IsThermalResultsFile;
            if (visible)
            {
                // The null manipulator means that any curve manipulator already on the file blocks
                // the analysis.
                return CanPerformAnalysis(command, null);
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance can execute the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute command] the specified command; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanExecuteCommand(string command, out bool visible)
        {
            // Commands this helper does not handle are reported as visible but not executable.
            visible = true;

            if (this.SupportedCommands.Contains(command))
            {
                return CanPerformAnalysis(command, out visible);
            }

            return false;
        }

        /// <summary>
        /// Calculation all zones of the current file.
        /// </summary>
        /// <param name="manipulator">The manipulator.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="parameterForm">The parameter form.</param>
        /// <param name="title">The title.</param>
        /// <param name="storeSettings">if settings are to be stored</param>
        /// <returns><c>true</c> if calculation succeeded</returns>
        protected bool PerformAllZones(CurveManipulator manipulator, object parameters, Form parameterForm, string title, bool storeSettings)
        {
            // Both messages are cleared so errors from an earlier run are not shown again.
            this.FatalErrorMessage = string.Empty;
            this.CalculationErrorMessage = string.Empty;
            if (GraphTab.HostDocument != null)
            {
                // Kept outside the try so the finally block can unlock even if LockGraph throws;
                // UnlockGraph is then given null.
                IGraphLock graphLock = null;
                try
                {
                    // stop delayed updates on the graph
                    graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Lock);

                    // If the lock cannot be taken nothing is processed and, with no error stored,
                    // the method reports success.
                    if (graphLock != null)
                    {
                        // One transaction on the document wraps all zones so their changes are
                        // grouped together.
                        using (var transaction = Transaction.On(GraphTab.HostDocument))
                        {
                            // restore all zones that we have adjusted previously
                            manipulator.RestoreAdjustedZoneAll();

                            // perform analysis on all zones
                            foreach (var zone in GraphTab.HostDocument.Results)
                            {
                                // After a fatal error no further zones are processed.
                                if (string.IsNullOrEmpty(this.FatalErrorMessage))
                                {
                                    // process the zone 
                                    if (this.GraphTab.Graph.Curves.Contains(zone.Matrix))
                                    {
                                        // try to find an adjusted version of this zone
                                        var zoneToAdjust = manipulator.FindAdjustedZone(zone);
                                        // Zones with no adjusted copy in the manipulator are
                                        // skipped.
                                        if (zoneToAdjust != null)
                                        {
                                            Perform(zoneToAdjust, manipulator, parameters, storeSettings);
                                        }
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // ExceptionMessageFormat is expected to hold one placeholder for the exception
                    // text.
                    var messageToUser = string.Format(this.ExceptionMessageFormat, ex.Message);

                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, this.ExceptionNotificationNumber, messageToUser, ex);
                    // Storing the message makes ShowErrorMessage show it and PerformAllZones
                    // return false.
                    this.FatalErrorMessage = messageToUser;
                }
                finally
                {
                    GraphTab.UnlockGraph(graphLock);
                }
            }
            
            // Returns true only when neither a fatal nor a calculation error was stored.
            return !ShowErrorMessage(parameterForm, title);
        }

        /// <summary>
        /// Performs the model.
        /// </summary>
        /// <param name="zoneToProcess">The zone to process.</param>
        /// <param name="model">The model.</param>
        /// <param name="manipulator">The manipulator.</param>
        /// <param name="variableIds">The variable ids.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        /// true if the model could be run
        /// </returns>
        protected bool PerformModel(IResultsZone zoneToProcess, AnalysisModel model, CurveManipulator manipulator, List<Guid> variableIds, object parameters)
        {
            // A model that cannot run shows its own warning; the caller gets false and the zone is
            // left unchanged.
            if (!model.CanRun)
            {
                // show model error
                TAMessageBox.Show(GraphTab, model.ErrorTitle, model.ErrorMessage, MessageBoxIcon.Warning);
                return false;
            }
        
            // Runs synchronously so the output zone is complete before it is read below.
            model.Start(AnalysisModelThreading.SameThread);
        
            // Only the first output zone is copied back.
            if (model.OutputZoneIds.Count > 0)
            {
                var modelResultZone = model.GetOutputZone(model.OutputZoneIds[0]);
                var pointCount = modelResultZone.Matrix.PointCount;
                if (pointCount > 0)
                {
                    // we create the output values up front to double the performance, turns out that allocation a relative large amount of memory
                    // with "new" is the primary fault
                    var newColumnValues = new List<double[]>();
        
                    // gather it all
                    var builtGoodVariableList = new List<Guid>();
                    // Column 0 of the buffered read is always the original point number; the
                    // requested variables follow from column 1, in the same order as
                    // builtGoodVariableList.
                    var originalYVariables = new List<Guid>() { AnalysisVariableConstants.OriginalPointNumber };
        
                    for (int i = 0; i < variableIds.Count; i++)
                    {
                        if (modelResultZone.Matrix.ContainsVariable(variableIds[i]))
                        {
                            // Each buffer holds 1000 points, the same block size passed to
                            // BufferedResultsAccess, and the write below flushes when that count
                            // is reached.
                            newColumnValues.Add(new double[1000]);
                            builtGoodVariableList.Add(variableIds[i]);
                            originalYVariables.Add(variableIds[i]);
                        }
                    }
        
                    // Nothing is written and no undo entry is added when the output has none of
                    // the requested variables.
                    if (builtGoodVariableList.Count > 0)
                    {
                        var writeBackStartPoint = 0;
                        var pointCountLastBuffered = 0;
                        var isFirstValue = true;
                        // -1 and isFirstValue mark that no row has been read yet, so the first row
                        // only sets the write start.
                        var lastOrigPointNumber = -1;
        
                        BufferedResultsAccess bufferedAccess =
                            new BufferedResultsAccess(modelResultZone.Matrix, originalYVariables, 0, 1000);
        
                        using (var transaction = Transaction.On(zoneToProcess))
                        {
                            // this is a lot of data to read out from all sorts of curves to put in one place :(
                            // ok, to handle large files buffering is used. This reads in x points at a time to reduce overhead.
                            // 
                            // NOTE: The AA analysis models never create rows for things we do not have data for, so each row in the 
                            //       result are valid and needs to be written
                            while (!bufferedAccess.AllPointsProcessed)
                            {
                                bufferedAccess.LoadValues();
        
                                for (int bufferIndex = 0; bufferIndex < bufferedAccess.BufferedPointCount; bufferIndex++)
                                {
                                    // The original point number is the row index in zoneToProcess
                                    // where this output value belongs.
                                    int origPointNumber = (int)bufferedAccess.GetValue(0, bufferIndex);
        
                                    // we need to write all ranges, even if there are "holes" since some of the existing results may already have been updated
                                    if ((!isFirstValue && origPointNumber > (lastOrigPointNumber + 1)) || (pointCountLastBuffered == 1000))
                                    {
                                        StoreValues(zoneToProcess, newColumnValues, writeBackStartPoint, pointCountLastBuffered, builtGoodVariableList);
                                        writeBackStartPoint = origPointNumber;
                                        pointCountLastBuffered = 0;
                                    }
                                    else
                                    {
                                        if (isFirstValue)
                                        {
                                            writeBackStartPoint = origPointNumber;
                                        }
                                    }
        
                                    // Later rows always go through the gap test above.
                                    isFirstValue = false;
                                    lastOrigPointNumber = origPointNumber;
        
                                    for (int curveIndex = 0; curveIndex < builtGoodVariableList.Count; curveIndex++)
                                    {
                                        // The index is offset by one because column 0 holds the
                                        // original point number.
                                        var newValue = bufferedAccess.GetValue(curveIndex + 1, bufferIndex);
                                        // NOTE: Even though the AA model may have calculated more points than we initially had we only care about
                                        //       the point that corresponds to an original point we have in our results
                                        newColumnValues[curveIndex][pointCountLastBuffered] = newValue;
                                    }
        
                                    pointCountLastBuffered++;
                                }
        
                                // Moves on to the next 1000-point block; LoadValues at the top of
                                // the loop reads it.
                                bufferedAccess.NextBlock();
                            }
        
                            // flush the last cached data we gathered
                            if (pointCountLastBuffered > 0)
                            {
                                // The last run is shorter than a full buffer and is not written
                                // inside the loop.
                                StoreValues(zoneToProcess, newColumnValues, writeBackStartPoint, pointCountLastBuffered, builtGoodVariableList);
                            }
                        }
        
                        // perform undo action
                        manipulator.AddUndo(
                            GraphTab.GetResultsDocCommand(null, zoneToProcess.Name, this.Action, MakeActionDescription(parameters), null, null),
                            CurveManipulatorUndoableAction.AdjustData);
        
                        // Selected points are refreshed so they show the changed values.
                        var curveSelection = this.GraphTab.Graph.CurveSelection;
                        if (curveSelection != null && curveSelection.AnyPointsSelected)
                        {
                            curveSelection.ForceUpdateSelectedPoints();
                        }
                    }
                }
            }
        
            // True means the model ran, even when no values were written.
            return true;
        }

        /// <summary>
        /// Writes pointCount values from each buffer, starting at row startPointNumber. Variables
        /// missing from the target zone are skipped, and the index keeps values and variableIds
        /// matched.
        /// </summary>
        private void StoreValues(IResultsZone zoneToProcess, List<double[]> values, int startPointNumber, int pointCount, List<Guid> variableIds)
        {
            for (var variableIndex = 0; variableIndex < variableIds.Count; variableIndex++)
            {
                var variableId = variableIds[variableIndex];
                // see if it has this variable, if it doesn't we just go to the next
                if (zoneToProcess.Matrix.ContainsVariable(variableId))
                {
                    zoneToProcess.Matrix.SetValues(zoneToProcess.Matrix.GetVariableIndex(variableId), startPointNumber, pointCount, values[variableIndex]);
                }
            }
        }

        /// <summary>
        /// Any variables in the graph is user editable.
        /// </summary>
        /// <param name="variableId">The variable name.</param>
        /// <returns></returns>
        protected bool AnyVariablesUserEditable(Guid variableId)
        {
            // find variables we have
            return this.GraphTab.Graph.Curves.Any(item => !item.IsSpecialCurve && item.OriginalResultsMatrix != null && item.OriginalResultsMatrix.IsVariableUserEditable(variableId));
        }

        /// <summary>
        /// Gets the storage type of the specified variable in the displayed zones.
        /// </summary>
        /// <param name="variableId">The variable identifier.</param>
        /// <returns>
        ///   The storage type of the first displayed zone holding the variable.
        /// </returns>
        protected ValueStorageType GetValueStorageType(Guid variableId)
        {
            // F64 is returned when no displayed zone holds the variable.
            ValueStorageType storageType = ValueStorageType.F64;
            foreach (var zone in this.GraphTab.HostDocument.Results)
            {
                if (this.GraphTab.Graph.Curves.Contains(zone.Matrix) && zone.Matrix.ContainsVariable(variableId))
                {
                    storageType = zone.Matrix.GetColumnStorageType(variableId);
                    // Only the first displayed zone holding the variable decides the type.
                    break;
                }
            }

            return storageType;
        }

        #region Internal methods

        /// <summary>
        /// Determine if we can perform analysis.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="manipulatorToIgnore">The manipulator to ignore.</param>
        /// <returns>true if we can</returns>
        protected virtual bool CanPerformAnalysis(string command, CurveManipulator manipulatorToIgnore)
        {
            // Not allowed while delayed updates are enabled.
            if (!GraphTab.DelayedUpdateEnabled)
            {
                if (GraphTab.SupportsAnalysis && GraphTab.HostDocument != null && GraphTab.HostDocument.Results.IsThermalResultsFile )
                {
                    // Needs an idle tab with no file overlay, a selected X variable and exactly
                    // one Y variable.
                    if (!GraphTab.IsAnalysisOrAutoAnalysisActive &&
                        !GraphTab.IsFileOverlay && 
                        GraphTab .SelectedXVariableId != Guid.Empty && 
                        GraphTab.SelectedYVariablesId.Count == 1)
                    {
                        // Any other manipulator on the file blocks the analysis;
                        // manipulatorToIgnore lets the caller's own manipulator pass.
                        var anyManipulator = GraphTab.CurveManipulatorHelper.GetAnyCurveManipulatorForFile(manipulatorToIgnore);
                        if (!anyManipulator)
                        {
                            if (AnyVariablesUserEditable(command))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Shows the error message.
        /// </summary>
        /// <param name="parameterForm">The parameter form.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        protected bool ShowErrorMessage(Form parameterForm, string title)
        {
            var errorMessage = string.Empty;

            // A fatal error takes precedence; calculation errors are then not shown.
            if (!string.IsNullOrEmpty(this.FatalErrorMessage))
            {
                errorMessage = this.FatalErrorMessage;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.CalculationErrorMessage))
                {
                    errorMessage = this.CalculationErrorMessage;
                }
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                // Falls back to the main form when no parameter form is open.
                TAMessageBox.Show(parameterForm ?? MainApp.App.MainForm, title, errorMessage, MessageBoxIcon.Warning);
                // True means an error was shown.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores the error message.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        protected bool StoreErrorMessage(AnalysisModel model)
        {
            if (!string.IsNullOrEmpty(model.ErrorMessage))
            {
                // Only an Error termination counts as fatal, and only the first fatal message is
                // kept.
                if (model.TerminationReason == AnalysisStepTerminationReason.Error)
                {
                    if (string.IsNullOrEmpty(this.FatalErrorMessage))
                    {
                        this.FatalErrorMessage = model.ErrorMessage;
                    }
                }
                else
                {
                    var addErrorMessage = true;
                    if (!string.IsNullOrEmpty(this.CalculationErrorMessage))
                    {
                        // This compares against the whole text collected so far, so only a direct
                        // repeat of a single message is dropped.
                        if (string.Compare(this.CalculationErrorMessage, model.ErrorMessage, StringComparison.CurrentCulture) != 0)
                        {
                            this.CalculationErrorMessage += "\n";
                        }
                        else
                        {
                            addErrorMessage = false;
                        }
                    }

                    if (addErrorMessage)
                    {
                        this.CalculationErrorMessage += model.ErrorMessage;
                    }
                }

                // True means the model reported a message, fatal or not.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the set input data error.
        /// </summary>
        /// <param name="model">The model.</param>
        protected void HandleSetInputDataError(AnalysisModel model)
        {
            // Only errors the model registered are fatal; a plain false from setting input data
            // stores nothing.
            if (model.ErrorRegistered)
            {
                if (string.IsNullOrEmpty(this.FatalErrorMessage))
                {
                    this.FatalErrorMessage = model.ErrorMessage;
                }
            }
        }

        /// <summary>
        /// Finds the variable.
        /// </summary>
        /// <param name="variableId">The variable identifier.</param>
        /// <returns></returns>
        protected static IVariableDisplay FindVariable(Guid variableId)
        {
            return EuphylliaAppWrap.Instance.VariablesHandler.GetVariable(variableId);
        }
        #endregion
    }
}

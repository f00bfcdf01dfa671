/*
 * Drives the graph tab's analysis workflow. It decides which analysis models can be offered for
 * the plotted data, places a model's cursor limits on drawable points, and moves a model through
 * accept, adjust, finish, cancel and delete. Gate properties such as CanAcceptAnalysis,
 * CanAdjustAnalysis and CanFinishAdjustAnalysis are checked at the top of their matching actions,
 * and each action returns quietly when its gate is false. The adjust methods switch cached x
 * ranges on for the model's primary, secondary or tertiary cursor set, and FinishAdjustAnalysis
 * switches them off for the set matching the model's state before finishing it.
 * GetAvailableAnalysisModels intersects variable-based and instrument-based model lists, taken
 * over either the selected zone or every non-analysis zone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Divelements.SandRibbon;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Guardian;
using Trios.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using System.Collections.Generic;
using Trios.Analysis.TTS;
using System.Windows.Controls;
using CalroVex.Common.ReportViews;
using CalroVex.Common.ReportViews.Interfaces;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using IAxis = CalroVex.CommonComponents.Graph.IAxis;

namespace Trios.DocTabs
{
    public partial class GraphTab
    {        
        /// <summary>
        /// Sets the Model.Limit for a given x-point and y-point
        /// </summary>
        public void SetModelLimits(IResultsZone zone, int startPoint, int endPoint, AnalysisModel thisModel)
        {
            // Limits come from the first selected y variable, unless the model requires exactly
            // one specific y variable. In that case an equivalent selected variable is used
            // instead. Both ends are then moved onto drawable points, put into ascending x order
            // and spread over the model's x cursors.
            Guid xid = _selectedXVariableId;
            Guid yid = _selectedYVariablesId[0];

            // Only the model's first required input is examined. When that input is not a matrix
            // input definition, the y variable stays the first selected one.
            var inputId = thisModel.RequiredInputs()[0] as AnalysisMatrixInputDefinition;

            if (inputId != null)
            {
                var reqVar = inputId.RequiredVariables as AnalysisVariables;

                // RequiredVariables is cast with 'as' and dereferenced without a null check, so
                // every matrix input definition reaching here must carry
                // AnalysisVariables.
                if (reqVar.YCount == 1 && !reqVar.CanTakeAnyY)
                {
                    var yReqId = reqVar[AnalysisAxis.Y];

                    // GetEquivalent maps the required y variable onto the selected set. The switch
                    // happens only when the result differs from the default and is actually among
                    // the selected ids, so an id that is not plotted never becomes the source of a
                    // limit.
                    Guid equivalentId = VariablesManager.Instance.GetEquivalent(yReqId, _selectedYVariablesId);
                    if (equivalentId != yid && _selectedYVariablesId.Contains(equivalentId))
                    {
                        yid = equivalentId;
                    }
                }
            }
            
            //check that the selected points are not invalid (nan/inf) or negative on log scales
            IAxis xAxis = _selectedXAxis;
            IAxis yAxis = _selectedYAxes[0];
            // The start searches upward, bounded by the end. The end then searches downward,
            // bounded by the already moved start, so the two walk toward each other and the start
            // is expected to lie at or before the end. With start 10, end 50 and points 10 and 11
            // undrawable, the start becomes 12, and the end search can go no lower than 12.
            startPoint = FindNextVisiblePoint(zone, startPoint, xid, yid, xAxis, yAxis, +1, endPoint);
            endPoint = FindNextVisiblePoint(zone, endPoint, xid, yid, xAxis, yAxis, -1, startPoint);

            //if values are reverse in time, we need to flip the limits
            if (zone.Matrix.GetDouble(xid, startPoint) > zone.Matrix.GetDouble(xid, endPoint) && !thisModel.PreserveTimeOrderForInitialLimits)
            {
                // The comparison is on x values, not indices. If x is 80 at the start point and 20
                // at the end point, the indices swap so that cursor 0 lands on the smaller x. This
                // does not happen when the model asks to keep the initial limits in acquisition
                // order.
                int tempPoint = startPoint;
                startPoint = endPoint;
                endPoint = tempPoint;
            }

            // XCursorCount decides how many limits are written. The index passed to SetModelLimit
            // is the cursor slot, starting at 0.
            int cursorCount = thisModel.Step.XCursorCount;

            if (cursorCount == 1)
            {
                // A single-cursor model takes both x and y from the start point.
                SetModelLimit(zone.Matrix.GetDouble(xid, startPoint), zone.Matrix.GetDouble(yid, startPoint), 0, thisModel);
            }
            else
            {
                for (int i = 0; i < cursorCount; i++)
                {
                    // Points are spaced evenly by index and truncated toward zero. With start 10,
                    // end 50 and three cursors, the points are 10, 30 and 50. With end 13 instead,
                    // the middle cursor falls on 11.5 and is truncated to 11. A cursor count of
                    // zero writes no limits at all.
                    int pointNumber = (int)(startPoint + ((i / (double)(cursorCount - 1)) * (endPoint - startPoint)));
                    double xVal = zone.Matrix.GetDouble(xid, pointNumber);
                    double yVal = zone.Matrix.GetDouble(yid, pointNumber);

                    SetModelLimit(xVal, yVal, i, thisModel);
                }
            }
        }

        /// <summary>
        /// Finds the next (or previous) valid point for analysis
        /// </summary>
        /// <param name="zone">The zone being analyzed</param>
        /// <param name="pointNumber">The current point being examined.</param>
        /// <param name="xVariable">The x-variable being analyzed</param>
        /// <param name="yVariable">The y-variable being analyzed</param>
        /// <param name="increment">1 for up searching, -1 for down searching</param>
        /// <param name="limitPointNumber">max or min of allowed point numbers</param>
        private int FindNextVisiblePoint(IResultsZone zone, int pointNumber, Guid xVariable, Guid yVariable, IAxis xAxis, IAxis yAxis, int increment, int limitPointNumber)
        {
            // A point is skipped while it cannot be drawn. That means it is NaN or infinite in
            // either variable, zero or negative on a log axis that is not absolute-scaled, or
            // flagged invalid while the graph hides invalid points. The walk stops at the first
            // drawable point or at limitPointNumber. The bound is returned even if it is itself
            // undrawable.
            bool result;

            do
            {
                result = false;

                var ix = zone.Matrix.GetDouble(xVariable, pointNumber);
                var iy = zone.Matrix.GetDouble(yVariable, pointNumber);
                
                var invisible =
                    double.IsNaN(ix) || double.IsNaN(iy)
                    || double.IsInfinity(ix) || double.IsInfinity(iy)
                    || (ix <= 0 && xAxis.LogScale && !xAxis.AbsoluteScale)
                    || (iy <= 0 && yAxis.LogScale && !yAxis.AbsoluteScale)
                    || (zone.Matrix.GetPointInvalid(pointNumber) && this.Graph.Settings.HideInvalidPoints);

                if (invisible)
                {
                    // Reaching the bound ends the loop, because result stays false for that pass.
                    if (pointNumber != limitPointNumber)
                    {
                        pointNumber += increment;
                        result = true;
                    }
                }
            }
            while (result);

            return pointNumber;
        }

        public bool CanAcceptAnalysis
        {
            get
            {
                // If StartAnalysis has been pressed, can always accept
                if (CanStartAnalysis)
                    return true;

                // Otherwise, can only accept analysis if we are displaying the range between the cursors
                bool canAccept = false;

                // With no active wizard model no range is on display, so acceptance is refused
                // unless StartAnalysis was pressed.
                var am = ActiveWizardModel;
                if (am != null)
                {
                    if (am.State == AnalysisStepState.DisplayingRange)
                        canAccept = true;
                }

                return canAccept;
            }
        }

        /// <summary>
        /// Can the current analysis step be considered a model that performs a Kinetics calculation.
        /// With this ability, you may be able to invoke the Kinetics Predictions Calculator using the ActiveWizardModel
        /// </summary>
        public bool CanStartKineticsModel
        {
            get
            {
                // A model that can be created from the selected id is reduced to its
                // OriginalTypeId. That way, models derived from the three excluded kinetics types
                // are refused as well.
                Guid id = AnalysisUIManager.Instance.SelectedKineticsModelId;

                AnalysisModel selectedModel = AnalysisManager.Instance.Create(id);

                if (selectedModel != null)
                    id = selectedModel.OriginalTypeId;

                // Not these
                if (id == AnalysisModels.ASTMKinetics
                    || id == AnalysisModels.Arrhenius
                    || id == AnalysisModels.FlynnWallKinetics)
                {
                    return false;
                }

                List<string> strings;
                int row;
                // Otherwise the answer is whether that type id appears among the models currently
                // offered for the data, with normal and library models included. The name list and
                // user row outputs are discarded.
                List<Guid> ids = GetAvailableAnalysisModels(true, true, out strings, out row);
                return ids.Contains(id);
             }
        }

        public bool CanDoKineticsConversion
        {
            get
            {
                // The property needs analysis support, no analysis or auto-analysis running, and
                // one of the two kinetics conversion models (plain or TGA) able to start without
                // the UI flag.
                bool result = false;
                if (SupportsAnalysis && !IsAnalysisOrAutoAnalysisActive)
                {
                    result = this.GetCanStartAnalysis(AnalysisManager.Instance.Create(AnalysisModels.KineticsConversion), false)
                             || this.GetCanStartAnalysis(AnalysisManager.Instance.Create(AnalysisModels.KineticsConversionTGA), false);

                    if (result)
                    {
                        IResultsZone currentZone = _hostDocument.GetZone(_selectedZoneId);
                        ResultsMatrix matrix = currentZone != null ? currentZone.Matrix : null;

                        // Selected point ranges are tested when there are any. Otherwise the whole
                        // matrix is tested as one range from the first to the last point, for
                        // example 0 to 499 for 500 points. With no zone there is no matrix, and
                        // that fallback yields false.
                        PointRangeCollection selectedRanges;
                        if (this.GetSelectedPointRanges(out selectedRanges, true))
                            result = KineticsConversionStep.CanConvert(matrix, selectedRanges);
                        else
                            result = matrix != null && KineticsConversionStep.CanConvert(matrix, new PointRangeCollection(new List<int> { 0, matrix.PointCount - 1 }));
                    }
                }
                
                return result;
            }
        }

        private bool CanRepeatLastAnalysis
        {
            get
            {
                // The last model must exist and must have been run on the x variable that is
                // selected now. A model analysed against one x variable is not offered for repeat
                // once the x selection changes.
                bool result = this.SupportsAnalysis && !this.IsAnalysisOrAutoAnalysisActive && _lastModel != null && _lastModel.AnalysedXVariable == _selectedXVariableId;
                if (!result)
                {
                    return result;
                }

                // Check if the last analysis performed was able to be performed on all open zones.
                if (_lastModel is DSCAutoModel && _selectedZoneId == Guid.Empty && this.CurrentNonAnalysisZoneIds.Count > 1)
                {
                    // can only repeat if ALL the zones would be able to accept the last analysis model
                    var mainZones = new Guid[this.CurrentNonAnalysisZoneIds.Count];
                    // The zone ids are copied into an array first, so the loop is not affected if
                    // the zone collection changes during the checks.
                    this.CurrentNonAnalysisZoneIds.CopyTo(mainZones);

                    foreach (Guid mainZoneId in mainZones)
                    {
                        // result is true on entry to this loop, so the &= keeps it true only if
                        // every zone can start the model. The loop breaks at the first refusal.
                        result &= this.CanStartModelAnalysis(_lastModel.RequiredInputs()[0] as AnalysisMatrixInputDefinition, _lastModel.AllowOneOnly, _lastModel.OriginalTypeId, mainZoneId);

                        if (!result)
                        {
                            break;
                        }
                    }

                    // Added this because we need a currentzoneid to proceed...
                    _selectedZoneId = Guid.Empty;
                }
                else
                {
                    // Only need to check the current main zone
                    result &= this.CanStartModelAnalysis(_lastModel.RequiredInputs()[0] as AnalysisMatrixInputDefinition, _lastModel.AllowOneOnly, _lastModel.OriginalTypeId, ProcedureType.MainProcedure);
                }

                return result;
            }
        }
        /// <summary>
        /// Accept an analysed range as final (trapping adjusting)
        /// and starts the analysis chain.
        /// </summary>
        public void AcceptAnalysis()
        {
            if (CanAcceptAnalysis)
            {
                // hasFailed blocks StartAnalysis when no model could be built.
                // startDisplayingRangeWasCalled records that this path created the model itself
                // rather than coming through the usual display-range step.
                bool hasFailed = false;
                bool startDisplayingRangeWasCalled = false;
                Guid analysisTypeId = Guid.Empty;
                
                // the user may open a file right away and not pass through start analysis (which, 
                // on the other side, calls DisplayRange and then start) due to the default wizard selection.
                if (this.ActiveWizardModel == null)
                {
                    // No active model, that means we're not displaying the range so we must take special action
                    // This might happen with the start analysis, and makes the 3.x version compatible with this analysis 
                    // mechanism, this need to become obsolete as soon as the 3.x version support for PODUs file is dropped
                    _notDisplayingCursors = true;
                    startDisplayingRangeWasCalled = true;

                    // ActiveWizardModel is dereferenced below without a check, so a non-null
                    // return here is taken to mean the active model is now set.
                    if (this.CreateAndInitializeAnalysis() == null)
                    {
                        hasFailed = true;
                    }
                }

                // keep the discrepancy resolved by calling the right DisplayRange version
                if (startDisplayingRangeWasCalled)
                {
                    _notDisplayingCursors = true;
                }

                // do not start the analysis if the CreateAndInitializeAnalysis had failed
                if (!hasFailed)
                {
                    // The type id is captured before StartAnalysis runs. It is what selects the
                    // ribbon tab afterwards.
                    analysisTypeId = this.ActiveWizardModel.OriginalTypeId;
                    this.StartAnalysis(this.ActiveWizardModel, true, true);

                    // switch view to the panel having the setting for this model
                    this.SwitchToRibbonTabForModel(analysisTypeId);
                }
            }
        }

        /// <summary>
        /// switch to the ribbon pannel having the setting for these specific analysis type
        /// </summary>
        /// <param name="modelTypeId">model type id of the guy to find</param>
        public void SwitchToRibbonTabForModel(Guid modelTypeId)
        {
            // Nothing happens unless the application hosts a SandRibbon ribbon.
            IRibbonHost ribbonHost = MainApp.App as IRibbonHost;

            if (ribbonHost != null)
            {
                Divelements.SandRibbon.Ribbon ribbon = ribbonHost.Ribbon as Divelements.SandRibbon.Ribbon;
                if (ribbon != null)
                {
                    // Kinetics combobox models and both kinetics conversion models go to the
                    // kinetics tab, looked up by name. Every other model goes to the general
                    // analysis tab.
                    string tabNameToDisplay = (AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(modelTypeId) || modelTypeId == AnalysisModels.KineticsConversion || modelTypeId == AnalysisModels.KineticsConversionTGA) ? "KineticsChunkFunctions" : "AnalysisTab";

                    RibbonTab target = SandRibbonUtilities.FindTab(ribbon, tabNameToDisplay);

                    //if the tab is already selected, do not change it otherwise we change the 'returning tab', which mess with the user navigation
                    if (ribbon.SelectedTab != target)
                        ribbon.SelectedTab = target;
                }
            }
        }

        public bool UseUIThreadForNextAnalysis { get; set; }
        public bool CanCancelAnalysis
        {
            get
            {
                return (this.ActiveWizardModel != null);
            }
        }
        public void CancelAnalysis()
        {
           
            if (CanCancelAnalysis)
            {
                // There are two cancel paths. When the helper is set to revert, it restores the
                // earlier state and the adjustment is finished with logging suppressed, so no
                // adjusted entry is written. Otherwise the active model is removed outright,
                // InitializeCascade runs and the settings panel is hidden.
                if (_analysisHelper.RevertOnCancel)
                {
                    _analysisHelper.RestoreOnCancel();
                    this.FinishAdjustAnalysis(true);
                }
                else
                {
                    this.RemoveAnalysis(this.ActiveWizardModel.Id);
                    this.InitializeCascade();

                    _analysisHelper.HideSettings();
                }
            }
        }

        private bool IsAnalysisActive
        {
            get { return this.ActiveWizardModel != null; }
        }

        private bool IsAutoAnalysisActive
        {
            get { return _autoAnalysisHelper.Active; }
        }

        public bool IsAnalysisOrAutoAnalysisActive
        {
            // Several gates below use this to block repeating, kinetics conversion and deletion
            // while an analysis of either kind is running.
            get { return (this.IsAnalysisActive || this.IsAutoAnalysisActive); }
        }

        public bool CanAdjustAnalysis
        {
            get
            {
                // Adjusting needs analysis support and a selected analysis. Its original type must
                // pass CheckKeyOptions, the model must allow adjusting, and it must not be marked
                // deleted.
                return this.SupportsAnalysis && SelectedAnalysis != null && AnalysisManager.Instance.CheckKeyOptions(SelectedAnalysis.OriginalTypeId)
                       && SelectedAnalysis.CanAdjust && SelectedAnalysis.TerminationReason != AnalysisStepTerminationReason.Deleted;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "cursor",
            Justification = "Unused disposable")]
        public void AdjustAnalysis()
        {
            if (CanAdjustAnalysis)
            {
                // AdjustAnalysis() is called before the user can Adjust the analysis so we are in the same 
                // position as the user would be when calling StartAnalysis() at the first displaying of the dragging
                // cursors, so we need to turn on the cache for the cursors
                AnalysisModel theModel = this.SelectedAnalysis;
                Guid id = theModel.Id;

                // Cached x ranges are enabled only on the model's primary cursor set. A model with
                // no registered cursors still goes into adjusting.
                if (_modelCursors.ContainsKey(id))
                {
                    var cursors = _modelCursors[id];
                    foreach (IGraphCursor cursor in cursors)
                    {
                        cursor.UseCachedXRange = true;
                    }
                }

                // Adjust changes the model's state first. InitializeCascade is called only after
                // that change.
                theModel.Adjust();
                this.InitializeCascade();
            }
        }

        public bool CanFinishAdjustAnalysis
        {
            get
            {
                AnalysisModel theModel = this.SelectedAnalysis;
                // Each adjusting level has its own finish flag, and only the flag matching the
                // current state counts. A model in SecondaryAdjusting with only CanFinishAdjust
                // true cannot finish.
                return theModel != null &&
                    ((theModel.State == AnalysisStepState.Adjusting && theModel.CanFinishAdjust)
                     || (theModel.State == AnalysisStepState.SecondaryAdjusting && theModel.CanFinishSecondaryAdjust)
                     || (theModel.State == AnalysisStepState.TertiaryAdjusting && theModel.CanFinishTertiaryAdjust));
            }
        }

        public void FinishAdjustAnalysis(bool suppressLogEntry = false)
        {
            if (CanFinishAdjustAnalysis && _hostDocument != null)
            {
                try
                {
                    // This works on the selected analysis, which the gate above checked, not on
                    // the active wizard model.
                    AnalysisModel thisModel = this.SelectedAnalysis;

                    EuphylliaAppWrap.Instance.SetFocusToRibbon();

                    if (thisModel.State == AnalysisStepState.Adjusting)
                    {
                        //AdjustAnalysis() is called before the user can Adjust the analysis so we are in the same 
                        //  position as the user would be when calling StartAnalysis() at the first displaying of the dragging
                        //  cursors, so we need to turn off the cache for the cursors so the new values can be used again
                        Guid id = this.SelectedAnalysis.Id;

                        if (_modelCursors.ContainsKey(id))
                        {
                            var cursors = _modelCursors[id];
                    
                            foreach (IGraphCursor cursor in cursors)
                            {
                                cursor.UseCachedXRange = false;
                            }
                        }

                        thisModel.FinishAdjust();
                    }
                    else if (thisModel.State == AnalysisStepState.SecondaryAdjusting)
                    {
                        // Each level clears cached ranges only on its own cursor dictionary,
                        // matching the one SecondaryAdjustAnalysis or TertiaryAdjustAnalysis
                        // switched on.
                        Guid id = this.SelectedAnalysis.Id;

                        if (_secondaryModelCursors.ContainsKey(id))
                        {
                            var cursors = _secondaryModelCursors[id];

                            foreach (IGraphCursor cursor in cursors)
                            {
                                cursor.UseCachedXRange = false;
                            }
                        }

                        thisModel.FinishSecondaryAdjust();
                    }
                    else if (thisModel.State == AnalysisStepState.TertiaryAdjusting)
                    {
                        Guid id = this.SelectedAnalysis.Id;

                        if (_tertiaryModelCursors.ContainsKey(id))
                        {
                            var cursors = _tertiaryModelCursors[id];

                            foreach (IGraphCursor cursor in cursors)
                            {
                                cursor.UseCachedXRange = false;
                            }
                        }

                        thisModel.FinishTertiaryAdjust();
                    }

                    // A label is created once per model. Later finishes keep the existing one.
                    if (!thisModel.LabelCreated)
                    {
                        this.CreateAnalysisLabel(thisModel);
                    }

                    this.InitializeCascade();

                    //Populate results log.
                    IResultsZone zone = _hostDocument.GetZone(thisModel.InputZoneId);
                    // Logging is skipped when suppressLogEntry is set or the input zone cannot be
                    // found. The first finish of a model queued in _analysesToLog records a
                    // performed entry and dequeues it, so every later finish of that model records
                    // an adjusted entry instead.
                    if (zone != null && !suppressLogEntry)
                    {
                        if (_analysesToLog.Contains(thisModel.Id))
                        {
                            this.AddResultsLogRecordForAnalysis(thisModel, (ushort)AnalysisErrorCode.AnalysisWasPerformed, string.Format(Properties.Resources.ResultsLogPerformAnalysis, thisModel.Name, thisModel.Id.ToString()));
                            _analysesToLog.Remove(thisModel.Id);
                        }
                        else
                        {
                            AddResultsLogRecordForAnalysis(thisModel, (ushort) AnalysisErrorCode.AnalysisWasAdjusted,
                                string.Format(Properties.Resources.ResultsLogAdjustAnalysis, thisModel.Name,
                                    thisModel.Id.ToString()));
                        }  
                    }
                    
                    // Mirroring to the database happens on every successful finish, whether or not
                    // an entry was logged.
                    if (this.HasDatabase && this.AnalysisDatabaseMirrorMode)
                    {
                        this.AddAnalysisToDatabase(thisModel);
                    }

                    // Check for additional variables (stored outside results matrix)
                   if (!thisModel.CanAdjust || !(thisModel.Id == _autoAdjustModelId))
                   {
                       // Extra non-data variables are put on the graph unless the model is both
                       // adjustable and the current auto-adjust model. Each variable not already
                       // shown goes onto the y axis with the most room.
                       // _dontCancelAnalysisOnVariableChange is raised before each axis change.
                       for (int additionalDataIndex = 0; additionalDataIndex < thisModel.AdditionalDataCount; additionalDataIndex++)
                       {
                           List<Guid> additionalVars = thisModel.GetAdditionalNonDataVariables(additionalDataIndex);
                           if (additionalVars != null && additionalVars.Count > 0)
                           {
                               foreach (Guid variableId in additionalVars)
                               {
                                   if (!this.IsYVariableDisplayed(variableId))
                                   {
                                       _dontCancelAnalysisOnVariableChange = true;
                                       IAxis availableAxis = this.MostFreeYAxis;
                                       // Add variable to axis
                                       availableAxis.DisplayedVariables.Add(variableId);
                                   }
                               }
                           }
                       }
                   }

                   if (thisModel.IsAdditionalScalarRegistered)
                   {
                       thisModel.AddAdditionalScalar();
                   }

                   AnalysisViewSettings.AnalysisAdjusted(thisModel);
                }
                finally
                {
                    // The finally block hides the settings panel even when finishing throws.
                    if (_analysisHelper.SettingsDisplayed)
                    {
                        _analysisHelper.HideSettings();
                    }
                }
            }
        }

        private bool CanSecondaryAdjustAnalysis
        {
            get
            {
                return SelectedAnalysis != null && SelectedAnalysis.CanSecondaryAdjust
                       && SelectedAnalysis.TerminationReason != AnalysisStepTerminationReason.Deleted;
            }
        }

        public void SecondaryAdjustAnalysis()
        {
            if (CanSecondaryAdjustAnalysis)
            {
                // AdjustAnalysis() is called before the user can Adjust the analysis so we are in the same 
                // position as the user would be when calling StartAnalysis() at the first displaying of the dragging
                // cursors, so we need to turn on the cache for the cursors
                AnalysisModel theModel = this.SelectedAnalysis;
                Guid id = theModel.Id;

                // Only the secondary cursor set gets cached x ranges before SecondaryAdjust.
                // FinishAdjustAnalysis clears them again when the model leaves SecondaryAdjusting.
                if (_secondaryModelCursors.ContainsKey(id))
                {
                    var cursors = _secondaryModelCursors[id];

                    foreach (IGraphCursor cursor in cursors)
                    {
                        cursor.UseCachedXRange = true;
                    }
                }

                theModel.SecondaryAdjust();
                this.InitializeCascade();
            }
        }

        private bool CanTertiaryAdjustAnalysis
        {
            get
            {
                return SelectedAnalysis != null && SelectedAnalysis.CanTertiaryAdjust
                       && SelectedAnalysis.TerminationReason != AnalysisStepTerminationReason.Deleted;
            }
        }

        public void TertiaryAdjustAnalysis()
        {
            if (CanTertiaryAdjustAnalysis)
            {
                // AdjustAnalysis() is called before the user can Adjust the analysis so we are in the same 
                // position as the user would be when calling StartAnalysis() at the first displaying of the dragging
                // cursors, so we need to turn on the cache for the cursors
                AnalysisModel theModel = this.SelectedAnalysis;
                Guid id = theModel.Id;

                // Only the tertiary cursor set is switched to cached x ranges here.
                // FinishAdjustAnalysis clears them when TertiaryAdjusting finishes.
                if (_tertiaryModelCursors.ContainsKey(id))
                {
                    var cursors = _tertiaryModelCursors[id];

                    foreach (IGraphCursor cursor in cursors)
                    {
                        cursor.UseCachedXRange = true;
                    }
                }

                theModel.TertiaryAdjust();
                this.InitializeCascade();
            }
        }

        public List<Guid> GetAvailableAnalysisModels(bool includeNormal, bool includeLibrary, out List<string> modelNames, out int userRow)
        {
            // Ids and names are returned in matching order. With no host document both lists come
            // back empty, and userRow is zero on every path.
            List<Guid> modelsToUseAnalyzed = new List<Guid>();
            modelNames = new List<string>();
            userRow = 0;

            List<Guid> zoneIds;
            // An empty selected zone id means the view spans all non-analysis zones, so every one
            // of them is considered.
            if (_selectedZoneId == Guid.Empty)
            {
                zoneIds = _currentNonAnalysisZoneIds;
            }
            else
            {
                zoneIds = new List<Guid> { _selectedZoneId };
            }

            if (!includeLibrary)
            {
                // The MWD flag is cleared only when library models are excluded. Otherwise it
                // keeps its earlier value, and the loop below can only set it to true.
                _mwdAvailable = false;
            }

            if (_hostDocument != null)
            {
                List<string> variableModelNames = null;
                List<string> availableModelNames = null;

                foreach (Guid id in zoneIds)
                {
                    IResultsZone zone = _hostDocument.GetZone(id);

                    // In the first pass, each zone lists the models its variables allow. Any
                    // listed model whose original type is a kinetics combobox type is added to
                    // that list itself, so derived models are filtered and routed to the kinetics
                    // tab like their base type.
                    HashSet<Guid> variablesInUseAvailableAnalysisModels = new HashSet<Guid>();
                    if (zone != null)
                    {
                        foreach (Guid guid in zone.Matrix.GetVariables())
                            variablesInUseAvailableAnalysisModels.Add(guid);
                    }
                    List<Guid> availab = AnalysisManager.Instance.AvailableModels(variablesInUseAvailableAnalysisModels.ToList(), false, true, false, false, out variableModelNames);
                    foreach (Guid model in availab)
                    {
                        Guid typeofmodel = AnalysisManager.Instance.Create(model).OriginalTypeId;
                        if (AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(typeofmodel))
                        {
                            AnalysisManager.Instance.KineticsComboboxAnalysisModels.Add(model);

                        }

                    }
                }

                foreach (Guid id in zoneIds)
                {
                    IResultsZone zone = _hostDocument.GetZone(id);

                    if (zone != null)
                    {
                        int instrumentType = (int)zone.File.InstrumentType;
                        int instrumentRange = (int)zone.File.InstrumentRange;
                        var doc = EuphylliaAppWrap.Instance.ActiveDoc as IResults;
                        bool hasResult = doc != null && doc.Results != null;
                        // availableModelNames is overwritten by the instrument query below. The
                        // names indexed later therefore line up with modelIds, not with this list.
                        List<Guid> availableModelsInLibrary = AnalysisManager.Instance.AvailableModels(zone.Matrix.GetVariables(), includeNormal, includeLibrary, hasResult, false, out availableModelNames);
                        if (!AnalysisUIManager.Instance.KineticsTabSelected())
                        {
                            // Outside the kinetics tab, kinetics models and both conversion models
                            // are dropped from the variable-based list.
                            availableModelsInLibrary = availableModelsInLibrary.FindAll(x => !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(x) && x != AnalysisModels.KineticsConversion && x != AnalysisModels.KineticsConversionTGA);
                        }
                        int procedureType = (int) zone.ProcedureType;
                        int rampType = zone.RampType;
                        // This is the instrument-based list, chosen by instrument range and type,
                        // procedure type and ramp type. A model survives only if it is also in the
                        // variable-based list and was not already taken from an earlier zone. If
                        // zone A yields X and Y and zone B yields Y and Z, the result is X, Y, Z,
                        // with Y kept once.
                        List<Guid> modelIds = AnalysisManager.Instance.AvailableModels(instrumentRange, instrumentType, procedureType, rampType, includeNormal, includeLibrary, hasResult, false, out availableModelNames);
                        for (int i = 0; i < modelIds.Count; i++)
                        {
                            //filter models without the right data non data
                            if (availableModelsInLibrary.Contains(modelIds[i]) && !modelsToUseAnalyzed.Contains(modelIds[i]))
                            {
                                // MWD never enters the returned list. It only sets _mwdAvailable.
                                if (modelIds[i] == AnalysisModels.MWD)
                                {
                                    _mwdAvailable = true;
                                }
                                else
                                {
                                    modelsToUseAnalyzed.Add(modelIds[i]);
                                    modelNames.Add(availableModelNames[i]);
                                }
                            }

                        }
                    }
                }

                // Ordering uses the selected zone, or the first non-analysis zone when the view
                // spans all zones. With no zones at all the lookup is for Guid.Empty.
                var mainZone = _currentNonAnalysisZoneIds.Count > 0 ?
                    _currentNonAnalysisZoneIds[0] : Guid.Empty;

                var zone2 =
                    _hostDocument.GetZone(_selectedZoneId == Guid.Empty ?
                                               mainZone :
                                               _selectedZoneId);

                if (zone2 != null)
                {
                    // Both lists are passed in and no return value is used, so any reordering
                    // happens on them in place.
                    zone2.Matrix.GetAnalysisModelOrder(modelsToUseAnalyzed,
                                                        modelNames);
                }

                userRow = 0;
            }
            
            return modelsToUseAnalyzed;
        }

        public List<Guid> GetAvailableAnalysisModels(bool includeNormal, bool includeLibrary, out List<string> modelNames)
        {
            int tempUserRow;
            // This convenience overload drops the user row output.
            return GetAvailableAnalysisModels(includeNormal, includeLibrary, out modelNames, out tempUserRow);
        }

        private void SortAndMerge(Dictionary<Guid, string> mainDictionary, Dictionary<Guid, string> userDictionary,
            List<Guid> modelIds, List<string> modelNames)
        {

            // Both lists are rebuilt from scratch. Main entries come first, ordered by name, and
            // user entries follow, also ordered by name. With main {B, A} and user {D, C} the
            // result is A, B, C, D. A null user dictionary leaves only the main entries.
            var mainQuerry = mainDictionary.OrderBy(entry => entry.Value);
            
            modelIds.Clear();
            modelNames.Clear();

            foreach (var entry in mainQuerry)
            {
                modelIds.Add(entry.Key);
                modelNames.Add(entry.Value);
            }

            if (userDictionary != null)
            {
                var userQuerry = userDictionary.OrderBy(entry => entry.Value);

                foreach (var entry in userQuerry)
                {
                    modelIds.Add(entry.Key);
                    modelNames.Add(entry.Value);
                }

            }


        }

        private int GroupSortModels(List<Guid> modelIds, List<string> modelNames)
        {
            // result counts distinct user-defined types. Several user models sharing a TypeId
            // collapse into the first one seen, keeping its name.
            int result = 0;
            
            Dictionary<Guid, string> modelDictionary = new Dictionary<Guid, string>();
            
            Dictionary<Guid, string> maxDictionary = new Dictionary<Guid, string>();

            for (int modelIndex = 0; modelIndex < modelIds.Count; modelIndex++)
            {
                AnalysisModel model = AnalysisManager.Instance.Create(modelIds[modelIndex]);
                // Ids that yield no model go with the built-in entries. Dictionary.Add throws
                // ArgumentException if the same id appears twice among them.
                if (model != null && model.ModelDefinition.IsUserDefined)
                {
                    if (!maxDictionary.ContainsKey(model.TypeId))
                    {
                        maxDictionary.Add(model.TypeId, model.Name);
                        result++;
                    }
                }
                else
                {
                    modelDictionary.Add(modelIds[modelIndex], modelNames[modelIndex]);
                }
            }

            SortAndMerge(modelDictionary,
                         result > 0 ? maxDictionary : null,
                         modelIds, modelNames);
            

            // The return value is the index where user entries begin. For example, 5 built-in ids
            // plus 3 user ids of 2 types give 7 entries and return 5. With no user models the
            // return is 0.
            return (result == 0) ? 0 : (modelNames.Count - result);
        }

        /// <summary>
        /// Determines what graph layouts should be available to the user.
        /// </summary>
        /// <param name="layoutNames">The names of the available graph layouts.</param>
        /// <returns>The IDs of the available graph layouts</returns>
        public List<Guid> GetAvailableGraphLayouts(out List<string> layoutNames)
        {
            // Layouts depend only on the variable ids of the current non-analysis zones.
            return AnalysisManager.Instance.AvailableGraphLayouts(_currentNonAnalysisZoneVariableIds, out layoutNames);
        }

        public void DeleteAnalysis()
        {
            if (CanDeleteAnalysis)
            {
                if (_selectedAnalysisId != Guid.Empty)
                    this.RemoveAnalysis(_selectedAnalysisId);
            }
        }

        public bool CanDeleteAnalysis
        {
            get
            {
                // Analyses of type TGAKineticsConversionLevel cannot be deleted this way. Deletion
                // is also refused while any analysis or auto-analysis runs.
                return SupportsAnalysis && _selectedAnalysisId != Guid.Empty && this.AnalysisViewSettings.AnalysisCount > 0 &&
                       !IsAnalysisOrAutoAnalysisActive && this.SelectedAnalysis.ModelDefinition.OriginalTypeId != AnalysisModels.TGAKineticsConversionLevel;
            }
        }

        public void DeleteAllAnalyses()
        {
            if (this.AnalysisViewSettings != null)
            {
                // The ids are copied first, so the loop is not disturbed if RemoveAnalysis changes
                // the analyses collection.
                List<Guid> analyses = new List<Guid>(this.AnalysisViewSettings.Analyses);

                IGraphLock graphLock = null;
                try
                {
                    // Redraw and layout are suspended for the whole batch. If no lock is granted
                    // nothing is removed. UnlockGraph runs in the finally block even with a null
                    // lock.
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.RedrawAndLayout);
                    if (graphLock != null)
                    {
                        foreach (Guid id in analyses)
                        {
                            this.RemoveAnalysis(id);
                        }
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }

        public void DeleteAnalyses(IEnumerable<Guid> analysisIds)
        {
            if (this.AnalysisViewSettings != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    // This uses the same locking as DeleteAllAnalyses. The caller's ids are
                    // removed in the order given, and AnalysisViewSettings being null skips
                    // everything.
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.RedrawAndLayout);
                    if (graphLock != null)
                    {
                        foreach (Guid anal in analysisIds)
                        {
                            this.RemoveAnalysis(anal);
                        }
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }
        
        public bool CanDeleteAllAnalyses
        {
            get
            {
                if (this.AnalysisViewSettings != null)
                {

                    List<Guid> analyses = new List<Guid>(this.AnalysisViewSettings.Analyses);

                    // The index advances only when nothing was removed, so consecutive
                    // TGAKineticsConversionLevel entries are all dropped. The result is true only
                    // if some other analysis remains and nothing is running.
                    int i = 0;
                    while (i < analyses.Count)
                    {
                        var analysisId = analyses[i];
                        var analysis = GetAnalysis(analysisId);
                        if (analysis.OriginalTypeId == AnalysisModels.TGAKineticsConversionLevel)
                        {
                            analyses.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }

                    return SupportsAnalysis && analyses.Count > 0 && !IsAnalysisOrAutoAnalysisActive;
                }
                else
                  return false;
            }
        }
    }
}

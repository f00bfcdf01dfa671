/*
 * Decides, for a ribbon or context-menu command name, whether the graph tab can run it and whether
 * it should be shown. CanExecuteCommand tests the name against a chain of exact names and two
 * prefixes. Each branch combines analysis state, curve selection, user level, instrument type and
 * overlay-document state. For a name it does not list, the first helper in
 * _graphTabAnalysisHelpers whose SupportedCommands contains it supplies both answers. Many
 * context-menu commands also clear visible when they cannot run, so they vanish instead of
 * appearing greyed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.Analysis;
using Trios.Analysis.TTS;

namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView,
                                    IHasPointData, IGraphAxisDefaults, IAnalyseableView,
                                    IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region --------->> Command Helpers <<---------

        /// <summary>
        /// Returns whether the command is enabled and sets visible through the out parameter; the
        /// two are decided separately, so a command can be visible but disabled.
        /// </summary>
        public bool CanExecuteCommand(string command, out bool visible)
        {
            var canExecute = false;
            // Visible defaults to true, so any branch that never resets it leaves the command
            // shown, enabled or greyed.
            visible = true;

            if (command == "FTHideEvenHarmonics")
            {
                canExecute = FTCanShowOrHideEvenHarmonics(true);
            }
            else if (command == "FTShowEvenHarmonics")
            {
                canExecute = FTCanShowOrHideEvenHarmonics(false);
            }
            else if (command == "AnalysisAccept" || command == "AnalysisReject")
            {
                // Accept and Reject need either manipulation flag set, analysis support, and no
                // analysis or auto-analysis running.
                canExecute = (IsManipulatingSelectedCurve || OnlyManipulatingOneCurve)
                    && SupportsAnalysis
                    && !IsAnalysisOrAutoAnalysisActive;
            }
            else if (command == "AnalysisShiftRotate")
            {
                canExecute = !DelayedUpdateEnabled && CanAdjustSelectedCurve && SupportsAnalysis;
                if (canExecute)
                {
                    // In an overlay document, shift/rotate is disabled while the document of any
                    // foreign results file is in the Running state; entries with a null document
                    // are skipped.
                    if (_hostDocument.IsOverlayDoc)
                    {
                        for (var i = 0; i < _currentForeignResultsFiles.Count; i++)
                        {
                            var doc = _currentForeignResultsFiles[i].Doc;
                            if (doc != null && doc.RunningState == RunningState.Running)
                            {
                                canExecute = false;
                            }
                        }
                    }
                }
            }
            else if (command == "AnalysisAutoShiftRotate")
            {
                // Auto shift/rotate needs an overlay document with more than one non-analysis zone
                // id; with a count of 1 it stays disabled and, below, hidden.
                canExecute = !DelayedUpdateEnabled && CanAdjustSelectedCurve
                    && SupportsAnalysis
                    && _hostDocument.IsOverlayDoc
                    && _currentNonAnalysisZoneIds.Count > 1;

                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisCreateSummaryResultsFile")
            {
                canExecute = AnalysisViewSettings.AnalysisCount > 0;

                // Shown only at the Expert user level, while enabling still depends only on at
                // least one analysis existing.
                if (App.UserLevel != UserLevels.Expert)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisAnalyze")
            {
                canExecute = CanAcceptAnalysis;

                // While the kinetics tab is selected, analysis is allowed only when the current
                // model id is among the kinetics combobox models.
                if (AnalysisUIManager.Instance.KineticsTabSelected()
                    && !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(AnalysisModelId))
                {
                    canExecute = false;
                }
            }
            else if (command == "KineticsModelStart")
            {
                canExecute = CanStartKineticsModel;
            }
            else if (command == "AnalysisAnalyzeRepeatLast")
            {
                canExecute = CanRepeatLastAnalysis;

                // On the kinetics tab, a last model outside the combobox models may only be
                // repeated if it is one of the two kinetics conversion types. Off the kinetics
                // tab, the last model must be neither a conversion type nor a combobox kinetics
                // model. For example, a KineticsConversion last model is repeatable only on the
                // kinetics tab.
                if (canExecute && AnalysisUIManager.Instance.KineticsTabSelected() && _lastModel != null &&
                    !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(_lastModel.TypeId))
                {
                    canExecute = canExecute &&
                                 (_lastModel.TypeId == AnalysisModels.KineticsConversion ||
                                  _lastModel.TypeId == AnalysisModels.KineticsConversionTGA);
                }
                else if (canExecute &&
                         !AnalysisUIManager.Instance.KineticsTabSelected())
                {
                    canExecute = canExecute && _lastModel.TypeId != AnalysisModels.KineticsConversion &&
                                 _lastModel.TypeId != AnalysisModels.KineticsConversionTGA &&
                                 !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(_lastModel.TypeId);
                }
            }
            else if (command == "AnalysisAnalyzeRepeatLastContext")
            {
                // Same rule as the ribbon repeat-last command, but this context entry is also
                // hidden when it cannot run.
                canExecute = CanRepeatLastAnalysis;
                if (canExecute && AnalysisUIManager.Instance.KineticsTabSelected() && _lastModel != null &&
                    !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(_lastModel.TypeId))
                {
                    canExecute = canExecute &&
                                 (_lastModel.TypeId == AnalysisModels.KineticsConversion ||
                                  _lastModel.TypeId == AnalysisModels.KineticsConversionTGA);
                }
                else if (canExecute &&
                         !AnalysisUIManager.Instance.KineticsTabSelected())
                {
                    canExecute = canExecute && _lastModel.TypeId != AnalysisModels.KineticsConversion &&
                                 _lastModel.TypeId != AnalysisModels.KineticsConversionTGA &&
                                 !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(_lastModel.TypeId);
                }
                if (!canExecute) visible = false;
            }
            else if (command == "AnalysisCancelWizard")
            {
                canExecute = CanCancelAnalysis;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisStartContext")
            {
                // Starting an analysis from the context menu is offered only when the
                // right-clicked curve is not itself an analysis curve.
                canExecute = SupportsAnalysis && !_analysisHelper.ClickedOnCurveIsAnalysis;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisDeleteContext")
            {
                // Delete needs either a clicked analysis curve or a non-empty selected analysis
                // id.
                canExecute = CanDeleteAnalysis && (_analysisHelper.ClickedOnCurveIsAnalysis || _selectedAnalysisId != Guid.Empty);
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisDeleteAllContext")
            {
                canExecute = CanDeleteAllAnalyses;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisEditContext" || command == "AnalysisEdit")
            {
                var analysisModel = SelectedAnalysis;
                // Editing needs a selected analysis in Playback state that is not edit-disabled,
                // no running analysis, and analysis adjustment allowed.
                canExecute = analysisModel != null && !analysisModel.EditingDisabled
                    && !IsAnalysisOrAutoAnalysisActive
                    && analysisModel.State == AnalysisStepState.Playback
                    && CanAdjustAnalysis;

                // Only the context-menu variant is hidden; the ribbon AnalysisEdit command stays
                // visible but disabled.
                if (!canExecute && command == "AnalysisEditContext")
                {
                    visible = false;
                }
            }
            else if (command.Contains("AnalysisContext"))
            {
                // The number after the prefix is a 1-based position in the context model list. For
                // example, "AnalysisContext3" parses to 3 and becomes index 2. If parsing fails,
                // context stays 0 and the first model is used.
                if (Int32.TryParse(command.Remove(0, "AnalysisContext".Length), out int context))
                {
                    context--;
                }

                // The arguments (true, false) select the context-menu model list; the library
                // branch below passes (false, true) instead.
                var ids = GetAvailableAnalysisModels(true, false, out var _);
                var typeId = ids[context];
                // A model is created only to read its first required input, AllowOneOnly and
                // OriginalTypeId, which CanStartModelAnalysis checks with an Unknown procedure
                // type.
                var model = AnalysisManager.Instance.Create(typeId);
                if (CanStartModelAnalysis(model.RequiredInputs()[0] as AnalysisMatrixInputDefinition, model.AllowOneOnly, model.OriginalTypeId, ProcedureType.Unknown))
                {
                    canExecute = true;
                }
            }
            else if (command.Contains("AnalysisLibraryModel"))
            {
                // Same 1-based numbering as the context branch, applied to the library model list.
                if (Int32.TryParse(command.Remove(0, "AnalysisLibraryModel".Length), out int context))
                {
                    context--;
                }
                var ids = GetAvailableAnalysisModels(false, true, out var _);
                var typeId = ids[context];
                var model = AnalysisManager.Instance.Create(typeId);
                if (CanStartModelAnalysis(model.RequiredInputs()[0] as AnalysisMatrixInputDefinition, model.AllowOneOnly, model.OriginalTypeId, ProcedureType.Unknown))
                {
                    canExecute = true;
                }
            }
            else if (command == "AnalysisLibraryContext")
            {
                // The library submenu is enabled and shown only when at least one library model is
                // available.
                canExecute = GetAvailableAnalysisModels(false, true, out var _).Count > 0;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisLibrarySave")
            {
                // Saving to the library needs a selected analysis id, at least one analysis, and
                // nothing running.
                canExecute = _selectedAnalysisId != Guid.Empty
                    && AnalysisViewSettings.AnalysisCount > 0
                    && !IsAnalysisOrAutoAnalysisActive;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisLibraryManage")
            {
                // The manage entry appears only when the library manager holds at least one entry.
                canExecute = AnalysisLibraryManager.Instance.Count > 0;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisSensitivity")
            {
                // Sensitivity is checked with Guid.Empty for both id arguments and is disabled
                // while delayed update is on.
                canExecute = CanAddDerivative(DerivativeType.Sensitivity, Guid.Empty, Guid.Empty) && !DelayedUpdateEnabled;

                // Derivative should only be visible for experienced users.
                if (App.UserLevel > UserLevels.Experienced)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisReduceData")
            {
                // Data reduction is blocked while any manipulation is active.
                canExecute = CanReduceData && !IsManipulationActive;
            }
            else if (command == "AnalysisTrimData")
            {
                canExecute = CanTrimData && !IsManipulationActive;
            }
            else if (command == "AnalysisKeepData")
            {
                // Keep uses the same check as Trim.
                canExecute = CanTrimData && !IsManipulationActive;
            }
            else if (command == "AnalysisSecondaryAdjust")
            {
                // Secondary and tertiary adjust entries disappear entirely when they are not
                // allowed.
                canExecute = CanSecondaryAdjustAnalysis;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisTertiaryAdjust")
            {
                canExecute = CanTertiaryAdjustAnalysis;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "GraphMergeByTime") // Time based merge of data from multiple files
            {
                // The ribbon merge command stays visible when disabled, unlike its context
                // counterpart below.
                canExecute = CanMergeByTime;
            }
            else if (command == "GraphMergeByTimeContext") // Time based merge of data from multiple files
            {
                canExecute = CanMergeByTime;
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisDesmear") // Only XRD so far
            {
                canExecute = CanAnalysisDesmear();
                if (!canExecute)
                {
                    visible = false;
                }
            }
            else if (command == "IntelligentAnalysis")
            {
                // If any link in the Results, File, Doc, Instrument chain is null, or the
                // instrument lacks the interface, the command is hidden rather than disabled.
                if (Results?.File?.Doc?.Instrument is IDataSupportsIntelligentAnalysis)
                {
                    canExecute = SupportsAnalysis && !IsAnalysisOrAutoAnalysisActive && _autoAnalysisHelper.CanIntelligentAnalysis;
                }
                else
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisAutoDSCBaselines")
            {
                // Auto DSC baselines are shown only when analysis is supported, results exist, the
                // instrument type name contains "DSC" or "SDT", and the user level is at most
                // Experienced. They are then enabled only when nothing is running and the
                // auto-analysis helper allows it.
                if (SupportsAnalysis && Results != null && (Results.File.InstrumentTypeName.Contains("DSC") || Results.File.InstrumentTypeName.Contains("SDT")) && (App.UserLevel <= UserLevels.Experienced))
                {
                    if (!IsAnalysisOrAutoAnalysisActive && _autoAnalysisHelper.CanAnalysisAutoDSCBaselines)
                    {
                        canExecute = true;
                    }
                }
                else
                {
                    visible = false;
                }
            }
            else if (command == "AnalysisHideAll")
            {
                // Hide-all is always shown and enabled.
                visible = true;
                canExecute = true;
            }
            else if (command == "KineticsConversionStart")
            {
                canExecute = CanDoKineticsConversion;
            }
            else if (command == "LS1Mode" || command == "LS1ModeSelect")
            {
                // LS1 mode commands are enabled and shown only for DMA instruments; a null
                // instrument compares unequal, so they are hidden.
                canExecute = HostDocument.Instrument?.InstrumentType == InstrumentType.DMA;
                visible = canExecute;
            }
            else
            {
                // Fallback: the first helper listing the command decides both values and the
                // search stops. If none lists it, the result is false with visible left true.
                foreach (var helper in _graphTabAnalysisHelpers)
                {
                    if (helper.SupportedCommands.Contains(command))
                    {
                        canExecute = helper.CanExecuteCommand(command, out visible);
                        break;
                    }
                }
            }

            // Every branch falls through to here, so canExecute is false unless a branch set it.
            return canExecute;
        }

        #endregion
    }
}

/*
 * Answers the ribbon's questions about analysis, derivative, TTS, MWD, kinetics, powder and
 * analysis-database commands, and runs those commands. TweakMenuItem sets each item's enabled
 * state, and for some items its visibility, text or tooltip, from the active analysis view, the
 * active TTS view, the results manager and the current user's analyze-data setting. HandleCmd runs
 * the same commands against those targets, while SelectedItemChanged and BeforeDropDown serve the
 * model, database, LS1 mode and kinetics combos. The methods share the _activeView and
 * _activeTTSView fields, the combo fields, and a _processChanges flag that is cleared while code
 * changes a control so the resulting notification is ignored. The send-to-scalar model and details
 * are cached by TweakMenuItem and read back by HandleCmd, so the menu must be refreshed before
 * that command runs. Each method returns false for commands it does not own, so another consumer
 * can take them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Divelements.SandRibbon;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Spreadsheet;
using Divelements.SandRibbon;
using TAModel = CalroVex.CommonComponents.Analysis.AnalysisModel;
using DisplayFileNameType = CalroVex.Utils.DisplayFileNameType;
using MenuItem = Divelements.SandRibbon.MenuItem;

namespace Trios.Analysis;

public sealed partial class AnalysisUIManager
{
    #region ICmdConsumer Members

    /// <summary>
    /// Sets Enabled, and for some commands also Visible and Text, for the ribbon command in mi.
    /// Returns false for commands this class does not own, leaving them untouched. Every handled
    /// command except AnalysisOptions is then disabled when the current user lacks the analyze-data
    /// setting.
    /// </summary>
    public bool TweakMenuItem(MenuItemWrapper mi)
    {
        // A null wrapper cannot be read, so the method stops here and nothing in the item changes.
        if (mi == null)
        {
            return false;
        }

        // handled is cleared only in the default branch, when no name pattern matches. Every named
        // case keeps it true, so its computed state is written back at the end.
        bool handled = true;
        // Starting from the item's current value matters for cases that never assign enabled, such
        // as KineticsPlots or a hidden send-to-scalar item. Those write this same value back
        // unless the final permission check turns it off.
        bool enabled = mi.Enabled;
        // euApp is null when the app object is not that wrapper type. The kinetics, powder and
        // impedance cases then disable their items, and most of them also hide them.
        var euApp = CalroVex.Utils.MainApp.App as EuphylliaAppWrap;

        switch (mi.MenuCmd)
        {
            // The six add-derivative cases differ only in the DerivativeType value and the third
            // argument: Guid.Empty, the experiment time variable or the temperature variable. The
            // check runs against the view's current state each time the ribbon asks.
            case "GraphAddDerivative":
                enabled = _activeView != null && _activeView.CanAddDerivative(DerivativeType.NX, Guid.Empty, Guid.Empty);
                break;
            case "GraphAddSecondDerivative":
                enabled = _activeView != null && _activeView.CanAddDerivative(DerivativeType.NXX, Guid.Empty, Guid.Empty);
                break;
            case "GraphAddDerivativeTime":
                enabled = _activeView != null && _activeView.CanAddDerivative(DerivativeType.NX, Guid.Empty, VariableConstants.ExperimentTimeSeconds);
                break;
            case "GraphAddSecondDerivativeTime":
                enabled = _activeView != null && _activeView.CanAddDerivative(DerivativeType.NXX, Guid.Empty, VariableConstants.ExperimentTimeSeconds);
                break;
            case "GraphAddDerivativeTemperature":
                enabled = _activeView != null && _activeView.CanAddDerivative(DerivativeType.NX, Guid.Empty, VariableConstants.Temperature);
                break;
            case "GraphAddSecondDerivativeTemperature":
                enabled = _activeView != null && _activeView.CanAddDerivative(DerivativeType.NXX, Guid.Empty, VariableConstants.Temperature);
                break;

            // The popup needs both single and all removal to be possible. The two entries inside
            // it each require SupportsAnalysis as well.
            case "GraphRemoveDerivativePopup":
                enabled = _activeView != null && _activeView.CanRemoveDerivative &&
                          _activeView.CanRemoveAllDerivatives;
                break;
            case "GraphRemoveDerivative":
                enabled = _activeView != null && _activeView.CanRemoveDerivative &&
                          _activeView.SupportsAnalysis;
                break;
            case "GraphRemoveAllDerivatives":
                enabled = _activeView != null && _activeView.CanRemoveAllDerivatives &&
                          _activeView.SupportsAnalysis;
                break;

            // The adjust toggle is locked while the view reports an analysis or auto analysis as
            // active, so the mode cannot change partway through one.
            case "GraphDerivativeAdjustMode":
                enabled = _activeView != null && !_activeView.IsAnalysisOrAutoAnalysisActive &&
                          _activeView.SupportsAnalysis;
                break;
            // The derivative button itself is enabled whenever a view exists. Its tooltip and the
            // adjust checkbox are refreshed on every query, so they follow the current options.
            case "GraphDerivative":
                if (_activeView != null)
                {
                    enabled = true;
                    // The tooltip describes the active derivative window, and is blank for other
                    // techniques. The adjust checkbox is shown only when that window applies.
                    if (mi.ContainedClass is Button derivBtn && derivBtn.ToolTip != null)
                        derivBtn.ToolTip.Description = DerivativeWindowActive
                            ? DerivativeInputParametersForm.WindowDescriptor(
                                AnalysisOptions.Instance.DerivativeAndSmoothingWindowType,
                                AnalysisOptions.Instance.DerivativeTechnique,
                                AnalysisOptions.Instance.DerivativeWindow)
                            : string.Empty;
                    // HandleCmd also ANDs the checkbox's Checked value with
                    // DerivativeWindowActive. A checkbox left checked while hidden therefore has
                    // no effect on the derivatives that are added.
                    _derivativeAdjustCheckBox.Visible = DerivativeWindowActive;
                }
                else
                {
                    enabled = false;
                }

                break;
            // Works like GraphDerivative, but the descriptor uses SecondDerivativeWindow and the
            // adjust checkbox is left alone.
            case "GraphSecondDerivative":
                if (_activeView != null)
                {
                    enabled = true;
                    if (mi.ContainedClass is Button secondDerivBtn && secondDerivBtn.ToolTip != null)
                        secondDerivBtn.ToolTip.Description = DerivativeWindowActive
                            ? DerivativeInputParametersForm.WindowDescriptor(
                                AnalysisOptions.Instance.DerivativeAndSmoothingWindowType,
                                AnalysisOptions.Instance.DerivativeTechnique,
                                AnalysisOptions.Instance.SecondDerivativeWindow)
                            : string.Empty;
                }
                else
                {
                    enabled = false;
                }

                break;

            // Changing the analysis model needs a view that supports analysis and has no analysis
            // running.
            case "AnalysisModel":
                enabled = _activeView != null && _activeView.SupportsAnalysis &&
                          !_activeView.IsAnalysisOrAutoAnalysisActive;

                // A combo with no items stays disabled even when the view supports analysis.
                if (_analysisModelCombo != null &&
                    _analysisModelCombo.Items.Count == 0)
                {
                    enabled = false;
                }

                break;
            // Each case in this run copies one capability property from the view. Without a view
            // the result is false.
            case "AnalysisModelDialog":
                enabled = _activeView != null && _activeView.CanDisplayAnalysisModelDialog;
                break;
            case "AnalysisStart":
                enabled = _activeView != null && _activeView.CanStartAnalysis;
                break;
            case "AnalysisMatchVariables":
                enabled = _activeView != null && _activeView.CanMatchAnalysisVariables;
                break;

            case "KineticsMatchConversionVariables":
                enabled = _activeView != null && _activeView.CanMatchConversionVariables;
                break;

            case "AnalysisDelete":
                enabled = _activeView != null && _activeView.CanDeleteAnalysis;
                break;
            case "AnalysisDeleteAll":
                enabled = _activeView != null && _activeView.CanDeleteAllAnalyses;
                break;
            // The braces give this case's local model variable its own scope.
            case "AnalysisAdjust":
                {
                    enabled = _activeView != null && _activeView.CanAdjustAnalysis;
                    if (enabled)
                    {
                        // With no selected analysis the item keeps whatever text it had before.
                        TAModel model = _activeView.SelectedAnalysis;

                        if (model != null)
                        {
                            // The menu text follows whether the selected analysis adjusts
                            // parameters or only limits.
                            mi.Text = model.SupportsParameterAdjust
                                ? Properties.Resources.AdjustParameters
                                : Properties.Resources.AdjustLimits;
                        }
                    }

                    break;
                }
            case "AnalysisAdjustFinish":
                enabled = _activeView != null && _activeView.CanFinishAdjustAnalysis;
                break;

            // The TTS cases read _activeTTSView, a separate field from _activeView. They can
            // therefore be enabled while no analysis view is active.
            case "TTSBeginSession":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanBeginSession;
                break;
            case "TTSQuickWizard":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanQuickWizard;
                break;
            case "TTSDown":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanDown;
                break;
            case "TTSEndSession":
                {
                    enabled = _activeTTSView != null && _activeTTSView.TTSCanEndSession;
                    // The active TTS view cannot end the session. This branch lets the session be
                    // ended from the document while the view that started it is still one of its
                    // physical views. Otherwise the stale TTSView reference on the document is
                    // cleared.
                    if (!enabled)
                    {
                        // Only allow to end session from the document if the sender is the same.
                        var results = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
                        if (results != null && results.TTSView != null)
                        {
                            // PhysicalViews holds the document's open views. The stored TTSView
                            // must still be among them for the end-session item to be enabled.
                            var senderView = results.PhysicalViews.Contains(results.TTSView as IAppView);
                            // When the stored view is no longer open, the reference on the
                            // document is cleared as a side effect of this menu query.
                            if (senderView)
                                enabled = true;
                            else
                                results.TTSView = null;
                        }
                    }
                }
                break;
            case "TTSGenerateMasterCurve":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanGenerateMasterCurve;
                break;
            case "TTSLargeDown":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanLargeDown;
                break;
            case "TTSLargeLeft":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanLargeLeft;
                break;
            case "TTSLargeRight":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanLargeRight;
                break;
            case "TTSLargeUp":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanLargeUp;
                break;
            case "TTSLeft":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanLeft;
                break;
            case "TTSOptions":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanShowOptions;
                break;
            case "TTSResetFactors":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanResetAllShiftFactors;
                break;
            case "TTSResetYFactors":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanResetAllYShiftFactors;
                break;
            case "TTSRight":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanRight;
                break;
            case "TTSSetReferenceCurve":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanSetReferenceCurve;
                break;
            case "TTSShiftAllCurves":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanShiftAllCurves;
                break;
            case "TTSToggleShiftDirection":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanToggleShiftDirection;
                break;
            case "TTSUp":
                enabled = _activeTTSView != null && _activeTTSView.TTSCanUp;
                break;

            // The count check means the predefined layouts menu is enabled only when at least one
            // layout id exists. HandleCmd indexes this list by menu position.
            case "GraphPredefinedVariables":
                enabled = _activeView != null && _graphPredefinedVariableIds.Count > 0 &&
                          _activeView.SupportsAnalysis;
                break;
            case "AnalysisTransform":
                enabled = _activeView != null && _activeView.CanAnalysisTransform;
                break;
            // The smoothing tooltip gets a descriptor only when a view exists and the smoothing
            // window is active. Otherwise its description is set to string.Empty.
            case "AnalysisSmooth":
                enabled = _activeView != null && _activeView.CanAnalysisSmooth();
                if (mi.ContainedClass is Button smoothBtn && smoothBtn.ToolTip != null)
                    smoothBtn.ToolTip.Description = _activeView != null && SmoothWindowActive
                        ? SmoothingInputParametersForm.WindowDescriptor(
                            AnalysisOptions.Instance.DerivativeAndSmoothingWindowType,
                            AnalysisOptions.Instance.SmoothingWindow)
                        : string.Empty;
                break;
            // The adjust variant also needs the smoothing window active. It matches HandleCmd,
            // which calls AnalysisSmooth(true) for this command.
            case "AnalysisSmoothAdjust":
                enabled = _activeView != null && _activeView.CanAnalysisSmooth() && SmoothWindowActive;
                break;

            case "AnalysisForceFit":
                enabled = _activeView != null && _activeView.CanAnalysisForceFit;
                break;

            case "MWDMatchVariables":
                enabled = _activeView != null && _activeView.CanMWDMatchVariables;
                break;
            case "MWDStart":
                enabled = _activeView != null && _activeView.CanMWDStart;
                break;
            case "MWDTransform":
                enabled = _activeView != null && _activeView.CanMWDTransform;
                break;
            case "MWDDelete":
                enabled = _activeView != null && _activeView.CanMWDDelete;
                break;
            case "MWDDeleteAll":
                enabled = _activeView != null && _activeView.CanMWDDeleteAll;
                break;
            // Without a view the dropdown is disabled at once, and the menu walk below is skipped.
            case "AnalysisAllTransformations":
                if (_activeView == null)
                {
                    enabled = false;
                    break;
                }

                //Test for user Security to enable Analyze Data
                enabled = false;

                // The whole dropdown is enabled if any menu entry's tag, with the
                // "AnalysisManager" prefix removed, is a file transform the view can perform. Each
                // tag is assumed to start with that prefix.
                if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting))
                {
                    // The command's control is a Button whose popup's first item holds the
                    // transform menu. A failed cast anywhere along that chain leaves the dropdown
                    // disabled.
                    var mi2 = mi.ContainedClass as Button;
                    if (mi2 != null)
                    {
                        var button = mi2.PopupWidget as ParentWidgetBase;
                        if (button != null)
                        {
                            var menu = button.Items[0] as Menu;
                            if (menu != null)
                            {
                                var count = menu.Items.Count;
                                // The loop stops at the first entry the view can run. Entries
                                // whose tag is not a string are skipped.
                                for (var i = 0; i < count; i++)
                                {
                                    var tag = menu.Items[i].Tag as string;
                                    if (tag != null)
                                    {
                                        if (_activeView.CanFileTransform(tag.Substring("AnalysisManager".Length)))
                                        {
                                            enabled = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                break;
            // AnalysisOptions is exempt from the permission check at the end, so it stays enabled
            // for every user.
            case "AnalysisOptions":
                enabled = true;
                break;
            case "AnalysisDatabase":
                if (_activeView == null)
                {
                    enabled = false;
                }
                else
                {
                    // Enabled follows SupportsAnalysis, while the label below is refreshed whether
                    // or not the combo ends up enabled.
                    enabled = _activeView.SupportsAnalysis;
                    var results = GetViewDatabase(_activeView);
                    // With no linked database, the combo shows the "no database" resource text
                    // instead of a file name.
                    var databaseName = results != null ? results.DisplayFileName(DisplayFileNameType.FileName) : Properties.Resources.AnalysisNoDatabase;
                    if (_analysisDatabaseCombo != null)
                    {
                        // Refreshes item 0 so the closed combo shows the linked database's file
                        // name, or the "no database" text. This also relinks or unlinks the view
                        // through GetViewDatabase.
                        _analysisDatabaseCombo.Items[0].Text = databaseName;
                        _analysisDatabaseCombo.InvalidateDrawing();
                    }
                }

                break;
            case "AnalysisDatabaseMirror":
                // The mirror checkbox shows only when the view has a database. In that case
                // _activeView is non-null, so the reads inside the if cannot hit a null view.
                mi.Visible = _activeView != null && _activeView.HasDatabase;
                enabled = _activeView != null && _activeView.SupportsAnalysis;
                if (mi.Visible)
                {
                    // The checkbox is synced from the view with change processing off, so
                    // HandleCmd does not write the value straight back.
                    _processChanges = false;
                    // Changing Checked raises the checkbox's command. HandleCmd skips it because
                    // _processChanges is false, so the view's mode is not written back to itself.
                    _analysisDatabaseMirrorCheckBox.Checked = _activeView.AnalysisDatabaseMirrorMode;
                    _processChanges = true;
                }

                break;
            case "AnalysisDatabaseAppendOnly":
                // Same pattern as the mirror checkbox, applied to the append-only setting.
                mi.Visible = _activeView != null && _activeView.HasDatabase;
                enabled = _activeView != null && _activeView.SupportsAnalysis;
                if (mi.Visible)
                {
                    _processChanges = false;
                    _analysisDatabaseAppendOnlyCheckBox.Checked = _activeView.AnalysisDatabaseAppendOnly;
                    _processChanges = true;
                }

                break;
            case "AnalysisDatabaseSend":
                // Send, Send All and Remove All are shown only when there is a database and mirror
                // mode is off.
                mi.Visible = _activeView != null && _activeView.HasDatabase && _activeView.AnalysisDatabaseMirrorMode == false;
                // Visibility and enabled state are computed separately. A visible Send item can
                // still be disabled when the view has nothing to send.
                enabled = _activeView != null && _activeView.CanSendToAnalysisDatabase;
                break;
            case "AnalysisDatabaseSendAll":
                mi.Visible = _activeView != null && _activeView.HasDatabase && _activeView.AnalysisDatabaseMirrorMode == false;
                enabled = _activeView != null && _activeView.CanSendAllToAnalysisDatabase;
                break;
            case "AnalysisDatabaseRemoveAll":
                mi.Visible = _activeView != null && _activeView.HasDatabase && _activeView.AnalysisDatabaseMirrorMode == false;
                enabled = _activeView != null && _activeView.CanRemoveAllFromAnalysisDatabase &&
                          _activeView.SupportsAnalysis;
                break;
            case "AnalysisDatabaseCreateFromResults":
                // Visible only at the Supervisor and Normal user levels.
                mi.Visible = MainApp.App.UserLevel == UserLevels.Supervisor || MainApp.App.UserLevel == UserLevels.Normal;
                // The user-level test controls only visibility. Enabled state depends on the view,
                // and later on the analyze-data permission.
                enabled = _activeView != null && _activeView.SupportsAnalysis;
                break;

            // For this group the view decides by command name through CanExecuteCommand. Enabled
            // also needs SupportsAnalysis, and visibility comes from the view's out value.
            case "FTHideEvenHarmonics":
            case "FTShowEvenHarmonics":
            case "AnalysisAccept":
            case "AnalysisReject":
            case "AnalysisShiftRotate":
            case "AnalysisAutoShiftRotate":
            case "AnalysisCreateSummaryResultsFile":
            case "AnalysisAnalyze":
            case "AnalysisAnalyzeRepeatLast":
            case "AnalysisAnalyzeRepeatLastContext":
            case "AnalysisCancelWizard":
            case "AnalysisSensitivity":
            case "AnalysisStartContext":
            case "AnalysisReduceData":
            case "AnalysisTrimData":
            case "AnalysisKeepData":
            case "AnalysisSecondaryAdjust":
            case "AnalysisTertiaryAdjust":
            case "GraphMergeByTime":
            case "GraphMergeByTimeContext":
            case "AnalysisEdit":
            case "AnalysisEditContext":
            case "AnalysisDeleteContext":
            case "AnalysisDeleteAllContext":
            case "AnalysisLibraryContext":
            case "AnalysisLibrarySave":
            case "AnalysisLibraryManage":
            case "AnalysisBaselineSubtraction":
            case "AnalysisLinearTransform":
            case "AnalysisLinearTransformX":
            case "AnalysisLinearTransformY":
            case "AnalysisDesmear":
            case "IntelligentAnalysis":
            case "AnalysisAutoDSCBaselines":
            case "KineticsConversionStart":
            case "LS1Mode":
            case "LS1ModeSelect":
                // These commands defer both enabled state and visibility to the view. The out
                // value is only assigned when _activeView is non-null, so it stays true without a
                // view.
                bool visibleProxy = true;
                // If CanExecuteCommand returns false, SupportsAnalysis is not read. The out value
                // has still been set by the view, so visibility follows the view's answer.
                enabled = _activeView != null && _activeView.CanExecuteCommand(mi.MenuCmd, out visibleProxy) &&
                          _activeView.SupportsAnalysis;
                mi.Visible = visibleProxy;
                break;
            // Hide-all does not ask the view. It is visible in every case and enabled whenever a
            // view exists.
            case "AnalysisHideAll":
                enabled = _activeView != null;
                mi.Visible = true;
                break;

            case "KineticsModelStart":
                // startVisibleProxy is declared in this section, but switch sections share one
                // scope. Later kinetics and impedance cases reuse it as a throwaway out target.
                bool startVisibleProxy;
                enabled = _activeView != null && _activeView.CanExecuteCommand(mi.MenuCmd, out startVisibleProxy) &&
                          _activeView.SupportsAnalysis;
                // If the view cannot run the command, the selected model's set transformation is
                // checked on the selected documents instead. For example,
                // "KineticsSetASTMKineticsTransformation" is checked as
                // "ASTMKineticsTransformation".
                if (!enabled && euApp != null)
                {
                    // An empty result skips the check, so the item stays disabled when the view
                    // also refused.
                    var selectedCmd = GetSelectedKineticsTransformationCmd();
                    if (selectedCmd != string.Empty)
                    {
                        enabled = euApp.ResultsManager.CanTransform(selectedCmd.Substring("KineticsSet".Length), out startVisibleProxy);
                    }
                }
                // Unlike the group above, the start item is visible in every case, whatever the
                // view or results manager said.
                mi.Visible = true;
                break;
            // Here the command name itself carries the transformation. For example,
            // "KineticsSetIsoKineticsSetTransformation" is checked as
            // "IsoKineticsSetTransformation", and the visibility out value is ignored.
            case "KineticsSetIsoKineticsSetTransformation":
            case "KineticsSetASTMKineticsTransformation":
            case "KineticsSetTGAKineticsIsoConvTransformation":
                if (euApp != null)
                {
                    enabled = euApp.ResultsManager.CanTransform(mi.MenuCmd.Substring("KineticsSet".Length), out startVisibleProxy);
                    mi.Visible = true;
                }
                else
                {
                    enabled = false;
                    mi.Visible = false;
                }

                break;
            // The kinetics model combo is enabled and visible in every case, subject only to the
            // permission check at the end.
            case "KineticsModel":
                enabled = true;
                mi.Visible = true;
                break;
            // This case does not assign enabled. The ribbon item keeps its previous state, and
            // only the combo control's own Enabled is set below.
            case "KineticsPlots":
                // Found lazily, because CheckInitialized does not look up this combo.
                if (_kineticsPlotsCombo == null)
                {
                    if (MainApp.App is IRibbonHost ribbonHost)
                    {
                        var combo = SandRibbonUtilities.FindControl(ribbonHost.Ribbon as Divelements.SandRibbon.Ribbon, "KineticsPlots");
                        _kineticsPlotsCombo = combo as ComboBox;
                    }
                }

                // This re-reads the same expression used at the top of the method, so euApp has
                // the same value here.
                euApp = MainApp.App as EuphylliaAppWrap;
                if (_kineticsPlotsCombo != null && euApp != null)
                {
                    // proxy starts true, so a missing selection forces a rebuild. With a
                    // selection, it becomes true only when the results manager refuses that plot's
                    // transformation.
                    bool proxy = true;
                    // The plots list is only rebuilt when nothing is selected or the selected plot
                    // can no longer run, so an existing valid selection is kept.
                    if (_kineticsPlotsCombo.SelectedItem != null)
                    {
                        // The tag is a dictionary key stored by UpdateKineticsPlotsCombo, which
                        // starts with "KineticsSet". Cutting that prefix gives the transformation
                        // name to check.
                        string tag = (string)_kineticsPlotsCombo.SelectedItem.Tag;
                        proxy = !euApp.ResultsManager.CanTransform(tag.Substring("KineticsSet".Length), out bool plotVisible);
                    }

                    if (proxy)
                    {
                        UpdateKineticsPlotsCombo();
                    }
                }

                // The combo itself is disabled when no plot applies to the selected documents.
                if (_kineticsPlotsCombo != null)
                    _kineticsPlotsCombo.Enabled = _kineticsPlotsCombo.Items.Count != 0;

                break;
            // The start button needs a selected plot. After a rebuild the selection is null only
            // when no plot qualified.
            case "KineticsPlotStart":
                enabled = _kineticsPlotsCombo != null && _kineticsPlotsCombo.SelectedItem != null;
                break;


            // The four powder cases follow one pattern and differ in the transformation checked.
            // The permission is read here as well, so a user without analyze-data gets a disabled
            // item.
            case "PowderShearAnalysis":
                if (euApp != null)
                {
                    var tIsAnalysisProcessAllowed = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                    var gt = _activeView as GraphTab;
                    // The null-conditional gives a null res when there is no view, which sends
                    // control to the disabled branch without casting a null view.
                    var res = ((IAppView)_activeView)?.Doc as ResultsDoc;
                    // The graph's zone ids are mapped to indices in the host document's results.
                    // Zones that are not found are dropped, and the preparation transformation is
                    // checked against the remaining indices.
                    if (gt is not null && res is not null && tIsAnalysisProcessAllowed)
                    {
                        var zoneIds = gt.GraphDataSettings.ZoneIds;
                        var indicies = new List<int>();
                        foreach (var zoneId in zoneIds)
                        {
                            // A negative index means the zone is not in the host results, so that
                            // zone is dropped. For example, zones {A, B} with only B found at
                            // index 3 give indices [3].
                            var index = ((IResults)_activeView.HostDocument).Results.IndexOf(zoneId);
                            if (index >= 0)
                                indicies.Add(index);
                        }

                        // CanTransform may receive an empty index list when no zone matched.
                        // Whether that enables the item is up to AnalysisManager.
                        enabled = AnalysisManager.Instance.CanTransform(res.Results, indicies, PowderShearAnalysisPrepTransformation.TypeString);
                    }
                    else
                    {
                        enabled = false;
                    }

                    mi.Visible = true;
                }
                else
                {
                    enabled = false;
                    mi.Visible = false;
                }

                break;
            // Same checks as the shear case, except the host results are read once into fileSource
            // before the loop.
            case "PowderFlowabilityAnalysis":
                if (euApp != null)
                {
                    var tIsAnalysisProcessAllowed = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                    var gt = _activeView as GraphTab;
                    var res = ((IAppView)_activeView)?.Doc as ResultsDoc;
                    if (gt is not null && res is not null && tIsAnalysisProcessAllowed)
                    {
                        var zoneIds = gt.GraphDataSettings.ZoneIds;
                        var indicies = new List<int>();
                        var fileSource = ((IResults)_activeView.HostDocument).Results;
                        foreach (var zoneId in zoneIds)
                        {
                            var index = fileSource.IndexOf(zoneId);
                            if (index >= 0)
                                indicies.Add(index);
                        }

                        enabled = AnalysisManager.Instance.CanTransform(res.Results, indicies, PowderFlowabilityAnalysisPrepTransformation.TypeString);
                    }
                    else
                    {
                        enabled = false;
                    }

                    mi.Visible = true;
                }
                else
                {
                    enabled = false;
                    mi.Visible = false;
                }
                break;
            // Wall friction uses the same zone-to-index mapping. It checks its own preparation
            // transformation.
            case "PowderWallFrictionAnalysis":
                if (euApp != null)
                {
                    var tIsAnalysisProcessAllowed = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                    var gt = _activeView as GraphTab;
                    var res = ((IAppView)_activeView)?.Doc as ResultsDoc;
                    if (gt is not null && res is not null && tIsAnalysisProcessAllowed)
                    {
                        var zoneIds = gt.GraphDataSettings.ZoneIds;
                        var indicies = new List<int>();
                        var fileSource = ((IResults)_activeView.HostDocument).Results;
                        foreach (var zoneId in zoneIds)
                        {
                            var index = fileSource.IndexOf(zoneId);
                            if (index >= 0)
                                indicies.Add(index);
                        }

                        enabled = AnalysisManager.Instance.CanTransform(res.Results, indicies, PowderWallFrictionAnalysisPrepTransformation.TypeString);
                    }
                    else
                    {
                        enabled = false;
                    }

                    mi.Visible = true;
                }
                else
                {
                    enabled = false;
                    mi.Visible = false;
                }
                break;
            // Compressibility checks the analysis transformation itself rather than a preparation
            // step. HandleCmd likewise runs that transformation directly.
            case "PowderCompressibilityAnalysis":
                if (euApp != null)
                {
                    var tIsAnalysisProcessAllowed = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                    var gt = _activeView as GraphTab;
                    var res = ((IAppView)_activeView)?.Doc as ResultsDoc;
                    if (gt is not null && res is not null && tIsAnalysisProcessAllowed)
                    {
                        var zoneIds = gt.GraphDataSettings.ZoneIds;
                        var indicies = new List<int>();
                        var fileSource = ((IResults)_activeView.HostDocument).Results;
                        foreach (var zoneId in zoneIds)
                        {
                            var index = fileSource.IndexOf(zoneId);
                            if (index >= 0)
                                indicies.Add(index);
                        }

                        enabled = AnalysisManager.Instance.CanTransform(res.Results, indicies, PowderCompressibilityAnalysisTransformation.TypeString);
                    }
                    else
                    {
                        enabled = false;
                    }

                    mi.Visible = true;
                }
                else
                {
                    enabled = false;
                    mi.Visible = false;
                }

                break;

            // The transformation name is passed as a literal to the results manager, and the
            // visibility out value is ignored.
            case "RheoImpedanceFlowSweepTransformation":
                if (euApp != null)
                {
                    enabled = euApp.ResultsManager.CanTransform("RheoImpedanceFlowSweepTransformation", out startVisibleProxy);
                    mi.Visible = true;
                }
                else
                {
                    enabled = false;
                    mi.Visible = false;
                }
                break;
            default:
                // Commands such as "AnalysisManagerFooTransformation" are checked as file
                // transform "FooTransformation".
                if (mi.MenuCmd.Contains("AnalysisManager") && mi.MenuCmd.Contains("Transformation"))
                {
                    // Substring cuts by the marker's length, so the marker must begin the command
                    // name for the remainder to be the transform name.
                    enabled = _activeView != null && _activeView.CanFileTransform(mi.MenuCmd.Substring(AnalysisManagerMenuMarker.Length));
                }
                else if (mi.MenuCmd.Contains("AnalysisContext"))
                {
                    // "AnalysisContext3" maps to _nonLibraryModels[2]. A suffix that does not
                    // parse leaves the index at 0, the first model. Indices past the list hide the
                    // item.
                    var i = 0;
                    // The decrement turns the number in the name into a list index. A suffix that
                    // fails to parse leaves i at 0 without the decrement.
                    if (int.TryParse(mi.MenuCmd.Remove(0, "AnalysisContext".Length), out i))
                        --i;
                    if (i >= _nonLibraryModels.Count)
                    {
                        mi.Visible = false;
                    }
                    else
                    {
                        var visibleBool = true;
                        // Item labels come from _nonLibraryModels, so they follow that list's
                        // current contents on every refresh.
                        mi.Text = _nonLibraryModels[i];
                        enabled = _activeView != null && _activeView.CanExecuteCommand(mi.MenuCmd, out visibleBool);
                        mi.Visible = visibleBool;
                    }
                }
                else if (mi.MenuCmd.Contains("AnalysisLibraryModel"))
                {
                    // Library models use the same numbering scheme as the context entries above,
                    // applied to _libraryModels.
                    var i = 0;
                    if (int.TryParse(mi.MenuCmd.Remove(0, "AnalysisLibraryModel".Length), out i))
                        --i;
                    if (i >= _libraryModels.Count)
                    {
                        mi.Visible = false;
                    }
                    else
                    {
                        var visibleBool = true;
                        mi.Text = _libraryModels[i];
                        enabled = _activeView != null && _activeView.CanExecuteCommand(mi.MenuCmd, out visibleBool);
                        mi.Visible = visibleBool;
                    }
                }
                else if (mi.MenuCmd.Contains("AnalysisSendToStepUserScalar"))
                {
                    if (_activeView != null)
                    {
                        // Caching by reference means the scalar details are read once per
                        // selection. A null selection hides every send-to-scalar item.
                        var model = _activeView.SelectedAnalysis;
                        // Scalar details are cached per selected analysis and only re-read when
                        // the selection changes to a different object.
                        if (!ReferenceEquals(_activeModel, model))
                        {
                            _activeModel = model;
                            _activeModelSendToScalarDetails = _activeModel?.SendToScalarDetails;
                        }

                        var scalarType = 0;
                        // A numbered item shows the name of the scalar at that index and is hidden
                        // past the end. The un-numbered parent is visible when any scalar exists.
                        if (int.TryParse(mi.MenuCmd.Remove(0, "AnalysisSendToStepUserScalar".Length), out scalarType))
                        {
                            // The parsed number is used as a zero-based index, with no decrement,
                            // unlike the model entries. For example,
                            // "AnalysisSendToStepUserScalar0" shows the first scalar's name.
                            mi.Visible = _activeView != null && _activeModel != null && _activeModelSendToScalarDetails != null && scalarType < _activeModelSendToScalarDetails.Count;
                            if (mi.Visible)
                            {
                                // Runs only when the visibility test passed, so the index is below
                                // Count and the cached details are non-null.
                                mi.Text = _activeModelSendToScalarDetails.GetName(scalarType);
                            }
                        }
                        else
                        {
                            mi.Visible = _activeView != null && _activeModel != null && _activeModelSendToScalarDetails != null && _activeModelSendToScalarDetails.Count > 0;
                        }

                        if (mi.Visible)
                        {
                            // Only items that end up visible get an enabled state here.
                            enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                        }
                    }
                }
                else
                {
                    // Names matching no pattern leave handled false, so the item is not written
                    // and another consumer can claim it.
                    handled = false;
                }

                break;
        }

        // The check runs after the switch, so it overrides every case above, including cases that
        // set enabled to true.
        if (handled)
        {
            // This permission check overrides every case above.
            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting) && mi.MenuCmd != "AnalysisOptions")
            {
                enabled = false;
            }

            // Enabled is written only for handled commands. Visibility and text changes made above
            // are kept even when the permission check disables the item.
            mi.Enabled = enabled;
        }

        return handled;
    }

    /// <summary>
    /// Rebuilds the plots list from the dictionary, keeping only transformations that can run on
    /// the selected documents, in dictionary order. The last added button ends up selected, and the
    /// selection is null when none qualify. Plain gallery buttons are not measured, so the dropdown
    /// uses the display width and a fixed height of 100.
    /// </summary>
    private void UpdateKineticsPlotsCombo()
    {
        // Without the combo or the wrapper app, nothing is rebuilt and the existing items stay.
        var euApp = CalroVex.Utils.MainApp.App as EuphylliaAppWrap;

        if (_kineticsPlotsCombo != null && euApp != null)
        {
            // Clearing first keeps repeated calls, from both TweakMenuItem and BeforeDropDown,
            // from piling up duplicate entries.
            _kineticsPlotsCombo.Items.Clear();
            GalleryButton defaultbtn = null;
            _kineticsPlotsCombo.SelectedItem = defaultbtn;
            // Each value is an array whose first element is the button text and whose second is
            // the tooltip text.
            foreach (var tag in _kineticsPlotsCommandTextDictionary.Keys)
            {
                // The visibility out value is ignored. Only the CanTransform result decides
                // whether the plot is listed.
                if (euApp.ResultsManager.CanTransform(tag.Substring("KineticsSet".Length), out bool IsVisble))
                {
                    // The tag keeps the full dictionary key. KineticsPlotStart and the refresh
                    // check both strip "KineticsSet" from it later.
                    var btn = new GalleryButton()
                    {
                        Text = _kineticsPlotsCommandTextDictionary[tag][0],
                        Tag = tag,
                        MinimumSize = new Size(_kineticsPlotsCombo.DisplaySize.Width - 5, 13),
                        Padding = new WidgetEdges(2, 2, 2, 2),
                        ToolTip = new SuperToolTip(_kineticsPlotsCommandTextDictionary[tag][1])
                    };
                    _kineticsPlotsCombo.Items.Add(btn);
                    // Each qualifying button becomes the selection in turn, so after the loop the
                    // last qualifying plot in dictionary order is selected.
                    _kineticsPlotsCombo.SelectedItem = btn;
                }
            }
            if (defaultbtn != null)
            {
                _kineticsPlotsCombo.SelectedItem = defaultbtn;
            }

            // The dropdown width comes from GetLongestWidth over the combo, and the height is
            // fixed at 100.
            var combosize = new Size(GetLongestWidth(_kineticsPlotsCombo), 100);
            _kineticsPlotsCombo.DropDownSize = combosize;
        }
    }

    /// <summary>
    /// Runs the ribbon command in mi against the active view, the TTS view or the results manager.
    /// Returns false for commands this class does not own.
    /// </summary>
    public bool HandleCmd(MenuItemWrapper mi)
    {
        // As in TweakMenuItem, a null wrapper is reported as not handled.
        if (mi == null)
        {
            return false;
        }

        // As in TweakMenuItem, only the default branch clears handled, for names that match no
        // pattern.
        bool handled = true;
        var euApp = CalroVex.Utils.MainApp.App as EuphylliaAppWrap;

        switch (mi.MenuCmd)
        {
            // Here the variable id is the second argument to AnalysisAddDerivative, while
            // TweakMenuItem passed it to CanAddDerivative as the third argument.
            case "GraphAddDerivative":
                if (_activeView != null)
                {
                    // Adjust mode applies only when the checkbox is on and the windowed technique
                    // is active.
                    _activeView.AnalysisAddDerivative(DerivativeType.NX, Guid.Empty,
                        _derivativeAdjustCheckBox.Checked && DerivativeWindowActive);
                }

                break;
            case "GraphAddSecondDerivative":
                if (_activeView != null)
                {
                    _activeView.AnalysisAddDerivative(DerivativeType.NXX, Guid.Empty,
                        _derivativeAdjustCheckBox.Checked && DerivativeWindowActive);
                }

                break;
            case "GraphAddDerivativeTime":
                if (_activeView != null)
                {
                    _activeView.AnalysisAddDerivative(DerivativeType.NX, VariableConstants.ExperimentTimeSeconds,
                        _derivativeAdjustCheckBox.Checked && DerivativeWindowActive);
                }

                break;
            case "GraphAddSecondDerivativeTime":
                if (_activeView != null)
                {
                    _activeView.AnalysisAddDerivative(DerivativeType.NXX, VariableConstants.ExperimentTimeSeconds,
                        _derivativeAdjustCheckBox.Checked && DerivativeWindowActive);
                }

                break;
            case "GraphAddDerivativeTemperature":
                if (_activeView != null)
                {
                    _activeView.AnalysisAddDerivative(DerivativeType.NX, VariableConstants.Temperature,
                        _derivativeAdjustCheckBox.Checked && DerivativeWindowActive);
                }

                break;
            case "GraphAddSecondDerivativeTemperature":
                if (_activeView != null)
                {
                    _activeView.AnalysisAddDerivative(DerivativeType.NXX, VariableConstants.Temperature,
                        _derivativeAdjustCheckBox.Checked && DerivativeWindowActive);
                }

                break;
            // Remove cases call the view without re-checking its capability. They rely on
            // TweakMenuItem having disabled the item.
            case "GraphRemoveDerivative":
                if (_activeView != null)
                {
                    _activeView.RemoveDerivative();
                }

                break;
            case "GraphRemoveAllDerivatives":
                if (_activeView != null)
                {
                    _activeView.RemoveAllDerivatives();
                }

                break;
            // The braces scope the options local. The checkbox has already toggled when this runs,
            // so its new state is the value that gets saved.
            case "GraphDerivativeAdjustMode":
            {
                var options = AnalysisOptions.Instance;
                // The setting is stored in the options and saved at once.
                options.AdjustDerivative = _derivativeAdjustCheckBox.Checked;
                options.SaveDefaults();
                break;
            }
            case "AnalysisModelDialog":
                if (_activeView != null)
                {
                    _activeView.DisplayAnalysisModelDialog();
                }

                break;
            case "AnalysisStart":
                if (_activeView != null)
                {
                    _activeView.CreateAndInitializeAnalysis();
                }

                break;
            case "AnalysisMatchVariables":
                if (_activeView != null)
                {
                    _activeView.MatchAnalysisVariables();
                }

                break;

            case "KineticsMatchConversionVariables":
                if (_activeView != null)
                {
                    _activeView.MatchConversionVariables();
                }

                break;

            case "AnalysisDelete":
                if (_activeView != null)
                {
                    _activeView.DeleteAnalysis();
                }

                break;
            case "AnalysisDeleteAll":
                if (_activeView != null)
                {
                    _activeView.DeleteAllAnalyses();
                }

                break;
            case "AnalysisAdjust":
                if (_activeView != null)
                {
                    _activeView.AdjustAnalysis();
                }

                break;
            case "AnalysisAdjustFinish":
                if (_activeView != null)
                {
                    // The false argument is passed unchanged to the view.
                    _activeView.FinishAdjustAnalysis(false);
                }

                break;

            case "TTSBeginSession":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSBeginSession();
                }

                break;
            case "TTSQuickWizard":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSQuickWizard();
                }

                break;
            case "TTSDown":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSDown();
                }

                break;
            // The else branch runs whenever the active TTS view is missing or cannot end the
            // session.
            case "TTSEndSession":
                // Mirrors TweakMenuItem: when the active TTS view cannot end the session, the
                // session held by the active results document is ended instead.
                if (_activeTTSView != null && _activeTTSView.TTSCanEndSession)
                {
                    _activeTTSView.TTSEndSession();
                }
                else
                {
                    var p = EuphylliaAppWrap.Instance.ActiveDoc;
                    // The document's TTSView must also implement TTS.IHasTTSView, and the
                    // end-session call goes through its TTS member.
                    if (p is ResultsDoc && (p as ResultsDoc).TTSView != null)
                    {
                        var provider = (p as ResultsDoc).TTSView as TTS.IHasTTSView;
                        if (provider != null)
                        {
                            provider.TTS.TTSEndSession();
                        }
                    }
                }
                break;
            case "TTSGenerateMasterCurve":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSGenerateMasterCurve();
                }

                break;
            case "TTSLargeDown":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSLargeDown();
                }

                break;
            case "TTSLargeLeft":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSLargeLeft();
                }

                break;
            case "TTSLargeRight":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSLargeRight();
                }

                break;
            case "TTSLargeUp":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSLargeUp();
                }

                break;
            case "TTSLeft":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSLeft();
                }

                break;
            case "TTSOptions":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSShowOptions();
                }

                break;
            case "TTSResetFactors":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSResetAllShiftFactors();
                }

                break;
            case "TTSResetYFactors":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSResetAllYShiftFactors();
                }

                break;
            case "TTSRight":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSRight();
                }

                break;
            case "TTSSetReferenceCurve":
                if (_activeTTSView != null)
                {
                    // The TTS reference-curve and shift-all calls pass false to the view, as the
                    // shift-all call below does.
                    _activeTTSView.TTSSetReferenceCurve(false);
                }

                break;
            case "TTSShiftAllCurves":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSShiftAllCurves(false);
                }

                break;
            case "TTSToggleShiftDirection":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSToggleShiftDirection();
                }

                break;
            case "TTSUp":
                if (_activeTTSView != null)
                {
                    _activeTTSView.TTSUp();
                }

                break;

            case "GraphPredefinedVariables":
                if (_activeView != null)
                {
                    // The layout id is looked up by the item's position in its menu. This relies
                    // on the menu and _graphPredefinedVariableIds staying parallel, as built in
                    // UpdateGraphPredefinedVariables.
                    Menu cmd = ((mi.ContainedClass as MenuItem).ParentItem as Menu);
                    // The clicked item's index in its parent menu picks the layout id.
                    int index = cmd.Items.IndexOf(mi.ContainedClass as MenuItem);

                    _activeView.ShowGraphLayout(_graphPredefinedVariableIds[index]);
                }

                break;
            case "AnalysisTransform":
                if (_activeView != null)
                {
                    _activeView.AnalysisTransform();
                }

                break;
            // Plain smoothing passes false and the adjust command passes true. This is the only
            // difference between the two smoothing commands.
            case "AnalysisSmooth":
                if (_activeView != null)
                {
                    _activeView.AnalysisSmooth(false);
                }

                break;
            case "AnalysisSmoothAdjust":
                if (_activeView != null)
                {
                    _activeView.AnalysisSmooth(true);
                }

                break;

            case "AnalysisForceFit":
                if (_activeView != null)
                {
                    _activeView.AnalysisForceFit();
                }

                break;

            case "MWDStart":
                if (_activeView != null)
                {
                    _activeView.MWDStart();
                }

                break;
            case "MWDMatchVariables":
                if (_activeView != null)
                {
                    _activeView.MWDMatchVariables();
                }

                break;
            case "MWDTransform":
                if (_activeView != null)
                {
                    _activeView.MWDTransform();
                }

                break;
            case "MWDDelete":
                if (_activeView != null)
                {
                    _activeView.MWDDelete();
                }

                break;
            case "MWDDeleteAll":
                if (_activeView != null)
                {
                    _activeView.MWDDeleteAll();
                }

                break;

            case "AnalysisOptions":
                    // Options opens the tools options command with the analysis options panel as
                    // its parameter, joined by the wrapper's separator.
                    EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper("ToolsOptions" + MenuItemWrapper.ParameterSeperator + "AnalysisOptionsPanel"));
                break;

            case "AnalysisDatabaseMirror":
                // Ignores checkbox changes made by code. Only user clicks update the view's mirror
                // mode.
                if (_processChanges)
                {
                    // The mirror value is read from the ribbon control found by name rather than
                    // from mi, so the view gets the checkbox's current state.
                    if (_activeView != null && _activeView.HasDatabase)
                    {
                        // Would not be on here if !HasDatabase.
                        var w = FindRibbonControl("AnalysisDatabaseMirror");

                        if (w != null)
                        {
                            // The as cast assumes the found control is a CheckBox.
                            _activeView.AnalysisDatabaseMirrorMode = (w as CheckBox).Checked;
                        }
                    }
                }

                break;
            case "AnalysisDatabaseAppendOnly":
                if (_processChanges)
                {
                    if (_activeView != null && _activeView.HasDatabase)
                    {
                        // Would not be on here if !HasDatabase.
                        var w = FindRibbonControl("AnalysisDatabaseAppendOnly");

                        if (w != null)
                        {
                            _activeView.AnalysisDatabaseAppendOnly = (w as CheckBox).Checked;
                        }
                    }
                }

                break;
            case "AnalysisDatabaseSend":
                // Database commands re-check the view's capability before acting, so a click has
                // no effect once the view can no longer do it.
                if (_activeView != null && _activeView.CanSendToAnalysisDatabase)
                {
                    _activeView.SendToAnalysisDatabase();
                }

                break;
            case "AnalysisDatabaseSendAll":
                if (_activeView != null && _activeView.CanSendAllToAnalysisDatabase)
                {
                    _activeView.SendAllToAnalysisDatabase();
                }

                break;
            case "AnalysisDatabaseRemoveAll":
                if (_activeView != null && _activeView.CanRemoveAllFromAnalysisDatabase)
                {
                    _activeView.RemoveAllFromAnalysisDatabase();                     
                }

                break;
            case "AnalysisDatabaseCreateFromResults":
                // Creating a database from results does not look at _activeView here. The work is
                // done in CreateAnalysisDatabaseFromResults.
                CreateAnalysisDatabaseFromResults();
                break;

            case "FTHideEvenHarmonics":
            case "FTShowEvenHarmonics":
            case "AnalysisAccept":
            case "AnalysisReject":
            case "AnalysisShiftRotate":
            case "AnalysisAutoShiftRotate":
            case "AnalysisCreateSummaryResultsFile":
            case "AnalysisAnalyze":
            case "AnalysisAnalyzeRepeatLast":
            case "AnalysisAnalyzeRepeatLastContext":
            case "AnalysisCancelWizard":
            case "AnalysisSensitivity":
            case "AnalysisReduceData":
            case "AnalysisTrimData":
            case "AnalysisKeepData":
            case "AnalysisSecondaryAdjust":
            case "AnalysisTertiaryAdjust":
            case "GraphMergeByTime":
            case "GraphMergeByTimeContext":
            case "AnalysisEdit":
            case "AnalysisEditContext":
            case "AnalysisDeleteContext":
            case "AnalysisDeleteAllContext":
            case "AnalysisLibrarySave":
            case "AnalysisLibraryManage":
            case "AnalysisBaselineSubtraction":
            case "AnalysisLinearTransform":
            case "AnalysisLinearTransformX":
            case "AnalysisLinearTransformY":
            case "AnalysisDesmear":
            case "IntelligentAnalysis":
            case "AnalysisAutoDSCBaselines":
            case "KineticsConversionStart":
                if (_activeView != null)
                {
                    // The group passes a null parameter, while hide-all below passes the item's
                    // Checked state.
                    _activeView.ExecuteCommand(mi.MenuCmd, null);
                }

                break;
            case "AnalysisHideAll":
                if (_activeView != null)
                {
                    _activeView.ExecuteCommand(mi.MenuCmd, mi.Checked);
                }

                break;
            case "KineticsModelStart":
            {
                string selectedCmd = GetSelectedKineticsTransformationCmd();

                // Models without a set transformation run through the view, which must be active.
                // The others transform all selected documents.
                if (selectedCmd == String.Empty)
                {
                    _activeView.ExecuteCommand(mi.MenuCmd, mi.Checked);
                }
                else if (euApp != null)
                {
                    // The prefix is cut off to give the transformation name, which is applied to
                    // every document selected in the results manager.
                    euApp.ResultsManager.Transform(euApp.ResultsManager.GetSelectedDocuments(), selectedCmd.Substring("KineticsSet".Length));
                }
                break;
            }
            case "KineticsPlotStart":
                if (_kineticsPlotsCombo != null && _kineticsPlotsCombo.SelectedItem != null)
                {
                    string name = (string)_kineticsPlotsCombo.SelectedItem.Tag;
                    // The tag must contain both markers before the prefix is cut off. Tags that
                    // fail either test do nothing.
                    if (name.Contains("KineticsSet") && name.Contains("Transformation"))
                    {
                        if (euApp != null)
                        {
                            euApp.ResultsManager.Transform(euApp.ResultsManager.GetSelectedDocuments(), name.Substring("KineticsSet".Length));
                        }
                    }
                }
                break;
            case "PowderShearAnalysis":
                // gt is declared in this section and reused by the later powder cases, because
                // switch sections share one scope.
                var gt = _activeView as GraphTab;
                if (gt is not null)
                {
                    // The graph's document is selected first. The preparation transformation is
                    // run on the found zone indices, and the analysis transformation then runs on
                    // the resulting documents in a progress view.
                    euApp.ResultsManager.Select(((IAppView)_activeView).Doc);
                    var zoneIds = gt.GraphDataSettings.ZoneIds;
                    var indicies = new List<int>();
                    foreach (var zoneId in zoneIds)
                    {
                        var index = ((IResults)_activeView.HostDocument).Results.IndexOf(zoneId);
                        if (index >= 0)
                            indicies.Add(index);
                    }
                    // The preparation step returns new documents. Those, rather than the source
                    // document, go to the analysis helper.
                    var newdocs = euApp.ResultsManager.Transform(((IAppView)_activeView).Doc, indicies, PowderShearAnalysisPrepTransformation.TypeString);
                    // The helper receives the new documents and the analysis TypeString, and the
                    // progress view object is not stored here.
                    new PerformTaskProgressView(new PowderAnalysisHelper(newdocs, PowderShearAnalysisTransformation.TypeString), true);
                }
                break;
            case "PowderShearAnalysisAdjust":
                // The adjust commands skip preparation and rerun the analysis transformation on
                // the current document.
                if (_activeView != null && ((IAppView)_activeView).Doc != null)
                {
                    // The adjust path wraps the single current document in a list, because the
                    // helper takes a list of documents.
                    var par = new List<IAppDoc>();
                    par.Add(((IAppView)_activeView).Doc);
                    new PerformTaskProgressView(new PowderAnalysisHelper(par, PowderShearAnalysisTransformation.TypeString), true);
                }
                break;
            case "PowderFlowabilityAnalysis":
                // Flowability repeats the shear sequence with its own preparation and analysis
                // transformations.
                gt = _activeView as GraphTab;
                if (gt is not null)
                {
                    euApp.ResultsManager.Select(((IAppView)_activeView).Doc);
                    var zoneIds = gt.GraphDataSettings.ZoneIds;
                    var indicies = new List<int>();
                    var fileSource = ((IResults)_activeView.HostDocument).Results;
                    foreach (var zoneId in zoneIds)
                    {
                        var index = fileSource.IndexOf(zoneId);
                        if (index >= 0)
                            indicies.Add(index);
                    }

                    var newdocs = euApp.ResultsManager.Transform(((IAppView)_activeView).Doc, indicies, PowderFlowabilityAnalysisPrepTransformation.TypeString);
                    new PerformTaskProgressView(new PowderAnalysisHelper(newdocs, PowderFlowabilityAnalysisTransformation.TypeString), true);
                }
                break;
            case "PowderFlowabilityAnalysisAdjust":
                if (_activeView != null && ((IAppView)_activeView).Doc != null)
                {
                    var par = new List<IAppDoc>();
                    par.Add(((IAppView)_activeView).Doc);
                    new PerformTaskProgressView(new PowderAnalysisHelper(par, PowderFlowabilityAnalysisTransformation.TypeString), true);
                }
                break;
            case "PowderWallFrictionAnalysis":
                gt = _activeView as GraphTab;
                if (gt is not null)
                {
                    // The document is read once and used for both the selection and the transform.
                    var doc = (((IAppView)_activeView).Doc);
                    euApp.ResultsManager.Select(doc);
                    var zoneIds = gt.GraphDataSettings.ZoneIds;
                    var indicies = new List<int>();
                    var fileSource = ((IResults)_activeView.HostDocument).Results;
                    foreach (var zoneId in zoneIds)
                    {
                        var index = fileSource.IndexOf(zoneId);
                        if (index >= 0)
                            indicies.Add(index);
                    }
                    var newdocs = euApp.ResultsManager.Transform(doc, indicies, PowderWallFrictionAnalysisPrepTransformation.TypeString);
                    new PerformTaskProgressView(new PowderAnalysisHelper(newdocs, PowderWallFrictionAnalysisTransformation.TypeString), true);
                }
                break;
            case "PowderWallFrictionAnalysisAdjust":
                if (_activeView != null && ((IAppView)_activeView).Doc != null)
                {
                    var doc = ((IAppView)_activeView).Doc;
                    // This second null check repeats the condition already tested in the enclosing
                    // if.
                    if (doc != null)
                    {
                        var par = new List<IAppDoc>();
                        par.Add(doc);
                        new PerformTaskProgressView(new PowderAnalysisHelper(par, PowderWallFrictionAnalysisTransformation.TypeString), true);
                    }
                }
                break;

            case "PowderCompressibilityAnalysis":
                gt = _activeView as GraphTab;
                if (gt is not null)
                {
                    // The document is selected in the results manager before the transform, as in
                    // the other powder commands.
                    var isoCompDoc = (((IAppView)_activeView).Doc);
                    euApp.ResultsManager.Select(isoCompDoc);
                    var zoneIds = gt.GraphDataSettings.ZoneIds;
                    var indicies = new List<int>();
                    var fileSource = ((IResults)_activeView.HostDocument).Results;
                    foreach (var zoneId in zoneIds)
                    {
                        var index = fileSource.IndexOf(zoneId);
                        if (index >= 0)
                            indicies.Add(index);
                    }

                    // Compressibility runs a single transformation, with no preparation step or
                    // progress view.
                    euApp.ResultsManager.Transform(isoCompDoc, indicies, PowderCompressibilityAnalysisTransformation.TypeString);
                }
                break;
            case "RheoImpedanceFlowSweepTransformation":
                if (euApp != null)
                {
                    var eu = euApp.ResultsManager;
                    // Transforms the first selected document only. It requires at least one
                    // document to be selected.
                    var doc = eu.GetSelectedDocuments()[0];
                    // The indices passed are the ones selected within that document, as reported
                    // by the results manager.
                    eu.Transform(doc, eu.GetSelectedIndices(doc), "RheoImpedanceFlowSweepTransformation");
                }
                break;
            default:
                // Same marker-prefix rule as in TweakMenuItem. The remainder after the marker is
                // the transform name given to FileTransform.
                if (mi.MenuCmd.Contains(AnalysisManagerMenuMarker) && mi.MenuCmd.Contains("Transformation"))
                {
                    if (_activeView != null)
                    {
                        _activeView.FileTransform(mi.MenuCmd.Substring(AnalysisManagerMenuMarker.Length));
                    }
                }
                else if (mi.MenuCmd.Contains("AnalysisContext") || mi.MenuCmd.Contains("AnalysisLibraryModel"))
                {
                    if (_activeView != null)
                    {
                        _activeView.ExecuteCommand(mi.MenuCmd, null);
                    }
                }
                else if (mi.MenuCmd.Contains("AnalysisSendToStepUserScalar"))
                {
                    if (_activeView != null)
                    {
                        var scalarType = 0;
                        // A name with no numeric suffix, such as the parent item, fails to parse
                        // and does nothing here.
                        if (int.TryParse(mi.MenuCmd.Remove(0, "AnalysisSendToStepUserScalar".Length), out scalarType))
                        {
                            // The same index and count checks as in TweakMenuItem, applied to the
                            // model cached there.
                            if (_activeModel != null && _activeModelSendToScalarDetails != null && scalarType < _activeModelSendToScalarDetails.Count)
                            {
                                // This will be the experiment zone of the doc.
                                var inputZoneId = _activeModel.InputZoneId;
                                // The scalar goes onto the input zone of the host document. If the
                                // zone is not found, nothing is added and no tab changes.
                                var zone = _activeView.HostDocument.GetZone(inputZoneId);
                                
                                // The scalar name and value come from the cached details at the
                                // same index shown in the menu. The false argument is passed
                                // unchanged.
                                if (zone != null)
                                {
                                    (zone.ScalarPool as ResultsScalars).AddUserScalar(_activeModelSendToScalarDetails.GetName(scalarType), _activeModelSendToScalarDetails.GetValue(scalarType), false);

                                    // now try find or create the spreadsheet view, and highlight the new scalar
                                    IAppViewSettings stgs = null;  // to find the results spreadtab
                                    var views = _activeView.HostDocument.Views;
                                    // Uses the last spreadsheet tab that has a physical view and
                                    // shows the input zone. A new tab for that zone is created
                                    // when none exists.
                                    foreach (var view in views)
                                    {
                                        // Tabs must be sheets, have a physical view, and contain
                                        // the input zone. A later match replaces an earlier one.
                                        if (view.Type == (ushort) AppViewType.Sheet )
                                        {
                                            if (view.HasPhysicalView)
                                            {
                                                if (((view.DataSettings as SpreadsheetDataSettings).ContainsZone(inputZoneId)))
                                                {
                                                    stgs = view;
                                                }

                                            }
                                        }
                                    }

                                    if (stgs == null)
                                    {
                                        // New settings get only the input zone before they are
                                        // added to the document, so the new tab shows that zone.
                                        var newStgs = _activeView.HostDocument.CreateViewSettings(AppViewType.Sheet);

                                        (newStgs.DataSettings as SpreadsheetDataSettings).AddZone(inputZoneId);
                                        _activeView.HostDocument.AddView(newStgs);
                                        stgs = newStgs;
                                    }

                                    // Set scalars
                                    (stgs.PresentationSettings as SpreadsheetPresentationSettings).EventsSettings.ShowScalars = true;

                                    // The tab is made active before highlighting, so its physical
                                    // view is expected to exist when highlighting runs.
                                    _activeView.HostDocument.ActiveView = stgs;

                                    (stgs.PhysicalView as SpreadTab).ScalarList.HighlightName(_activeModelSendToScalarDetails.GetName(scalarType));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // As in TweakMenuItem, an unmatched name is left for another consumer.
                    handled = false;
                }

                break;
        }

        return handled;
    }

    /// <summary>
    /// Combo selection changes made by code arrive here too, and are ignored while _processChanges
    /// is false.
    /// </summary>
    public bool SelectedItemChanged(MenuItemWrapper mi)
    {
        // handled stays false for items that are not combos and for combo commands not listed
        // below.
        bool handled = false;

        var itemList = mi.ContainedClass as ComboBox;

        if (itemList != null)
        {
            switch (mi.MenuCmd)
            {
                // Code that repopulates or reselects the model combo clears _processChanges, so
                // the view's model id is not changed by refreshes.
                case "AnalysisModel":
                    if (_activeView != null && _processChanges)
                    {
                        var item = itemList.SelectedItem as AnalysisModelGalleryButton;

                        if (item != null)
                        {
                            // The view receives the model type id carried by the picked gallery
                            // button.
                            _activeView.AnalysisModelId = item.ModelTypeId;
                        }
                    }

                    // The command is claimed even when ignored, so no other consumer acts on this
                    // combo.
                    handled = true;
                    break;
                case "AnalysisDatabase":
                    if (_activeView != null && _processChanges)
                    {
                        var item = itemList.SelectedItem as AnalysisModelGalleryButton;

                        if (item != null)
                        {
                            // The item tags come from BeforeDropDown: None unlinks, New creates a
                            // database, and any other analysis document is linked by its id.
                            if ((string)item.Tag == "AnalysisDatabaseNone")
                            {
                                UnlinkFromDatabase();
                            }
                            else if ((string)item.Tag == "AnalysisDatabaseNew")
                            {
                                CreateNewDatabase();
                            }
                            else if ((string)item.Tag == "AnalysisDatabaseSelect")
                            {
                                // LinkToDatabase receives the id carried by the picked item.
                                LinkToDatabase(item.ModelTypeId);
                            }
                        }

                        // Reset the selection always to the first (dummy) item.
                        _processChanges = false;
                        // Selection is always reset to item 0, so the closed combo shows the
                        // current link rather than the action that was picked.
                        _analysisDatabaseCombo.SelectedItem = _analysisDatabaseCombo.Items[0];
                        _processChanges = true;
                    }

                    handled = true;

                    break;
                // Selection changes update only the stored default mode in the analysis options.
                // The view itself is not called.
                case "LS1ModeSelect":
                    if (_activeView != null && _processChanges)
                    {
                        // The item's position is cast to the mode enum, which relies on the items
                        // being added in enum order.
                        var mode = (MonotonicStandardMode) _ls1ModeComboBox.Items.IndexOf(_ls1ModeComboBox.SelectedItem);
                        AnalysisOptions.Instance.MonotonicAuto.DefaultMode = mode;
                    }

                    handled = true;
                    break;
            }
        }

        return handled;
    }

    /// <summary>
    /// No command here reacts to an edited value, so every edit is left to other consumers.
    /// </summary>
    public bool ValueEdited(MenuItemWrapper mi)
    {
        return false;
    }

    /// <summary>
    /// Each combo named below is rebuilt just before it opens, so its items reflect the current
    /// state. Any other command returns false.
    /// </summary>
    public bool BeforeDropDown(MenuItemWrapper mi)
    {
        // Rebuilt on every open. Item 0 is kept and the action items are recreated, because the
        // set of open analysis documents can change between openings.
        if (mi.MenuCmd == "AnalysisDatabase")
        {
            // Remove all but the reset item and create new.
            int count = _analysisDatabaseCombo.Items.Count;

            // Stops before index 0, so the display item survives.
            for (int i = count - 1; i > 0; i--)
            {
                (_analysisDatabaseCombo as ComboBox).Items.RemoveAt(i);
            }

            // Add the None item only if database is not valid, but there -is- a db.
            if (_activeView.AnalysisDatabaseId != Guid.Empty)
            {
                // The None entry is added only when the view's AnalysisDatabaseId differs from
                // Guid.Empty.
                CreateAndAddDatabaseComboButton(Trios.DocumentManagers.DocumentManagerResources.AnalysisUIManager_BeforeDropDown_None, "AnalysisDatabaseNone", Guid.Empty);
            }

            // Add the New item always.
            CreateAndAddDatabaseComboButton(Trios.DocumentManagers.DocumentManagerResources.AnalysisUIManager_BeforeDropDown_Create_New, "AnalysisDatabaseNew", Guid.Empty);

            // The list comes from the document manager at the moment the dropdown opens.
            List<IAppDoc> docs = EuphylliaAppWrap.Instance.DocumentManager.GetDocuments();

            // Every document is cast to ResultsDoc, so the list must hold only results documents.
            // The currently linked database is not listed again.
            foreach (ResultsDoc doc in docs)
            {
                // Add every other Analysis document.
                if (doc.IsAnalysisDoc && doc.Id != _activeView.AnalysisDatabaseId)
                {
                    // Each entry shows the document's file name and carries its id for
                    // LinkToDatabase.
                    CreateAndAddDatabaseComboButton(doc.DisplayFileName(DisplayFileNameType.FileName), "AnalysisDatabaseSelect", doc.Id);
                }
            }

            return true;
        }

        if (mi.MenuCmd == "AnalysisModel")
        {
            // The false argument is passed unchanged to UpdateAnalysisModelCombo.
            UpdateAnalysisModelCombo(false);
            return true;
        }

        if (mi.MenuCmd == "KineticsPlots")
        {
            // The plots list is rebuilt unconditionally here, unlike the refresh in TweakMenuItem,
            // which keeps a valid selection.
            UpdateKineticsPlotsCombo();
            return true;
        }

        if (mi.MenuCmd == "KineticsModel")
        {
            UpdateKineticsModelCombo();
            return true;
        }
        return false;
    }

    /// <summary>
    /// No command here takes a color, so picks are left to other consumers.
    /// </summary>
    public bool ColorPicked(MenuItemWrapper mi, Color color)
    {
        return false;
    }

    public LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
    {
        // Returning null means no live preview is offered for any of these commands.
        return null;
    }

    #endregion
}

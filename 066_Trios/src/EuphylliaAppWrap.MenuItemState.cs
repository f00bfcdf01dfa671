/*
 * Works out the enabled, visible and checked state of menu and ribbon items by handing each item
 * wrapper along a fixed chain of command consumers, starting with the active document window, then
 * the active tool window and the online document, then application managers, and stopping at the
 * first one that claims it. AppTweakMenuItem is the application-level fallback near the end of
 * that chain. CheckToolStripDropDownItem and CheckDropDownList walk ToolStrip menus recursively.
 * For each leaf item they have a scratch owner-draw item filled in and then copy its state back.
 * SelectedItemChanged, ValueEdited, BeforeDropDown, ColorPicked and StartLivePreview run shorter
 * versions of the same chain and report failures through CommandHandlingException. The rest
 * switches between the main form and the quality-control view, looks up shortcuts, opens the
 * options dialog and stamps instrument, company and version details onto a results document.
 */
#region Imports

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Reflection.Emit;
using ActiproSoftware.WinUICore;
using ActiproSoftware.UIStudio;
using Divelements.SandRibbon;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Microsoft.VisualBasic;
using Trios;
using Trios.Analysis;
using Trios.DocumentManagers;
using Trios.Dialogs;
using Trios.Properties;
using Trios.PyThunkHelpers.QCView;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Utils;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.UI;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.Analysis;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PdfPrinting;
using CalroVex.Common.ReportViews;
using CalroVex.Common.QuadaRio;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
#endregion

namespace Trios
{
    public partial class EuphylliaAppWrap : IScriptApp
    {
        #region Shortcut

        /// <summary>
        /// Scans Shortcuts in order and returns the Keys of the first entry whose Command equals
        /// the given string with case-sensitive string equality. A null command matches only an
        /// entry whose Command is also null.
        /// </summary>
        public Keys FindCommandShortcut(string command)
        {
            // Stays Keys.None when Shortcuts is empty or no entry matches, so callers get no
            // shortcut rather than an exception.
            Keys key = Keys.None;

            for (int i = 0; i < Shortcuts.Length; ++i)
            {
                if (Shortcuts[i].Command == command)
                {
                    key = Shortcuts[i].Keys;
                    // Stopping at the first hit means that when two entries share a command, the
                    // earlier entry wins.
                    break;
                }
            }
            return key;
        }

        #endregion Shortcut

        #region I/II/III Launching sequence

        /// <summary>
        /// Recursive walk of one menu item. A leaf with a Tag has its state computed and copied
        /// back. A leaf with a null Tag is left as it is. An item with children is not itself
        /// tweaked, but each child is. A non-string Tag throws InvalidCastException from the cast
        /// below.
        /// </summary>
        private void CheckDropDownList(ToolStripMenuItem mui)
        {
            // Only the leaf branch uses this scratch item. TweakMenuItem sets state on it, and
            // that state is then copied onto the real ToolStripMenuItem.
            OwnerDrawMenuItem mi = new OwnerDrawMenuItem();

            if (mui.DropDownItems.Count == 0)
            {
                if (mui.Tag != null)
                {
                    string dummy = (string)mui.Tag;

                    // The Tag string is copied across so that the wrapper around the scratch item
                    // carries the same command as the real item.
                    mi.Tag = dummy;                                 // grab the Method
                    mi.Text = mui.Text;                             // pre-set Label

                    // Turn on or off this control in overall App context.
                    TweakMenuItem(new MenuItemWrapper(mi));         // let command squash it

                    // Copying back is what makes the computed state visible, because the consumers
                    // only changed the scratch item and not mui.
                    mui.Enabled = mi.Enabled;                       // copy it back
                    mui.Text = mi.Text;                             // and copy Label back
                    mui.Checked = mi.Checked;                       // and squash
                    mui.Visible = mi.Visible;
                }
            }
            else
            {
                // Children are processed by index. Items that are neither ToolStripMenuItem nor
                // IMenuItemWrapperControlHost, such as separators, are skipped.
                for (int i = 0; i < mui.DropDownItems.Count; i++)
                {
                    ToolStripMenuItem dummy = ( mui.DropDownItems[i] as ToolStripMenuItem );

                    if ( null != dummy )
                    {
                        // Check this item
                        CheckDropDownList( dummy );
                    }
                    else
                    {
                        // Hosted items are wrapped directly, so consumers change the item itself
                        // and no copy-back is needed.
                        IMenuItemWrapperControlHost ddi = (mui.DropDownItems[i] as IMenuItemWrapperControlHost);

                        if (ddi != null)
                        {
                            // Turn on or off this control in overall App context.
                            TweakMenuItem(new MenuItemWrapper(ddi));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for one top-level drop-down. It does nothing when there are no children.
        /// Otherwise it runs the same per-child dispatch as CheckDropDownList, and the drop-down
        /// item itself is never tweaked.
        /// </summary>
        public void CheckToolStripDropDownItem(ToolStripDropDownItem dropDownItem)
        {
            if (dropDownItem.HasDropDownItems)
            {
                foreach (ToolStripItem dropDownSubMenu in dropDownItem.DropDownItems)
                {
                    ToolStripMenuItem item = dropDownSubMenu as ToolStripMenuItem;

                    if (item != null)
                    {
                        // Check this item
                        CheckDropDownList(item);
                    }
                    else
                    {
                        IMenuItemWrapperControlHost ddi = (dropDownSubMenu as IMenuItemWrapperControlHost);
                        if (ddi != null)
                        {
                            //  Turn on or off this control in overall App context.
                            TweakMenuItem(new MenuItemWrapper(ddi));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This command is intended to be called while a drop down is being created.
        /// It allows a module to enable all menu items that it cares about, so that on drop down they'll be shown.
        /// 
        /// method returns T/F to indicate if it handled the request (*and its sub-controls*) or if you need to process special case modules
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            // Records whether any consumer claimed the command, and becomes the return value. Each
            // later consumer in the chain is asked only while this is still false, so earlier
            // consumers take priority. For example, a document window that claims a command
            // prevents the application defaults from touching it.
            bool found = false;
            // The empty catch at the end means a throwing consumer ends the chain without notice,
            // and the method returns whatever found held at that moment.
            try
            {
                // Before initialisation or during shutdown the item is only disabled and no
                // consumer is asked. The post filter and the document manager step below still
                // run.
                if (!IsInit || IsShuttingDown)
                {
                    mi.Enabled = false;
                }
                else
                {
                    // The active document window comes first, so document-specific handling
                    // overrides everything after it.
                    ICmdConsumer cmdConsumerChild = ActiveDocWindow as ICmdConsumer;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.TweakMenuItem(mi);

                    // The active tool window is a special ICmdConsumer because the tool windows
                    // are not children of the ActiveDocWindow. Must handle it as a special case.
                    if (!found)
                    {
                        cmdConsumerChild = ActiveToolWindowConsumer;
                        if (cmdConsumerChild != null)
                            found = cmdConsumerChild.TweakMenuItem(mi);
                    }

                    // the active online doc is a special ICmdConsumer because it is not in the childWindowStack.
                    if (!found)
                    {
                        // The online document is asked through ICmdConsumerExtended, so an online
                        // document that implements only the base interface is skipped here.
                        cmdConsumerChild = OnlineDoc as ICmdConsumerExtended;
                        if (cmdConsumerChild != null)
                            found = cmdConsumerChild.TweakMenuItem(mi);
                    }

                    if (!found)
                    {
                        // The results manager is the first application-wide consumer in the chain.
                        found = _resultsManager.TweakMenuItem(mi);  // fall through
                    }



                    if (!found)
                    {
                        // The Geometry Manager has its own command manager
                        if (this.GeometryManager is ICmdConsumer consumer)
                        {
                            // The geometry manager is asked only when it implements ICmdConsumer,
                            // which the pattern match checks.
                            found = consumer.TweakMenuItem(mi);

                        }
                    }

                    if (!found)
                    {
                        found = _windowManager.TweakMenuItem(mi);  // fall through
                    }

                    if (!found)
                    {
                        found = _documentsManager.TweakMenuItem(mi);  // fall through
                    }
                    if (!found)
                    {
                        // The analysis UI manager is reached through its singleton Instance, not a
                        // field.
                        found = AnalysisUIManager.Instance.TweakMenuItem(mi);
                    }
                    if (!found)
                    {
                        // The instrument takes part only if it implements ICmdConsumer. Other
                        // instruments are skipped without a call.
                        ICmdConsumer dummy = _instrument as ICmdConsumer;
                        if (dummy != null)
                        {
                            found = dummy.TweakMenuItem(mi);  // fall through
                        }
                    }

                    if (!found)
                    {
                        found = _debugTester.TweakMenuItem(mi);
                    }

                    if (!found)
                    {
                        found = PrintingHelper.TweakMenuItem(mi);  // fall through
                    }

                    // The null check on ScriptHandler guards the ScriptCmdConsumer access. Without
                    // a script handler, scripted commands fall through to the application switch.
                    if (!found && ScriptHandler != null)
                    {
                        found = ScriptHandler.ScriptCmdConsumer.TweakMenuItem(mi);
                    }


                    if (!found)
                    {
                        // AppTweakMenuItem is the last claimant. Its default case claims only
                        // tab-select commands and ribbon chunks.
                        found = AppTweakMenuItem(mi);  // fall through to app menu items
                    }

                    // An unclaimed command is shown disabled and unchecked rather than hidden, so
                    // unknown items stay on screen greyed out.
                    if (!found)
                    {
                        mi.Enabled = false;
                        mi.Checked = false;
                        mi.Visible = true;
                    }

                }

                // always let post filter run
                if (ScriptHandler != null)
                    ScriptHandler.PostCmdConsumer.TweakMenuItem(mi);

                // Runs only when nobody claimed the command, including the not-initialised case.
                // Its return value is ignored, so found stays false even if this manager changes
                // the item.
                if (!found && Trios.Bqr.BqrMethodManagersProvider.IsDocumentManagerInitialized)
                {
                    Trios.Bqr.BqrMethodManagersProvider.GetDocumentManager().TweakMenuItem(mi);
                }
            }
            catch
            {
            }
            return found;
        }


        /// <summary>
        /// Switch on the wrapper's MenuCmd. Each case sets the state it cares about and sets found
        /// to true. Properties a case does not set keep whatever the wrapper already held.
        /// </summary>
        private bool AppTweakMenuItem(MenuItemWrapper mi)
        {
            bool found = false;

            switch (mi.MenuCmd)
            {
                ///////////////////////////////////
                // Resouce management stuff.
                case "DataFileObjectBrowser":
                    // Enabled only for exactly one selected document. With zero or several
                    // selected, the item is disabled.
                    mi.Enabled = this._resultsManager.GetSelectedDocuments().Count == 1;
                    found = true;
                    break;
                case MenuCmdList.ShowOutputWindow:
                    mi.Enabled = true;
                    found = true;
                    break;
                case MenuCmdList.BQRCommunicationTestForm:
                    mi.Enabled = true;
                    found = true;
                    break;
                case MenuCmdList.FileNewExperiment:
                    //Added modification condition of the Saved Setup as well
                    bool CanFileNew = _resultsManager.CanFileNew();
                    // When a new file is possible but the user lacks the modify-saved-procedures
                    // setting, an existing not-run experiment disables the item. For example, if
                    // CanFileNew is true, the setting is off and an unrun experiment exists, the
                    // item is disabled. In every other case the item follows CanFileNew.
                    if (CanFileNew && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                    {
                        if (Instance.ResultsManager.GetNotRunExperiment() != null)
                            mi.Enabled = false;
                        else mi.Enabled = true;
                    }

                    else
                    {
                        mi.Enabled = CanFileNew;
                    }
                    found = true;
                    break;
                case MenuCmdList.FileCloneLast:
                    // Cloning needs both a possible new file and the modify-saved-procedures
                    // setting. Unlike FileNewExperiment, there is no not-run-experiment exception.
                    mi.Enabled = _resultsManager.CanFileNew()
                                  && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting);
                    found = true;
                    break;
                case MenuCmdList.FileNewJelly:
                    mi.Enabled = DocumentsManager.CanFileNew;
                    found = true;
                    break;

                case MenuCmdList.FileNewOverlay:
                    mi.Enabled = DocumentsManager.CanFileNew;
                    found = true;
                    break;

                case MenuCmdList.FileNewAnalysis:
                    mi.Enabled = DocumentsManager.CanFileNew;
                    found = true;
                    break;
                case MenuCmdList.FileOpen:
                    mi.Enabled = _documentsManager.CanFileOpen;
                    found = true;
                    break;
                case MenuCmdList.FileImportTextJelly:
                    mi.Enabled = _documentsManager.CanFileOpen;
                    found = true;
                    break;
                case MenuCmdList.FileCopyExperiment:
                    mi.Enabled = this._resultsManager.GetSelectedDocuments().Count == 1;
                    found = true;
                    break;

                // Every command in this group is always enabled, whatever the document or
                // instrument state.
                case MenuCmdList.ToggleQC:
                case MenuCmdList.Exit:
                case MenuCmdList.HelpHelp:
                case MenuCmdList.HelpAutoPilot:
                case MenuCmdList.HelpKinetics:
                case MenuCmdList.ViewResultsManager:
                case MenuCmdList.ViewNotifications:
                // Python Scripting
                case MenuCmdList.ScriptFileNew:
                case MenuCmdList.AddUserScriptButton:
                case MenuCmdList.ScriptActivateFromQC:
                case MenuCmdList.ScriptActivate:

                case MenuCmdList.ViewProperties:
                case MenuCmdList.ToolsOptions:
                case MenuCmdList.ViewAnalysisToolWindow:
                case MenuCmdList.ViewGeometryManager:
                case MenuCmdList.AnalysisUserModels:
                    mi.Enabled = true;
                    found = true;
                    break;

                case MenuCmdList.GuidedMethods:
                    // Each condition must hold, and evaluation short-circuits left to right.
                    // Visible mirrors Enabled, so the item disappears instead of greying out when
                    // guided methods are unavailable.
                    mi.Enabled = Instrument.IsMaster
                                    && QualityControlView.DoesInstrumentSupportGuidedMethods(Instrument)
                                    && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteGuidedMethodsSettingGuid)
                                    && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSettingGuid);
                    mi.Visible = mi.Enabled;
                    found = true;
                    break;

                case MenuCmdList.UserDefinedVariables:
                    mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SpreadsheetOperationsSetting);
                    found = true;
                    break;
                case MenuCmdList.ViewScope:
                    // The scope item is enabled and shown if the PointGraph tool window is already
                    // present. Otherwise it needs an instrument providing point data, or an active
                    // results document with a point attachment handler or log-data attachments.
                    // The active document is examined only when the instrument offers no point
                    // data.
                    bool scopeShowing = ToolWindowPresent("PointGraph");
                    bool hasPointData = false;
                    if (!scopeShowing)
                    {
                        hasPointData = Instrument is IInstrumentPointData;
                        if (!hasPointData)
                        {
                            ResultsDoc resultsDoc = ActiveDoc as ResultsDoc;
                            if (resultsDoc != null && resultsDoc.Results != null)
                            {
                                hasPointData = resultsDoc.Results is IPointAttachmentHandler ||
                                               resultsDoc.Results.HasPointAttachmentsOfType(AttachmentType.LogDataAttachment);
                            }
                        }
                    }
                    // Enabled and Visible share one value, so the scope item is either usable or
                    // absent.
                    scopeShowing = scopeShowing || hasPointData;

                    mi.Enabled = scopeShowing;
                    mi.Visible = scopeShowing;
                    found = true;
                    break;
                // Shown and enabled when the ApexGraph tool window is present. Otherwise both
                // require the active document to be an online ResultsDoc whose instrument type is
                // DMARSA3.
                case MenuCmdList.ApexGraph:
                    bool dmaGraphShowing = false;
                    bool dmaGraphVisible = false;
                    if (ToolWindowPresent("ApexGraph"))
                    {
                        dmaGraphShowing = true;
                        dmaGraphVisible = true;
                    }
                    else
                    {

                        ResultsDoc workingDoc = Instance.ActiveDoc as ResultsDoc;
                        // The null-conditional chain turns a missing document or instrument into a
                        // false comparison. The && then short-circuits before IsOnline is read.
                        bool isDmaGraphGenPossible = workingDoc?.Instrument?.InstrumentType == InstrumentType.DMARSA3
                            && workingDoc.IsOnline ? true : false;

                        dmaGraphVisible = isDmaGraphGenPossible;
                        dmaGraphShowing = isDmaGraphGenPossible;

                    }
                    mi.Enabled = dmaGraphVisible;
                    mi.Visible = dmaGraphShowing;
                    found = true;
                    break;
                case MenuCmdList.ViewParameters:
                case MenuCmdList.InstrumentSetup:
                    // Enabled and Visible come from different tests. Enabled needs a real-time
                    // provider and Visible needs an online instrument, so the item can be visible
                    // yet disabled.
                    mi.Enabled = Instrument is IRealTimeProvider;
                    mi.Visible = Instrument.IsOnline;
                    found = true;
                    break;

                case MenuCmdList.ViewCamera:
                    // Same pattern as the scope item. A QBox instrument never counts as a live
                    // image source, even if it implements IImageProvider, so for a QBox it rests
                    // on the camera panel or JPEG attachments in the active document.
                    bool imageShowing = ToolWindowPresent("CameraPanel");
                    bool hasImageData = false;
                    if (!imageShowing)
                    {
                        hasImageData = Instrument is IImageProvider && Instrument.InstrumentType != InstrumentType.QBox;
                        if (!hasImageData)
                        {
                            ResultsDoc resultsDoc = ActiveDoc as ResultsDoc;
                            if (resultsDoc != null && resultsDoc.Results != null)
                            {
                                hasImageData = resultsDoc.Results.HasPointAttachmentsOfType(AttachmentType.JpegAttachment);
                            }
                        }
                    }
                    imageShowing = imageShowing || hasImageData;

                    mi.Enabled = imageShowing;
                    mi.Visible = imageShowing;
                    found = true;
                    break;

                case MenuCmdList.ControlStart:
                    // Requires both the execute-experiments setting and a master instrument before
                    // CanStartRun is consulted. If either is missing, the item is disabled and
                    // claimed at once.
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting) || !Instrument.IsMaster)
                    {
                        mi.Enabled = false;
                        found = true;
                        break;
                    }

                    mi.Enabled = CanStartRun(ActiveDoc as ResultsDoc);
                    found = true;
                    break;

                case MenuCmdList.ControlStop:
                    // Busy always disables the item. Started, Preparing, Stopping and Complete
                    // enable it. Any other run state disables it.
                    if (Instrument.IsBusy)
                        mi.Enabled = false;
                    else if (Instrument.RunState == RunState.Started || Instrument.RunState == RunState.Preparing)
                        mi.Enabled = true;
                    else if (Instrument.RunState == RunState.Stopping)
                        mi.Enabled = true;
                    else if (Instrument.RunState == RunState.Complete)
                        mi.Enabled = true;
                    else
                        mi.Enabled = false;
                    found = true;
                    break;


                ///////////////////////////////////
                // Document-level commands

                // Export
                case MenuCmdList.FileExportJelly:
                    // Export is enabled if the active view supports image export or text export,
                    // or is a report tab. Sending an image needs image export alone.
                    mi.Enabled = (ActiveView is IImageExportSupport || ActiveView is ITextExportSupport || ActiveView is IReportTab);
                    found = true;
                    break;
                case MenuCmdList.FileSendImage:
                    mi.Enabled = (ActiveView is IImageExportSupport);
                    found = true;
                    break;

                ///////////////////////////////////
                // Results environment stuffm effects multiple views, mostly visual effects
                case MenuCmdList.Utilities:
                case MenuCmdList.LoadLayout:
                case MenuCmdList.SaveLayout:
                case MenuCmdList.Arrangeall:
                case MenuCmdList.ViewInstrumentExplorer:
                case MenuCmdList.TALayout:
                    mi.Enabled = true;
                    found = true;
                    break;

                // The literal chunk name shares this case with FileSetupExperiment. With no
                // instrument, both are hidden and disabled.
                case "HomeTabExperimentChunk":
                case MenuCmdList.FileSetupExperiment:
                    if (Instrument != null)
                    {
                        mi.Enabled = Instrument.CanCreateExperiments;
                        mi.Visible = mi.Enabled;
                    }
                    else
                    {
                        mi.Enabled = false;
                        mi.Visible = false;
                    }
                    found = true;
                    break;
                //////////
                // File Menu
                case MenuCmdList.FileSetupUnlimitied:
                    // Unlimited and Express form a pair whose checked states are always opposite.
                    // For example, ExpressMode true checks Express and leaves Unlimited unchecked.
                    // Both are hidden when the active view cannot toggle express mode.
                    IToggleFileExpressMode express = Instance?.ActiveView as IToggleFileExpressMode;
                    if (express != null)
                    {
                        mi.Enabled = true;
                        mi.Checked = !express.ExpressMode;
                        mi.Visible = true;
                    }
                    else
                    {
                        mi.Enabled = false;
                        mi.Visible = false;
                    }
                    found = true;
                    break;
                case MenuCmdList.FileSetupExpress:
                    IToggleFileExpressMode setupExpress = Instance?.ActiveView as IToggleFileExpressMode;
                    if (setupExpress != null)
                    {
                        mi.Enabled = true;
                        mi.Checked = setupExpress.ExpressMode;
                        mi.Visible = true;
                    }
                    else
                    {
                        mi.Enabled = false;
                        mi.Visible = false;
                    }
                    found = true;
                    break;

                case MenuCmdList.ToggleXamlTaf:
                {
                    // This command is always hidden and disabled.
                    mi.Visible = false;
                    mi.Enabled = false;
                    found = true;
                }
                break;

                case MenuCmdList.ConnectBalance:
                {
                        // Visibility comes from the instrument and the connected-balance option in
                        // the results manager settings. The item is always enabled when shown.
                        mi.Visible = IsConnectBalanceMenuVisible(Instrument, ((ResultsManagerSettings)this.ResultsManager.Settings).ConnectedBalanceEnabled);
                        mi.Enabled = true;
                        found = true;
                }
                    break;

                default:
                    int cmdNumber;
                    // Commands that parse as tab-select commands are hidden and claimed. Ribbon
                    // chunks are shown and enabled. Anything else leaves found false, so
                    // TweakMenuItem applies its disabled default.
                    if ( MenuCmdList.CmdStringToNumber(MenuCmdList.TabSelect, mi.MenuCmd, out cmdNumber) )
                    {
                        mi.Visible = false;
                        found = true;
                    }
                    else if ( null != mi.ContainedClass as RibbonChunk )
                    {
                        mi.Visible = true;
                        mi.Enabled = true;
                        found = true;
                    }
                    break;
            }

            return(found);
        }

        /// <summary>
        /// determines if the "Connect Balance" menu item in the File tab should be visible
        /// </summary>
        /// <returns></returns>
        internal static bool IsConnectBalanceMenuVisible(IInstrument instrument, bool connectedBalanceEnabledInOptions)
        {
            // Connect Balance menu item should be visible:
            // 1) if instrument supports connected balance feature
            // AND
            // 2) if connected balance eanbled is selected in options
            IInstrumentSupportsConnectedBalance connectedBalParam = instrument as IInstrumentSupportsConnectedBalance;
            // A null instrument, or one not implementing the connected-balance interface, yields
            // false. An instrument that supports the feature still yields false while the option
            // is off.
            return (connectedBalParam != null && connectedBalParam.IsConnectedBalanceSupported) && connectedBalanceEnabledInOptions;
        }
        
        /// <summary>
        /// Determines whether or not the Run button should be enabled
        /// </summary>
        /// <param name="resultsDoc">The document to check the run status of</param>
        /// <returns>True if it should be enabled, false otherwise</returns>
        private bool CanStartRun(ResultsDoc resultsDoc)
        {
            // Only a plain results document passes the outer test. It must not be an overlay,
            // report or analysis document, must have an instrument, must be idle, and must have a
            // procedure that can be loaded for its instrument type. Any failure leaves canStart
            // false.
            bool canStart = false;
            if (resultsDoc != null
                && (!resultsDoc.IsOverlayDoc)
                && (!resultsDoc.IsReportDoc)
                && (!resultsDoc.IsAnalysisDoc)
                && resultsDoc.Instrument != null
                && resultsDoc.RunningState == RunningState.None
                && ((IHasInstrument)Instance).CanLoadProcedure(resultsDoc.Instrument.InstrumentType))
            {
                // This tests the application's current Instrument, not resultsDoc.Instrument. An
                // offline instrument always gives false.
                if (Instrument.IsOnline)
                {
                    IInstrumentActivity instActivity = Instrument as IInstrumentActivity;
                    if (instActivity != null)
                    {
                        // Instruments that report their own activity decide the answer. Others
                        // fall back to run state: Ready or Complete while not busy.
                        canStart = instActivity.CanStartRun;
                    }
                    else
                    {
                        if (Instrument.IsBusy)
                            canStart = false;
                        else if (Instrument.RunState == RunState.Ready)
                            canStart = true;
                        else if (Instrument.RunState == RunState.Complete)
                            canStart = true;
                        else
                            canStart = false;
                    }
                }
            }
            return canStart;
        }

        /// <summary>
        /// This command is intended to be called when a drop down selection changes.
        /// It allows a module to enable all menu items that it cares about, so that on drop down they'll be enabled 
        /// method returns T/F to indicate if it handled the request (*and its sub-controls*) or if you need to process special case modules
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool SelectedItemChanged(MenuItemWrapper mi)
        {
            // Forwards a selection change through a shorter chain: document window, tool window,
            // online document, results manager, analysis UI manager, then instrument. Unlike
            // TweakMenuItem, there is no post filter and no default state for unclaimed items.
            bool found = false;

            try
            {
                // Only consumers implementing ICmdConsumerExtended take part. A window
                // implementing only ICmdConsumer is skipped.
                ICmdConsumerExtended cmdConsumerChild = ActiveDocWindow as ICmdConsumerExtended;
                if (cmdConsumerChild != null)
                    found = cmdConsumerChild.SelectedItemChanged(mi);

                // The active tool window is a special ICmdConsumer because the tool windows
                // are not children of the ActiveDocWindow. Must handle it as a special case.
                if (!found)
                {
                    cmdConsumerChild = ActiveToolWindowConsumer as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.SelectedItemChanged(mi);
                }

                if (!found)
                {
                    cmdConsumerChild = OnlineDoc as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.SelectedItemChanged(mi);
                }

                if (!found)
                {
                    found = _resultsManager.SelectedItemChanged(mi);  // fall through
                }

                if ( !found )
                {
                    found = AnalysisUIManager.Instance.SelectedItemChanged(mi);
                }

                if (!found)
                {
                    ICmdConsumerExtended dummy = _instrument as ICmdConsumerExtended;
                    if (dummy != null)
                    {
                        found = dummy.SelectedItemChanged(mi);  // fall through
                    }
                }
            }

            catch (Exception e)
            {
                // On an exception the chain stops, the failure is reported with the
                // selection-changed resource messages, and found keeps the value it had when the
                // exception was thrown.
                CommandHandlingException(mi, e, Resources.SelectedItemChangedNullFailed, Resources.SelectedItemChangedFailed,
                                                NotificationLevel.Serious, 12502);
            }

            return (found);
        }

        /// <summary>
        /// This command is intended to be called when a "ValueEdited" event occurs.
        /// It allows a module to modify other controls based on an "Editor" control change, but BEFORE the selection changes.
        /// 
        /// method returns T/F to indicate if it handled the request (*and its sub-controls*) or if you need to process special case modules
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool ValueEdited(MenuItemWrapper mi)
        {
            // Edits are offered only to the document window, tool window, online document and
            // results manager, in that order. Analysis and instrument consumers never see them.
            bool found = false;

            try
            {
                ICmdConsumerExtended cmdConsumerChild = ActiveDocWindow as ICmdConsumerExtended;
                if (cmdConsumerChild != null)
                    found = cmdConsumerChild.ValueEdited(mi);

                // The active tool window is a special ICmdConsumer because the tool windows
                // are not children of the ActiveDocWindow. Must handle it as a special case.
                if (!found)
                {
                    cmdConsumerChild = ActiveToolWindowConsumer as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.ValueEdited(mi);
                }

                if (!found)
                {
                    cmdConsumerChild = OnlineDoc as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.ValueEdited(mi);
                }

                if (!found)
                {
                    found = _resultsManager.ValueEdited(mi);  // fall through
                }
            }

            catch (Exception e)
            {
                // Failures are reported with the value-edited resource messages. A false return
                // after an exception can mean either that no consumer claimed the edit or that the
                // chain was cut short.
                CommandHandlingException(mi, e, Resources.ValueEditedNullFailed, Resources.ValueEditedFailed,
                                                NotificationLevel.Serious, 12503);
            }

            return (found);
        }

        /// <summary>
        /// This command is intended to be called when a drop down is about to be showin.
        /// It allows a module to modify other controls based on an "POpup" control change
        /// 
        /// method returns T/F to indicate if it handled the request (*and its sub-controls*) or if you need to process special case modules
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool BeforeDropDown(MenuItemWrapper mi)
        {
            // Same chain as ValueEdited, with the analysis UI manager added as the last claimant.
            bool found = false;

            try
            {
                ICmdConsumerExtended cmdConsumerChild = ActiveDocWindow as ICmdConsumerExtended;
                if (cmdConsumerChild != null)
                    found = cmdConsumerChild.BeforeDropDown(mi);

                // The active tool window is a special ICmdConsumer because the tool windows
                // are not children of the ActiveDocWindow. Must handle it as a special case.
                if (!found)
                {
                    cmdConsumerChild = ActiveToolWindowConsumer as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.BeforeDropDown(mi);
                }

                if (!found)
                {
                    cmdConsumerChild = OnlineDoc as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.BeforeDropDown(mi);
                }

                if (!found)
                {
                    found = _resultsManager.BeforeDropDown(mi);  // fall through
                }

                if ( !found )
                {
                    found = AnalysisUIManager.Instance.BeforeDropDown(mi);
                }
            }

            catch (Exception error)
            {
                CommandHandlingException(mi, error, Resources.BeforeDropDownNullFailed, Resources.BeforeDropDownFailed,
                                                NotificationLevel.Serious, 12504);
            }

            return (found);
        }

        /// <summary>
        /// Passes the picked colour unchanged to each consumer in the document window, tool window,
        /// online document and results manager chain until one claims it.
        /// </summary>
        public bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            bool found = false;

            try
            {
                ICmdConsumerExtended cmdConsumerChild = ActiveDocWindow as ICmdConsumerExtended;
                if (cmdConsumerChild != null)
                    found = cmdConsumerChild.ColorPicked(mi, color);

                // The active tool window is a special ICmdConsumer because the tool windows
                // are not children of the ActiveDocWindow. Must handle it as a special case.
                if (!found)
                {
                    cmdConsumerChild = ActiveToolWindowConsumer as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.ColorPicked(mi, color);
                }

                if (!found)
                {
                    cmdConsumerChild = OnlineDoc as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        found = cmdConsumerChild.ColorPicked(mi, color);
                }

                if (!found)
                {
                    found = _resultsManager.ColorPicked(mi, color);  // fall through
                }
            }

            catch (Exception e)
            {
                CommandHandlingException(mi, e, Resources.ColorPickedNullFailed, Resources.ColorPickedFailed,
                                                NotificationLevel.Serious, 12505);
            }

            return (found);
        }

        private void ToggleQCView(QCViewTrayToShow trayToShow = QCViewTrayToShow.Unchanged)
        {
            // Creates the quality-control view on first use, with its minimum size taken from the
            // main form. When the main form is visible, the QC view takes the main form's bounds,
            // is shown with the requested tray, and the main form is hidden. Otherwise the main
            // form gets the QC view's bounds back and the two swap again.
            Form mainForm = this.MainForm;
            QualityControlView qc = this.OneTouchView;
            if (qc == null)
            {
                this.OneTouchView = new QualityControlView(!this.AutoPilotSettings.AutoPilotEnabled,
                StartupParameters.QCMode, this.Prefs,
                this.Instrument, mainForm)
                { MinWidth = mainForm.MinimumSize.Width, MinHeight = mainForm.MinimumSize.Height };
                qc = this.OneTouchView;
            }

            if (mainForm.Visible)
            {
                qc.Width = mainForm.Width;
                qc.Height = mainForm.Height;
                qc.Top = mainForm.Location.Y;
                qc.Left = mainForm.Location.X;
                qc.Show();
                // Any tray value other than Scripts or GuidedMethods, including the default
                // Unchanged, passes null to ShowTray.
                if (trayToShow == QCViewTrayToShow.Scripts)
                    qc.ShowTray(qc.ScriptsTray);
                else if (trayToShow == QCViewTrayToShow.GuidedMethods)
                    qc.ShowTray(qc.GuidedMethodsTray);
                else 
                    qc.ShowTray(null);

                mainForm.Hide();
            }
            else
            {
                // The QC view's width, height and position are converted to int when copied back,
                // so any fractional part is dropped.
                mainForm.Size = new Size((int)qc.Width, (int)qc.Height);
                mainForm.Location = new Point((int)qc.Left, (int)qc.Top);
                qc.Hide();
                mainForm.Show();
            }
        }

        /// <summary>
        /// The QC view lives on the main form's QCViewDialog, not in a field here. Both accessors
        /// cast MainForm to EuphylliaMainForm, so another form type throws InvalidCastException.
        /// </summary>
        private QualityControlView OneTouchView
        {
            get { return (QualityControlView)((EuphylliaMainForm)this.MainForm).QCViewDialog; }
            set { ((EuphylliaMainForm)this.MainForm).QCViewDialog = value; }
        }

        public bool RunPythonScriptFromMenuItem(string parameter, bool fromQCView, bool isGuidedMethod)
        {
            // Forwards the script parameter and the guided-method flag to the script launcher,
            // with both other flags passed as false, and returns the launcher's result.
            return ScriptLauncher.Instance().RunScript(parameter, false, false, isGuidedMethod);
        }

        private void ScriptEventHost_RunStateChanged(TANotificationCenter.INotification note)
        {
            // Acts only when the main form is flagged as running a script from QC mode and the
            // note is the about-to-terminate event. If the QC view exists but is hidden, the view
            // switch back is marshalled through InvokeForUI.
            if ((Instance.MainForm as EuphylliaMainForm).QCModeRunScript && note.name == ScriptRunEvents.SH_ABOUTTOTERMINATE)
            {
                QualityControlView qc = this.OneTouchView;
                if (qc != null && !qc.IsVisible) 
                    Instance.InvokeForUI(new Action(() => ToggleQCView()));
                (Instance.MainForm as EuphylliaMainForm).QCModeRunScript = false;
            }
        }

        /// <summary>
        /// This command is intended to be called when a user rolls over a menu item.
        /// It allows a module to modify the list of menu items that will be displayed in the status bar
        /// 
        /// method returns T/F to indicate if it handled the request (*and its sub-controls*) or if you need to process special case modules
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
        {
            // A null result means no consumer handled the preview. The chain stops at the first
            // consumer that returns an operation, and the results manager is the last one asked.
            LivePreviewOperation info = null;

            try
            {
                ICmdConsumerExtended cmdConsumerChild = ActiveDocWindow as ICmdConsumerExtended;
                if (cmdConsumerChild != null)
                    info = cmdConsumerChild.StartLivePreview(mi);

                // The active tool window is a special ICmdConsumer because the tool windows
                // are not children of the ActiveDocWindow. Must handle it as a special case.
                if (info == null)
                {
                    cmdConsumerChild = ActiveToolWindowConsumer as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        info = cmdConsumerChild.StartLivePreview(mi);
                }

                if (info == null)
                {
                    cmdConsumerChild = OnlineDoc as ICmdConsumerExtended;
                    if (cmdConsumerChild != null)
                        info = cmdConsumerChild.StartLivePreview(mi);
                }

                if (info == null)
                {
                    info = _resultsManager.StartLivePreview(mi);  // fall through
                }
            }
            catch (Exception e)
            {
                // After an exception the method returns whatever operation was obtained before the
                // failure, which is usually null.
                CommandHandlingException(mi, e, Resources.StartLivePreviewNullFailed, Resources.StartLivePreviewFailed,
                                                NotificationLevel.Serious, 12506);
            }

            return (info);
        }

        public void ShowOptionsDialog(string panelToDisplay)
        {
            // The using block disposes the dialog wrapper once the modal options dialog closes.
            // The constructor argument selects the panel shown first.
            using (DialogWrapper<MasterOptionsDialog> wrapper = DialogWrapper.CreateFromForm<MasterOptionsDialog>(new MasterOptionsDialog(panelToDisplay)))
            {
                // ShowDialog also receives a callback that asks the registered
                // ITriosModalDialogDefaultResultProvider for the result of this prompt, keyed by
                // the same panel name.
                wrapper.ShowDialog(Instance.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().EuphylliaAppWrap_PromptShowOptionsDialog(panelToDisplay));
            }
        }

        #endregion

        #region For adding Headers etc

        /// <summary>
        /// Adds the company name to the document, based on the preferences in the Options Dialog
        /// </summary>
        /// <param name="document">The document to add the company name to</param>
        private void AddCompanyNameAndVersion(IResultsDoc document)
        {
            // The instrument name always comes from the application's current Instrument. The
            // company name is copied only when the results manager settings are
            // ResultsManagerSettings, and is otherwise left as it was.
            document.Results.InstrumentName = this.Instrument.Name;
            ResultsManagerSettings settings = Instance.ResultsManager.Settings as ResultsManagerSettings;

            if (settings != null)
            {
                document.Results.CompanyName = settings.CompanyNameForXMLExport;
            }

            // When the built-in version string is empty, the product version of the running
            // executable is used instead. For example, major 5, minor 2 and build 417 give
            // "5.02.00417". If no version info is returned, a resource string for an unknown
            // version is used.
            string triosVersionNumber = TRIOSVersionNumber.ToString();
            if (string.IsNullOrEmpty(triosVersionNumber))
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
                if (info == null)
                {
                    triosVersionNumber = Resources.OptionsDialogVersionPanelVersionUnknownVersion;
                }
                else
                {
                    triosVersionNumber = string.Format("{0}.{1}.{2}",
                                                      info.ProductMajorPart.ToString(CultureInfo.CurrentCulture),
                                                      info.ProductMinorPart.ToString("00"),
                                                      info.ProductBuildPart.ToString("00000"));
                }
            }

            document.Results.TriosVersionNumber = triosVersionNumber;
        }

        #endregion

    }
}

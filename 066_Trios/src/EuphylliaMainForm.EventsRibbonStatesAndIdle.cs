/*
 * Wires ribbon, docking, drag-drop and jelly bean menu events of the main form into the
 * EuphylliaAppWrap singleton, and keeps the ribbon's editing context and tagged tab visibility in
 * step with the active view. FrameOnIdle acts as the idle heartbeat: it polls instrument UI
 * requests, refreshes status bar items and ribbon states, and runs one-shot flags. While
 * _firstIdle is set and the splash dialog is gone, it builds the WPF application resources, loads
 * the layout, opens a first document or clones the last experiment, and checks key expiry. Later
 * idles load queued startup files or feed automation commands. Tool window positions are saved in
 * _toolwindowLocations on close and reapplied on activation, and _taggedRibbonTabs remembers each
 * tagged tab's own editing context so that tabs hidden per view can be restored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RibbonSupport;
using Trios.Properties;
using CalroVex.Utils;
using CalroVex.VelroLio;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.ModalDialogSentinel;
using TANotificationCenter;

namespace Trios
{
    public partial class EuphylliaMainForm : EuphylliaRibbonForm
    {
        #region Guardian log

        /// <summary>
        /// Turns a guardian event into a notification whose ID is the event's messageNumber offset
        /// by 10600; for example, messageNumber 7 gives 10607. IDs 10607 and 10604 show a dialog at
        /// WarningNoSound. ID 10608 is logged at Critical without a dialog, and every other ID is
        /// logged at Information without a dialog. args must implement IGuardianEventArg or the
        /// casts throw.
        /// </summary>
        private static void PostGuardianLog(EventArgs args)
        {
            // Placed at the main form so that it may be accessed in managed code.

            // Since negative numbers cause a cast error, we have to cast to ushort first.
            var MessageID = (ushort)((int)((IGuardianEventArg)args).messageNumber + 10600);

            // Guardian Log events can be caused by normal operation, so we log them with the 'INFORMATION' Notification Level.
            NotificationLevel notiLevel = NotificationLevel.Information;
            // These two IDs are the only ones that reach a dialog, and their logging text is
            // passed on even when it is empty.
            if (MessageID == 10607 || MessageID == 10604)
            {
                notiLevel = NotificationLevel.WarningNoSound;
                MainAppNotify.NotifyDialog(notiLevel, MessageID, GuardianLogging.GetLoggingText((IGuardianEventArg)args), null, false);
            }
            else
            {
                if (MessageID == 10608)
                    notiLevel = NotificationLevel.Critical;

                // In the no-dialog path, an empty logging text means nothing is posted at all,
                // whatever the level.
                var text = GuardianLogging.GetLoggingText((IGuardianEventArg)args);
                if (text != "")
                    MainAppNotify.NotifyNoDialog(notiLevel, MessageID, text, null);
            }
        }

        #endregion

        /// <summary>
        /// Returns false on every call and has no other effect.
        /// </summary>
        public static bool ThumbnailCallback()
        {
            return false;
        }

        #region Help

        /// <summary>
        /// Returns true when Shift alone is held, when the instrument type is empty or "Undefined",
        /// or when connection details are missing. Types starting with "NG" need both InstDotIP and
        /// InstSerialNo, and other types need only InstDotIP. When all details are present, the
        /// result is the inverse of ForceHideConnectionForm. For example, type "NG5" with an IP but
        /// an empty serial gives true.
        /// </summary>
        private static bool ShouldDisplayInstrumentView()
        {
            // ModifierKeys is compared for equality, so only Control on its own matches;
            // Ctrl+Shift matches neither this test nor the Shift test below.
            if (ModifierKeys == Keys.Control)
            {
                // Offline mode fills in the address and an "Offline-<type>" serial, so the
                // emptiness checks below pass for this case and the outcome then rests on the
                // instrument type and ForceHideConnectionForm.
                EuphylliaAppWrap.StartupParameters.Offline = true;
                //Initialize the instrument Serial No. if only offline. Environment.MachineName is reserved for dot simulator.
                //This line is not necessary for generic QC as instrument type is always passed to Trios.
                EuphylliaAppWrap.StartupParameters.InstSerialNo = $"Offline-{EuphylliaAppWrap.StartupParameters.InstrumentType}";
                EuphylliaAppWrap.StartupParameters.InstDotIP = "localhost";
            }

            if (ModifierKeys == Keys.Shift)
                return true;

            if (String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstrumentType))
                return true;

            if (EuphylliaAppWrap.StartupParameters.InstrumentType == "Undefined")
                return true;

            if (EuphylliaAppWrap.StartupParameters.InstrumentType.StartsWith("NG"))
            {
                if (String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP) ||
                    String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstSerialNo))
                    return true;
            }
            else
            {
                if (String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP))
                    return true;
            }

            // Reached only when the type is known and the required connection fields are filled.
            return !StartupParameters.ForceHideConnectionForm;
        }

        private static void GetInstrumentTypeFromFirstFileToLoad()
        {
            // Only the first queued file is inspected, and nothing happens when the list is empty;
            // the helper's return value is not used here.
            if (EuphylliaAppWrap.StartupParameters.FilesToLoadCount > 0)
            {
                EuphylliaHelpers.GetInstrumentTypeFromFirstFileToLoad(EuphylliaAppWrap.StartupParameters.FilesToLoad[0]);
            }
        }

        /// <summary>
        /// strMessageName serves as a composite format string in which {0} receives argString. The
        /// box is modal, uses the hand icon and is owned by the main form.
        /// </summary>
        private static void ShowCommandLineException(StartupParameters startupParameters, string argString, string strMessageName, string strTitleName)
        {
            var strMessage = strMessageName;
            var strTitle = strTitleName;
            TAMessageBox.Show(MainApp.App.MainForm, strTitle, String.Format(strMessage, argString), MessageBoxIcon.Hand);
        }

        #endregion

        #region Events

        /// <summary>
        /// Only AppDocWindow focus changes are forwarded with their document; focus moving to a
        /// tool window is ignored.
        /// </summary>
        private void OnWindowFocused(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
        {
            // When the active document window is changed, notify our document manager.
            // This way it will know which document the user is working with.
            if (e.TabbedMdiWindow is AppDocWindow window)
            {
                EuphylliaAppWrap.Instance.OnDocumentWindowFocused(window.Doc);
            }
        }

        /// <summary>
        /// Lets the instrument veto a close. A tool window whose first control is an IDockCntrl
        /// closes unless an instrument implementing IToolWindowProvider refuses it. A document
        /// window can be refused by BeforeCloseDocument when the instrument implements
        /// IInstrumentDocumentSupport. Tool windows without an IDockCntrl fall into the else branch
        /// and, not being AppDocWindow, pass through untouched.
        /// </summary>
        private void DockManager1WindowClosing(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e)
        {
            // Tell the window manager that the document is closing.

            if (e.TabbedMdiWindow is ActiproSoftware.UIStudio.Dock.ToolWindow window &&
                window.Controls.Count > 0 && window.Controls[0] is IDockCntrl)
            {
                if (EuphylliaAppWrap.Instance.Instrument is IToolWindowProvider provider)
                {
                    // If the instrument does not implement IToolWindowProvider, e.Cancel keeps its
                    // incoming value and the close proceeds.
                    e.Cancel = !provider.CanCloseToolWindow(window.Controls[0] as IDockCntrl);
                }
            }

            else
            {
                if (e.TabbedMdiWindow is AppDocWindow window1)
                {
                    if (EuphylliaAppWrap.Instance.Instrument is IInstrumentDocumentSupport support)
                    {
                        // Let the instrument object know that we are trying to close a document.
                        e.Cancel = !support.BeforeCloseDocument(window1.Doc);
                    }

                    // If someone has cancelled that, skip the rest.
                    if (!e.Cancel)
                    {
                        // eu is told about the closing only after the instrument has accepted it,
                        // so a vetoed close leaves no partial state behind.
                        eu.DocumentWindowClosing(window1);
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies the state, docked size, floating location and floating size that
        /// OnDockWindowClosed recorded under the same key. A window with an empty key, a window
        /// that is not a ToolWindow, or one never closed before keeps its current layout.
        /// </summary>
        private void DockManager1WindowActivated(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
        {
            var key = e.TabbedMdiWindow.Key;
            // Handle our tool windows (the kind that aren't AppDocWindow).
            if (!String.IsNullOrEmpty(key) && e.TabbedMdiWindow is ActiproSoftware.UIStudio.Dock.ToolWindow window)
            {
                if (_toolwindowLocations.ContainsKey(key))
                {
                    // The stored State is cast back to the dock library's ToolWindowState enum.
                    window.State = (ActiproSoftware.UIStudio.Dock.ToolWindowState)_toolwindowLocations[key].State;
                    window.DockedSize = _toolwindowLocations[key].DockedSize;
                    window.FloatingLocation = _toolwindowLocations[key].FloatingLocation;
                    window.FloatingSize = _toolwindowLocations[key].FloatingSize;
                }
            }
        }

        /// <summary>
        /// Document windows are handed to eu for cleanup, while tool windows first have their
        /// geometry recorded under their key so that DockManager1WindowActivated can restore it.
        /// </summary>
        private void OnDockWindowClosed(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
        {
            // When they close an AppDocWindow control, we have to notify the documentWindow so
            // the document can cleanup that view (dispose of the UserControl)
            if (e.TabbedMdiWindow is AppDocWindow window)
            {
                Trace.WriteLine("onDockWindowClosed File: " + window.FileName);
                eu.DocumentWindowClosed(window);
            }

            // Remember the tool window's position so it can be restored when it is activated again.
            else if (e.TabbedMdiWindow is ActiproSoftware.UIStudio.Dock.ToolWindow toolWindow)
            {
                // Snapshot of the geometry at the moment of closing, taken before
                // eu.ToolWindowClosed is called.
                ToolWindowPosition toolWindowDate = new ToolWindowPosition()
                {
                    Key = e.TabbedMdiWindow.Key,
                    DockedSize = toolWindow.DockedSize,
                    FloatingLocation = toolWindow.FloatingLocation,
                    FloatingSize = toolWindow.FloatingSize,
                    State = toolWindow.State
                };


                // One entry per key is kept, and the latest close overwrites any earlier position.
                if (_toolwindowLocations.ContainsKey(toolWindowDate.Key))
                    _toolwindowLocations[toolWindowDate.Key] = toolWindowDate;
                else
                    _toolwindowLocations.Add(toolWindowDate.Key, toolWindowDate);


                eu.ToolWindowClosed(toolWindow);
            }
        }

        private void OnSelectedDocumentChanged(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
        {
            var window = e.TabbedMdiWindow as AppDocWindow;
            // A selection that is not an AppDocWindow passes null, so eu does not keep pointing at
            // the previous document.
            this.eu.OnSelectedDocumentChanged(window?.Doc);
        }

        #endregion

        /// <summary>
        /// Moves the form to the top-left of its screen's working area when less than a third of
        /// its width or height would lie inside that area; the size is left as it is. For example,
        /// with a working area 1920 wide starting at 0 and a form 900 wide, deltaW is 300, so the
        /// form moves when X is above 1620 or its right edge is left of 300 (X below -600).
        /// </summary>
        private void MakeSureCurrentLayoutWillBeDisplayable()
        {
            // Allow for horizontal and vertical offsets of a third of the screen dimensions.
            var screen = Screen.FromControl(this);
            var rect = screen.WorkingArea;

            // Integer division, so the margins are rounded down.
            var deltaW = this.Size.Width / 3;
            var deltaH = this.Size.Height / 3;

            bool moveWindow = false;

            // The vertical test runs only when the horizontal one passes, since either result
            // alone is enough to move the window.
            if (this.Location.X > (rect.X + rect.Width - deltaW) ||
                this.Location.X + this.Size.Width < (rect.X + deltaW))
            {
                moveWindow = true;
            }
            else if (this.Location.Y > (rect.Y + rect.Height - deltaH) ||
                this.Location.Y + this.Size.Height < (rect.Y + deltaH))
            {
                moveWindow = true;
            }

            if (moveWindow)
            {
                this.Location = new Point(rect.X, rect.Y);
            }
        }

        #region DragDrop handlers

        private void EuphylliaMainFormDragDrop(object sender, DragEventArgs e)
        {
            // Both drag handlers forward unchanged to EuphylliaAppWrap, which decides what is
            // accepted and loaded.
            EuphylliaAppWrap.Instance.OnDragDrop(sender, e);
        }

        private void EuphylliaMainFormDragEnter(object sender, DragEventArgs e)
        {
            EuphylliaAppWrap.Instance.OnDragEnter(sender, e);
        }

        #endregion


        #region Event Handlers

        /// <summary>
        /// Handles all menu callbacks by mapping to our own menu wrapper and then calling into EuphylliaAppWrap to handle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RibbonClick(object sender, EventArgs e)
        {
            // A sender that is not a WidgetBase, has no Tag or has the Tag text "Undefined" is
            // ignored; otherwise the Tag text is the command.
            var menuItem = sender as WidgetBase;
            var cmd = "Undefined";
            if (menuItem != null && menuItem.Tag != null)
                cmd = menuItem.Tag.ToString();

            if (cmd != "Undefined")
            {
                // This replaces the SandRibbon.MenuItem with our own MenuItemSandRibbonWrapper
                MenuItemWrapper mi = new MenuItemSandRibbonWrapper(menuItem);

                // Send that to be handled
                EuphylliaAppWrap.Instance.HandleCmd(mi);
            }
        }

        /// <summary>
        /// The picker's string Tag is the command; untagged pickers are ignored. Unlike
        /// RibbonClick, the wrapper and the chosen colour go to ColorPicked rather than HandleCmd.
        /// </summary>
        private void PickerColorPicked(object sender, ColorPickedEventArgs e)
        {
            // React to the event, passing the ColorPicker and the selected color through
            // so that the MenuItem can be determined.
            var colorPicker = sender as ColorPicker;
            var cmd = "Undefined";
            if (colorPicker != null && colorPicker.Tag != null)
                cmd = (string)colorPicker.Tag;
            if (cmd != "Undefined")
                EuphylliaAppWrap.Instance.ColorPicked(new MenuItemSandRibbonWrapper(colorPicker), e.Color);
        }

        /// <summary>
        /// Acts only when the checkbox reports Hot and carries a Tag other than "Undefined"; the
        /// wrapped checkbox then goes through HandleCmd like any ribbon click.
        /// </summary>
        private void RibbonCheckboxClick(object sender, EventArgs e)
        {
            var checkbox = sender as Divelements.SandRibbon.CheckBox;

            //rpmCheckBox is clicked since this event is triggered when the index of the checkBox is updated. This should never crash the mainForm.
            if (checkbox != null && checkbox.Hot)
            {
                var tag = "Undefined";
                if (checkbox.Tag != null)
                    tag = (string)checkbox.Tag;

                if (tag != "Undefined")
                {
                    EuphylliaAppWrap.Instance.HandleCmd(new MenuItemSandRibbonWrapper(checkbox));
                }
            }
        }

        private void Ribbon1VisibleChanged(object sender, EventArgs e)
        {
            // Only becoming visible triggers a refresh; hiding the ribbon does nothing.
            if (ribbon1.Visible)
                UpdateRibbonStates();
        }


        #endregion

        #region Misc

        /// <summary>
        /// Creates a new status bar item.
        /// </summary>
        /// <param name="itemType">Specifies the type of item to create.</param>
        /// <returns>An object depending on the ItemType.  If type is ItemType.StatusLabel, then
        /// a StatusLabel is returned.  If type is ItemType.ProgressBar, then a ProgressBar is
        /// returned.</returns>
        public object CreateNewStatusBarItem(StatusBarItem itemType)
        {
            // Any StatusBarItem value other than the two handled cases returns null. Each created
            // item is constructed against statBar1.
            object obj = null;
            switch (itemType)
            {
                case StatusBarItem.StatusLabel:
                    obj = new Trios.StatusBar.StatusLabel(this.statBar1);
                    break;
                case StatusBarItem.ProgressBar:
                    obj = new Trios.StatusBar.ProgressBar(this.statBar1);
                    break;
            }
            return obj;
        }

        /// <summary>
        /// Triggers an update on the ribbon bar.
        /// </summary>
        public void TriggerUpdateRibbonStates()
        {
            // Clearing the stored view makes the next SwitchRibbonEditContext treat the current
            // view as new and rebuild its tabs even when the context has not changed. The rebuild
            // itself waits for the next UpdateRibbonStates, for example from FrameOnIdle.
            _lastActiveView = null;
        }

        /// <summary>
        /// Runs on every idle under _ribbonUpdateKey. It picks the editing context from the active
        /// view type: GraphTab gives PLOT, SpreadTab and ScalarTab give SPREADSHEET, and ReportTab
        /// gives REPORT. Any other view, or no view, clears a non-empty context. It then refreshes
        /// visible button states unless the splash dialog is up, and finally binds the
        /// rheo-impedance tab to its shown or hidden context.
        /// </summary>
        public void UpdateRibbonStates()
        {
            lock (_ribbonUpdateKey)
            {
                if (ribbon1 != null)
                {
                    var newActiveView = EuphylliaAppWrap.Instance != null ? EuphylliaAppWrap.Instance.ActiveView : null;

                    //Reset EditContext of ribbon1
                    if (newActiveView != null)
                    {
                        if (newActiveView is DocTabs.GraphTab)
                        {
                            SwitchRibbonEditContext(newActiveView, "PLOT");
                            // Only graph views are stored as _lastActiveView, so the same-view
                            // shortcut in SwitchRibbonEditContext applies to graph views; for
                            // spreadsheet views the stored view always differs, and their tabs are
                            // re-evaluated on each call.
                            _lastActiveView = newActiveView;
                        }
                        else if (newActiveView is DocTabs.SpreadTab || newActiveView is DocTabs.ScalarTab)
                        {
                            SwitchRibbonEditContext(newActiveView, "SPREADSHEET");
                        }
                        else if (newActiveView is DocTabs.ReportTab)
                        {
                            // Need to add the if as the ribbon is being updated all the time resetting the currently applied style
                            if (ribbon1.ActiveEditingContext == null ||
                                string.Compare(ribbon1.ActiveEditingContext.Text, "report", true) != 0)
                                SwitchRibbonEditContext(newActiveView, "REPORT");
                        }
                        else //Reset the edit context if the view is not the proper one
                        {
                            // A context is cleared only when a non-empty one is active, so
                            // repeated idle calls do not keep calling SetEditingContext.
                            if (ribbon1.ActiveEditingContext != null &&
                                ribbon1.ActiveEditingContext.Reference != "")
                                ribbon1.SetEditingContext("");
                        }
                    }
                    else if (ribbon1.ActiveEditingContext != null &&
                             ribbon1.ActiveEditingContext.Reference != "")
                    {
                        ribbon1.SetEditingContext("");
                    }

                    // Button state checks are skipped while the splash dialog exists.
                    if (_splashDialog == null)
                    {
                        //Check all the visible menu items
                        if (ribbon1.ToolBar != null)
                            if (EuphylliaAppWrap.Instance != null)
                                EuphylliaAppWrap.Instance.CheckAllVisibleButtons(((ParentWidgetBase)ribbon1.ToolBar).Items);

                        if (ribbon1.SelectedTab != null && ribbon1.SelectedTab.Visible)
                            if (EuphylliaAppWrap.Instance != null)
                                EuphylliaAppWrap.Instance.CheckAllVisibleButtons(ribbon1.SelectedTab.Chunks);
                    }
                    const string ribbonTabTag = "RheoImpedanceFlowSweepTransformation";

                    //Change ribbon Tab can be shown or not
                    var instrumentType = ((IDocViewApp)MainApp.App).CurrentContext;
                    // True only when the app context is "Results" and the results manager holds a
                    // file whose InstrumentRange is RheoImpedance. A null ResultsManager yields
                    // false through the ?? fallback.
                    var containsRheoimpedanceResults = instrumentType == "Results"
                                                       &&
                                                        (EuphylliaAppWrap.Instance.ResultsManager?.ContainsResults(x =>
                                                             ((CalroVex.CommonComponents.ResultsHandler.IResultsFileEx)x).InstrumentRange == InstrumentRange.RheoImpedance) ??
                                                         false);

                    // For example, in the "Results" context with a RheoImpedance file the tab gets
                    // RheoImpedanceEditingContextReference; in any other case it gets
                    // HiddenEditingContextReference.
                    var editingContextReference = containsRheoimpedanceResults
                            ? RheoImpedanceEditingContextReference
                            : HiddenEditingContextReference;

                    SetRibbonTabVisibility(ribbonTabTag, editingContextReference);
                }
            }
        }

        /// <summary>
        /// On a context change, the tab references are set for this view before the ribbon
        /// switches, so the new context appears with this view's tab choices already applied.
        /// Within the same context, tabs are re-evaluated only when the view differs from
        /// _lastActiveView.
        /// </summary>
        private void SwitchRibbonEditContext(IAppView activeView, string editingContext)
        {
            if (ribbon1.ActiveEditingContext == null || ribbon1.ActiveEditingContext.Reference != editingContext)
            {
                UpdateRibbonTabs(activeView, editingContext);
                ribbon1.SetEditingContext(editingContext);
            }
            else
            {
                if (activeView != _lastActiveView)
                {
                    UpdateRibbonTabs(activeView, editingContext);
                }
            }
        }

        /// <summary>
        /// Visibility is expressed by the editing context reference a tab carries. Every tab whose
        /// Tag equals tag is updated, and tabs with a null Tag never match.
        /// </summary>
        private void SetRibbonTabVisibility(string tag, string editingContextReference)
        {
            foreach (RibbonTab tab in ribbon1.Tabs)
            {
                if ((string)tab.Tag == tag)
                {
                    tab.EditingContextReference = editingContextReference;
                }
            }
        }

        /// <summary>
        /// The first call with a view caches each tagged tab's own editing context, and later calls
        /// set each tab that belongs to context either to context or to the hidden reference, as
        /// view.GetShowRibbonTab decides. A null view changes nothing.
        /// </summary>
        private void UpdateRibbonTabs(IAppView view, string context)
        {
            if (view != null)
            {
                // The cache is built once. Tabs added to ribbon1 afterwards are not in it and are
                // never changed here.
                if (_taggedRibbonTabs == null)
                {
                    _taggedRibbonTabs = new Dictionary<string, string>();
                    foreach (RibbonTab ribbonTab in ribbon1.Tabs)
                    {
                        if (ribbonTab != null && ribbonTab.Tag != null)
                        {
                            string tabTag = ribbonTab.Tag.ToString();
                            if (!string.IsNullOrEmpty(tabTag) && !string.IsNullOrEmpty(ribbonTab.EditingContextReference))
                            {
                                // Tabs already hidden when the cache is built are not recorded,
                                // because their true context cannot be recovered from the hidden
                                // reference.
                                if (ribbonTab.EditingContextReference != HiddenEditingContextReference
                                ) //ignore the hidden one. 
                                {
                                    // With duplicate tags, the first tab's context is the one
                                    // kept.
                                    if (!_taggedRibbonTabs.ContainsKey(tabTag))
                                        _taggedRibbonTabs.Add(tabTag, ribbonTab.EditingContextReference);
                                }
                            }
                        }
                    }
                }

                // The cache, not the tab's current reference, decides which tabs belong to
                // context; that is what lets a tab hidden earlier be restored.
                foreach (RibbonTab ribbonTab in ribbon1.Tabs)
                {
                    if (ribbonTab != null && ribbonTab.Tag != null)
                    {
                        string tabTag = ribbonTab.Tag.ToString();
                        if (!string.IsNullOrEmpty(tabTag) && !string.IsNullOrEmpty(ribbonTab.EditingContextReference))
                        {
                            if (_taggedRibbonTabs.ContainsKey(tabTag))
                            {
                                // For example, a tab tagged "X" cached as "PLOT" in context "PLOT"
                                // becomes hidden when GetShowRibbonTab("X") is false, and returns
                                // to "PLOT" on a later call where it is true.
                                if (_taggedRibbonTabs[tabTag] == context)
                                {
                                    ribbonTab.EditingContextReference = (view.GetShowRibbonTab(tabTag)
                                        ? context
                                        : HiddenEditingContextReference); //Hidden 
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Connecting External Menu

        /// <summary>
        /// Connects a MenuItem act that was created by an external MenuDirector to a method that can
        /// deal with it within the Euphyllia architecture.
        /// </summary>
        /// <param name="menu"></param>
        public void ConnectExternalMenu(Divelements.SandRibbon.MenuItem menu)
        {
            // Each call adds another subscription, so a menu connected twice fires RibbonClick
            // twice until it is disconnected the same number of times.
            menu.Activate += RibbonClick;
        }

        public void DisconnectExternalMenu(Divelements.SandRibbon.MenuItem menu)
        {
            menu.Activate -= RibbonClick;
        }

        private void Ribbon1SelectedTabChanged(object sender, EventArgs e)
        {
            // Refreshes only the newly selected tab's chunks; unlike UpdateRibbonStates, this does
            // not wait for the splash dialog to close.
            if (ribbon1.SelectedTab != null && ribbon1.SelectedTab.Visible)
                EuphylliaAppWrap.Instance.CheckAllVisibleButtons(ribbon1.SelectedTab.Chunks);
        }

        #endregion

        /// <summary>
        /// Called when the instrument has a request for the main form.
        /// </summary>
        public void ProcessInstrumentRequests()
        {
            // Polled from FrameOnIdle and skipped while there is no instrument or the splash
            // dialog is up. Only a Ribbon request is acted on, by merging it into the main ribbon;
            // other request types get no handling here.
            if (EuphylliaAppWrap.Instance.Instrument != null && _splashDialog == null)
            {
                //if we are not getting them from the events we should just be checking on idle..
                var request = EuphylliaAppWrap.Instance.Instrument.GetUIRequest();
                if (request != null)
                {
                    if (request is Divelements.SandRibbon.Ribbon ribbon)
                    {
                        UiHelper.MergeRibbons(ribbon);
                    }
                }
            }
        }

        #region Event - FrameOnIdle

        /// <summary>
        /// The order matters. Instrument requests and status bar items come before the ribbon
        /// refresh so that merged tabs and items are included in it. The first-idle setup, the
        /// loading of startup files and the automation step exclude each other within one call, so
        /// files load on an idle after the first, and automation runs only once none are queued.
        /// </summary>
        public void FrameOnIdle(object sender, EventArgs e)
        {
            ProcessInstrumentRequests();

            EuphylliaAppWrap.Instance.AddStatusBarItems();
            UpdateRibbonStates();

            // The flag is cleared before the trim so that it runs once per request; the first-idle
            // branch below sets it, which makes the trim happen on the following idle.
            if (EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle)
            {
                EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle = false;
                EuphylliaAppWrap.Instance.EmptyWorkingSetMemory();
            }

            if (_memoryLabel != null)
                _memoryLabel.Tick();

            // Same one-shot pattern as the working-set flag: clear, then thaw the XAML controls.
            if (EuphylliaAppWrap.Instance.ThawXAMLOnNextIdle)
            {
                EuphylliaAppWrap.Instance.ThawXAMLOnNextIdle = false;
                EuphylliaAppWrap.Instance.ThawAllXAMLControls();
            }


            if (_splashDialog == null)
            {
                EuphylliaAppWrap.Instance.ShowQueuedRestApiRemoteAccessDeniedDialogIfNeeded();

                if (_firstIdle && _splashDialog == null)
                {
                    _firstIdle = false;
                    // Creating a WPF Application registers it as Application.Current even though
                    // the local variable is never read. OnExplicitShutdown keeps it from shutting
                    // down when WPF windows close.
                    if (System.Windows.Application.Current == null)
                    {
                        //Only create the default app one time wpf does some shutdown (lists of dispatchers or somesuch??)
                        var application = new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
                    }
                    // The shared dictionary is merged once, because this block runs only while
                    // _firstIdle is set.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(new TASharedDictionary());
                    eu.LoadLayout();


                    // Opens something for the user only when no view is active and documents are
                    // not still loading.
                    if (EuphylliaAppWrap.Instance.DocumentsManager != null &&
                        EuphylliaAppWrap.Instance.ActiveView == null &&
                        !EuphylliaAppWrap.Instance.DocumentsManager.Loading)
                    {
                        if (EuphylliaAppWrap.Instance.ResultsManager != null)
                        {
                            //If we have results we want to select and display the first results that came in
                            //to give them actual data to deal with
                            var results = EuphylliaAppWrap.Instance.ResultsManager.GetDocuments();
                            // QC mode skips showing the first results and falls through to the
                            // clone path. Outside QC mode with, for example, two results loaded,
                            // results[0] is displayed.
                            if (results.Count > 0 && !StartupParameters.QCMode)
                            {
                                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(results[0]);
                            }
                            else
                            {
                                var isInitializationComplete = true;
                                // Instruments that do not implement IInstrumentInitialization are
                                // treated as already initialized.
                                if (EuphylliaAppWrap.Instance.Instrument is IInstrumentInitialization
                                        instrumentInitialization)
                                {
                                    isInitializationComplete = instrumentInitialization.InitializationComplete;
                                }

                                if (isInitializationComplete && EuphylliaAppWrap.Instance.Instrument.CanCreateExperiments)
                                {
                                    Trace.WriteLine("CloneLastExperiment");
                                    EuphylliaAppWrap.Instance.CloneLastExperiment(false);
                                }
                                else
                                {
                                    Trace.WriteLine("Don't clone last experiment - not initialized or instrument doesn't support");
                                }
                            }
                        }
                    }


                    // In QC mode the first command is "ToggleQC" when auto pilot is enabled,
                    // otherwise "GuidedMethods".
                    if (StartupParameters.QCMode)
                    {
                        EuphylliaAppWrap.Instance.HandleCmd(
                            new MenuItemWrapper(EuphylliaAppWrap.Instance.AutoPilotSettings.AutoPilotEnabled
                                ? "ToggleQC"
                                : "GuidedMethods"));
                    }

                    EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle = true;

                    // The expiry check is given _unknownGuardianUserNotShown as its show flag and
                    // returns at once when that is false.
                    KeyExpiryWarningDialogue(_unknownGuardianUserNotShown);
                }
                else if (EuphylliaAppWrap.StartupParameters.FilesToLoadCount > 0 &&
                         EuphylliaAppWrap.Instance.DocumentsManager != null && EuphylliaAppWrap.Instance.Instrument != null)
                {
                    // The queue is cleared right after LoadFiles, so later idles move on to the
                    // automation branch.
                    EuphylliaAppWrap.Instance.DocumentsManager.LoadFiles(DocumentType.Results, EuphylliaAppWrap.StartupParameters.FilesToLoad.ToArray());
                    EuphylliaAppWrap.StartupParameters.FilesToLoad.Clear();
                }
                else
                {
                    // Automation waits until the instrument, if it reports initialization, says
                    // initialization is complete.
                    if (!(EuphylliaAppWrap.Instance.Instrument is IInstrumentInitialization instrumentInitialization) || instrumentInitialization.InitializationComplete)
                    {
                        ProcessAutomationOnIdle();
                    }
                }
            }
        }
        #endregion

        public static void UserDomainFromString(string nameAndDomain, out string user, out string domain)
        {
            domain = "";
            user = "";

            if (string.IsNullOrWhiteSpace(nameAndDomain))
                return;

            if (!nameAndDomain.Contains('\\'))
                return;

            if (nameAndDomain.Split('\\').Length != 2)
                return;

            string[] parts = nameAndDomain.Split('\\');

            if (string.IsNullOrWhiteSpace(parts[0]) || string.IsNullOrWhiteSpace(parts[1]))
                return;

            domain = parts[0].Trim().ToLower();
            user = parts[1].Trim().ToLower();
        }//end userDomainFromString

        /// <summary>
        /// Reads every *.takey file in the machine-scope "Keys" data folder and records the time
        /// left on each unexpired key, keyed by file name without extension. For each recorded key
        /// within 60 days, it posts an error notification and may prompt in one of three bands: up
        /// to 14 days, 15 to 30, or 31 to 60. Each band has its own per-key user setting; a missing
        /// setting counts as "Yes".
        /// </summary>
        private static void KeyExpiryWarningDialogue(bool toShow)
        {
            if (!toShow) //when logging into remote domain, default warning dialog not shown
                return;
            var keysPath = EuphylliaAppWrap.Instance.Prefs.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys");
            if (Directory.Exists(keysPath))
            {
                var files = Directory.GetFiles(keysPath, "*.takey");
                if (files.Length != 0)
                {
                    foreach (var file in files)
                    {
                        string key = null;
                        DateTime expiryDate = default;
                        long maxUsage = default;
                        // Only files from which Zuul.GetKeyFromFile returns true are considered,
                        // and expiryDate comes from that call.
                        if (Zuul.GetKeyFromFile(file, ref key, ref expiryDate, ref maxUsage))
                        {
                            // Keys already past their expiry date are not added.
                            if (expiryDate > DateTime.Now)
                            {
                                var remainingDays = expiryDate - DateTime.Now;
                                var capabilityKey = Path.GetFileNameWithoutExtension(file);
                                _remainingTimeList[capabilityKey] = remainingDays;
                            }
                        }
                    }
                }
            }
            foreach (var item in _remainingTimeList)
            {
                // TimeSpan.Days truncates, so 14.9 days left counts as 14 and falls in the first
                // band.
                int remainingDays = item.Value.Days;
                var capabilityKey = item.Key;

                if (remainingDays > 60)
                    continue;

                // The notification is posted for every key within 60 days, whatever the prompt
                // settings; "s" is appended to the resource text when more than one day remains.
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, (ushort)GuardianLogMessages.GUARDIAN_KEY_EXPIRED, string.Format(remainingDays > 1 ? Resources.KeyRemainingDay + "s" : Resources.KeyRemainingDay, capabilityKey, remainingDays));

                // Each setting name is the capability key followed by a resource suffix, so the
                // choice is remembered per key and per band.
                string show14DaysWarning = MainApp.App.Prefs.GetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key14DaysWarning)) == null ? "Yes" : (string)MainApp.App.Prefs.GetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key14DaysWarning));
                string show30DaysWarning = MainApp.App.Prefs.GetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key30DaysWarning)) == null ? "Yes" : (string)MainApp.App.Prefs.GetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key30DaysWarning));
                string show60DaysWarning = MainApp.App.Prefs.GetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key60DaysWarning)) == null ? "Yes" : (string)MainApp.App.Prefs.GetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key60DaysWarning));
                if (remainingDays <= 14 && show14DaysWarning == "Yes")
                {
                    // The trailing lambda obtains the default result for this prompt from the
                    // Trios modal-dialog default result provider.
                    var result = TAMessageBox.Show(MainApp.App.MainForm, Resources.ConnectWarning,
                        string.Format(Resources.GuardianKeyExpireWarning, capabilityKey, remainingDays,
                            remainingDays > 1 ? Resources.Day + "s" : Resources.Day), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ITriosModalDialogDefaultResultProvider>()
                        .Trios_EuphylliaMainForm_PromptGuardianKeyExpireWarning());
                    // Answering No silences only this band for this key; when the same key later
                    // enters a nearer band, that band still prompts.
                    if (result == DialogResult.No)
                    {
                        MainApp.App.Prefs.SetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key14DaysWarning), "No");
                    }
                }
                else if (remainingDays > 14 && remainingDays <= 30 && show30DaysWarning == "Yes")
                {
                    var result = TAMessageBox.Show(MainApp.App.MainForm, Resources.ConnectWarning,
                        string.Format(Resources.GuardianKeyExpireWarning, capabilityKey, remainingDays,
                            remainingDays > 1 ? Resources.Day + "s" : Resources.Day), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ITriosModalDialogDefaultResultProvider>()
                        .Trios_EuphylliaMainForm_PromptGuardianKeyExpireWarning());
                    if (result == DialogResult.No)
                    {
                        MainApp.App.Prefs.SetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key30DaysWarning), "No");
                    }
                }
                else if (remainingDays > 30 && remainingDays <= 60 && show60DaysWarning == "Yes")
                {
                    var result = TAMessageBox.Show(MainApp.App.MainForm, Resources.ConnectWarning,
                        string.Format(Resources.GuardianKeyExpireWarning, capabilityKey, remainingDays,
                            remainingDays > 1 ? Resources.Day + "s" : Resources.Day), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ITriosModalDialogDefaultResultProvider>()
                        .Trios_EuphylliaMainForm_PromptGuardianKeyExpireWarning());
                    if (result == DialogResult.No)
                    {
                        MainApp.App.Prefs.SetUserSetting(string.Format("{0}{1}", capabilityKey, Resources.Key60DaysWarning), "No");
                    }
                }
            }
        }

        /// <summary>
        /// New commands arrive as the AutomationCommands string and pending ones sit in
        /// AutomationItems. Nothing runs while a notification dialog is displayed, in which case
        /// the string is kept for a later idle. The return value tells whether a dispatch was
        /// attempted; FrameOnIdle does not use it.
        /// </summary>
        private bool ProcessAutomationOnIdle()
        {
            var handledSomeLogic = false;
            //if Automation is set on the form
            if (!string.IsNullOrEmpty(AutomationCommands))
            {
                //we cant proceed if a msgBox is up
                if (!EuphylliaAppWrap.Instance.NotificationDialogDisplayed)
                {
                    // Set before validation, so the result is true even when the new commands are
                    // rejected.
                    handledSomeLogic = true; //wont allow another window until this is finished

                    // The string is cleared before parsing, so it is processed once even if
                    // invalid; rejected commands are dropped rather than retried.
                    var commandStr = AutomationCommands;

                    //we own the string.. so remove it here.
                    AutomationCommands = null;

                    //convert to array
                    var newCommands = new AutomationCommands(commandStr);

                    //valid
                    if (EuphylliaAppWrap.Instance.ValidateAutomation(newCommands))
                    {
                        //we own the auto list we need to extend it if it already exists
                        if (AutomationItems != null)
                        {
                            // Valid new commands join the end of any pending list, and
                            // HandleAutomation is then given the whole combined list.
                            AutomationItems.AddRange(newCommands);
                        }
                        else
                        {
                            AutomationItems = newCommands;
                        }

                        //go handle the auto cmd we have here.
                        EuphylliaAppWrap.Instance.HandleAutomation(AutomationItems);
                    }
                }
            }
            else if (AutomationItems != null && AutomationItems.Count > 0)
            {
                //we cant proceed if a msgBox is up
                if (!EuphylliaAppWrap.Instance.NotificationDialogDisplayed)
                {
                    handledSomeLogic = true; //wont allow another window until this is finished
                    // With no new string, any pending items are handed back to HandleAutomation on
                    // each idle until the list is empty.
                    EuphylliaAppWrap.Instance.HandleAutomation(AutomationItems);
                }
            }

            return handledSomeLogic;
        }

        #region Jelly Bean menu handlers

        private void JellyShowOptions(object sender, EventArgs e)
        {
            // Builds the command "ToolsOptions", joined by MenuItemWrapper.ParameterSeperator to
            // the initial settings panel name as its parameter, and sends it through the same
            // HandleCmd path as ribbon commands.
            EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper($@"ToolsOptions{MenuItemWrapper.ParameterSeperator}{Trios.OptionsDialog.PropertiesInitialSettingsPanel.panelName}"));
        }

        private void JellyExit(object sender, EventArgs e)
        {
            // Exit from this menu uses the same "Exit" command path as the rest of the UI.
            EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper(@"Exit"));
        }

        /// <summary>
        /// Loads the chosen document's path as Results. Nothing happens when the event or its
        /// Document is null, or when the script handler has DisableUI set.
        /// </summary>
        private void JellyBeanMenuLoadDocument(object sender, DocumentInformationEventArgs e)
        {
            //Disable popup file open dialog when launching AWI from NGA.
            bool diableUI = EuphylliaAppWrap.Instance.ScriptHandler != null && EuphylliaAppWrap.Instance.ScriptHandler.DisableUI;

            if (e != null && e.Document != null && !diableUI)
            {
                EuphylliaAppWrap.Instance.DocumentsManager.LoadFiles(DocumentType.Results, new[] { e.Document.Path });
            }
        }

        #endregion
    }
}

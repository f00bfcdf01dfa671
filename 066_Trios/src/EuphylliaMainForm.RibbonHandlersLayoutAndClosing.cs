/*
 * Routes SandRibbon combo-box, live-preview and application-menu events to
 * EuphylliaAppWrap.Instance, using the combo's Tag string as the command key, and reports
 * unhandled exceptions through the same wrapper. Ribbon state is kept in ribbon.xml beside the
 * executable, and window size, position and state are kept in user preferences. It also localizes
 * Actipro dock and navigation bar strings and adapts the ribbon context menu on a user-scripting
 * tab. On closing it saves the layout and, when the instrument is online, an event log. It then
 * asks eu.PreCloseApp whether to cancel, with IsShuttingDown set during that call and reset on
 * cancel. A timer runs queued UI actions, one per tick.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Eu=CalroVex;
using CalroVex.RibbonSupport;
using static Trios.Analysis.AnalysisUIManager;
using Divelements.SandRibbon;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using ComboBox = Divelements.SandRibbon.ComboBox;
using MenuItem = Divelements.SandRibbon.MenuItem;
using Button = Divelements.SandRibbon.Button;
using CheckBox = Divelements.SandRibbon.CheckBox;
using Menu = Divelements.SandRibbon.Menu;


namespace Trios
{
    /// <summary>
    /// The main EuphylliaApp.
    /// </summary>
    public partial class EuphylliaMainForm : EuphylliaRibbonForm
    {
        #region Ribbon event handlers

        /// <summary>
        /// Only combo boxes whose Tag holds a command string are forwarded. They are wrapped in
        /// MenuItemSandRibbonWrapper so the app layer handles them like menu items.
        /// </summary>
        private void ComboboxSelectedItemChanged(object sender, EventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            string command = GetCommand(combobox);
	        if (command != "Undefined")
	        {
                EuphylliaAppWrap.Instance.SelectedItemChanged(new MenuItemSandRibbonWrapper(combobox));
	        }
        }

        /// <summary>
        /// Returns the sentinel "Undefined" when the sender was not a ComboBox (the as-cast gave
        /// null) or has no Tag. Otherwise it returns the Tag cast to string, and a Tag that is not
        /// a string throws InvalidCastException here.
        /// </summary>
        private string GetCommand(ComboBox combobox)
        {
            string command = "Undefined";
            if (combobox != null)
            {
                if (combobox.Tag != null)
	  			{
                    command = (string)combobox.Tag;
	  			}
            }
            return command;
        }

        /// <summary>
        /// Gives the app layer a call before the drop-down opens, under the same Tag rule as the
        /// other combo handlers.
        /// </summary>
        private void ComboboxBeforeDropDown(object sender, EventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            string command = GetCommand(combobox);
	        if (command != "Undefined")
	        {
                EuphylliaAppWrap.Instance.BeforeDropDown(new MenuItemSandRibbonWrapper(combobox));
	        }
        }

        /// <summary>
        /// comboBox3 holds the analysis model selection. comboBox3_SelectedItemChanged also nulls
        /// any selection that is not an AnalysisModelGalleryButton.
        /// </summary>
        public void ClearSelectedAnalysisModel()
        {
            comboBox3.SelectedItem = null;
        }

        /// <summary>
        /// Forwards a value edit, under the same Tag rule as the other combo handlers.
        /// </summary>
        private void ComboboxValueEdited(object sender, EventArgs e)
        {
	        ComboBox combobox = sender as ComboBox;
	        string command = GetCommand(combobox);
	        if (command != "Undefined")
	        {
                EuphylliaAppWrap.Instance.ValueEdited(new MenuItemSandRibbonWrapper(combobox));
	        }
        }

        private void RibbonManager1LivePreview(object sender, LivePreviewEventArgs e)
        {
            // Only color pickers, gallery buttons, menu items and check boxes are offered for live
            // preview. The app returns an operation or null, and on null e.Operation is left
            // unchanged.
            if (e.Item is ColorPickerItem || e.Item is GalleryButton || e.Item is MenuItem || e.Item is CheckBox)
            {
                LivePreviewOperation op = EuphylliaAppWrap.Instance.StartLivePreview(new MenuItemSandRibbonWrapper(e.Item));
                if (op != null)
                {
                    e.Operation = op;
                }
            }

        }

        private void ApplicationMenuBeforePopup(object sender, BeforePopupEventArgs e)
        {
            // Each time the application menu is about to open, the visibility of its items is
            // rechecked and the most-recently-used list is reloaded.
            ApplicationMenu men = sender as ApplicationMenu;
            if (men != null)
            {
                EuphylliaAppWrap.Instance.CheckAllVisibleButtons(men.Items);
                EuphylliaAppWrap.Instance.LoadMRU();
            }
        }

        #endregion

        #region Exception handlers
        //
        // Event handlers
        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // If the app wrapper does not exist yet, nothing is reported. ExceptionObject may not
            // be an Exception, in which case the as-cast passes null. Anything thrown while
            // notifying is swallowed so this handler itself does not throw.
            if (EuphylliaAppWrap.Instance != null)
            {
                try
                {
                    EuphylliaAppWrap.Instance.NotifyDialog(
                        NotificationLevel.Fatal,
                        10119, Trios.Properties.Resources.NotifyUnhandledException, e.ExceptionObject as Exception,
                        true,
                        false);
                }
                catch (Exception)
                { }
            }
        }


        private static void UiThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
        {
            if (EuphylliaAppWrap.Instance != null)
            {
                // Exceptions whose stack trace shows Infragistics UIElement child verification or
                // drawing are still reported at Fatal level under code 10119, but without a
                // dialog. All other UI-thread exceptions show the dialog.
                if (!t.Exception.StackTrace.Contains("Infragistics.Win.UIElement.VerifyChildElements") &&
                    !t.Exception.StackTrace.Contains("Infragistics.Win.UIElement.DrawChildElements"))
                {
                    EuphylliaAppWrap.Instance.NotifyDialog(
                        NotificationLevel.Fatal,
                        10119, Trios.Properties.Resources.NotifyUnhandledException, t.Exception,
                        true,
                        false);
                }
                else
                {
                    EuphylliaAppWrap.Instance.NotifyNoDialog(
                        NotificationLevel.Fatal,
                        10119, Trios.Properties.Resources.NotifyUnhandledException, t.Exception,
                        true);
                }
            }
        }
        #endregion

        #region Layout
        //
        //Layout
        private void LoadLayout()
        {
            // Everything here sits in one try with an empty catch. A missing or malformed
            // preference stops the restore at that point, and later settings keep their current
            // values.
            try
            {
                if (ribbon1.Manager != null)
                {
                    // ribbon.xml in the startup directory holds the string that SaveLayout wrote
                    // from Manager.GetState.
                    string path = System.IO.Path.Combine(Application.StartupPath, "ribbon.xml");
                    if (System.IO.File.Exists(path))
                    {
                        using (System.IO.StreamReader sr = new
                           System.IO.StreamReader(path))
                        {
                            ribbon1.Manager.SetState(sr.ReadToEnd());
                        }
                    }

                    // The send-to-LIMS item is added to the quick access toolbar whenever the
                    // restored ribbon state lacks it.
                    if (!quickAccessToolBar1.ContainsShortcutTo(menuItemSendToLims))
                    {
                        quickAccessToolBar1.AddShortcut(menuItemSendToLims);
                    }
                }
                // _settings[0] holds two comma-separated integers, width then height, and each is
                // raised to at least MinimumSize. For example, "300,900" with a minimum of 800x600
                // gives a client size of 800x900.
                string settingValue = (string)eu.Prefs.GetUserSetting(_settings[0]);
                if (settingValue != null)
                {
                    string[] settingParts = settingValue.Split(',');
                    Size newClientSize = new Size(
                        Math.Max(int.Parse(settingParts[0]), MinimumSize.Width),
                        Math.Max(int.Parse(settingParts[1]), MinimumSize.Height)
                    );
                    // ClientSize lets us save user_pref value from PreCloseApp w/o regard for changes made since, ie status bar
                    ClientSize = newClientSize;
                }

                // _settings[1] holds the top-left corner as two comma-separated integers and is
                // applied without clamping.
                settingValue = (string)eu.Prefs.GetUserSetting(_settings[1]);
                if (settingValue != null)
                {
                    string[] s = settingValue.Split(',');
                    Location = new Point(int.Parse(s[0]),
                        int.Parse(s[1]));
                }
                // _settings[3] defaults to 0 when absent. Only a saved Maximized value changes
                // WindowState; any other value leaves the current state.
                int state = (int)eu.Prefs.GetUserSetting(_settings[3], 0);
                if (state == (int)FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Maximized;
                }

                // Called only after size, location and window state have all been applied.
                MakeSureCurrentLayoutWillBeDisplayable();

            }
            catch
            {
            }
        }

        private void SaveLayout()
        {
            // A failure writing ribbon.xml is swallowed in its own try, so the window preferences
            // below are still saved.
            if (ribbon1.Manager != null)
            {
                string fileName = System.IO.Path.Combine(Application.StartupPath,
                                                         "ribbon.xml");
                try
                {
                    using (System.IO.StreamWriter sw = new
                           System.IO.StreamWriter(fileName, false))
                    {
                        sw.Write(ribbon1.Manager.GetState());
                    }
                }
                catch
                {
                }
            }
            // A minimized window saves nothing, so the preferences keep the last non-minimized
            // values.
            if (WindowState != FormWindowState.Minimized)
            {
                // When maximized, RestoreBounds gives the normal-window rectangle. The saved
                // client size is that outer size minus the current frame. For example, Width 1936,
                // ClientSize.Width 1920 and RestoreBounds.Width 1016 give 1920 + 1016 - 1936 =
                // 1000.
                Rectangle normalBounds = WindowState == FormWindowState.Maximized ? RestoreBounds : Bounds;
                Size normalClientSize = new Size(ClientSize.Width + normalBounds.Width - Width,
                                                 ClientSize.Height + normalBounds.Height - Height);
                eu.Prefs.SetUserSetting(_settings[0], string.Format(PtFmt, normalClientSize.Width, normalClientSize.Height));
                eu.Prefs.SetUserSetting(_settings[1], string.Format(PtFmt, normalBounds.X, normalBounds.Y));
                // Stored as an int, matching the int cast in LoadLayout.
                eu.Prefs.SetUserSetting(_settings[3], (int)WindowState);
            }

        }
        #endregion

        #region Actipro/Infragistics
        /// <summary>
        /// Exposes ribbon1 typed only as object.
        /// </summary>
        public object Ribbon
        {
            get { return ribbon1; }
        }
        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        public void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Sets Actipro's built-in dock and navigation bar strings, keyed by Actipro string ids, to
        /// values from the app's resources. These resource objects come from AssemblyInfo.Instance
        /// rather than from this form.
        /// </summary>
        private static void SetActiproText()
        {
            //
            //Actipro Dock
            //
            ActiproSoftware.Products.UIStudio.Dock.Resources aR = ActiproSoftware.Products.UIStudio.Dock.AssemblyInfo.Instance.Resources;
            aR.SetCustomString("Dock_Command_ActiveFiles_Text", Trios.Properties.Resources.Actipro_Dock_Command_ActiveFiles_Text);
            aR.SetCustomString("Dock_Command_AutoHide_Text", Trios.Properties.Resources.Actipro_Dock_Command_AutoHide_Text);
            aR.SetCustomString("Dock_Command_Close_Text", Trios.Properties.Resources.Actipro_Dock_Command_Close_Text);
            aR.SetCustomString("Dock_Command_Options_Text", Trios.Properties.Resources.Actipro_Dock_Command_Options_Text);
            aR.SetCustomString("Dock_MenuItem_AutoHide", Trios.Properties.Resources.Actipro_Dock_MenuItem_AutoHide);
            aR.SetCustomString("Dock_MenuItem_Cancel", Trios.Properties.Resources.Actipro_Dock_MenuItem_Cancel);
            aR.SetCustomString("Dock_MenuItem_Close", Trios.Properties.Resources.Actipro_Dock_MenuItem_Close);
            aR.SetCustomString("Dock_MenuItem_CloseAllButThis", Trios.Properties.Resources.Actipro_Dock_MenuItem_CloseAllButThis);
            aR.SetCustomString("Dock_MenuItem_Dockable", Trios.Properties.Resources.Actipro_Dock_MenuItem_Dockable);
            aR.SetCustomString("Dock_MenuItem_Floating", Trios.Properties.Resources.Actipro_Dock_MenuItem_Floating);
            aR.SetCustomString("Dock_MenuItem_Hide", Trios.Properties.Resources.Actipro_Dock_MenuItem_Hide);
            aR.SetCustomString("Dock_MenuItem_MoveToNextTabbedMdiContainer", Trios.Properties.Resources.Actipro_Dock_MenuItem_MoveToNextTabbedMdiContainer);
            aR.SetCustomString("Dock_MenuItem_MoveToPreviousTabbedMdiContainer", Trios.Properties.Resources.Actipro_Dock_MenuItem_MoveToPreviousTabbedMdiContainer);
            aR.SetCustomString("Dock_MenuItem_NewHorizontalTabbedMdiContainer", Trios.Properties.Resources.Actipro_Dock_MenuItem_NewHorizontalTabbedMdiContainer);
            aR.SetCustomString("Dock_MenuItem_NewVerticalTabbedMdiContainer", Trios.Properties.Resources.Actipro_Dock_MenuItem_NewVerticalTabbedMdiContainer);
            aR.SetCustomString("Dock_MenuItem_TabbedDocument", Trios.Properties.Resources.Actipro_Dock_MenuItem_TabbedDocument);

            //
            // Actipro NavigationBar
            //
            ActiproSoftware.Products.UIStudio.NavigationBar.Resources navigationBarResources =
                ActiproSoftware.Products.UIStudio.NavigationBar.AssemblyInfo.Instance.Resources;
            navigationBarResources.SetCustomString("NavigationBar_MenuItem_AddOrRemoveButtons",
                                                   Trios.Properties.Resources.Actipro_NavigationBar_MenuItem_AddOrRemoveButtons);
            navigationBarResources.SetCustomString("NavigationBar_MenuItem_NavigationBarOptions",
                                                   Trios.Properties.Resources.Actipro_NavigationBar_MenuItem_NavigationBarOptions);
            navigationBarResources.SetCustomString("NavigationBar_MenuItem_ShowFewerButtons",
                                                   Trios.Properties.Resources.Actipro_NavigationBar_MenuItem_ShowFewerButtons);
            navigationBarResources.SetCustomString("NavigationBar_MenuItem_ShowMoreButtons",
                                                   Trios.Properties.Resources.Actipro_NavigationBar_MenuItem_ShowMoreButtons);
            navigationBarResources.SetCustomString("NavigationBar_OverflowMenuButton_ToolTipText",
                                                   Trios.Properties.Resources.Actipro_NavigationBar_OverflowMenuButton_ToolTipText);
            navigationBarResources.SetCustomString("NavigationBarOptionsForm_DisplayButtonsLabel_Text",
                                                   Trios.Properties.Resources.Actipro_NavigationBarOptionsForm_DisplayButtonsLabel_Text);
            navigationBarResources.SetCustomString("NavigationBarOptionsForm_MoveDownButton_Text",
                                                   Trios.Properties.Resources.Actipro_NavigationBarOptionsForm_MoveDownButton_Text);
            navigationBarResources.SetCustomString("NavigationBarOptionsForm_MoveUpButton_Text",
                                                   Trios.Properties.Resources.Actipro_NavigationBarOptionsForm_MoveUpButton_Text);
            navigationBarResources.SetCustomString("NavigationBarOptionsForm_ResetButton_Text",
                                                   Trios.Properties.Resources.Actipro_NavigationBarOptionsForm_ResetButton_Text);
            navigationBarResources.SetCustomString("NavigationBarOptionsForm_Text",
                                                   Trios.Properties.Resources.Actipro_NavigationBarOptionsForm_Text);
        }
        #endregion
        #region EventHandlers-ribbon

        private void contextEdit_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            // Every popup starts by hiding all quick-access and script items and showing Minimize
            // with its current state. The code below re-shows only what applies, so nothing
            // carries over from the previous popup.
            menuItemAddToQuickAccessToolbar.Visible = false;
            menuItemRemoveFromQuickAccessToolbar.Visible = false;

            menuItemShowQuickAccessToolbarAboveRibbon.Visible = false;
            menuItemShowQuickAccessToolbarBelowRibbon.Visible = false;

            menuItemMinimizeRibbon.Checked = ribbon1.Minimized;
            menuItemMinimizeRibbon.Visible = true;

            menuItemEditScriptButtonToolbar.Visible = false;
            menuItemDeleteScriptButtonToolbar.Visible = false;
            menuItemAddScriptButton.Visible = false;

            // The selected tab's Tag must equal "TriosUserScripting", compared case-insensitively.
            if (ribbon1.SelectedTab != null && ribbon1.SelectedTab.Tag != null &&
                string.Compare(ribbon1.SelectedTab.Tag.ToString(), "TriosUserScripting", true) == 0)
            {
                menuItemAddScriptButton.Visible = true;

                // Only the first chunk's HasVisibleItems is checked, and then every chunk is
                // scanned.
                if (ribbon1.SelectedTab.Chunks != null &&
                    ribbon1.SelectedTab.Chunks.Count > 0 &&
                    (ribbon1.SelectedTab.Chunks[0] as RibbonChunk).HasVisibleItems)
                {
                    Button scriptButton = null;
                    foreach (RibbonChunk chunk in ribbon1.SelectedTab.Chunks)
                    {
                        foreach (object item in chunk.Items)
                        {
                            if ((item as Button) != null)
                            {
                                // The mouse position is converted to the button's host control
                                // coordinates and tested against the button's Bounds. This finds
                                // the script button under the cursor when the menu opened.
                                Point pt = ((item as Button).HostControl as Control).PointToClient(System.Windows.Forms.Control.MousePosition);
                                if ((item as Button).Bounds.Contains(pt))
                                {
                                    scriptButton = item as Button;
                                    break;
                                }
                            }
                        }
                        // The inner break only leaves the item loop; this break also stops the
                        // chunk loop.
                        if (scriptButton != null)
                        {
                            break;
                        }
                    }

                    if (scriptButton != null)
                    {
                        menuItemEditScriptButtonToolbar.Visible = true;
                        menuItemDeleteScriptButtonToolbar.Visible = true;

                        var curScriptButton = scriptButton;
                        // Both the edit and the delete item carry the found button in their Tag,
                        // so either one has it when activated.
                        menuItemDeleteScriptButtonToolbar.Tag = menuItemEditScriptButtonToolbar.Tag = curScriptButton;
                    }
                }
            }
        }

        private void menuItemMinimizeRibbon_Activate(object sender, EventArgs e)
        {
            // Toggles the minimized state; the check mark is refreshed in contextEdit_BeforePopup
            // on the next popup.
            ribbon1.Minimized = !ribbon1.Minimized;
        }

        private void quickAccessToolBar1_ConfigureCustomizePopup(object sender, CustomizePopupEventArgs e)
        {
            // work around a defect in SandRibbon 5.0.7111 where those menu items
            // are clickable after they became invisible
            if (e.Popup != null && e.Popup.Items.Count >= 2)
            {
                // The nested menu's item is removed before popup item 0. Removing item 0 first
                // would shift the nested menu from index 1 to index 0.
                Menu menu = e.Popup.Items[1] as Menu;
                if (menu != null && menu.Items.Count >= 2)
                {
                    menu.Items.RemoveAt(1);
                }

                e.Popup.Items.RemoveAt(0);
            }
        }
        #endregion

        #region Switch to mainform
        private void onClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Layout and the event log are saved before PreCloseApp is asked, so both happen even
            // when closing is then cancelled.
            SaveLayout();

            SaveDHRLog();

            // IsShuttingDown is true while PreCloseApp runs. It is reset to false if closing is
            // cancelled; otherwise the closing event handlers are fired.
            EuphylliaAppWrap.Instance.IsShuttingDown = true;

            bool cancel = eu.PreCloseApp(WindowState);

            if (cancel)
            {
                e.Cancel = true;

                EuphylliaAppWrap.Instance.IsShuttingDown = false;
            }
            else
            {
                EuphylliaAppWrap.Instance.FireApplicationClosingEventHandlers();
            }
        }


        private void onClosed(object sender, EventArgs e)
        {
            // Logs code 10137 at Info level with no dialog once the form has closed.
            Eu::Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10137,
                Trios.Properties.Resources.NotifyApplicationClosed, null,
                false);
        }

        private void SaveDHRLog()
        {
            // The instrument is taken only if MainApp.App implements IHasInstrument; otherwise ?.
            // yields null and nothing is stored.
            Eu::CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument inst =
                       (Eu::Utils.MainApp.App
                       as Eu::CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)
                           ?.Instrument;
            if (inst != null && inst.IsOnline)
            {
                try
                {
                    // A failure of the ArStoreEventLogShutDown command is logged at Fatal level as
                    // 10302 without a dialog, and closing continues.
                    EuphylliaAppWrap.Instance.HandleCmd(new Eu::Utils.MenuItemWrapper("ArStoreEventLogShutDown"));
                }
                catch (Exception ex)
                {
                    Eu::Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Fatal, 10302,
                        Trios.Properties.Resources.DHR_LogFile_Failed, ex, false);
                }
            }
        }
        
        private void comboBox3_SelectedItemChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                // Any selection that is not an AnalysisModelGalleryButton, including null, is
                // cleared. The shared handler still runs afterwards with the same sender.
                GalleryButton gb = combo.SelectedItem as GalleryButton;
                if(!(gb is AnalysisModelGalleryButton))
                    combo.SelectedItem = null;
            }
            ComboboxSelectedItemChanged(sender, e);
        }

        private void m_beginInvokeTimer_Tick(object sender, EventArgs e)
        {
            Action uiOp = null;
            try
            {
                // At most one queued action runs per tick. An action that throws is already
                // dequeued, so it is not retried; its exception is reported as fatal with a
                // dialog.
                if (Eu::Common.General.UIOperationQueue.TryDequeue(out uiOp))
                {
                    if (uiOp != null)
                        uiOp();
                }
            }
            catch (Exception ex)
            {
                EuphylliaAppWrap.Instance.NotifyDialog(
                    NotificationLevel.Fatal,
                    10119, Trios.Properties.Resources.NotifyUnhandledException, ex,
                    true,
                    false);
            }
        }


        /// <summary>
        /// Disposes the designer components container when disposing, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}

/*
 * Shows and edits the sample information of the selected procedure: name, operator, project, pan
 * type, notes and sample weights. It also builds the data file name from a folder and a token
 * template. SampleInfoRpcDataLink binds each control to an instrument field path. The form pulls
 * data through it when the selected procedure, the accessor or a table view's content changes,
 * then reapplies the stored layout and recomputes read-only state. Several handlers replace the
 * shared accessor field with the sender, so instrument, design and data file views all run through
 * the same methods. Folder and template are packed as "folder;template" into the FilePath field
 * and unpacked again whenever server data arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Discovery.NGTGA;
using CalroVex.UIComponents;
using CalroVex.Utils;
using TAMethodEditor = CalroVex.ThermalGeneral.TAMethodEditor;
using AppUserLevel = CalroVex.Utils.UserLevels;

namespace CalroVex.ElsaFen.NGTGA
{
    /// <summary>
    /// Hosts the sample info controls for an NGTGA experiment view and takes table view events
    /// through HookTableViewEvent and UnhookTableViewEvent.
    /// </summary>
    public class SampleInfoForm : Form, ITATableViewEvents
    {
        /// <summary>
        /// Current data source. OnTableViewDataChanged, OnSelectedProcedureChanged and
        /// SampleInfoForm_InstAccessorChanged replace it with their sender, so later calls act on
        /// whichever accessor raised the last event.
        /// </summary>
        private iiAccessor accessor;
        private readonly IThermalInstrument instrument;
        /// <summary>
        /// Guid last handled by OnSelectedProcedureChanged. OnFormLoad and OnFormVisible compare it
        /// with the accessor's selection to decide whether a reload is needed.
        /// </summary>
        public string procedureGuid { get; private set; }
        /// <summary>
        /// True while OnSelectedProcedureChanged pulls data, so OnTokenEditChanged skips
        /// ResolveFileName for every text change the load causes. The finally block there resets
        /// it.
        /// </summary>
        private bool gettingAllData;
        /// <summary>
        /// Full path built by ResolveFileName as the folder with a trailing backslash, the resolved
        /// template and ".tri". UpdateFileNameTextBoxes may instead set it directly to a stored
        /// path that has no semicolon.
        /// </summary>
        public string ResolvedFileName { get; set; }
        public ComboBox CmbStandard { get { return cmbStandard; } }
        /// <summary>
        /// Snapshot of control state taken before SetLayout applied the stored layout. ResetLayout
        /// restores from it and then empties it. A non-empty list means a layout is currently
        /// applied.
        /// </summary>
        private List<TAMethodEditor.ControlObj> orgLayout;

        /// <summary>
        /// mainExpForm is only checked for null. A non-null parent turns this form into a child
        /// control of that panel; otherwise it stays top level with a sizable border.
        /// </summary>
        public SampleInfoForm(Panel parent, Form mainExpForm, iiAccessor accessor, IThermalInstrument instrument)
        {
            this.accessor = accessor;
            this.instrument = instrument;

            if (mainExpForm == null)
                throw new ArgumentNullException("mainExpForm");

            InitializeComponent();

            if (parent != null)
            {
                SetTopLevel(false);
                parent.Controls.Add(this);
            }
            else
                FormBorderStyle = FormBorderStyle.Sizable;

            // Double buffering with user painting limits flicker while the form redraws on resize.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint,true);
            SetStyle(ControlStyles.ResizeRedraw,true);
            SetStyle(ControlStyles.UserPaint,true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The path button finds its target box through Tag, which buttonPathDialog_Click reads
            // back.
            buttonPathDialog.Tag = textBoxDefaultPath;
            buttonPathDialog.Click += new EventHandler(buttonPathDialog_Click);
            textBoxDefaultTemplate.Text = "";

            // Run status changes are subscribed only for the instrument accessor. Each change
            // re-evaluates read-only state.
            if (accessor.IsInstAccessor())
            {
                TAStringSet statusData = iiAccessor.GetStatusObject("ProcedureStatus") as TAStringSet;
                if (statusData != null)
                    statusData.ValueChanged += new TADataSet<string>.DataSetValueChangedHandler(status_ValueChanged);
            }
                
            // Data file views never follow procedure selection. Other views listen to both the
            // instrument and the design accessor, so a selection in either one reloads this form.
            if (!accessor.IsDataFileAccessor())
            {
                iiAccessor instAccessor = iiAccessor.GetInstAccessor(accessor.Startup);
                if (instAccessor != null)
                    instAccessor.SelectedProcedureChanged += new iiAccessor.CurSelProcedureChanged(OnSelectedProcedureChanged);
                iiAccessor desAccessor = iiAccessor.GetDesignAccessor(accessor.Startup);
                if (desAccessor != null)
                    desAccessor.SelectedProcedureChanged += new iiAccessor.CurSelProcedureChanged(OnSelectedProcedureChanged);

                // This cast only succeeds if the parent panel already belongs to an
                // NGExperimentForm at construction time; otherwise no accessor-change events are
                // received.
                NGExperimentForm experimentForm = ParentForm as NGExperimentForm;
                if (experimentForm != null)
                {
                    experimentForm.InstAccessorChanged += new CalroVex.XmlRpc.BaseInterface.Helpers.AccessorChanged(SampleInfoForm_InstAccessorChanged);
                }
            }
            buttonTokens.Click += buttonTokens_Click;

            // Removed again in DisposeMain.
            MainApp.App.Guardian.CurrentUser.SettingChanged += CurrentUser_SettingChanged;
        }

        /// <summary>
        /// Only the two settings that gate editing of experiment parameters and of the file path
        /// trigger a read-only refresh.
        /// </summary>
        private void CurrentUser_SettingChanged(object sender, ISettingChangedArgs e)
        {
            if (e.NewSetting.ItemId == SettingConstants.FileModifyExperimentParamsSettingGuid ||
                e.NewSetting.ItemId == SettingConstants.SetFilePathInExperimentFormSettingGuid)
            {
                SetFormControlsReadOnly();
            }
        }

        void status_ValueChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            SetFormControlsReadOnly();
        }

        /// <summary>
        /// Reloads when a table view reports a change to the procedure shown here. If the sender is
        /// an accessor, it becomes the current accessor first, so the guid check uses its
        /// selection. Changes to other procedures are ignored, and so is every change while
        /// NoExperimentViewUpdate is set.
        /// </summary>
        private void OnTableViewDataChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            if (sender is iiAccessor && !object.Equals(accessor, sender as iiAccessor))
                accessor = sender as iiAccessor;
            if (e.ProcGuid != accessor.SelectedProcedureGuid || iiAccessor.NoExperimentViewUpdate)
                return;

            if (accessor != null)
                SampleInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentSampleInfo, true);

            setControlValues();
        }

        /// <summary>
        /// The template box is passed to the dialog, so any edit the dialog makes to it reaches
        /// ResolveFileName through TextChanged.
        /// </summary>
        private void buttonTokens_Click(object sender, EventArgs e)
        {
            TokenDialog te = new TokenDialog(textBoxDefaultTemplate);
            te.ShowDialog(this);
        }

        /// <summary>
        /// Lets the user pick a folder, writes it into the box stored in the button's Tag (the
        /// default path box) and rebuilds the file name. The lambda obtains a default directory
        /// from the registered default result provider, and a cancelled dialog leaves the path
        /// unchanged.
        /// </summary>
        private void buttonPathDialog_Click(object sender, EventArgs e)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();

            DialogResult res = folderBrowserDialog.ShowDialogTAFolderBrowser(() => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_SampleInfoform_GetDefaultDirectory(folderBrowserDialog.InitialDirectory));
            if (res != DialogResult.OK)
            {
                return;
            }

            // Only a RichTextBox tag is accepted; any other sender changes nothing.
            if ((sender is Control) && ((sender as Control).Tag is RichTextBox))
            {
                RichTextBox tbPath = (sender as Control).Tag as RichTextBox;
                if (tbPath != null)
                {
                    tbPath.Text = folderBrowserDialog.SelectedDirectory;
                }
                ResolveFileName();
            }
        }
        /// <summary>
        /// On first show, loads data if a sample info object exists and collapses the file name
        /// section, which the designer starts expanded. The form is locked for data files and when
        /// no procedure is selected.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            if (accessor.CurrentSampleInfo != null)
            {
                SampleInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentSampleInfo, true);
                setControlValues();
            }
            controlExpander.ExpandedState = false;

            if (accessor.IsDataFileAccessor() || String.IsNullOrEmpty(accessor.SelectedProcedureGuid))
                SetFormControlsReadOnly();
        }

        /// <summary>
        /// Switches to the accessor raised by the experiment form. If that accessor has no current
        /// sequence, the first sequence guid is selected so that sample info can be resolved. If it
        /// has no procedures, all bound controls are cleared. Values and read-only state are
        /// refreshed in every case.
        /// </summary>
        private void SampleInfoForm_InstAccessorChanged(object sender, EventArgs e)
        {
            this.accessor = sender as iiAccessor;

            if (accessor != null)
            {
                if (accessor.CurrentSequence == null &&
                    accessor.sequenceGUIDs.Length > 0)
                    accessor.SelectedSequenceGuid = accessor.sequenceGUIDs[0];
                if (accessor.CurrentSampleInfo != null)
                {
                    SampleInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentSampleInfo, true);
                }

                if (accessor.procedureGUIDs.Length == 0)
                    SampleInfoRpcDataLink.ClearAllData();
            }
            setControlValues();
            SetFormControlsReadOnly();
            
        }

        /// <summary>
        /// Reacts to procedure selection in the instrument or design accessor. It returns early for
        /// data files and when no TAMethodForm is open. While that form is in editing mode,
        /// selections from other accessors are ignored. Otherwise the sender becomes the current
        /// accessor.
        /// </summary>
        private void OnSelectedProcedureChanged(object sender, GUIDChangedEventArgs e)
        {
            if(this.accessor.IsDataFileAccessor()) return;
            object o = Application.OpenForms["TAMethodForm"];
            if (o == null || ((bool)iiAccessor.GetObjectProperty("EditingMode", o) && this.accessor != (sender as iiAccessor)))
                return;
            if (sender != null && this.accessor != (sender as iiAccessor))
                this.accessor = sender as iiAccessor;
            procedureGuid = e.currentGuid;
            // Assigning the empty string first means the second assignment differs from the
            // current value even when the guid is the same.
            if (accessor != null && accessor.CurrentProcedure == null)
            {
                accessor.SelectedProcedureGuid = "";
                accessor.SelectedProcedureGuid = procedureGuid;
            }

            // An empty guid means no procedure is selected: all bound controls are cleared and
            // locked, and the experiment form is not notified.
            if (String.IsNullOrEmpty(e.currentGuid))
            {
                SampleInfoRpcDataLink.ClearAllData();
                SetFormControlsReadOnly();
                return;
            }

            try
            {
                // Blocks OnTokenEditChanged while the boxes fill, so ResolveFileName runs once
                // afterwards instead of once per change.
                gettingAllData = true;
                if (accessor != null)
                {
                    SampleInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentSampleInfo, true);
                    // When the standards combo is shown, its text mirrors the sample name
                    // translated by GetInstString.
                    if (cmbStandard.Visible)
                        cmbStandard.Text = accessor.GetInstString(C_SampleInfo_Name.Text);
                }
                gettingAllData = false;
                ResolveFileName();
            }
            catch (Exception ex)
            {
                // A failure is reported without a dialog. The experiment form and read-only state
                // below are still refreshed.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 3502, "OnSelectedProcedureChanged function call failed.", ex);
            }
            finally
            {
                gettingAllData = false;
            }

            // Lets the hosting experiment form update its run state for the new procedure before
            // the controls are locked or unlocked.
            NGExperimentForm expform = this.ParentForm as NGExperimentForm;
            if (expform != null)
            {
                expform.RunStateChanged();
            }
            SetFormControlsReadOnly();
        }

        /// <summary>
        /// Order matters here. Resetting the layout first restores the original texts,
        /// SetControlValues then overwrites them with live data, and SetLayout takes a new snapshot
        /// and reapplies visibility and read-only flags.
        /// </summary>
        private void setControlValues()
        {
            ResetLayout();
            SampleInfoRpcDataLink.SetControlValues();
            SetLayout();
            NGExperimentForm expform = this.ParentForm as NGExperimentForm;
            if (expform != null)
            {
                // The namespace label stays blank unless both a procedure and a sequence are
                // selected. Otherwise it shows the run number and where the run lives: the running
                // queue when the instrument sequence guid is ExperimentQueue, incomplete for other
                // instrument sequences, and the design label for design accessors.
                if (string.IsNullOrEmpty(accessor.SelectedProcedureGuid) || string.IsNullOrEmpty(accessor.SelectedSequenceGuid))
                {
                    expform.lblNamespace.Text = "";
                }
                else
                {
                    string sequenceName = accessor.IsInstAccessor() ?
                        (accessor.SelectedSequenceGuid == "ExperimentQueue" ? Resources.StringRunningQueue : Resources.StringIncomplete) : Resources.Design;
                    expform.lblNamespace.Text = String.Format(Resources.StringFormat_Run__0__in_the__1_,
                    iiAccessor.GetRunNoByProcGuid(accessor, accessor.SelectedProcedureGuid), sequenceName);
                }
            }
        }

        /// <summary>
        /// Restores text, location, size, visibility and TextBox ReadOnly for every snapshotted
        /// control found by name among the form's direct children. It then clears the snapshot so
        /// SetLayout can run again.
        /// </summary>
        public void ResetLayout()
        {
            if (orgLayout == null || orgLayout.Count == 0)
                return;

            foreach (TAMethodEditor.ControlObj led in orgLayout)
            {
                string name = led.Name;
                Control ctrl = Controls[name];
                if (ctrl != null)
                {
                    ctrl.Text = led.Text;
                    ctrl.Location = led.Location;
                    ctrl.Size = led.Size;
                    ctrl.Visible = led.Visible;
                    if (ctrl is TextBox)
                        (ctrl as TextBox).ReadOnly = led.ReadOnly;
                }
            }

            orgLayout.Clear();
        }

        /// <summary>
        /// Applies the layout stored in the sample info Layout field. It runs only while the form
        /// is visible and when no layout is applied yet. If the field is missing or empty,
        /// orgLayout stays empty and later calls try again. Each matching direct child is
        /// snapshotted before its Visible and ReadOnly values change; other stored properties are
        /// not applied.
        /// </summary>
        public void SetLayout()
        {
            if (!Visible || (orgLayout != null && orgLayout.Count > 0))
                return;

            orgLayout = new List<TAMethodEditor.ControlObj>();
            if (accessor.CurrentSampleInfo == null)
                return;
            TAStringSet Layout = iiAccessor.GetObjectField("Layout", accessor.CurrentSampleInfo) as TAStringSet;
            if (Layout == null)
                return;
            string layoutStr = Layout.value;
            if (String.IsNullOrEmpty(layoutStr))
                return;
            // The layout text is XML for a list of ControlObj entries. A null result from
            // deserialization applies nothing.
            List<TAMethodEditor.ControlObj> ctns = iiAccessor.DeserializeXmlStringToObject(typeof(List<TAMethodEditor.ControlObj>), layoutStr, accessor.Startup.InstType, accessor.IsDataFileAccessor()) as List<TAMethodEditor.ControlObj>;
            if (ctns == null)
                return;
            foreach (TAMethodEditor.ControlObj led in ctns)
            {
                string name = led.Name;
                Control ctrl = Controls[name];
                if (ctrl != null)
                {
                    orgLayout.Add(new TAMethodEditor.ControlObj(ctrl, toolTip1));

                    ctrl.Visible = led.Visible;
                    if (ctrl is TextBox)
                        (ctrl as TextBox).ReadOnly = led.ReadOnly;
                }
            }
        }

        /// <summary>
        /// Picks a data file name, starting in the current default path. CheckFileExists is off, so
        /// a new name is accepted. The dialog wrapper returns the result and the file name as a
        /// pair, and a default result provider can answer for the user.
        /// </summary>
        private void OnButtonBrowseDataFile(object sender, EventArgs e)
        {
            string initialDirectory = textBoxDefaultPath.Text;
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = Resources.OpenThermalDataFileFilter;
            openDlg.InitialDirectory = initialDirectory;
            openDlg.FileName = "";
            openDlg.Title = Resources.PleaseEnterFileName;
            openDlg.CheckFileExists = false;

            using (var dialogWrapper = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(openDlg))
            {
                var modalResult = dialogWrapper.ShowDialog(
                    (result, dlg) => dlg.FileName,
                    () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_SampleInfoForm_PromptOpenFolderDialogOnButtonBrowseDataFile(initialDirectory));
                var res = modalResult.Item1;
                var fileName = modalResult.Item2;
                if (res == DialogResult.OK)
                {
                    textBoxDefaultPath.Text = fileName;
                    // A read-only box cannot be edited, so the value is saved at once; an editable
                    // box gets focus instead.
                    if (!textBoxDefaultPath.ReadOnly)
                        textBoxDefaultPath.Focus();
                    else
                        SampleInfoRpcDataLink.ValidateAndSave(textBoxDefaultPath, false);
                }
            }
        }

        /// <summary>
        /// Clearing the folder makes ResolveFileName fall back to the savepath preference and write
        /// that folder back into the box. UpdateFileNameTextBoxes then reapplies the stored path
        /// data.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            textBoxDefaultPath.Text = "";
            ResolveFileName();
            UpdateFileNameTextBoxes();
        }

        /// <summary>
        /// Tells other views, with this form as sender, that the current procedure's content
        /// changed.
        /// </summary>
        private void OnSetServerDataCompleted(object sender, EventArgs e)
        {
            accessor.InformProcedureContentChanged(this, "", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid,null);
        }

        private void OnExpanderFileNameChanged(object sender, EventArgs e)
        {
            // Panel visibility follows the expander state.
            panelFileTemplate.Visible = controlExpander.ExpandedState;
        }

        /// <summary>
        /// Subscribes OnTableViewDataChanged. UnhookTableViewEvent removes it with an equal
        /// delegate, so each hook needs a matching unhook.
        /// </summary>
        public void HookTableViewEvent(TATableViewForm tableView)
        {

            if (tableView != null)
                tableView.TableViewDataChanged+=new TATableViewForm.TableViewContentModified(OnTableViewDataChanged);
        }

        public void UnhookTableViewEvent(TATableViewForm tableView)
        {
            if (tableView != null)
                tableView.TableViewDataChanged -= new TATableViewForm.TableViewContentModified(OnTableViewDataChanged);
        }

        /// <summary>
        /// When the form becomes visible and procedures exist, an empty or unknown selection is
        /// repaired by picking the first procedure guid. Data and layout reload only if the
        /// selection differs from the last handled guid. For example, with procedures {A, B},
        /// selection Z and procedureGuid B, the selection becomes A and OnSelectedProcedureChanged
        /// runs for A.
        /// </summary>
        private void OnFormVisible(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;
            if (accessor.procedureGUIDs.Length == 0)
                return;
            if (accessor.SelectedProcedureGuid == "" ||
                iiAccessor.GetIndexFromStringArray(accessor.procedureGUIDs,
                accessor.SelectedProcedureGuid) < 0)
                accessor.SelectedProcedureGuid = accessor.procedureGUIDs[0];
            if (procedureGuid != accessor.SelectedProcedureGuid)
            {
                OnSelectedProcedureChanged(accessor, new GUIDChangedEventArgs(procedureGuid, accessor.SelectedProcedureGuid));
                SetLayout();
            }
        }


        /// <summary>
        /// Splits the stored path data first, then loads the selected procedure if it changed. The
        /// file name is built only if none exists yet.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            UpdateFileNameTextBoxes();
            if (procedureGuid != accessor.SelectedProcedureGuid)
            {
                OnSelectedProcedureChanged(accessor, new GUIDChangedEventArgs(procedureGuid, accessor.SelectedProcedureGuid));
                SetLayout();
            }
            if (string.IsNullOrEmpty(ResolvedFileName))
                ResolveFileName();
        }

        /// <summary>
        /// Interprets the stored FilePath text. Without a semicolon it is a complete file name: it
        /// becomes ResolvedFileName and the folder and template boxes are disabled. With a
        /// semicolon it is split into folder and template and both boxes are enabled. For example,
        /// "c:\data;&lt;samplename&gt;" gives folder c:\data and template &lt;samplename&gt;. Blank
        /// text changes nothing.
        /// </summary>
        private void UpdateFileNameTextBoxes()
        {
            if (!string.IsNullOrEmpty(textBoxInstrumentFilePath.Text.Trim()))
            {
                if (textBoxInstrumentFilePath.Text.Contains(";") == false)
                {
                    ResolvedFileName = textBoxInstrumentFilePath.Text;
                    textBoxDefaultPath.Enabled = false;
                    textBoxDefaultTemplate.Enabled = false;
                }
                else
                {
                    string[] strings = textBoxInstrumentFilePath.Text.Split(new string[] { ";" }, StringSplitOptions.None);
                    textBoxDefaultPath.Text = strings[0];
                    if (strings.Length > 1)
                        textBoxDefaultTemplate.Text = strings[1];
                    textBoxDefaultPath.Enabled = true;
                    textBoxDefaultTemplate.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Builds the full data file name when sample info exists. The folder and template come
        /// from the boxes, or from the savepath and savefilenametemplate preferences when the boxes
        /// are empty. Tokens are resolved against the current procedure, using the experiment start
        /// time for data files and the current time otherwise.
        /// </summary>
        public void ResolveFileName()
        {
            if (accessor.CurrentSampleInfo != null)
            {
                string pp = "";
                string fnt = "";
                IDocViewApp app = MainApp.App as IDocViewApp;
                if (app != null)
                {
                    // If MainApp.App is not an IDocViewApp, ResolvedFileName keeps its earlier
                    // value and the template is empty. The backslash is appended only to a
                    // non-empty path.
                    ResolvedFileName = (!string.IsNullOrEmpty(textBoxDefaultPath.Text)) ? textBoxDefaultPath.Text : app.Settings.GetPreferenceValue("savepath").ToString();
                    if (ResolvedFileName.Length > 0 && ResolvedFileName[ResolvedFileName.Length - 1] != '\\')
                        ResolvedFileName += "\\";
                    fnt = (!string.IsNullOrEmpty(textBoxDefaultTemplate.Text)) ? textBoxDefaultTemplate.Text : app.Settings.GetPreferenceValue("savefilenametemplate").ToString();
                }
                pp = ResolvedFileName;
                string customFileName2 = FileNamingHelper.ResolveTokensToString(fnt, accessor.CurrentProcedure, accessor.IsDataFileAccessor() ? accessor.AttachedDataFileInfo.ExperimentStartTime : DateTime.Now);
                customFileName2 = customFileName2.Trim();
                // A blank resolved name falls back to DefaultFileName. For example, folder c:\data
                // and a template that resolves to S1 give c:\data\S1.tri.
                ResolvedFileName += ((!string.IsNullOrEmpty(customFileName2)) ? customFileName2 : FileNamingHelper.DefaultFileName) + ".tri";
                controlExpander.ExpanderText = Resources.FileNamePrefix + ResolvedFileName;
                // The folder box receives the value as it was before the file name was appended.
                // When the box was empty, that is the preference folder with its trailing
                // backslash.
                textBoxDefaultPath.Text = pp;

                // Path data is stored lower-cased as folder;template and saved only when it
                // differs from the stored text. A lone ";" means both parts are empty, so empty
                // text is stored instead.
                string newFilePathData = textBoxDefaultPath.Text.ToLower() + ";" + textBoxDefaultTemplate.Text.ToLower();
                if (newFilePathData != textBoxInstrumentFilePath.Text)
                {
                    textBoxInstrumentFilePath.Text = newFilePathData == ";" ? "" : newFilePathData;
                    SampleInfoRpcDataLink.ValidateAndSave(textBoxInstrumentFilePath, false);
                }
            }
        }

        /// <summary>
        /// Replaces each &lt;token&gt; with a value from the form or the instrument until no angle
        /// brackets remain. When one bracket is missing or '&gt;' comes before '&lt;', every
        /// occurrence of that bracket character is stripped. Unknown tokens become empty, and each
        /// value has invalid path characters removed. For example, "&lt;operator&gt;_&lt;x&gt;"
        /// with operator QA gives "QA_".
        /// </summary>
        private string ResolveTokensToString(string nameTemplateString)
        {
            while (nameTemplateString.Contains("<") || nameTemplateString.Contains(">"))
            {
                int idxs = nameTemplateString.IndexOf('<');
                int idxe = nameTemplateString.IndexOf('>');
                if (idxe == -1 || idxs == -1 || idxe <= idxs)
                {
                    if (idxe != -1)
                        nameTemplateString = nameTemplateString.Replace(nameTemplateString.Substring(idxe, 1), "");
                    if (idxs != -1)
                        nameTemplateString = nameTemplateString.Replace(nameTemplateString.Substring(idxs, 1), "");
                }
                else
                {
                    string template = nameTemplateString.Substring(idxs + 1, (idxe - idxs) - 1);
                    string value = "";
                    switch (template.ToLower())
                    {
                        case "holder":
                                value = cbPanType.Text;
                                break;
                        case "istrumenttype":
                                value = instrument.InstrumentTypeName.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                break;
                        case "instrumentserialnumber":
                            value = instrument.SerialNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "operator":
                                value = txOperator.Text;
                                break;
                        case "project":
                                value = txProject.Text;
                                break;
                        case "samplename":
                                value = C_SampleInfo_Name.Text;
                                break;
                        case "date":
                                value = DateTime.Now.ToShortDateString();
                                break;
                        case "instrumentname":
                            value = instrument.Name.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "runnumber":
                                value = ((IDocViewApp)MainApp.App).Settings.GetPreferenceValue("runNumber").ToString();
                                break;
                    }

                    if (!string.IsNullOrEmpty(value))
                        value = FileUtils.RemoveInvalidPathChars(value);

                    // Replace removes every identical occurrence of this token in one pass, so
                    // each distinct token is looked up only once.
                    nameTemplateString = nameTemplateString.Replace(nameTemplateString.Substring(idxs, (idxe - idxs) + 1), value);

                }
            }

            return nameTemplateString;
        }

        /// <summary>
        /// Skips the rebuild while a procedure load is filling the boxes.
        /// </summary>
        private void OnTokenEditChanged(object sender, EventArgs e)
        {
            if (gettingAllData)
                return;
            ResolveFileName();
        }

        /// <summary>
        /// Recomputes which controls are visible and enabled from the accessor's read-only rule,
        /// the user's settings and the guardian state. The handlers for settings, run status,
        /// selection and accessor changes all end here.
        /// </summary>
        public void SetFormControlsReadOnly()
        {
            bool readOnly = accessor.ShouldFormReadOnly();
            bool nameReadOnly = readOnly;
            bool showPreSampleWeight = false;

            // Without permission to set the file path, the path controls are disabled.
            if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetFilePathInExperimentFormSettingGuid) == false)
            {
                flowLayoutPanel2.Enabled = false;
                flowLayoutPanel1.Enabled = false;
                textBoxDefaultPath.Enabled = false;
            }

            // An active guardian at User level or above disables the file name expander.
            if (MainApp.App.Guardian.Active && MainApp.App.UserLevel >= AppUserLevel.User)
                controlExpander.Enabled = false;

            List<string> guardianFieldInfoNames = new List<string>();
            // Only a closed data file can unlock single fields. With the modify-parameters
            // setting, size, operator, project and comments stay editable, and the name is never
            // read-only here. In every other case the sample size row is hidden.
            if (readOnly && accessor.IsDataFileAccessor() && accessor.AttachedDataFileInfo.IsClosed)
            {
                if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileModifyExperimentParamsSetting))
                {
                    guardianFieldInfoNames.Add("Instrument.Sequences.Procedures.SampleInfo.SampleSize");
                    guardianFieldInfoNames.Add("Instrument.Sequences.Procedures.SampleInfo.Operator");
                    guardianFieldInfoNames.Add("Instrument.Sequences.Procedures.SampleInfo.Project");
                    guardianFieldInfoNames.Add("Instrument.Sequences.Procedures.SampleInfo.Comments");
                }
                nameReadOnly = false;
                double preweight;
                // A failed parse leaves preweight at 0, which keeps the pre-weight row hidden; it
                // is shown only for values above 1e-20.
                Double.TryParse(txSamplePreWeight.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out preweight);
                if (preweight > 1e-20)
                {
                    showPreSampleWeight = true;
                }
            }
            else
            {
                txSampleSize.Visible = false;
                lbltxSampleSize.Visible = false;
                lblSampleSize.Visible = false;
            }

            txSamplePreWeight.Visible = showPreSampleWeight;
            lbltxSamplePreWeight.Visible = showPreSampleWeight;
            lblSamplePreWeight.Visible = showPreSampleWeight;

            // A control is enabled when the form is editable, or when the form is read-only but
            // the control's linked field matches one of the unlocked paths. The indexer on
            // rpcInterfaceFields throws if a listed path is missing from the dictionary.
            foreach (Control ctrl in SampleInfoRpcDataLink.ControlInfoDic.Keys)
            {
                bool enable = !readOnly;
                Dictionary<string, FieldInfo> rpcInterfaceFields =
                    TAXmlRpcProxyBase.GetInterfaceFieldInfoDic(accessor.Startup.InstType,
                    accessor.IsDataFileAccessor());

                if (readOnly && rpcInterfaceFields != null)
                {
                    foreach (string fieldInfoName in guardianFieldInfoNames)
                    {
                        FieldInfo fieldInfo = rpcInterfaceFields[fieldInfoName];
                        if (SampleInfoRpcDataLink.ControlInfoDic[ctrl].LinkedFieldInfo == fieldInfo)
                        {
                            enable = true;
                            break;
                        }
                    }
                }

                ctrl.Enabled = enable;
            }
            // The file template panel follows only the form-wide rule.
            panelFileTemplate.Enabled = !readOnly;

            // The name box's Enabled state depends on the modify-parameters setting alone and
            // replaces what the loop set. ShowHideSampleStandardControls may set it again.
            C_SampleInfo_Name.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileModifyExperimentParamsSetting);

            ShowHideSampleStandardControls(readOnly, nameReadOnly);
        }

        #region FormDisplay handling via general experiment parameters group

        /// <summary>
        /// Does nothing without an accessor. Off the UI thread it queues itself through
        /// BeginInvokeForUI and returns; on the UI thread it reloads the sample info and the
        /// read-only state.
        /// </summary>
        public void RunStateChanged()
        {
            if (accessor != null)
            {
                if (MainApp.App.InvokeRequiredForUI)
                {
                    MainApp.App.BeginInvokeForUI(new NoParametersDelegate(RunStateChanged));
                    return;
                }
                {
                    SampleInfoRpcDataLink.GetAllDataFromAccessor(accessor, accessor.CurrentSampleInfo, true);
                    SetFormControlsReadOnly();
                }
            }
        }

        /// <summary>
        /// Chooses between the free-text name box and the standards combo, using the test info's
        /// instrument mode and template name. Without test info, the name box is always shown.
        /// </summary>
        private void ShowHideSampleStandardControls(bool readOnly, bool nameReadOnly)
        {
            if (accessor.CurrentTestInfo != null)
            {
                string instMode = iiAccessor.GetObjectProperty("_InstrumentMode", accessor.CurrentTestInfo) as string;
                bool isCalibration = instMode != null ? instMode.EndsWith(".InstrumentMode.Calibration") : false;
                TAStringSet tempNameStringSet = iiAccessor.GetObjectField("TemplateName", accessor.CurrentTestInfo) as TAStringSet;

                if (tempNameStringSet != null)
                {
                    // isSTDTemplate is false only when the template name ends with
                    // Types.CuriePoint, contains a dot and is not Common.Template.Custom. For
                    // example, "X.Types.CuriePoint" gives false.
                    bool isSTDTemplate = !tempNameStringSet.value.EndsWith("Types.CuriePoint") ||
                        tempNameStringSet.value == "Common.Template.Custom" ||
                        !tempNameStringSet.value.Contains(".");

                    // Given that rule, the combo appears only when the form is editable and the
                    // template ends with Types.CuriePoint. The name box is hidden whenever the
                    // combo is shown.
                    bool showSelectBox = !readOnly && (isCalibration || tempNameStringSet.value.EndsWith("Types.CuriePoint")) && !isSTDTemplate;
                    cmbStandard.Visible = showSelectBox;
                    C_SampleInfo_Name.Visible = !showSelectBox;

                    if (!showSelectBox && !nameReadOnly && !isCalibration)
                        C_SampleInfo_Name.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileModifyExperimentParamsSetting);
                }

                // A refill happens unless the combo has exactly one item more than the
                // instrument's StandardsItems.
                if (instrument is TGAInstrument)
                {
                    if ((cmbStandard.Items.Count - 1) != (instrument as TGAInstrument).StandardsItems.Count)
                    {
                        TGAInstrument tga = instrument as TGAInstrument;
                        tga.Standards.FillStandardsComboBox(cmbStandard);
                    }
                }

                // The selection follows the sample name through GetInstString. If there is no
                // exact match, the index is -1 and the selection is cleared.
                cmbStandard.SelectedIndex = cmbStandard.FindStringExact(accessor.GetInstString(C_SampleInfo_Name.Text));
                // Calibration mode always makes the name read-only.
                C_SampleInfo_Name.ReadOnly = nameReadOnly || isCalibration;
            }
            else
            {
                cmbStandard.Visible = false;
                C_SampleInfo_Name.Visible = true;
                C_SampleInfo_Name.ReadOnly = nameReadOnly;
            }
        }

        /// <summary>
        /// After fresh data arrives, the stored folder;template is unpacked into the boxes, with
        /// the template upper-cased, or both boxes are cleared. The path box is disabled during the
        /// update and then gets its earlier Enabled state back. ResolveFileName lower-cases the
        /// template again, so unchanged data compares equal and is not saved a second time.
        /// </summary>
        private void SampleInfoRpcDataLink_GetServerDataCompleted(object sender, EventArgs e)
        {
            UpdateFileNameTextBoxes();
            bool enablePath = textBoxDefaultPath.Enabled;
            textBoxDefaultPath.Enabled = false;
            if (!String.IsNullOrEmpty(textBoxInstrumentFilePath.Text))
            {
                string[] strings = textBoxInstrumentFilePath.Text.Split(new string[] { ";" }, StringSplitOptions.None);
                textBoxDefaultPath.Text = strings[0];
                if (strings.Length > 1)
                    textBoxDefaultTemplate.Text = strings[1].ToUpper();
            }
            else
            {
                textBoxDefaultTemplate.Text = "";
                textBoxDefaultPath.Text = "";
            }
            textBoxDefaultPath.Enabled = enablePath;

            ResolveFileName();
        }


        /// <summary>
        /// Invoked when selecting an item from combo-box <see cref="cmbStandard"/>
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        public void cmbStandard_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Returns when the sender is not a combo or nothing is selected.
            ComboBox combo = sender as ComboBox;
            if (combo == null || combo.SelectedIndex < 0)
                return;

            TGAInstrument tgaInstrument = instrument as TGAInstrument;
            if (tgaInstrument != null)
            {
                // Loads the name field first if its bound object is not the current sample info.
                if (!accessor.CurrentSampleInfo.Equals(SampleInfoRpcDataLink.ControlInfoDic[C_SampleInfo_Name].RpcMethodResult))
                    SampleInfoRpcDataLink.GetDataFromAccessor(accessor, accessor.CurrentSampleInfo, C_SampleInfo_Name, false, true);

                // The standard names are copied in dictionary key order, and the combo index is
                // then used directly as an index into this array.
                string[] stdnames = new string[tgaInstrument.Standards.StandardsDic.Count + 1];
                tgaInstrument.Standards.StandardsDic.Keys.CopyTo(stdnames, 0);

                // Choosing the setup entry restores the previous selection and opens the standards
                // options dialog instead of changing the name.
                if ((combo.Items[combo.SelectedIndex] as string) == Resources.SetupStandards)
                {
                    combo.Text = C_SampleInfo_Name.Text;
                    combo.SelectedIndex = combo.FindStringExact(accessor.GetInstString(C_SampleInfo_Name.Text));
                    iiAccessor.ShowOptionsDialog("OptionDSCStandards");
                    return;
                }

                // Writes the chosen standard name to the bound object and to the name box.
                iiAccessor.SetObjectProperty("value", C_SampleInfo_Name.Tag, new object[] { stdnames[combo.SelectedIndex] });
                C_SampleInfo_Name.Text = stdnames[combo.SelectedIndex];
            }
            iiAccessor.SetObjectProperty("value", C_SampleInfo_Name.Tag, new object[] { "" });
            SampleInfoRpcDataLink.ValidateAndSave(C_SampleInfo_Name, false);
        }

        /// <summary>
        /// Invoked on dropping down box <see cref="cmbStandard"/>
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        public void cmbStandard_DropDown(object sender, EventArgs e)
        {
            // Refills the list from the instrument's standards each time it opens; instruments
            // that are not TGAInstrument return early. The text is then set to the sample name
            // through GetInstString.
            if (instrument != null)
            {
                TGAInstrument tgaInstrument = instrument as TGAInstrument;
                if (tgaInstrument == null) return;
                tgaInstrument.Standards.FillStandardsComboBox(cmbStandard);
            }
            cmbStandard.Text = accessor.GetInstString(C_SampleInfo_Name.Text);
        }
        #endregion

        /// <summary>
        /// Detaches the handlers the constructor attached, under the same conditions, and unlinks
        /// the data link from this form. The instrument and design accessors are looked up again
        /// from the current accessor's Startup. Removing with new delegates works because delegates
        /// for the same method and target compare equal.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                MainApp.App.Guardian.CurrentUser.SettingChanged -= CurrentUser_SettingChanged;
                TAStringSet statusData = iiAccessor.GetStatusObject("ProcedureStatus") as TAStringSet;
                if (statusData != null)
                    statusData.ValueChanged -= new TADataSet<string>.DataSetValueChangedHandler(status_ValueChanged);
                SampleInfoRpcDataLink.ParentForm = null;
                if (accessor != null && !accessor.IsDataFileAccessor())
                {
                    iiAccessor instAccessor = iiAccessor.GetInstAccessor(accessor.Startup);
                    if (instAccessor != null)
                    {
                        instAccessor.SelectedProcedureChanged -= new iiAccessor.CurSelProcedureChanged(OnSelectedProcedureChanged);
                    }
                    iiAccessor desAccessor = iiAccessor.GetDesignAccessor(accessor.Startup);
                    if (desAccessor != null)
                    {
                        desAccessor.SelectedProcedureChanged -= new iiAccessor.CurSelProcedureChanged(OnSelectedProcedureChanged);
                    }

                    if (this.ParentForm != null)
                    {
                        NGExperimentForm experimentForm = this.ParentForm as NGExperimentForm;
                        if (experimentForm != null)
                        {
                            experimentForm.InstAccessorChanged -= new CalroVex.XmlRpc.BaseInterface.Helpers.AccessorChanged(SampleInfoForm_InstAccessorChanged);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only button index 0 has an effect: it refreshes the values and the layout.
        /// </summary>
        public void BarButtonClicked(int buttonIndex)
        {
            if (buttonIndex == 0)
            {
                setControlValues();
            }
        }

        /// <summary>
        /// After values are written, tells other views, with this form as sender, that the current
        /// procedure's content changed.
        /// </summary>
        private void SampleInfoRpcDataLink_SetServerDataCompleted(object sender, EventArgs e)
        {
            accessor.InformProcedureContentChanged(this, "", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid, null);
        }

        private void cbPanType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves the pan type immediately when it is selected. The combo's TextChanged
            // separately rebuilds the file name.
            SampleInfoRpcDataLink.ValidateAndSave(cbPanType, false);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer components are disposed first, then the subscriptions are removed in
        /// DisposeMain, then the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain(disposing);

            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label12;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.Label label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleInfoForm));
            this.lblSample = new System.Windows.Forms.Label();
            this.txNotes = new System.Windows.Forms.TextBox();
            this.textBoxSamplePanNo = new System.Windows.Forms.TextBox();
            this.panelFileTemplate = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxRestRunNumber = new System.Windows.Forms.CheckBox();
            this.textBoxInstrumentFilePath = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxDefaultTemplate = new System.Windows.Forms.RichTextBox();
            this.buttonTokens = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxDefaultPath = new System.Windows.Forms.RichTextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonPathDialog = new System.Windows.Forms.Button();
            this.cbPanType = new System.Windows.Forms.ComboBox();
            this.C_SampleInfo_Name = new System.Windows.Forms.TextBox();
            this.txOperator = new System.Windows.Forms.TextBox();
            this.txProject = new System.Windows.Forms.TextBox();
            this.lbltxSampleSize = new System.Windows.Forms.Label();
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.cmbStandard = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.txSampleSize = new System.Windows.Forms.TextBox();
            this.txSamplePreWeight = new System.Windows.Forms.TextBox();
            this.lblSampleSize = new System.Windows.Forms.Label();
            this.lblSamplePreWeight = new System.Windows.Forms.Label();
            this.lbltxSamplePreWeight = new System.Windows.Forms.Label();
            this.SampleInfoRpcDataLink = new CalroVex.ThermalGeneral.TARpcDataLink();
            this.TestInfoRpcDataLink = new CalroVex.ThermalGeneral.TARpcDataLink();
            label12 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            this.panelFileTemplate.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // lblSample
            // 
            resources.ApplyResources(this.lblSample, "lblSample");
            this.lblSample.Name = "lblSample";
            // 
            // txNotes
            // 
            resources.ApplyResources(this.txNotes, "txNotes");
            this.txNotes.Name = "txNotes";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.txNotes, "Instrument.Sequences.Procedures.SampleInfo.Comments [TAStringSet]");
            // 
            // textBoxSamplePanNo
            // 
            resources.ApplyResources(this.textBoxSamplePanNo, "textBoxSamplePanNo");
            this.textBoxSamplePanNo.Name = "textBoxSamplePanNo";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.textBoxSamplePanNo, "Instrument.Sequences.Procedures.SampleInfo.SamplePanNumber [TAIntSet]");
            // 
            // panelFileTemplate
            // 
            resources.ApplyResources(this.panelFileTemplate, "panelFileTemplate");
            this.panelFileTemplate.Controls.Add(this.flowLayoutPanel2);
            this.panelFileTemplate.Controls.Add(this.tableLayoutPanel1);
            this.panelFileTemplate.Name = "panelFileTemplate";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.checkBoxRestRunNumber);
            this.flowLayoutPanel2.Controls.Add(this.textBoxInstrumentFilePath);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // checkBoxRestRunNumber
            // 
            resources.ApplyResources(this.checkBoxRestRunNumber, "checkBoxRestRunNumber");
            this.checkBoxRestRunNumber.Name = "checkBoxRestRunNumber";
            this.checkBoxRestRunNumber.UseVisualStyleBackColor = true;
            // 
            // textBoxInstrumentFilePath
            // 
            resources.ApplyResources(this.textBoxInstrumentFilePath, "textBoxInstrumentFilePath");
            this.textBoxInstrumentFilePath.Name = "textBoxInstrumentFilePath";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.textBoxInstrumentFilePath, "Instrument.Sequences.Procedures.SampleInfo.FilePath [TAStringSet]");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.textBoxDefaultTemplate, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonTokens, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDefaultPath, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // textBoxDefaultTemplate
            // 
            resources.ApplyResources(this.textBoxDefaultTemplate, "textBoxDefaultTemplate");
            this.textBoxDefaultTemplate.Name = "textBoxDefaultTemplate";
            this.textBoxDefaultTemplate.TextChanged += new System.EventHandler(this.OnTokenEditChanged);
            // 
            // buttonTokens
            // 
            resources.ApplyResources(this.buttonTokens, "buttonTokens");
            this.buttonTokens.Name = "buttonTokens";
            this.buttonTokens.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBoxDefaultPath
            // 
            resources.ApplyResources(this.textBoxDefaultPath, "textBoxDefaultPath");
            this.textBoxDefaultPath.Name = "textBoxDefaultPath";
            this.textBoxDefaultPath.ReadOnly = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.button1);
            this.flowLayoutPanel1.Controls.Add(this.buttonPathDialog);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonPathDialog
            // 
            resources.ApplyResources(this.buttonPathDialog, "buttonPathDialog");
            this.buttonPathDialog.Name = "buttonPathDialog";
            this.buttonPathDialog.UseVisualStyleBackColor = true;
            // 
            // cbPanType
            // 
            this.cbPanType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPanType.FormattingEnabled = true;
            resources.ApplyResources(this.cbPanType, "cbPanType");
            this.cbPanType.Name = "cbPanType";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.cbPanType, "Instrument.Sequences.Procedures.SampleInfo.PanType [TAListSet`1]");
            this.cbPanType.SelectedIndexChanged += new System.EventHandler(this.cbPanType_SelectedIndexChanged);
            this.cbPanType.TextChanged += new System.EventHandler(this.OnTokenEditChanged);
            // 
            // C_SampleInfo_Name
            // 
            resources.ApplyResources(this.C_SampleInfo_Name, "C_SampleInfo_Name");
            this.C_SampleInfo_Name.Name = "C_SampleInfo_Name";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.C_SampleInfo_Name, "Instrument.Sequences.Procedures.SampleInfo.Name [TAStringSet]");
            this.C_SampleInfo_Name.Validated += new System.EventHandler(this.OnTokenEditChanged);
            // 
            // txOperator
            // 
            resources.ApplyResources(this.txOperator, "txOperator");
            this.txOperator.Name = "txOperator";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.txOperator, "Instrument.Sequences.Procedures.SampleInfo.Operator [TAStringSet]");
            this.txOperator.Validated += new System.EventHandler(this.OnTokenEditChanged);
            // 
            // txProject
            // 
            resources.ApplyResources(this.txProject, "txProject");
            this.txProject.Name = "txProject";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.txProject, "Instrument.Sequences.Procedures.SampleInfo.Project [TAStringSet]");
            this.txProject.Validated += new System.EventHandler(this.OnTokenEditChanged);
            // 
            // lbltxSampleSize
            // 
            resources.ApplyResources(this.lbltxSampleSize, "lbltxSampleSize");
            this.lbltxSampleSize.Name = "lbltxSampleSize";
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelFileTemplate;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = false;
            this.controlExpander.ExpandedState = true;
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            this.controlExpander.ExpandedStateChanged += new System.EventHandler(this.OnExpanderFileNameChanged);
            // 
            // cmbStandard
            // 
            resources.ApplyResources(this.cmbStandard, "cmbStandard");
            this.cmbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStandard.FormattingEnabled = true;
            this.cmbStandard.Name = "cmbStandard";
            this.cmbStandard.DropDown += new System.EventHandler(this.cmbStandard_DropDown);
            this.cmbStandard.SelectionChangeCommitted += new System.EventHandler(this.cmbStandard_SelectionChangeCommitted);
            // 
            // txSampleSize
            // 
            resources.ApplyResources(this.txSampleSize, "txSampleSize");
            this.txSampleSize.Name = "txSampleSize";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.txSampleSize, "Instrument.Sequences.Procedures.SampleInfo.SampleSize [TADoubleSet]");
            // 
            // txSamplePreWeight
            // 
            resources.ApplyResources(this.txSamplePreWeight, "txSamplePreWeight");
            this.txSamplePreWeight.Name = "txSamplePreWeight";
            this.SampleInfoRpcDataLink.SetRpcFieldName(this.txSamplePreWeight, "Instrument.Sequences.Procedures.SampleInfo.PreWeigh [TADoubleSet]");
            // 
            // lblSampleSize
            // 
            resources.ApplyResources(this.lblSampleSize, "lblSampleSize");
            this.lblSampleSize.Name = "lblSampleSize";
            // 
            // lblSamplePreWeight
            // 
            resources.ApplyResources(this.lblSamplePreWeight, "lblSamplePreWeight");
            this.lblSamplePreWeight.Name = "lblSamplePreWeight";
            // 
            // lbltxSamplePreWeight
            // 
            resources.ApplyResources(this.lbltxSamplePreWeight, "lbltxSamplePreWeight");
            this.lbltxSamplePreWeight.Name = "lbltxSamplePreWeight";
            // 
            // SampleInfoRpcDataLink
            // 
            this.SampleInfoRpcDataLink.accessor = null;
            this.SampleInfoRpcDataLink.AutoApplyData = true;
            this.SampleInfoRpcDataLink.AutoGetData = true;
            this.SampleInfoRpcDataLink.ClientInterface = "TAInstInterface";
            this.SampleInfoRpcDataLink.IncludeUnitInTextBox = false;
            this.SampleInfoRpcDataLink.InstObjNamespace = "Instrument.Sequences.Procedures.SampleInfo";
            this.SampleInfoRpcDataLink.InstType = "NGTGA";
            this.SampleInfoRpcDataLink.MainAssembly = "InstrumentControl";
            this.SampleInfoRpcDataLink.ParentForm = this;
            this.SampleInfoRpcDataLink.Tag = "";
            this.SampleInfoRpcDataLink.GetServerDataCompleted += new System.EventHandler<System.EventArgs>(this.SampleInfoRpcDataLink_GetServerDataCompleted);
            this.SampleInfoRpcDataLink.SetServerDataCompleted += new System.EventHandler<System.EventArgs>(this.SampleInfoRpcDataLink_SetServerDataCompleted);
            // 
            // TestInfoRpcDataLink
            // 
            this.TestInfoRpcDataLink.accessor = null;
            this.TestInfoRpcDataLink.AutoApplyData = true;
            this.TestInfoRpcDataLink.AutoGetData = true;
            this.TestInfoRpcDataLink.ClientInterface = "TAInstInterface";
            this.TestInfoRpcDataLink.IncludeUnitInTextBox = false;
            this.TestInfoRpcDataLink.InstObjNamespace = "Instrument.Sequences.Procedures.TestInfo";
            this.TestInfoRpcDataLink.InstType = "NGTGA";
            this.TestInfoRpcDataLink.MainAssembly = "InstrumentControl";
            this.TestInfoRpcDataLink.ParentForm = this;
            this.TestInfoRpcDataLink.Tag = "";
            // 
            // SampleInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblSamplePreWeight);
            this.Controls.Add(this.lbltxSamplePreWeight);
            this.Controls.Add(this.txSamplePreWeight);
            this.Controls.Add(this.lblSampleSize);
            this.Controls.Add(this.txSampleSize);
            this.Controls.Add(this.cmbStandard);
            this.Controls.Add(this.panelFileTemplate);
            this.Controls.Add(this.controlExpander);
            this.Controls.Add(label9);
            this.Controls.Add(label2);
            this.Controls.Add(label12);
            this.Controls.Add(this.txNotes);
            this.Controls.Add(this.textBoxSamplePanNo);
            this.Controls.Add(this.txProject);
            this.Controls.Add(this.txOperator);
            this.Controls.Add(this.C_SampleInfo_Name);
            this.Controls.Add(this.cbPanType);
            this.Controls.Add(this.lblSample);
            this.Controls.Add(label3);
            this.Controls.Add(label5);
            this.Controls.Add(this.lbltxSampleSize);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SampleInfoForm";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.VisibleChanged += new System.EventHandler(this.OnFormVisible);
            this.panelFileTemplate.ResumeLayout(false);
            this.panelFileTemplate.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void OnMouseClick(object sender, MouseEventArgs mouseEventArgs)
        {
            // Takes keyboard focus on click if the form does not already have it.
            if (!this.Focused)
                this.Focus();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxSamplePanNo;
        private System.Windows.Forms.TextBox txNotes;
        private System.Windows.Forms.ComboBox cbPanType;
        private System.Windows.Forms.TextBox C_SampleInfo_Name;
        private System.Windows.Forms.TextBox txOperator;
        private System.Windows.Forms.TextBox txProject;
        private System.Windows.Forms.RichTextBox textBoxDefaultPath;
        /// <summary>
        /// Binds controls to fields under Instrument.Sequences.Procedures.SampleInfo. Its
        /// ControlInfoDic maps each bound control to the link data that SetFormControlsReadOnly
        /// checks.
        /// </summary>
        private TARpcDataLink SampleInfoRpcDataLink;
        private System.Windows.Forms.Label lbltxSampleSize;
        private System.Windows.Forms.Button buttonPathDialog;
        private System.Windows.Forms.Button buttonTokens;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RichTextBox textBoxDefaultTemplate;
        private System.Windows.Forms.Panel panelFileTemplate;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkBoxRestRunNumber;
        /// <summary>
        /// Holds the stored FilePath value: either a complete file name or folder;template.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxInstrumentFilePath;
        public System.Windows.Forms.Label lblSample;
        internal CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.ComboBox cmbStandard;
        private System.Windows.Forms.ToolTip toolTip1;
        private TARpcDataLink TestInfoRpcDataLink;
        private System.Windows.Forms.Label lblSampleSize;
        private System.Windows.Forms.TextBox txSampleSize;
        private System.Windows.Forms.Label lblSamplePreWeight;
        private System.Windows.Forms.Label lbltxSamplePreWeight;
        private System.Windows.Forms.TextBox txSamplePreWeight;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;

        /// <summary>
        /// Used by RunStateChanged to queue itself on the UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();


    }
}

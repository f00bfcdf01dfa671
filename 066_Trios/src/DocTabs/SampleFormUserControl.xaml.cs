/*
 * Hosts an editable scalar list for a results document's sample and buttons that set or clear its
 * sample path and template. The constructor binds the list to the sample's user scalars and sets
 * the path and template controls' enabled state from the current user's settings, if a Guardian
 * exists. It then subscribes to setting changes so those controls follow later permission changes.
 * Dispose undoes the subscription and click handlers and releases the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.Variables;
using CalroVex.UIComponents;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Drawing;

namespace Trios.DocTabs
{
    /// <summary>
    /// Interaction logic for SampleFormUserControl.xaml
    /// </summary>
    public partial class SampleFormUserControl : System.IDisposable
    {
        /// <summary>
        /// Source of the sample, its scalar pool and the variable preferences used below; the
        /// as-cast yields null when the document is not a ResultsDoc.
        /// </summary>
        private ResultsDoc _resultsDoc;
        /// <summary>
        /// Same instance handed to scalarList.Limits, so the list sees this collection rather than
        /// a copy; it starts empty.
        /// </summary>
        private List<ILimitsPool> _limits;

        public static System.Collections.IComparer StringComparer = new CalroVex.Common.LightListView.CompareString();
        public static CalroVex.Common.LightListView.IStringFormatter StringFormat = new CalroVex.Common.LightListView.FormatString();

        public SampleFormUserControl(Sample sample, IAppDoc document)
        {
            // Assigned before InitializeSampleScalarListView, which reads the sample and
            // preferences from it.
            _resultsDoc = document as ResultsDoc;
            InitializeComponent();
            InitializeSampleScalarListView();
            if (MainApp.App.Guardian != null)
            {
                FilePathEditingEnabled(MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetFilePathInExperimentFormSettingGuid));
                TemplateEditingEnabled(MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetTemplateInExperimentFormSettingGuid));

                // Subscribed only when a Guardian exists, matching the check Dispose makes before
                // unsubscribing.
                MainApp.App.Guardian.CurrentUser.SettingChanged += CurrentUser_SettingChanged;
            }
        }

        /// <summary>
        /// Uses the old setting's ItemId only to pick which group changed, then re-reads the
        /// current user's enabled state for that id rather than taking a value from the event.
        /// </summary>
        private void CurrentUser_SettingChanged(object sender, ISettingChangedArgs e)
        {
            if (e.OldSetting.ItemId == SettingConstants.SetFilePathInExperimentFormSettingGuid)
            {
                if (MainApp.App.Guardian != null)
                {
                    FilePathEditingEnabled(MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetFilePathInExperimentFormSettingGuid));
                }
            }
            if (e.OldSetting.ItemId == SettingConstants.SetTemplateInExperimentFormSettingGuid)
            {
                if (MainApp.App.Guardian != null)
                {
                    TemplateEditingEnabled(MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetTemplateInExperimentFormSettingGuid));
                }
            }
        }

        private void FilePathEditingEnabled(bool enabled)
        {
            // The four sample-path controls always share one enabled state.
            Link_SamplePath_B.IsEnabled = Link_SamplePathClear_B.IsEnabled = Link_SamplePath_E.IsEnabled = Link_SamplePath_D.IsEnabled = enabled;
        }

        private void TemplateEditingEnabled(bool enabled)
        {
            // The three sample-template controls always share one enabled state.
            Link_SampleTemplate_B.IsEnabled = Link_SampleTemplate_E.IsEnabled = Link_SampleTemplate_D.IsEnabled = enabled;
        }
        private void InitializeSampleScalarListView()
        {
            scalarList.AllowEditingValueColumn = true;
            scalarList.AllowEditingAllColumns = true;
            scalarList.AllowUserScalars = true;
            scalarList.AlternateDataColor = false;
            scalarList.CellSelected = new System.Drawing.Point(-1, -1);
            scalarList.ColumnSorted = 0;
            scalarList.ColumnsSizable = true;
            scalarList.ColumnsSortable = false;
            scalarList.ColumnWidths = null;
            scalarList.CustomDrawFilter = null;
            scalarList.DisableMouseSelection = false;
            scalarList.DisableSort = true;
            scalarList.DisplayCategories = false;
            scalarList.DisplayVariableGuidAndName = false;
            scalarList.FrozenView = null;
            scalarList.HasHyperLinkColumn = false;
            scalarList.HexOverride = false;
            scalarList.HideSelection = false;
            scalarList.HotTracking = false;
            scalarList.HyperLinkColumnID = 0;
            // Properties above are set before the control initializes; ColumnsRearrangable and the
            // bindings below are applied to the initialized control.
            scalarList.InitializeControl();
            scalarList.ColumnsRearrangable = false;
            scalarList.LightData = new System.Collections.ArrayList();
            scalarList.Limits = null;
            scalarList.LockPaintingToImage = false;
            scalarList.MasterTitle = false;
            scalarList.Name = "scalarList";
            scalarList.Preferences = null;
            scalarList.RefillWhenVisibilityChanges = true;
            scalarList.SetScalarFullEdit = true;
            scalarList.ShowIcons = false;
            scalarList.StretchLast = true;
            scalarList.SupportUndoAndLog = false;
            scalarList.Title = null;
            scalarList.UseTreeExpanders = false;
            scalarList.VariablesHandler = null;
            scalarList.ICE_enabled = true;

            // Limits and Preferences are assigned twice, both times to the kept _limits list and
            // the document's preferences, so those values are in effect when AdjustAndUpdate runs.
            _limits = new List<ILimitsPool>();
            scalarList.Limits = _limits;
            scalarList.Preferences = _resultsDoc.VariablePreferences;
            // The list shows and edits the sample's user scalars, with full editing switched on
            // above.
            scalarList.Scalars = _resultsDoc.Sample.UserScalars;
            // Undo and logging were off during setup and are turned on once the scalars are bound.
            scalarList.SupportUndoAndLog = true;
            scalarList.Visible = true;
            scalarList.Preferences = _resultsDoc.VariablePreferences;
            scalarList.Limits = _limits;
            scalarList.AdjustAndUpdate();
        }

        private void Sample_AddToken_OnClick(object sender, RoutedEventArgs e)
        {
            // The token dialog works on the template field Link_SampleTemplate_E, using the
            // instrument and main form from the application wrapper.
            ExperimentTabHelper.ShowTokenDialog(Link_SampleTemplate_E, EuphylliaAppWrap.Instance.Instrument, EuphylliaAppWrap.Instance.MainForm);
        }

        private void Sample_PathClear_OnClick(object sender, RoutedEventArgs e)
        {
            // When the pool has no sample-path scalar the click does nothing.
            Scalar scalar = _resultsDoc.Sample.ScalarPool[ScalarIds.SamplePath];
            if (scalar != null) scalar.SetValue("");
        }

        private void Sample_Path_OnClick(object sender, RoutedEventArgs e)
        {
            // If the settings object does not implement IApplicationPropertiesEdit, no dialog is
            // shown.
            IApplicationPropertiesEdit properties = EuphylliaAppWrap.Instance.ResultsManager.Settings as IApplicationPropertiesEdit;

            if (properties != null)
            {
                // The browser opens at the "SavePath" preference, which is cast to string.
                TAFolderBrowser folderBrowserDialog = new TAFolderBrowser((string)properties.GetPreferenceValue("SavePath"));

                // Handed to the dialog call so a registered default-result provider can supply a
                // result and directory, derived from the dialog's initial directory, in place of
                // user input.
                Func<(System.Windows.Forms.DialogResult, string)> defaultProvider =
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                              .Get().Get<ITriosModalDialogDefaultResultProvider>()
                              .Trios_DocTabs_SampleFormUserContro_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);

                var dialogResult = folderBrowserDialog.ShowDialogTAFolderBrowser(defaultProvider);

                // Any result other than OK leaves the sample path unchanged.
                if (dialogResult != System.Windows.Forms.DialogResult.OK) return;

                Scalar scalar = _resultsDoc.Sample.ScalarPool[ScalarIds.SamplePath];
                if (scalar != null)
                {
                    scalar.SetValue(folderBrowserDialog.SelectedDirectory);
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Clearing the document reference first means no handler on this control can reach the
            // sample after disposal.
            _resultsDoc = null;
            scalarList.Dispose();
            Link_SamplePathClear_B.Click -= Sample_PathClear_OnClick;
            Link_SampleTemplate_B.Click -= Sample_AddToken_OnClick;
            Link_SamplePath_B.Click -= Sample_Path_OnClick;
            if (MainApp.App.Guardian != null)
            {
                // The user object's event holds a reference to this control; removing the handler
                // lets it be collected and stops setting changes reaching disposed controls.
                MainApp.App.Guardian.CurrentUser.SettingChanged -= CurrentUser_SettingChanged;
            }
        }

        #endregion
    }
}

/*
 * Hosts a sample-form panel for a results document: an editable list of the sample's user scalars,
 * plus buttons that browse for or clear the sample path and open a token dialog for the template
 * field. The constructor takes the document, builds the XAML controls, hides the advanced section
 * when the document's run is stopped, and then configures the scalar list. The button handlers
 * write straight into scalars of the sample's pool, and Dispose releases the list and detaches the
 * button handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;
using CalroVex.UIComponents;

namespace Trios.DocTabs
{
    public partial class SampleFormUserControlDMAMulti : StackPanel, IDisposable
    {
        private ResultsDoc _resultsDoc = null;
        private List<ILimitsPool> _limits;
        /// <summary>
        /// Static, so one comparer and one formatter are shared by every instance of this control.
        /// </summary>
        public static System.Collections.IComparer StringComparer = new CompareString();
        public static IStringFormatter StringFormat = new FormatString();
        public SampleFormUserControlDMAMulti(Sample sample, CalroVex.Utils.IAppDoc document)
        {
            _resultsDoc = document as ResultsDoc;

            // Must run before any named control such as AdvancedExpander or scalarList is touched,
            // because it creates them.
            InitializeComponent();

            if (_resultsDoc.RunningState == RunningState.Stopped)
                AdvancedExpander.Visibility = Visibility.Collapsed;

            InitializeSampleScalarListView();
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
            scalarList.DisplayVariableGuidAndName = false; // turns off the Guid and Name
            scalarList.FrozenView = null;
            scalarList.HasHyperLinkColumn = false;
            scalarList.HexOverride = false;
            scalarList.HideSelection = false;
            scalarList.HotTracking = false;
            scalarList.HyperLinkColumnID = 0;
            // InitializeControl runs after the display options above and before the data, limits,
            // preferences and scalars below are assigned.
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
            // Undo and logging stay off while the list is being configured and are turned on only
            // after the scalars are bound.
            scalarList.SupportUndoAndLog = false;
            scalarList.Title = null;
            scalarList.UseTreeExpanders = false;
            scalarList.VariablesHandler = null;
            scalarList.ICE_enabled = true;

            // Starts with an empty limits list owned by this control; the scalar list holds the
            // same list object.
            _limits = new List<ILimitsPool>();
            scalarList.Limits = _limits;
            scalarList.Preferences = _resultsDoc.VariablePreferences;
            // The list shows and edits the sample's user scalars.
            scalarList.Scalars = _resultsDoc.Sample.UserScalars;
            scalarList.SupportUndoAndLog = true;
            scalarList.Visible = true;

            // These assignments set the document preferences and the limits list again, as just
            // above, so the list keeps them.
            scalarList.Preferences = _resultsDoc.VariablePreferences;
            scalarList.Limits = _limits;

            // Called last, once every setting above is in place.
            scalarList.AdjustAndUpdate();
        }



        private void Sample_AddToken_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens the token dialog for the template text field, passing the current instrument.
            ExperimentTabHelper.ShowTokenDialog(this.Link_SampleTemplate_E, EuphylliaAppWrap.Instance.Instrument, null);
        }

        private void Link_SamplePathClear_B_Click(object sender, RoutedEventArgs e)
        {
            Scalar scalar = this._resultsDoc.Sample.ScalarPool[ScalarIds.SamplePath];

            // Clearing sets an empty string rather than removing the scalar; if the pool has no
            // sample-path scalar nothing changes.
            if (scalar != null)
                scalar.SetValue("");
        }

        private void Link_SamplePath_B_Click(object sender, RoutedEventArgs e)
        {
            IApplicationPropertiesEdit ape = EuphylliaAppWrap.Instance.ResultsManager.Settings as IApplicationPropertiesEdit;
            // When the settings object does not implement IApplicationPropertiesEdit, the button
            // does nothing.
            if (ape != null)
            {
                // The browser starts at the folder held in the "SavePath" preference.
                TAFolderBrowser folderBrowserDialog = new TAFolderBrowser((string)ape.GetPreferenceValue("SavePath"));

                // A delegate that asks the modal-dialog default result provider for a dialog
                // result and directory, based on the browser's initial directory; it is handed to
                // the dialog call below.
                Func<ValueTuple<System.Windows.Forms.DialogResult, string>> getDefaultDirectory = () =>
                ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<ITriosModalDialogDefaultResultProvider>()
                        .Trios_DocTabs_SampleFormUserControlDMAMulti_GetDefaultDirectory(
                            folderBrowserDialog.InitialDirectory);


                if (folderBrowserDialog.ShowDialogTAFolderBrowser(getDefaultDirectory)
                    != System.Windows.Forms.DialogResult.OK)
                {
                    // Any result other than OK leaves the sample path unchanged.
                    return;
                }

                Scalar scalar = this._resultsDoc.Sample.ScalarPool[ScalarIds.SamplePath];

                if (scalar != null)
                    scalar.SetValue(folderBrowserDialog.SelectedDirectory);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {

            // Drops the document reference, disposes the scalar list and unhooks the three button
            // handlers so the buttons no longer call into this control.
            this._resultsDoc = null;
            scalarList.Dispose();
            Link_SamplePathClear_B.Click -= Link_SamplePathClear_B_Click;
            Link_SampleTemplate_B.Click -= this.Sample_AddToken_OnClick;
            Link_SamplePath_B.Click -= Link_SamplePath_B_Click;
        }

        #endregion

    }
}

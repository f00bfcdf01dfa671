/*
 * Shows and edits a solid-sample geometry's settings on a user control that embeds the common
 * solid-sample dimensions page. The Geometry setter stores the geometry in the shared page
 * settings, hands it to the embedded page and subscribes to the geometry's scalar-pool change
 * events. CopyValuesFromGeometry fills every control from the geometry, while _initializing keeps
 * the combo box from writing the filled index back. Changes to the clamp face, spacer or
 * show-spacer scalars run the fill again, on the UI thread when needed. Replacing the geometry or
 * disposing the page removes the subscription.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public partial class ArSolidSampleDimensionsPage : UserControl, IGeometryPage
    {
        /// <summary>
        /// True only while CopyValuesFromGeometry is filling the controls, so the environmental
        /// system handler ignores the index the fill itself selects.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Holds the geometry, variables handler and preferences that the GeometryPageHelper calls
        /// read when they fill text boxes, units and tooltips.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        public ArSolidSampleDimensionsPage()
        {
            InitializeComponent();
        }

        #region Properties
        public IGeometry Geometry
        {
            get => _pageSettings.Geometry as IGeometry;
            // The value must also implement IGeometryScalars or the null check rejects it. Each
            // assignment removes the OnChanged subscription from the geometry being replaced and
            // adds one to the new geometry.
            set
            {
                var CheckDescr = value as IGeometryScalars;
                CheckParameter.ForNull(CheckDescr, null);

                // This runs before the stored geometry is overwritten, because DisposeMain reads
                // Geometry to find the old scalar pool to unsubscribe from; on the first
                // assignment Geometry is null and it is skipped.
                if (Geometry != null)
                    DisposeMain(true);

                _pageSettings.Geometry = CheckDescr;
                solidSampleDimensions.Geometry = value;                        
                
                // The subscription is made after storing, so the Geometry getter here already
                // resolves to the new object.
                GeometryArUiHelper.GetRheologyGeometry(Geometry).ScalarPool.Events.OnChanged +=
                    GeometryChanged;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get => _pageSettings.VariablesHandler;
            // Both this page and the embedded dimensions page are given the same handler, so both
            // format values the same way.
            set
            {
                _pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences
        {
            get => _pageSettings.Preferences;
            set
            {
                _pageSettings.Preferences = value;
                solidSampleDimensions.Preferences = value;
            } 
        }

        public GeometryPageType PageType => GeometryPageType.SolidSample;

        #endregion

        #region Methods

        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        public void CopyValuesFromGeometry()
        {            
            // Geometry, VariablesHandler and Preferences must all be set through their setters
            // before any fill.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            _initializing = true;

            solidSampleDimensions.CopyValuesFromGeometry();

            checkBoxBreakProtection.Checked = ConnectedGeometry.BreakProtectionEnabled;

            // The helper writes the gap offset value, its units label and its tooltip from the
            // page settings.
            GeometryPageHelper.CopyDimensionFromGeometry(
                textBoxGapOffset, unitsGapOffset, ArSolidSample.GapOffsetDimension, _pageSettings, toolTip1);
            
            // The chained assignment gives the label, text box and units label the same
            // visibility, taken from ShowGapOffset.
            labelGapOffset.Visible = textBoxGapOffset.Visible = unitsGapOffset.Visible = ConnectedGeometry.ShowGapOffset;

            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = ((RheologyGeometry)ConnectedGeometry).ShowEnvironmentalSystem;

            // The combo box list is filled only when it is shown, so a hidden combo box keeps
            // whatever items it held before.
            if (labelEnvironmentalSystem.Visible)
            {
                var list = ((RheologyGeometry)ConnectedGeometry).GeometryEnvironmentalSystemDefinition;
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, list, _pageSettings, false);
            }

            // The spacer display can be turned off for things like the Copper surface,
            // while the clamp face may still be shown for fixtures like the C-clamp.

            if (ConnectedGeometry is ArSolidSampleRectangular rectangular)
            {
                groupBoxSpacer.Visible = rectangular.ShowSpacer;

                // Clamp face and spacer values are filled even when the spacer group is hidden.
                GeometryPageHelper.CopyMiscellaneousFromGeometry(
                    textBoxClampFace, unitsClampFace, ArSolidSampleRectangular.ClampFaceDimension, _pageSettings, toolTip1);
              
                GeometryPageHelper.CopyMiscellaneousFromGeometry(
                    textBoxSpacer, unitsSpacer, ArSolidSampleRectangular.SpacerDimension, _pageSettings, toolTip1);
            }
            else
            {
                // Samples that are not rectangular have no spacer or clamp face values, so the
                // whole group is hidden.
                groupBoxSpacer.Visible = false;
            }

            labelSerialNumber.Text = ((RheologyGeometry)ConnectedGeometry).SerialNumber.ToString(CultureInfo.CurrentCulture);
            panelSerialNumber.Visible = ((RheologyGeometry)ConnectedGeometry).ShowSerialNumber;

            _initializing = false;
        }

        public bool CheckPageIsValid()
        {
            // Validating runs only on child controls that are visible and selectable, so hidden
            // gap offset or spacer boxes are skipped; false means at least one control cancelled
            // validation.
            return ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Null when the stored geometry is not an ArSolidSample.
        /// </summary>
        public ArSolidSample ConnectedGeometry => _pageSettings.Geometry as ArSolidSample;

        /// <summary>
        /// Update the geometry break protection flag if the checkbox was changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxBreakProtectionCheckedChanged(object sender, EventArgs e)
        {
            // The value goes straight to the geometry; setting Checked during the fill also lands
            // here and writes back the same flag that was just read.
            ConnectedGeometry.BreakProtectionEnabled = checkBoxBreakProtection.Checked;            
        }

        /// <summary>
        /// copy the enum index to the geometry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo box position is written, not the item text, so the index must line up with
            // the list the fill loaded.
            if (!_initializing)
            {
                ((RheologyGeometry)ConnectedGeometry).GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
            }
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // We don't own a Geometry object, but if the event subscription to its scalars
            // isn't removed, then the scalars will have a ref to us and remain alive 
            // indefinitely, even if the caller unloads(or crashes, in the case of the tests)
            // and no longer needs them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // This runs whether or not disposing is true, so the scalar pool subscription is
            // removed on both paths.
            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Removes the subscription to the geometry's scalar changes
        /// </summary>
        /// <param name="disposing">If true, called from Dispose.</param>
        private void DisposeMain(bool disposing)
        {
            var rheoGeometry = GeometryArUiHelper.GetRheologyGeometry(Geometry);

            // The null-conditional check skips unsubscribing when no rheology geometry or scalar
            // pool is returned.
            if (rheoGeometry?.ScalarPool != null)
            {
                rheoGeometry.ScalarPool.Events.OnChanged -= GeometryChanged;
            }
        }

        #endregion
    

        #region MultiEventArgs Handler

        private void GeometryChanged(object sender, MultipleEventArgs e)
        {
            // Scalar events may arrive on a thread other than the UI thread; BeginInvokeForUI
            // queues the work, so this handler returns before the controls are updated.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new ProcessGeometryChangedCallback(ProcessGeometryChanged), sender, e);
            }
            else
            {
                ProcessGeometryChanged(sender, e);
            }
        }

        /// <summary>
        /// A named delegate type is needed to pass ProcessGeometryChanged to BeginInvokeForUI.
        /// </summary>
        private delegate void ProcessGeometryChangedCallback(object sender, MultipleEventArgs e);

        private void ProcessGeometryChanged(object sender, MultipleEventArgs e)
        {
            // Each event in the batch is checked on its own, so a batch with both a clamp face and
            // a spacer change runs the full fill twice.
            foreach (SingleEventArgs newEvent in e)
            {
                var scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(newEvent);

                // Only these three scalar IDs trigger a refill; changes to other scalars, such as
                // the gap offset, do not refresh this page.
                if (scalarId == ArSolidSampleRectangular.ClampFaceDimension.ScalarId ||
                    scalarId == ArSolidSampleRectangular.SpacerDimension.ScalarId ||
                    scalarId == ArSolidSampleRectangular.ShowSpacerDimension.ScalarId)
                {
                    CopyValuesFromGeometry();
                }
            }
        }

        #endregion
    }
}

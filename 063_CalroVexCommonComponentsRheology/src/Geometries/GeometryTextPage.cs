/*
 * A WinForms user control that shows a geometry's name, notes, type and sample volume, and writes
 * name and notes edits back into that geometry. The geometry, variables handler and preferences
 * live in one GeometryPageSettings instance, and all three must be set before CopyFromGeometry
 * fills the controls. A name edit is checked on each keystroke and again on validation, but it
 * reaches the geometry only in the Validated handler. Notes are written back on every text change.
 * AutoFill can replace the name with a default for two coding-entry geometry types.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public partial class GeometryTextPage : System.Windows.Forms.UserControl, IGeometryPage, IGeometryWizardPage, IGeometryPageAutoFill
    {
        /// <summary>
        /// This is the only store behind Geometry, VariablesHandler and Preferences, so the event
        /// handlers read whatever the caller last set through those properties.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        public GeometryTextPage()
        {
            InitializeComponent();
        }

        public IGeometry Geometry
        {
            get
            {
                // The `as` cast yields null when the stored scalars object is not also an
                // IGeometry.
                return _pageSettings.Geometry as IGeometry;
            }

            set
            {
                // A value that does not implement IGeometryScalars becomes null here, before the
                // null check.
                var geom = value as IGeometryScalars;
                CheckParameter.ForNull(geom, null);
                _pageSettings.Geometry = geom;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get
            {
                return _pageSettings.VariablesHandler;
            }

            set
            {
                _pageSettings.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences
        {
            get
            {
                return _pageSettings.Preferences;
            }

            set
            {
                _pageSettings.Preferences = value;
            }
        }

        public GeometryPageType PageType { get { return GeometryPageType.Text; } }

        public void CopyFromGeometry()
        {
            // All three settings are checked, even though only the geometry is read below.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            var geometry = Geometry as RheologyGeometry;
            // Setting the text raises TextChanged, so the loaded name is validated at once.
            // Setting the notes box likewise writes the notes back through
            // TextBoxNotesTextChanged.
            textBoxName.Text = geometry.Name;
            textBoxNotes.Text = geometry.Notes;
            labelActualType.Text = geometry.TypeString;
            ShowSampleVolume(geometry);
        }

        public void CopyValuesFromGeometry()
        {
            // Does nothing beyond CopyFromGeometry.
            CopyFromGeometry();
        }

        public bool CheckPageIsValid()
        {
            //This function is used to finish a wizard
            return ValidateChildren();
        }

        private void TextBoxNameTextChanged(object sender, EventArgs e)
        {
            ValidateName(sender);
        }

        /// <summary>
        /// A name is valid only if it is non-empty and contains no character from
        /// Path.GetInvalidFileNameChars. For example, "Cone/40" fails on '/' and shows
        /// GeometryNameInvalid, while "" shows NameCannotBeEmpty.
        /// </summary>
        private bool ValidateName(object sender)
        {
            var valid = false; 
            string errorText;
            if (textBoxName.Text.Length > 0)
            {
                if (textBoxName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    errorText = Resources.GeometryNameInvalid;
                }
                else
                {
                    errorText = string.Empty;
                    valid = true;
                }
            }
            else
            {
                errorText = Resources.NameCannotBeEmpty;
            }
            // An empty errorText clears any error icon already on the control.
            errorProvider.SetError((Control)sender, errorText);
            return valid;
        }

        private void TextBoxNameValidating(object sender, CancelEventArgs e)
        {
            if (!ValidateName(sender))
            {
                // Cancelling keeps focus in the name box and stops Validated from firing, so a
                // rejected name is never copied into the geometry.
                e.Cancel = true;
            }
        }

        private void TextBoxNameValidated(object sender, EventArgs e)
        {
            var geometry = Geometry as RheologyGeometry;
            CheckParameter.ForNull(geometry, null);
            if (geometry != null)
            {
                geometry.Name = textBoxName.Text;
            }
        }

        // Geometry Notes
        private void TextBoxNotesTextChanged(object sender, EventArgs e)
        {
            // Notes have no validation and are stored on every keystroke, unlike the name.
            var geometry = Geometry as RheologyGeometry;
            CheckParameter.ForNull(geometry, null);
            if (geometry != null)
            {
                geometry.Notes = textBoxNotes.Text;
            }
        }

        private void GeometryTextPageLoad(object sender, EventArgs e)
        {

        }

        private void ShowSampleVolume(RheologyGeometry geometry)
        {
            string sampleVolumeText = geometry.SampleVolumeDisplayText;
            labelMinimumSampleVolume.Text = sampleVolumeText;
            // The label is hidden when the geometry reports no sample-volume text, whether null or
            // empty.
            labelMinimumSampleVolume.Visible = !string.IsNullOrEmpty(sampleVolumeText);
        }

        #region IGeometryWizardPage Members

        /// <summary>
        /// The wizard answers here are fixed: this page never skips to finish, and both navigation
        /// buttons stay enabled.
        /// </summary>
        public bool SkipToFinishPage
        {
            get { return false; }
        }

        public bool NextButtonEnabled
        {
            get { return true; }
        }

        public bool BackButtonEnabled
        {
            get { return true; }
        }

        public void OnCancel()
        {
            //no op
        }

        #endregion

        #region IGeometryPageAutoFill Members

        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // Only the plate and cone coding types change the name; any other type leaves it as it
            // is. The default name uses the handler's own VariablePreferences, not the Preferences
            // property.
            if (codingEntry.GeomType == CTGeometryTypeEnum.gtUTSPLATE)
            {
                Geometry.Name = (Geometry as ParallelPlate).GetDefaultName(Resources.UTSParallelPlateNameFull, VariablesHandler, VariablesHandler.VariablePreferences);
                // Putting the new name in the text box raises TextChanged, so the name is
                // validated.
                textBoxName.Text = Geometry.Name;
            }
            else if (codingEntry.GeomType == CTGeometryTypeEnum.gtUTSCONE)
            {
                Geometry.Name = (Geometry as ConeAndPlate).GetDefaultName(Resources.UTSConeAndPlateNameFull, VariablesHandler, VariablesHandler.VariablePreferences);
                textBoxName.Text = Geometry.Name;
            }
        }
        #endregion
    }
}

using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public partial class RectangleOrCylinderFixtureDimensionsPage : UserControl, IGeometryPage
    {
        public RectangleOrCylinderFixtureDimensionsPage()
        {
            InitializeComponent();
        }

        public IGeometry Geometry
        {
            get { return pageSettings.Geometry as IGeometry; }
            set
            {
                // A value that is not IGeometryScalars becomes null here and is rejected by the
                // null check. Page settings and the child page get the same geometry, so they stay
                // in step.
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry, null);
                pageSettings.Geometry = geometry;
                solidSampleDimensions.Geometry = value;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get { return pageSettings.VariablesHandler; }
            set
            {
                pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences
        {
            get { return pageSettings.Preferences; }
            set
            {
                pageSettings.Preferences = value;
                solidSampleDimensions.Preferences = value;
            }
        }
        public GeometryPageType PageType
        {
            get { return GeometryPageType.RectangleOrCylinderFixtureDimensions; }

        }
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
          
            // Setting Checked raises CheckedChanged. The flag keeps the handlers from redoing the
            // layout before the texts are set, so the single ShowOrHideControls call below does
            // it.
            initializing = true;

            solidSampleDimensions.CopyValuesFromGeometry();
            
            radioButtonRectangular.Checked = IsRectangular;
            radioButtonCylindrical.Checked = !IsRectangular;

            radioButtonCylindrical.Text = RodText;
            radioButtonRectangular.Text = RectangleText;
            ShowOrHideControls();

            initializing = false;
        }

        public bool CheckPageIsValid()
        {
            // Only visible, selectable children are checked, so fields hidden for the other shape
            // cannot fail the page.
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        #region Properties
        /// <summary>
        /// Geometry stores the shape as a number: 0 for rectangular, 1 for cylindrical. Any value
        /// that ValueZero accepts reads back as rectangular.
        /// </summary>
        private bool IsRectangular
        {
            get { return RheologyGeometry.ValueZero(pageSettings.Geometry.GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId)); }
            set { pageSettings.Geometry.SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, value ? 0 : 1); }
        }

        private string RodText
        {
            get { return GeometryAresG3Helper.GetCylindricalText(pageSettings.Geometry as RheologyGeometry); }
        }
        private string RectangleText
        {
            get { return GeometryAresG3Helper.GetRectangleText(pageSettings.Geometry as RheologyGeometry); }
        }
        public String LengthText
        {
            get { return solidSampleDimensions.LengthText; }
            set { solidSampleDimensions.LengthText = value; }
        }
        #endregion


        private void radioButtonRectangular_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the other button also raises this event. Only the newly checked button
            // writes the shape back.
            if (radioButtonRectangular.Checked)
            {
                IsRectangular=true;
                if (!initializing) ShowOrHideControls();
            }
            
        }

        private void radioButtonCylindrical_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonCylindrical.Checked)
            {
                IsRectangular = false;
                if (!initializing) ShowOrHideControls();
            }
        }

        private void ShowOrHideControls()
        {
            // Layout is suspended while fields are shown or hidden, so the panel is laid out only
            // once.
            tableLayoutPanelMain.SuspendLayout();
            solidSampleDimensions.ShowOrHideControls();
            tableLayoutPanelMain.ResumeLayout();
            tableLayoutPanelMain.PerformLayout();
        }
    
        private bool initializing;
        
        private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();
      
    }
}

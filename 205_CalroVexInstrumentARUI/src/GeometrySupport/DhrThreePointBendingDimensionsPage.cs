#region Using Directives

using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

#endregion

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// Class represents the Three Point Bending Dimensions page.
    /// </summary>
    public partial class DhrThreePointBendingDimensionsPage : UserControl, IGeometryPage
    {
        #region Fields

        ///<summary>
        /// Initializing flag.
        ///</summary>
        private bool _initializing;

        ///<summary>
        /// Settings shared with the geometry page helper.
        ///</summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DhrThreePointBendingDimensionsPage()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the geometry associated with this page.
        /// </summary>
        public IGeometry Geometry
        {
            get => _pageSettings.Geometry as IGeometry;
            set
            {
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry, null);

                _pageSettings.Geometry = geometry;
                solidSampleDimensions.Geometry = value;
            }
        }

        /// <summary>
        /// Gets or sets the variables handler associated with this page.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get => _pageSettings.VariablesHandler;
            set
            {
                _pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable preferences associated with this page.
        /// </summary>
        public IVariablePreferences Preferences
        {
            get => _pageSettings.Preferences;
            set
            {
                _pageSettings.Preferences = value;
                solidSampleDimensions.Preferences = value;
            }
        }

        public GeometryPageType PageType => GeometryPageType.GeomThreePointBending;

        #endregion

        #region Methods
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }
        /// <summary>
        /// Copies the geometry values to the form.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // Raised while loading so the frame and environmental combo handlers return early
            // instead of writing back into the geometry.
            _initializing = true;

            solidSampleDimensions.CopyValuesFromGeometry();

            // The stored frame dimension becomes the combo index, so it must be between 0 and 3.
            // Otherwise the SelectedIndex setter throws.
            comboBoxFrame.SelectedIndex = (int)_pageSettings.Geometry.GetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId);
            // The label's visibility doubles as the flag for whether the environmental list gets
            // loaded.
            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
            if (labelEnvironmentalSystem.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
            }
            
            //Establish whether the geometry page is fit for purpose.
            ShowOrHideControls();

            // Cleared only after ShowOrHideControls. An exception above leaves it set, and later
            // user changes are then ignored.
            _initializing = false;
        }

        /// <summary>
        /// Indicates whether the 'current state' of the @this is valid (or not).
        /// </summary>
        public bool CheckPageIsValid()
        {
            // Hidden controls, such as a sample length field the frame type does not allow
            // editing, are skipped by validation.
            return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the page's geometry as a three point bending fixture.
        /// </summary>
        public DhrThreePointBendingFixture ConnectedGeometry => _pageSettings.Geometry as DhrThreePointBendingFixture;

        private FreeBendingFrameType FrameType
        {
            get => (FreeBendingFrameType)_pageSettings.Geometry.GetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId);
            set => _pageSettings.Geometry.SetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId, (double)value);
        }
        #endregion


        #region Widget Support

        private void comboBoxFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing == true)
            {
                return;
            }

            // The combo index is used as the enum value, so the item order must match
            // FreeBendingFrameType. The geometry is updated before the sample dimensions refresh,
            // so they read the new frame.
            FrameType = (FreeBendingFrameType)comboBoxFrame.SelectedIndex;
            solidSampleDimensions.CopyValuesFromGeometry();
            //Establish whether the geometry page is fit for purpose.
            ShowOrHideControls();
        }
        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing == true)
            {
                return;
            }

            // The environmental system is stored as the combo index, in the order of
            // GeometryEnvironmentalSystemDefinition.
            ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
        }
        /// <summary>
        /// Updates the visibility of given controls in accordance with geometry dimension values.
        /// </summary>
        private void ShowOrHideControls()
        {
            tableLayoutPanelMain.SuspendLayout();

            // For this fixture, only the frame type decides whether the sample length is editable.
            bool showSampleLength = DhrThreePointBendingFixture.CanEditLength(FrameType);
            solidSampleDimensions.ShowOrHideControls(showSampleLength);

            tableLayoutPanelMain.ResumeLayout();
            tableLayoutPanelMain.PerformLayout();
        }
        #endregion

    }
}

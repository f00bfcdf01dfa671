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
    /// Class represents the Mixed Clamp Bending Dimensions page.
    /// </summary>
    public partial class DhrMixedClampBendingDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage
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
        public DhrMixedClampBendingDimensionsPage()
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

            // Raised while loading so that setting the combo boxes below fires their change
            // handlers, which then return at once. Without it, loading would write the values back
            // into the geometry and refresh the sample dimensions again partway through.
            _initializing = true;
            
            solidSampleDimensions.CopyValuesFromGeometry();
            // Both buttons are set from the stored bending type. If the stored value is neither
            // one point nor two point, both stay unchecked.
            radioButtonSingle.Checked = IsOnePoint;
            radioButtonDual.Checked = (BendingType == MixedClampBendingType.TwoPoint);
            // The stored dimension is cast straight to a combo index, so it must be a whole number
            // within the items list: 0 to 3 for the four frame items, and 0 for the single clamp
            // item. Otherwise the SelectedIndex setter throws.
            comboBoxFrame.SelectedIndex = (int)_pageSettings.Geometry.GetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId);
            comboBoxClamp.SelectedIndex = (int)_pageSettings.Geometry.GetDimension(DhrFreeBendingFixtureBase.ClampTypeDimension.ScalarId);
            // The label and the combo share one visibility, and the label's visibility then serves
            // as the flag for loading the list.
            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
            if (labelEnvironmentalSystem.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
            }

            //Establish whether the geometry page is fit for purpose.
            ShowOrHideControls();

            // Cleared only after ShowOrHideControls. If anything above throws, the flag stays set
            // and every handler keeps ignoring user changes.
            _initializing = false;
        }

        /// <summary>
        /// Indicates whether the 'current state' of the @this is valid (or not).
        /// </summary>
        public bool CheckPageIsValid()
        {
            // Only visible, selectable children are validated, so a sample length field hidden by
            // ShowOrHideControls is not checked.
            return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// Method that deals with asserting the control values as defined by an equivalent engineering geometry value.
        /// </summary>
        /// <param name="codingEntry">The geometry coding entry.</param>
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // A null entry, or an entry of another form geometry type, leaves the page as it is.
            if (codingEntry == null)
                return;

            if (codingEntry.GetFormGeometryType() != GeometryType.Linear2ptBending)
            {
                return;
            }

            // Only the radio button is set here. Its CheckedChanged handler then writes the
            // bending type to the geometry, unless a load is in progress. Other geometry types
            // keep the current selection.
            switch (codingEntry.GeomType)
            {
                case CTGeometryTypeEnum.MixedClampBending1P:
                    radioButtonSingle.Checked = true;
                    break;
                case CTGeometryTypeEnum.MixedClampBending2P:
                    radioButtonDual.Checked = true;
                    break;
                default:
                    break;
            }

            return;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the page's geometry as a mixed clamp bending fixture.
        /// </summary>
        public DhrMixedClampBendingFixture ConnectedGeometry => _pageSettings.Geometry as DhrMixedClampBendingFixture;
        /// <summary>
        /// Defines whether the instance is to reflect a one-point bending condition or not.
        /// </summary>
        private bool IsOnePoint => (BendingType == MixedClampBendingType.OnePoint);

        /// <summary>
        /// Gets/sets the <see cref="MixedClampBendingType"/> of the fixture.
        /// </summary>
        private MixedClampBendingType BendingType
        {
            // The dimension is held as a double, and the cast to the enum truncates any fraction.
            get => (MixedClampBendingType)_pageSettings.Geometry.GetDimension(DhrMixedClampBendingFixture.BendingTypeDimension.ScalarId);
            set => _pageSettings.Geometry.SetDimension(DhrMixedClampBendingFixture.BendingTypeDimension.ScalarId, (double)value);
        }


        private FreeBendingFrameType FrameType
        {
            get => (FreeBendingFrameType)_pageSettings.Geometry.GetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId);
            set => _pageSettings.Geometry.SetDimension(DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId, (double)value);
        }

        private MixedBendingClampType ClampType
        {
            set => _pageSettings.Geometry.SetDimension(DhrFreeBendingFixtureBase.ClampTypeDimension.ScalarId, (double)value);
        }

        #endregion


        #region Widget Support

        private void radioButtonSingle_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button being cleared and the one being set. Acting
            // only on the checked one writes the bending type once per switch.
            if (radioButtonSingle.Checked)
            {
                OnBendingTypeChanged(MixedClampBendingType.OnePoint);
            }
        }
        /// <summary>
        /// Utility method that establishes whether the 'sample length' data input widget is to be shown or not.
        /// </summary>
        /// <param name="bendingType">A <see cref="MixedClampBendingType"/>.</param>
        private void OnBendingTypeChanged(MixedClampBendingType bendingType)
        {
            if (_initializing == true)
            {
                return;
            }


            // The geometry is written first, so the sample dimensions and the visibility rules
            // below read the new bending type.
            BendingType = bendingType;
            solidSampleDimensions.CopyValuesFromGeometry();
            //Establish whether the geometry page is fit for purpose.
            ShowOrHideControls();
        }

        private void radioButtonDual_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDual.Checked)
            {
                OnBendingTypeChanged(MixedClampBendingType.TwoPoint);
            }
        }

        private void comboBoxFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing == true)
            {
                return;
            }

            // The combo index is used as the enum value, so the item order must match
            // FreeBendingFrameType.
            FrameType = (FreeBendingFrameType)comboBoxFrame.SelectedIndex;
            solidSampleDimensions.CopyValuesFromGeometry();
            //Establish whether the geometry page is fit for purpose.
            ShowOrHideControls();
        }

        private void comboBoxClamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing == true)
            {
                return;
            }

            // The combo index is used as the enum value, so the item order must match
            // MixedBendingClampType.
            ClampType = (MixedBendingClampType)comboBoxClamp.SelectedIndex;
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

            // The environmental system is stored as the combo index, so the list order must match
            // GeometryEnvironmentalSystemDefinition.
            ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
        }
        /// <summary>
        /// Updates the visibility of given controls in accordance with geometry dimension values.
        /// </summary>
        private void ShowOrHideControls()
        {
            // Suspending layout batches the visibility changes into one pass.
            tableLayoutPanelMain.SuspendLayout();

            // Whether the length can be edited depends on both bending type and frame type. For
            // example, the same frame may allow editing in one bending mode but not in the other.
            bool showSampleLength = DhrMixedClampBendingFixture.CanEditLength(BendingType, FrameType);
            solidSampleDimensions.ShowOrHideControls(showSampleLength);
            // The clamp choice applies only to two-point bending. When hidden, the stored clamp
            // value is left untouched.
            labelClamp.Visible = BendingType == MixedClampBendingType.TwoPoint;
            comboBoxClamp.Visible = BendingType == MixedClampBendingType.TwoPoint;

            tableLayoutPanelMain.ResumeLayout();
            tableLayoutPanelMain.PerformLayout();
        }
        #endregion

    }
}

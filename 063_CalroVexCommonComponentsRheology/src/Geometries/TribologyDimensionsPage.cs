/*
 * Presents a Windows Forms page for editing a tribology geometry: which fixture it uses, its
 * dimensions, the back-off distance, material, surface finish and the disposable flag.
 * CopyValuesFromGeometry fills the controls from the geometry and sets the flag that stops the
 * combo-box handlers from writing back while it runs. Choosing a fixture radio shows only that
 * fixture's rows and can load a default sphere diameter. Text-box validation events send edited
 * values back through GeometryPageHelper, using the shared page settings and a map from each text
 * box to its parameter definition. AutoFill presets the radios and combos from a coding entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Display the various tribology geometries the user can choose
    /// on the Geometry page
    /// </summary>
    public class TribologyDimensionsPage : UserControl, ResultsHandler.InstrumentGeneral.IGeometryPageAutoFill, ResultsHandler.InstrumentGeneral.IGeometryPage
    {
        /// <summary>
        /// Holds the geometry, variables handler and preferences that this page passes to every
        /// GeometryPageHelper call.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();
        /// <summary>
        /// Set while CopyValuesFromGeometry loads values, so change handlers do not treat that load
        /// as user edits.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Maps each dimension text box to its parameter definition, so one pair of validation
        /// handlers can serve every box.
        /// </summary>
        private Dictionary<TextBox, ResultsHandler.InstrumentGeneral.GeometryParameterDefinition> geomTextBoxDef;

        public TribologyDimensionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both accessors cast with `as`, so a value that does not implement the target interface
        /// is stored or returned as null.
        /// </summary>
        public ResultsHandler.InstrumentGeneral.IGeometry Geometry
        {
            get { return _pageSettings.Geometry as ResultsHandler.InstrumentGeneral.IGeometry; }
            set { _pageSettings.Geometry = value as ResultsHandler.InstrumentGeneral.IGeometryScalars; }
        }

        /// <summary>
        /// Is null when the geometry is not a TribologyGeometry.
        /// </summary>
        private TribologyGeometry TribologyGeom => Geometry as TribologyGeometry;

        public IVariablesHandler VariablesHandler
        {
            get => _pageSettings.VariablesHandler;
            set => _pageSettings.VariablesHandler = value;
        }

        public IVariablePreferences Preferences
        {
            get => _pageSettings.Preferences;
            set => _pageSettings.Preferences = value;
        }

        /// <summary>
        /// Returns without changes unless the entry is a tribology form. Checking a radio here
        /// raises onFixtureCheckChng while _initializing is false, so the fixture defaults are
        /// applied and the geometry's Fixture is updated.
        /// </summary>
        public void AutoFill(ResultsHandler.InstrumentGeneral.GeometryCodingEntry codingEntry)
        {
            if (codingEntry == null || codingEntry.GetFormGeometryType() != ResultsHandler.InstrumentGeneral.GeometryType.Tribology)
            {
                return;
            }

            #region "Extract codingEntry and set indices accordingly"

            switch (codingEntry.GeomType)
            {
                case ResultsHandler.InstrumentGeneral.CTGeometryTypeEnum.gtTRIBOLOGY_RINGPLATE:
                    ringOnPlateRadio.Checked = true;
                    break;
                case ResultsHandler.InstrumentGeneral.CTGeometryTypeEnum.gtTRIBOLOGY_BALL3PLATE:
                    sphere3PlatesRadio.Checked = true;
                    break;
                case ResultsHandler.InstrumentGeneral.CTGeometryTypeEnum.gtTRIBOLOGY_3BALLPLATE:
                    threeSphersPlateRadio.Checked = true;
                    break;
                case ResultsHandler.InstrumentGeneral.CTGeometryTypeEnum.gtTRIBOLOGY_4BALL:
                    fourSpheresRadio.Checked = true;
                    break;
            }

            // An out-of-range index falls back to item 5. For example, -1 selects index 5.
            int materialIndex = codingEntry.GetMaterialIndex();
            comboBoxMaterial.SelectedIndex = materialIndex >= 0 && materialIndex < comboBoxMaterial.Items.Count
                ? materialIndex
                : 5;

            // Surface is shifted down by one. A Surface of 1 selects index 0, while 0 gives -1 and
            // falls back to index 4.
            int surfaceFinishIndex = (int)codingEntry.Surface - 1;
            comboBoxSurfaceFinish.SelectedIndex = surfaceFinishIndex >= 0 && surfaceFinishIndex < comboBoxSurfaceFinish.Items.Count
                ? surfaceFinishIndex
                : 4;

            checkBoxDisposable.Checked = codingEntry.Disposable;

            #endregion
        }

        public ResultsHandler.InstrumentGeneral.GeometryPageType PageType => ResultsHandler.InstrumentGeneral.GeometryPageType.Dimensions;

        /// <summary>
        /// Part of IGeometryPage; it simply runs the full copy.
        /// </summary>
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        public void CopyValuesFromGeometry()
        {
            // The geometry, variables handler and preferences must all be set before the controls
            // are filled.
            General.CheckParameter.ForNull(Geometry, null);
            General.CheckParameter.ForNull(VariablesHandler, null);
            General.CheckParameter.ForNull(Preferences, null);

            // Setting the combo SelectedIndex values below raises their handlers. This flag keeps
            // those handlers from writing the values back into the geometry.
            _initializing = true;

            // The radios are set before the panels are shown or hidden; at this point
            // geomTextBoxDef still holds the previous load or is null, and onFixtureCheckChng runs
            // from these changes but skips the fixture defaults while _initializing is set.
            var fixtureType=TribologyGeom.Fixture;
            initFixtureRadio(fixtureType);

            setFixtureType(fixtureType);

            // A new map is built on every load because Dictionary.Add throws if a text box is
            // added twice.
            geomTextBoxDef = new Dictionary<TextBox, ResultsHandler.InstrumentGeneral.GeometryParameterDefinition>();

            initDimensionsFromGeometry(textBoxInnerDia, unitsInnerDia, TribologyGeometry.InnerDiameterTypeDef);
            initDimensionsFromGeometry(textBoxOuterDia, unitsOuterDia, TribologyGeometry.OuterDiameterTypeDef);
            initDimensionsFromGeometry(textBoxCupConeAngle, unitsCupConeAngle, TribologyGeometry.CupConeAngleTypeDef);
            initDimensionsFromGeometry(textBoxSphereDia, unitsSphereDia, TribologyGeometry.SphereDiameterTypeDef);
            initDimensionsFromGeometry(textBoxSphereDiaAlt, unitsSphereDiaAlt, TribologyGeometry.AltSphereDiameterTypeDef);
            initDimensionsFromGeometry(textBoxCenterDistance, unitsCenterDistance, TribologyGeometry.DistanceFromCenterTypeDef);
            initDimensionsFromGeometry(textBoxSurfacePlates, null, TribologyGeometry.SurfacePlateCntTypeDef);
            initDimensionsFromGeometry(textBoxContactPoints, null, TribologyGeometry.ContactPointsTypeDef);
            initDimensionsFromGeometry(textBoxLubricantVisc, unitsLubricantVisc, TribologyGeometry.LubricantViscosityTypeDef);

            GeometryPageHelper.CopyDimensionFromGeometry(
                comboBoxActiveSurface,
                TribologyGeometry.RingTypeDef,
                _pageSettings
            );

            GeometryPageHelper.CopyMiscellaneousFromGeometry(
                textBoxBackoffDistance,
                unitsBackoffDistance,
                RheologyGeometry.BackoffDistanceDefinition,
                _pageSettings,
                toolTip1
            );

            // Formatted with the invariant culture, so the serial number looks the same in any
            // locale.
            labelSerialNumber.Text = Geometry.SerialNumber
                .ToString(System.Globalization.CultureInfo.InvariantCulture);
            panelSerialNumber.Visible = Geometry.ShowSerialNumber;

            // The chained assignment shows or hides the label and its combo together. The value is
            // copied only when the row is shown.
            labelMaterial.Visible = comboBoxMaterial.Visible = TribologyGeom.ShowMaterial;
            if (TribologyGeom.ShowMaterial)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(
                    comboBoxMaterial,
                    TribologyGeom.MaterialDefinition,
                    _pageSettings,
                    false
                );
            }

            labelSurfaceFinish.Visible = comboBoxSurfaceFinish.Visible = TribologyGeom.ShowSurfaceFinish;
            if (TribologyGeom.ShowSurfaceFinish)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(
                    comboBoxSurfaceFinish,
                    TribologyGeom.SurfaceFinishDefinition,
                    _pageSettings,
                    false
                );
            }

            // The Checked assignment below raises checkBoxDisposable_CheckedChanged, which has no
            // _initializing guard and writes the same value back.
            checkBoxDisposable.Visible = TribologyGeom.ShowDisposable;
            if (TribologyGeom.ShowDisposable)
            {
                checkBoxDisposable.Checked = TribologyGeom.Disposable;
            }

            _initializing = false;
        }

        /// <summary>
        /// Fills one dimension box and its units label, then records the box in geomTextBoxDef so
        /// the validation handlers can find its definition. A null label is passed for the
        /// dimensionless counts.
        /// </summary>
        private void initDimensionsFromGeometry(TextBox tb,
            Label lbl, ResultsHandler.InstrumentGeneral.GeometryParameterDefinition geomDef)
        {
            GeometryPageHelper.CopyDimensionFromGeometry(tb, lbl, geomDef, _pageSettings,
                toolTip1);
            geomTextBoxDef.Add(tb, geomDef);
        }

        /// <summary>
        /// Validates only visible, selectable children, so hidden rows belonging to other fixtures
        /// cannot block the page. Returns false if any Validating handler cancels.
        /// </summary>
        public bool CheckPageIsValid()
        {
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// CheckedChanged also fires on the radio being unchecked, so only the newly checked one is
        /// acted on. Tags "0" to "3" are cast to FixtureType. A tag that fails to parse yields 0.
        /// </summary>
        private void onFixtureCheckChng(object sender, EventArgs e)
        {
            if (sender is RadioButton b)
            {
                if (b.Checked)
                {
                    int.TryParse((string) b.Tag, out int fi);

                    var fixtureType = (TribologyGeometry.FixtureType) fi;

                    setFixtureType(fixtureType);

                    if (!_initializing)
                        ChangeDefaults(fixtureType);

                    // Written even during initialization, so the geometry always matches the
                    // checked radio.
                    TribologyGeom.Fixture = fixtureType;
                }
            }
        }

        /// <summary>
        /// Only SphereOnThreePlates and ThreeSpheresOnPlate have a default sphere diameter.
        /// Choosing either one overwrites textBoxSphereDia, and other fixtures leave it unchanged.
        /// </summary>
        private void ChangeDefaults(TribologyGeometry.FixtureType fixtureType)
        {
            if (fixtureType == TribologyGeometry.FixtureType.SphereOnThreePlates)
            {
                GeometryPageHelper.CopyDefaultValue(
                    textBoxSphereDia,
                    TribologyGeometry.SphereOn3PlatesDefaultDiameter,
                    TribologyGeometry.SphereDiameterTypeDef,
                    _pageSettings
                );
            }
            else if (fixtureType == TribologyGeometry.FixtureType.ThreeSpheresOnPlate)
            {
                GeometryPageHelper.CopyDefaultValue(
                    textBoxSphereDia,
                    TribologyGeometry.ThreeSpheresOnPlateDefaultDiameter,
                    TribologyGeometry.SphereDiameterTypeDef,
                    _pageSettings
                );
            }
        }

        /// <summary>
        /// Assigns all four radios explicitly, so exactly one matches the fixture type whatever was
        /// checked before.
        /// </summary>
        private void initFixtureRadio(TribologyGeometry.FixtureType fixtureType)
        {
            ringOnPlateRadio.Checked = fixtureType == TribologyGeometry.FixtureType.RingOnPlate;
            sphere3PlatesRadio.Checked = fixtureType == TribologyGeometry.FixtureType.SphereOnThreePlates;
            threeSphersPlateRadio.Checked = fixtureType == TribologyGeometry.FixtureType.ThreeSpheresOnPlate;
            fourSpheresRadio.Checked = fixtureType == TribologyGeometry.FixtureType.FourSpheres;
        }

        /// <summary>
        /// Each row is tied to fixtures. RingOnPlate shows inner and outer diameter, active surface
        /// and lubricant viscosity. SphereOnThreePlates shows cup cone angle, sphere diameter and
        /// surface plates. ThreeSpheresOnPlate shows sphere diameter, center distance and contact
        /// points. FourSpheres shows the alternate sphere diameter and contact points.
        /// </summary>
        private void setFixtureType(TribologyGeometry.FixtureType fixtureType)
        {
            PanelInnerDiaVisible(fixtureType == TribologyGeometry.FixtureType.RingOnPlate);
            PanelOuterDiaVisible(fixtureType == TribologyGeometry.FixtureType.RingOnPlate);
            PanelActiveSurfaceVisible(fixtureType == TribologyGeometry.FixtureType.RingOnPlate);

            PanelCupConeAngleVisible(fixtureType ==
                                     TribologyGeometry.FixtureType.SphereOnThreePlates);
            PanelSphereDiaVisible(fixtureType == TribologyGeometry.FixtureType.SphereOnThreePlates
                                  || fixtureType == TribologyGeometry.FixtureType.ThreeSpheresOnPlate);
            PanelSphereDiaAltVisible(fixtureType == TribologyGeometry.FixtureType.FourSpheres);
            PanelSurfacePlatesVisible(
                fixtureType == TribologyGeometry.FixtureType.SphereOnThreePlates);

            PanelCenterDistanceVisible(fixtureType ==
                                       TribologyGeometry.FixtureType.ThreeSpheresOnPlate);
            PanelContactPointsVisible(fixtureType == TribologyGeometry.FixtureType.ThreeSpheresOnPlate || fixtureType == TribologyGeometry.FixtureType.FourSpheres); 
            PanelCenterDistanceVisible(fixtureType == TribologyGeometry.FixtureType.ThreeSpheresOnPlate);

            PanelLubricantViscVisible(fixtureType == TribologyGeometry.FixtureType.RingOnPlate);
        }

        /// <summary>
        /// Each Panel…Visible helper toggles a row's label, input and units together, so a row
        /// appears or disappears as a unit.
        /// </summary>
        private void PanelInnerDiaVisible(bool show)
        {
            textBoxInnerDia.Visible = unitsInnerDia.Visible = label3.Visible = show;
        }

        private void PanelOuterDiaVisible(bool show)
        {
            textBoxOuterDia.Visible = unitsOuterDia.Visible = labelOuterDia.Visible = show;
        }

        private void PanelActiveSurfaceVisible(bool show)
        {
            labelActiveSurface.Visible = comboBoxActiveSurface.Visible = show;
        }

        private void PanelCupConeAngleVisible(bool show)
        {
            textBoxCupConeAngle.Visible
                = unitsCupConeAngle.Visible
                = labelCupConeAngle.Visible
                    = show;
        }

        private void PanelSphereDiaVisible(bool show)
        {
            textBoxSphereDia.Visible
                = unitsSphereDia.Visible
                    = labelSphereDia.Visible = show;
        }

        private void PanelSphereDiaAltVisible(bool show)
        {
            textBoxSphereDiaAlt.Visible
                = unitsSphereDiaAlt.Visible
                    = labelSphereDiaAlt.Visible = show;
        }

        private void PanelSurfacePlatesVisible(bool show)
        {
            labelSurfacePlates.Visible = textBoxSurfacePlates.Visible = show;
        }

        private void PanelCenterDistanceVisible(bool show)
        {
            textBoxCenterDistance.Visible =
                unitsCenterDistance.Visible = labelCenterDistance.Visible = show;
        }

        private void PanelContactPointsVisible(bool show)
        {
            label1ContactPoints.Visible = textBoxContactPoints.Visible = show;
        }

        private void PanelLubricantViscVisible(bool show)
        {
            textBoxLubricantVisc.Visible
                = unitsLubricantVisc.Visible
                    = labelLubricantVisc.Visible = show;
        }

        /// <summary>
        /// Runs after a box passes validation and stores its text in the geometry through the box's
        /// definition. Boxes not in the map are ignored.
        /// </summary>
        private void onTextBoxValidated(object sender, EventArgs e)
        {
            if (sender is TextBox tb)
                if (geomTextBoxDef.ContainsKey(tb))
                    GeometryPageHelper.ValidatedDimension(tb.Text, geomTextBoxDef[tb], _pageSettings);
        }

        /// <summary>
        /// Lets GeometryPageHelper check the text and cancel the event, with errorProvider showing
        /// the message.
        /// </summary>
        private void onTextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is TextBox tb)
                if (geomTextBoxDef.ContainsKey(tb))
                    GeometryPageHelper.ValidatingDimension(tb, geomTextBoxDef[tb], _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// The selected index is stored as RingType. It is skipped during loading so the copy does
        /// not write back.
        /// </summary>
        private void onActiveSurfaceChng(object sender, System.EventArgs e)
        {
            if (!_initializing)
                TribologyGeom.RingType = (sender as ComboBox).SelectedIndex;
        }

        /// <summary>
        /// The back-off distance is handled separately from the dimension map, as a miscellaneous
        /// value. Like the combos, it is skipped while loading.
        /// </summary>
        private void onBackoffValidated(object sender, EventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void onBackoffValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }


        /// <summary>
        /// The selected index is stored directly as the material value.
        /// </summary>
        private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                TribologyGeom.Material = comboBoxMaterial.SelectedIndex;
            }
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                TribologyGeom.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }

        /// <summary>
        /// Unlike the other handlers it is not guarded by _initializing, so it always copies the
        /// check state into the geometry.
        /// </summary>
        private void checkBoxDisposable_CheckedChanged(object sender, EventArgs e)
        {
            TribologyGeom.Disposable = checkBoxDisposable.Checked;
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1 and errorProvider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the controls, gives the fixture radios Tags "0" to "3" to match the FixtureType
        /// casts, and wires each dimension box to the shared Validating/Validated handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TribologyDimensionsPage));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.fourSpheresRadio = new System.Windows.Forms.RadioButton();
            this.ringOnPlateRadio = new System.Windows.Forms.RadioButton();
            this.sphere3PlatesRadio = new System.Windows.Forms.RadioButton();
            this.threeSphersPlateRadio = new System.Windows.Forms.RadioButton();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.textBoxLubricantVisc = new System.Windows.Forms.TextBox();
            this.unitsLubricantVisc = new System.Windows.Forms.Label();
            this.labelLubricantVisc = new System.Windows.Forms.Label();
            this.textBoxInnerDia = new System.Windows.Forms.TextBox();
            this.unitsInnerDia = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxOuterDia = new System.Windows.Forms.TextBox();
            this.unitsOuterDia = new System.Windows.Forms.Label();
            this.labelOuterDia = new System.Windows.Forms.Label();
            this.comboBoxActiveSurface = new System.Windows.Forms.ComboBox();
            this.labelActiveSurface = new System.Windows.Forms.Label();
            this.textBoxCupConeAngle = new System.Windows.Forms.TextBox();
            this.unitsCupConeAngle = new System.Windows.Forms.Label();
            this.labelCupConeAngle = new System.Windows.Forms.Label();
            this.textBoxSphereDia = new System.Windows.Forms.TextBox();
            this.unitsSphereDia = new System.Windows.Forms.Label();
            this.labelSphereDia = new System.Windows.Forms.Label();
            this.textBoxSurfacePlates = new System.Windows.Forms.TextBox();
            this.labelSurfacePlates = new System.Windows.Forms.Label();
            this.textBoxCenterDistance = new System.Windows.Forms.TextBox();
            this.unitsCenterDistance = new System.Windows.Forms.Label();
            this.labelCenterDistance = new System.Windows.Forms.Label();
            this.textBoxContactPoints = new System.Windows.Forms.TextBox();
            this.label1ContactPoints = new System.Windows.Forms.Label();
            this.textBoxSphereDiaAlt = new System.Windows.Forms.TextBox();
            this.unitsSphereDiaAlt = new System.Windows.Forms.Label();
            this.labelSphereDiaAlt = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelSerialNumber.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // panelSerialNumber
            // 
            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
            this.panelSerialNumber.Controls.Add(this.label1);
            this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
            this.panelSerialNumber.Name = "panelSerialNumber";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 3);
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.fourSpheresRadio, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.ringOnPlateRadio, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.sphere3PlatesRadio, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.threeSphersPlateRadio, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // fourSpheresRadio
            // 
            resources.ApplyResources(this.fourSpheresRadio, "fourSpheresRadio");
            this.fourSpheresRadio.Name = "fourSpheresRadio";
            this.fourSpheresRadio.TabStop = true;
            this.fourSpheresRadio.Tag = "3";
            this.fourSpheresRadio.UseVisualStyleBackColor = true;
            this.fourSpheresRadio.CheckedChanged += new System.EventHandler(this.onFixtureCheckChng);
            // 
            // ringOnPlateRadio
            // 
            resources.ApplyResources(this.ringOnPlateRadio, "ringOnPlateRadio");
            this.ringOnPlateRadio.Name = "ringOnPlateRadio";
            this.ringOnPlateRadio.TabStop = true;
            this.ringOnPlateRadio.Tag = "0";
            this.ringOnPlateRadio.UseVisualStyleBackColor = true;
            this.ringOnPlateRadio.CheckedChanged += new System.EventHandler(this.onFixtureCheckChng);
            // 
            // sphere3PlatesRadio
            // 
            resources.ApplyResources(this.sphere3PlatesRadio, "sphere3PlatesRadio");
            this.sphere3PlatesRadio.Name = "sphere3PlatesRadio";
            this.sphere3PlatesRadio.TabStop = true;
            this.sphere3PlatesRadio.Tag = "1";
            this.sphere3PlatesRadio.UseVisualStyleBackColor = true;
            this.sphere3PlatesRadio.CheckedChanged += new System.EventHandler(this.onFixtureCheckChng);
            // 
            // threeSphersPlateRadio
            // 
            resources.ApplyResources(this.threeSphersPlateRadio, "threeSphersPlateRadio");
            this.threeSphersPlateRadio.Name = "threeSphersPlateRadio";
            this.threeSphersPlateRadio.TabStop = true;
            this.threeSphersPlateRadio.Tag = "2";
            this.threeSphersPlateRadio.UseVisualStyleBackColor = true;
            this.threeSphersPlateRadio.CheckedChanged += new System.EventHandler(this.onFixtureCheckChng);
            // 
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.onBackoffValidating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.onBackoffValidated);
            // 
            // labelBackoffDistance
            // 
            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";
            // 
            // unitsBackoffDistance
            // 
            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";
            // 
            // textBoxLubricantVisc
            // 
            resources.ApplyResources(this.textBoxLubricantVisc, "textBoxLubricantVisc");
            this.textBoxLubricantVisc.Name = "textBoxLubricantVisc";
            this.textBoxLubricantVisc.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxLubricantVisc.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsLubricantVisc
            // 
            resources.ApplyResources(this.unitsLubricantVisc, "unitsLubricantVisc");
            this.unitsLubricantVisc.Name = "unitsLubricantVisc";
            // 
            // labelLubricantVisc
            // 
            resources.ApplyResources(this.labelLubricantVisc, "labelLubricantVisc");
            this.labelLubricantVisc.Name = "labelLubricantVisc";
            // 
            // textBoxInnerDia
            // 
            resources.ApplyResources(this.textBoxInnerDia, "textBoxInnerDia");
            this.textBoxInnerDia.Name = "textBoxInnerDia";
            this.textBoxInnerDia.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxInnerDia.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsInnerDia
            // 
            resources.ApplyResources(this.unitsInnerDia, "unitsInnerDia");
            this.unitsInnerDia.Name = "unitsInnerDia";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxOuterDia
            // 
            resources.ApplyResources(this.textBoxOuterDia, "textBoxOuterDia");
            this.textBoxOuterDia.Name = "textBoxOuterDia";
            this.textBoxOuterDia.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxOuterDia.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsOuterDia
            // 
            resources.ApplyResources(this.unitsOuterDia, "unitsOuterDia");
            this.unitsOuterDia.Name = "unitsOuterDia";
            // 
            // labelOuterDia
            // 
            resources.ApplyResources(this.labelOuterDia, "labelOuterDia");
            this.labelOuterDia.Name = "labelOuterDia";
            // 
            // comboBoxActiveSurface
            // 
            resources.ApplyResources(this.comboBoxActiveSurface, "comboBoxActiveSurface");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxActiveSurface, 2);
            this.comboBoxActiveSurface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxActiveSurface.FormattingEnabled = true;
            this.comboBoxActiveSurface.Name = "comboBoxActiveSurface";
            this.comboBoxActiveSurface.SelectedIndexChanged += new System.EventHandler(this.onActiveSurfaceChng);
            // 
            // labelActiveSurface
            // 
            resources.ApplyResources(this.labelActiveSurface, "labelActiveSurface");
            this.labelActiveSurface.Name = "labelActiveSurface";
            // 
            // textBoxCupConeAngle
            // 
            resources.ApplyResources(this.textBoxCupConeAngle, "textBoxCupConeAngle");
            this.textBoxCupConeAngle.Name = "textBoxCupConeAngle";
            this.textBoxCupConeAngle.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxCupConeAngle.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsCupConeAngle
            // 
            resources.ApplyResources(this.unitsCupConeAngle, "unitsCupConeAngle");
            this.unitsCupConeAngle.Name = "unitsCupConeAngle";
            // 
            // labelCupConeAngle
            // 
            resources.ApplyResources(this.labelCupConeAngle, "labelCupConeAngle");
            this.labelCupConeAngle.Name = "labelCupConeAngle";
            // 
            // textBoxSphereDia
            // 
            resources.ApplyResources(this.textBoxSphereDia, "textBoxSphereDia");
            this.textBoxSphereDia.Name = "textBoxSphereDia";
            this.textBoxSphereDia.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxSphereDia.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsSphereDia
            // 
            resources.ApplyResources(this.unitsSphereDia, "unitsSphereDia");
            this.unitsSphereDia.Name = "unitsSphereDia";
            // 
            // labelSphereDia
            // 
            resources.ApplyResources(this.labelSphereDia, "labelSphereDia");
            this.labelSphereDia.Name = "labelSphereDia";
            // 
            // textBoxSurfacePlates
            // 
            resources.ApplyResources(this.textBoxSurfacePlates, "textBoxSurfacePlates");
            this.textBoxSurfacePlates.Name = "textBoxSurfacePlates";
            this.textBoxSurfacePlates.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxSurfacePlates.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // labelSurfacePlates
            // 
            resources.ApplyResources(this.labelSurfacePlates, "labelSurfacePlates");
            this.labelSurfacePlates.Name = "labelSurfacePlates";
            // 
            // textBoxCenterDistance
            // 
            resources.ApplyResources(this.textBoxCenterDistance, "textBoxCenterDistance");
            this.textBoxCenterDistance.Name = "textBoxCenterDistance";
            this.textBoxCenterDistance.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxCenterDistance.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsCenterDistance
            // 
            resources.ApplyResources(this.unitsCenterDistance, "unitsCenterDistance");
            this.unitsCenterDistance.Name = "unitsCenterDistance";
            // 
            // labelCenterDistance
            // 
            resources.ApplyResources(this.labelCenterDistance, "labelCenterDistance");
            this.labelCenterDistance.Name = "labelCenterDistance";
            // 
            // textBoxContactPoints
            // 
            resources.ApplyResources(this.textBoxContactPoints, "textBoxContactPoints");
            this.textBoxContactPoints.Name = "textBoxContactPoints";
            this.textBoxContactPoints.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxContactPoints.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // label1ContactPoints
            // 
            resources.ApplyResources(this.label1ContactPoints, "label1ContactPoints");
            this.label1ContactPoints.Name = "label1ContactPoints";
            // 
            // textBoxSphereDiaAlt
            // 
            resources.ApplyResources(this.textBoxSphereDiaAlt, "textBoxSphereDiaAlt");
            this.textBoxSphereDiaAlt.Name = "textBoxSphereDiaAlt";
            this.textBoxSphereDiaAlt.Validating += new System.ComponentModel.CancelEventHandler(this.onTextBoxValidating);
            this.textBoxSphereDiaAlt.Validated += new System.EventHandler(this.onTextBoxValidated);
            // 
            // unitsSphereDiaAlt
            // 
            resources.ApplyResources(this.unitsSphereDiaAlt, "unitsSphereDiaAlt");
            this.unitsSphereDiaAlt.Name = "unitsSphereDiaAlt";
            // 
            // labelSphereDiaAlt
            // 
            resources.ApplyResources(this.labelSphereDiaAlt, "labelSphereDiaAlt");
            this.labelSphereDiaAlt.Name = "labelSphereDiaAlt";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.unitsLubricantVisc, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLubricantVisc, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.unitsSphereDiaAlt, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSphereDiaAlt, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.labelLubricantVisc, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.textBoxContactPoints, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.unitsCenterDistance, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.label1ContactPoints, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCenterDistance, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSurfacePlates, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.unitsSphereDia, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelCenterDistance, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelSurfacePlates, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.unitsCupConeAngle, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCupConeAngle, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelSphereDia, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxActiveSurface, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsOuterDia, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelCupConeAngle, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelActiveSurface, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxOuterDia, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsInnerDia, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxInnerDia, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelOuterDia, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSphereDia, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelSphereDiaAlt, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 14);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxSurfaceFinish
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
            // 
            // comboBoxMaterial
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
            // 
            // checkBoxDisposable
            // 
            resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
            this.checkBoxDisposable.Name = "checkBoxDisposable";
            this.checkBoxDisposable.UseVisualStyleBackColor = true;
            this.checkBoxDisposable.CheckedChanged += new System.EventHandler(this.checkBoxDisposable_CheckedChanged);
            // 
            // TribologyDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelSerialNumber);
            this.Name = "TribologyDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Container that owns the tooltip and error provider, so they are disposed with the page.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// These four radios share one table, so WinForms keeps at most one of them checked.
        /// </summary>
        private System.Windows.Forms.RadioButton ringOnPlateRadio;
        private System.Windows.Forms.RadioButton fourSpheresRadio;
        private System.Windows.Forms.RadioButton threeSphersPlateRadio;
        private System.Windows.Forms.RadioButton sphere3PlatesRadio;
        private System.Windows.Forms.TextBox textBoxOuterDia;
        private System.Windows.Forms.Label unitsOuterDia;
        private System.Windows.Forms.Label labelOuterDia;
        private System.Windows.Forms.TextBox textBoxInnerDia;
        private System.Windows.Forms.Label unitsInnerDia;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxActiveSurface;
        private System.Windows.Forms.Label labelActiveSurface;
        private System.Windows.Forms.TextBox textBoxSphereDia;
        private System.Windows.Forms.Label unitsSphereDia;
        private System.Windows.Forms.Label labelSphereDia;
        private System.Windows.Forms.TextBox textBoxCupConeAngle;
        private System.Windows.Forms.Label unitsCupConeAngle;
        private System.Windows.Forms.Label labelCupConeAngle;
        private System.Windows.Forms.TextBox textBoxContactPoints;
        private System.Windows.Forms.Label label1ContactPoints;
        private System.Windows.Forms.TextBox textBoxCenterDistance;
        private System.Windows.Forms.Label unitsCenterDistance;
        private System.Windows.Forms.Label labelCenterDistance;
        private System.Windows.Forms.TextBox textBoxSurfacePlates;
        private System.Windows.Forms.Label labelSurfacePlates;
        private System.Windows.Forms.TextBox textBoxSphereDiaAlt;
        private System.Windows.Forms.Label unitsSphereDiaAlt;
        private System.Windows.Forms.Label labelSphereDiaAlt;
        private System.Windows.Forms.TextBox textBoxLubricantVisc;
        private System.Windows.Forms.Label unitsLubricantVisc;
        private System.Windows.Forms.Label labelLubricantVisc;
        /// <summary>
        /// The back-off distance box is wired to its own handlers and is never added to
        /// geomTextBoxDef.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxBackoffDistance;
        private System.Windows.Forms.Label labelBackoffDistance;
        private System.Windows.Forms.Label unitsBackoffDistance;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.Label labelSurfaceFinish;
        private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
        private System.Windows.Forms.ComboBox comboBoxMaterial;
        /// <summary>
        /// Shown only when the geometry's ShowDisposable is true.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxDisposable;
    }
}

/*
 * Runs a four-page wizard that fills a caller-supplied clamp object in place: first clamp set and
 * type, then shape, then dimensions, then name and notes. Radio-button Tag strings are parsed to
 * integers and cast to the set and type enums. Most wizard properties read and write that shared
 * clamp. Next pushes the current page index on a stack that Back pops. Next skips the shape page
 * when the clamp allows exactly one shape, and stays on the dimensions page while the hosted
 * dimension form reports errors. Finishing on the last page sets DialogResult to OK, copies the
 * name and notes into the clamp and closes the form.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using System.Windows;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry {
    /// <summary>
    /// Wizard that handles setting up a new DMA clamp.
    /// </summary>
    public class NewSimpleStepGeomWiz : Form {
        /// <summary>
        /// The clamp being built, supplied by the caller and changed in place; GeomSet, GeomShape,
        /// ScrewType and the GeomType setter all pass straight through to it.
        /// </summary>
        private readonly IDmaClamp _newClamp;
        /// <summary>
        /// The nine picture boxes of the type page in index order; fillGeomPictures rebuilds this
        /// list on each call.
        /// </summary>
        private List<PictureBox> _pbList;
        private SimpleStepClampFactory clampFactory;

        /// <summary>
        /// Name proposed by the clamp when the final page is set up; it is used on finish if the
        /// user clears the name box.
        /// </summary>
        private string clampNameDefault;

        /// <summary>
        /// Index into TabControl.TabPages for "clampType"  tab.
        /// </summary>
        private const int clampTypeTabInd = 0;

        /// <summary>
        /// Index into TabControl.TabPages for "clampShape"  tab.
        /// </summary>
        private const int clampShapeTabInd = 1;

        /// <summary>
        /// Index into TabControl.TabPages for "clampDimensions"  tab.
        /// </summary>
        private const int clampDimTabInd = 2;

        /// <summary>
        /// Index into TabControl.TabPages for "clampFinal"  tab.
        /// </summary>
        private const int clampFinalTabInd = 3;

        /// <summary>
        /// Converts the calibration compliance value (in meters) into the raw value for the
        /// clamp set by the user (in microns per Newton).
        /// </summary>
        public const double GramsPerNewton = 101.9716213;

        private IGeomWizardCal geomCal { get; set; }

        /// <summary>
        /// Horizontal margin between the form and the wizard control, measured once by the Layout
        /// handler and added when the Load handler widens the form.
        /// </summary>
        private int AdditionalWidth { get; set; }
        private bool AdditionalWidthSet { get; set; }

        /// <summary>
        /// The type of clamp from the GeomType enum that has been selected.
        /// </summary>
        public SimpleStepGeomType GeomType {
            // Reads the checked radio button in the panel for the current set. PanelGeomType also
            // writes the result back into the clamp, so every read of this property resyncs the
            // clamp's GeomType with the visible radios.
            get {
                switch (GeomSet) {
                    case SimpleStepGeomSet.Standard:
                        return PanelGeomType(standardTypePanel_x);
                    case SimpleStepGeomSet.Submersion:
                        return PanelGeomType(submersionTypePanel_x);
                    default:
                        return SimpleStepGeomType.Manual;
                }
            }
            // Writes only the clamp and leaves the radio buttons alone, so the next read replaces
            // this value with whatever the visible panel has checked.
            set { _newClamp.GeomType = value; }
        }

        /// <summary>
        /// Which clamp set, standard or submersion has been chosen.
        /// </summary>
        public SimpleStepGeomSet GeomSet {
            get { return _newClamp.GeomSet; }
            // The clamp is updated first because fillGeomPictures and the GeomType read below both
            // use the new set. Only the matching type panel stays visible, and the type box is
            // refreshed from the radio checked in that panel.
            set {
                _newClamp.GeomSet = value;
                standardTypePanel_x.Visible = value == SimpleStepGeomSet.Standard;
                submersionTypePanel_x.Visible = value == SimpleStepGeomSet.Submersion;
                fillGeomPictures();
                geomTypeBox.SetGeometryType(GeomType, _newClamp.GeomSet);
            }
        }

        /// <summary>
        /// The shape the clamp will have.
        /// </summary>
        public DMAClampShape GeomShape {
            get { return _newClamp.GeomShape; }
            set { _newClamp.GeomShape = value; }
        }

        /// <summary>
        /// Collect from the user single or dual screws for the film clamp.
        /// </summary>
        public FilmClampScrewType ScrewType {
            get { return _newClamp.ScrewType; }
            set { _newClamp.ScrewType = value; }
        }

        private IInstrument Instr {
            get {
                var hasInstrument = MainApp.App as IHasInstrument;
                return hasInstrument != null ? hasInstrument.Instrument : null;
            }
        }

        /// <summary>
        /// Indexes of the pages left by Next, most recent on top; Back pops from it to return to
        /// the page it came from.
        /// </summary>
        private Stack<int> _tabsVisited = new Stack<int>();

        /// <summary>
        /// Builds the controls only; _newClamp and clampFactory stay null here.
        /// </summary>
        public NewSimpleStepGeomWiz() {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="geom">Empty TestClamp structure to fill.</param>
        /// <param name="cf">Factory instance to create a new DmaClamp</param>
        public NewSimpleStepGeomWiz(IDmaClamp geom, SimpleStepClampFactory cf) {
            // The clamp must be stored before any other step, because fillGeomPictures and the set
            // checks below read it through GeomSet.
            clampFactory = cf;
            _newClamp = geom;

            InitializeComponent();

            formHeaderWinForms1.Label = Resources.NewClamp;

            // Initialize the images on the clamp selection panels.
            fillGeomPictures();

            // Each set starts from its own default type. Setting Checked on a radio button raises
            // CheckedChanged when the value changes, so onClampCheck or onGeomSetChange may run
            // during these lines. For any other set value, neither branch runs and the designer's
            // defaults stay in place.
            if (_newClamp.GeomSet == SimpleStepGeomSet.Standard) {
                _newClamp.GeomType = SimpleStepGeomType.Cantilever;
                initPanel(standardTypePanel_x, _newClamp.GeomType);
                standardClampSet.Checked = true;
            } else if (_newClamp.GeomSet == SimpleStepGeomSet.Submersion) {
                _newClamp.GeomType = SimpleStepGeomType.Compression;
                initPanel(submersionTypePanel_x, _newClamp.GeomType);
                submersionClampSet.Checked = true;
            }

            // Hands the clamp and this form to the hosted dimension editor, which the dimensions
            // page later refreshes through UpdateForm.
            geomXamlHost.SetGeometryAndParent(_newClamp, this);

            Trace.WriteLine("GeomType: " + GeomType.ToString());

            // Runs after the type is chosen so the starting dimensions belong to that type.
            _newClamp.SetDefaultDimensions();
        }

        /// <summary>
        /// Initialize the radio buttons based on the specified enumerated value.
        /// </summary>
        private void initPanel(Panel p, SimpleStepGeomType g) {
            // Checks only the radio whose numeric Tag equals the enum value, e.g. type 2 checks
            // the button tagged "2" and unchecks the rest. Controls that are not radio buttons, or
            // whose Tag is not a number, are skipped.
            int gInd = (int)g;
            var controls = p.Controls;
            foreach (var c in controls) {
                RadioButton rb = c as RadioButton;
                int val;
                if ((rb != null) && int.TryParse(rb.Tag.ToString(), out val)) {
                    rb.Checked = val == gInd;
                }
            }
        }

        /// <summary>
        /// Event handler for a clamp type radio button check.
        /// </summary>
        private void onClampCheck(object sender, EventArgs e) {
            // CheckedChanged fires for the button being unchecked as well as for the one being
            // checked; the Checked test lets only the new selection act.
            RadioButton rb = sender as RadioButton;
            if (rb != null && rb.Checked) {
                int selInd = 0;
                // If the Tag does not parse, selInd stays 0 and type 0 is selected.
                int.TryParse(rb.Tag.ToString(), out selInd);
                geomTypeBox.SetGeometryType((SimpleStepGeomType)selInd, GeomSet);
                // The type is taken back from the type box after it is set, so the clamp holds the
                // value the box accepted.
                GeomType = geomTypeBox.GeomType;
                // Clicking different clamp types changes the preload direction.
                _newClamp.PreloadDir = _newClamp.PreloadDefault;


                // A new type needs new default dimensions and a default preload direction; both
                // are reset on every change of type.
                _newClamp.SetDefaultDimensions();

                // Update the form icon now that a clamp has been selected.
                Icon = SimpleStepGeometryImage.GetIcon(GeomType, GeomSet);
            }
        }

        /// <summary>
        /// Look through the specified panel and return the GeomType corresponding
        /// to the checked radio button.
        /// </summary>
        private SimpleStepGeomType PanelGeomType(Panel p) {
            // Defaults to Manual when no radio in the panel is checked or none has a numeric Tag.
            SimpleStepGeomType g = SimpleStepGeomType.Manual;
            foreach (var c in p.Controls) {
                RadioButton rb = c as RadioButton;
                if (rb != null && rb.Checked) {
                    int ind = 0;
                    if (int.TryParse(rb.Tag.ToString(), out ind)) {
                        g = (SimpleStepGeomType)ind;
                        break;
                    }
                }
            }
            // This write is the side effect that keeps the clamp in step whenever GeomType is
            // read.
            _newClamp.GeomType = g;
            return g;
        }

        /// <summary>
        /// Initialize the tiny pictures on the Geometry Type Selection tab.
        /// </summary>
        private void fillGeomPictures() {
            // Old images are disposed before new ones are assigned, so pictures swapped on a set
            // change are released.
            _pbList = new List<PictureBox>() 
                      { geomPic0, geomPic1, geomPic2, geomPic3, geomPic4, geomPic5, geomPic6, geomPic7, geomPic8 };
            disposeGeomPictures();

            if (GeomSet == SimpleStepGeomSet.Standard) {
                _pbList[0].Image =
                    iconBitmap(new Icon(Resources.DualCantilever, 32, 32));
                _pbList[1].Image =
                    iconBitmap(new Icon(Resources.TensionFilm, 32, 32));
                _pbList[2].Image =
                    iconBitmap(new Icon(Resources.Compression, 32, 32));
                _pbList[3].Image =
                    iconBitmap(new Icon(Resources.ShearSandwich, 32, 32));
                _pbList[4].Image =
                    iconBitmap(new Icon(Resources.SingleCantilever, 32, 32));
                _pbList[5].Image =
                    iconBitmap(new Icon(Resources._3PointBending, 32, 32));
                _pbList[6].Image =
                    iconBitmap(new Icon(Resources.TensionFiber, 32, 32));
                _pbList[7].Image =
                    iconBitmap(new Icon(Resources.penetration, 32, 32));
                _pbList[8].Image =
                    iconBitmap(new Icon(Resources.manualFactor, 32, 32));
            }
            else {
                // The submersion set has five types, so picture boxes 5 to 8 are left empty.
                _pbList[0].Image =
                    iconBitmap(new Icon(Resources.SubCompression, 32, 32));
                _pbList[1].Image =
                    iconBitmap(new Icon(Resources.SubFilm, 32, 32));
                _pbList[2].Image =
                    iconBitmap(new Icon(Resources.Sub3PointBending, 32, 32));
                _pbList[3].Image =
                    iconBitmap(new Icon(Resources.SubFiber, 32, 32));
                _pbList[4].Image =
                    iconBitmap(new Icon(Resources.manualFactor, 32, 32));
                _pbList[5].Image =
                    null;
                _pbList[6].Image =
                    null;
                _pbList[7].Image =
                    null;
                _pbList[8].Image =
                    null;
            }
        }

        private static Image iconBitmap(Icon ico) {
            // ToBitmap returns a separate Bitmap, so the Icon can be disposed here while the
            // Bitmap stays with the picture box.
            using (ico) {
                return ico.ToBitmap();
            }
        }

        private void disposeGeomPictures() {
            if (_pbList == null) {
                return;
            }
            // Each image is detached from its picture box before disposal, so the box never holds
            // a disposed image.
            foreach (PictureBox pb in _pbList) {
                Image old = pb.Image;
                pb.Image = null;
                if (old != null) {
                    old.Dispose();
                }
            }
        }

        /// <summary>
        /// Event handler for a clamp set radiobutton check.
        /// </summary>
        private void onGeomSetChange(object sender, EventArgs e) {
            RadioButton rb = sender as RadioButton;
            // Tag "0" is the standard set and "1" the submersion set; only the button being
            // checked acts. Dimensions are reset because the type may have changed with the set.
            if (rb != null && rb.Checked) {
                int val = 0;
                int.TryParse(rb.Tag.ToString(), out val);
                GeomSet = (SimpleStepGeomSet)val;
                _newClamp.SetDefaultDimensions();
            }
        }

        /// <summary>
        /// handler to set screw type single
        /// </summary> 
        private void screwTypeSingle(object sender, EventArgs e) {
            // Each screw handler acts only when its own button becomes checked, so unchecking the
            // other button never overwrites the choice.
            if (singleScrewRadio.Checked) {
                ScrewType = FilmClampScrewType.Single;
            }
        }

        /// <summary>
        /// handler to set screw type dual
        /// </summary>
        private void screwTypeDual(object sender, EventArgs e) {
            if (dualScrewRadio.Checked) {
                ScrewType = FilmClampScrewType.Double;
            }
        }

        #region Event handling.

        /// <summary>
        /// Handle the back button being clicked.
        /// </summary>  
        private void backBtn_Click(object sender, EventArgs e) {
            // Pops the page recorded by the last Next, or goes to the first page when the stack is
            // empty. Because skipped pages are never pushed, Back also skips them: from type (0)
            // Next may jump to dimensions (2) after pushing 0, and Back then pops 0 and goes
            // straight to the type page.
            if (geomCal != null) {
                geomCal.OnPrevious();
            }
            else {
                int tabInd = 0;
                if (_tabsVisited.Count > 0) {
                    tabInd = _tabsVisited.Pop();
                }
                wizControl.SelectedIndex = tabInd;
            }
            UpdateButtonStates();
        }

        /// <summary>
        /// Handle the next button being clicked.
        /// </summary>
        private void nextBtn_Click(object sender, EventArgs e) {
            HandleNextButton();
        }

        /// <summary>
        /// Handler for the next button.
        /// </summary>
        private void HandleNextButton() {
            if (geomCal != null) {
                geomCal.OnNext();
            }
            else {
                // The page being left is pushed before any move; Back depends on this.
                int tabInd = wizControl.SelectedIndex;
                _tabsVisited.Push(tabInd);
                // On the last page, Finish sets DialogResult before Close so the caller sees OK.
                // An empty name box falls back to the default name.
                if (tabInd == clampFinalTabInd) {
                    DialogResult = DialogResult.OK;
                    _newClamp.Name = clampTitleBox.Text.Length == 0 ? clampNameDefault : clampTitleBox.Text;
                    _newClamp.Notes = clampNotesBox.Text;
                    Close();
                }
                else if (tabInd == clampDimTabInd) {
                    if (!geomXamlHost.HasControlsInError) {
                        wizControl.SelectedIndex = tabInd + 1;
                    }
                }
                else {
                    // Normally advances one page. From the type page, when the clamp's shape bits
                    // have exactly one bit set, the shape page is set up without being shown and
                    // the step becomes 2. For example, bits 0b100 give count 1 and index 0+2=2,
                    // while 0b101 give count 2 and the shape page is shown.
                    int increment = 1;

                    // If the shape selection step would be shown, and only one shape component is selected,
                    // skip to the dimension entry step.
                    if (tabInd + 1 == clampShapeTabInd &&
                            CountShapeBits((int)_newClamp.SampleShapeBits) == 1) {
                        // Fills the shape panel even though it is skipped, because initDimTab
                        // copies its shape into the clamp.
                        initShapeTab();
                        ++increment;
                    }

                    // Changing SelectedIndex raises onSelectedTabChanged, which initialises the
                    // page being entered.
                    wizControl.SelectedIndex = tabInd + increment;
                }
            }
            UpdateButtonStates();
        }

        /// <summary>
        /// Counts only the low nine bits; e.g. 0x105 has bits 0, 2 and 8 set and gives 3. A value
        /// of 0 gives 0, so the shape page is not skipped.
        /// </summary>
        private int CountShapeBits(int shapeBits) {
            int shapesCount = 0;
            for (int i = 0; i < 9; ++i) {
                if ((shapeBits & (1 << i)) != 0) {
                    ++shapesCount;
                }
            }
            return shapesCount;
        }

        /// <summary>
        /// Handle the cancel button being clicked.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Handler for the help button being clicked.
        /// </summary>
        private void helpBtn_Click(object sender, EventArgs e) {
            // Help is sent as a command only when the application object accepts commands; the
            // null test keeps a missing consumer from causing a call on null.
            var cmdConsumer = MainApp.App as ICmdConsumer;
            CheckParameter.ForNull(cmdConsumer);
            if (cmdConsumer != null) {
                cmdConsumer.HandleCmd(new MenuItemWrapper("HelpDmaClamps"));
            }
        }

        /// <summary>
        /// Handle the change of the selected tab page in the wizard form.
        /// </summary>
        private void onSelectedTabChanged(object sender, EventArgs e) {
            // Runs after every page change from Next or Back. The page is initialised first. Back
            // is disabled on the first page, and Next becomes Finish on the last one.
            int tabInd = wizControl.SelectedIndex;
            initTabForm(tabInd);
            backBtn.Enabled = tabInd != 0;
            nextBtn.Text = tabInd == clampFinalTabInd ? Resources.FinishBtn : Resources.NextBtn;
        }

        /// <summary>
        /// Handler for the selected wizard page changing.
        /// </summary>
        /// <param name="iTab">The wizard's selected page index</param>
        private void initTabForm(int iTab) {
            // The type page has no case, so entering it leaves its controls as they were.
            switch (iTab) {
                case clampShapeTabInd:
                    initShapeTab();
                    break;
                case clampDimTabInd:
                    initDimTab();
                    break;
                case clampFinalTabInd:
                    initFinalTab();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Brings up the form that allows the user to input the shape of the geometry that will be used.
        /// </summary>
        private void initShapeTab() {
            // The title uses the resource string for the current type. The screw choice is shown
            // only for the film type of the standard set, and both screw radios are set from the
            // clamp so the page matches it on re-entry.
            geomShapeBox.SetGeometryType(GeomType, GeomSet);
            shapeTitleLabel.Text = String.Format(Resources.ClampShapeTitle, GeomTypeString(GeomType));
            shapePanel1.SetShapeBits((int)_newClamp.SampleShapeBits, GeomType);
            shapePanel1.Shape = GeomShape;

            // Only show if film clamp, which only is in the standard clamp set
            flowLayoutScrewPanel.Visible = GeomType == SimpleStepGeomType.Film && GeomSet == SimpleStepGeomSet.Standard;
            singleScrewRadio.Checked = ScrewType == FilmClampScrewType.Single;
            dualScrewRadio.Checked = ScrewType == FilmClampScrewType.Double;
        }
        
        /// <summary>
        /// Set up the dimensions tab for the currently selected clamp type.
        /// </summary>
        private void initDimTab() {
            // Copies the shape chosen on the shape page, or set by the skip in HandleNextButton,
            // into the clamp before the dimension form is rebuilt. Manual clamps get a prompt for
            // constants instead of dimensions.
            GeomShape = shapePanel1.Shape;
            dimensionsTitleLabel.Text = String.Format(Resources.ClampShapeTitle, GeomTypeString(GeomType));
            labelPromptEnterDimensions.Text = GeomType == SimpleStepGeomType.Manual
                ? Resources.PromptEnterConstants : Resources.PromptEnterDimensions;
            geomDimensionsBox.SetGeometryType(GeomType, GeomSet);
            // The error handler is removed before UpdateForm and attached again after it, so it
            // ends up on the helper the host holds afterwards and is not added twice when the page
            // is visited again.
            DisconnectFormHelper();
            geomXamlHost.UpdateForm();
            ConnectFormHelper();
            UpdateButtonStates();
        }

        /// <summary>
        /// Expects FormHelper to be non-null and a CScalarFormControlHelper; otherwise the cast or
        /// member access throws.
        /// </summary>
        private void ConnectFormHelper() {
            ((CScalarFormControlHelper)geomXamlHost.FormHelper).ControlsInError.ControlsInErrorChanged += FormHelper_ControlsInErrorChanged;
        }

        private void DisconnectFormHelper() {
            if (geomXamlHost.FormHelper != null) {
                ((CScalarFormControlHelper)geomXamlHost.FormHelper).ControlsInError.ControlsInErrorChanged -= FormHelper_ControlsInErrorChanged;
            }
        }

        /// <summary>
        /// Next is disabled only on the dimensions page, and only while the hosted form has
        /// controls in error; every other page enables it.
        /// </summary>
        private void UpdateButtonStates() {
            bool next = true;
            if (wizControl.SelectedIndex == clampDimTabInd) {
                next = !((CScalarFormControlHelper)geomXamlHost.FormHelper).ControlsInError.HasControlsInError;
            }
            nextBtn.Enabled = next;
        }

        private void FormHelper_ControlsInErrorChanged(object sender, EventArgs e) {
            UpdateButtonStates();
        }

        /// <summary>
        /// Set up the final page with the bits for entering the clamp name and notes.
        /// </summary>
        private void initFinalTab() {
            // A manual clamp gets a fixed compliance value each time this page is entered. The
            // default name comes from the clamp and the application's variables, and re-entering
            // the page resets both the name and notes boxes.
            geomFinalBox.SetGeometryType(GeomType, GeomSet);
            if (_newClamp.GeomType == SimpleStepGeomType.Manual) {
                _newClamp.ClampCompliance = 9.806649999787736E-07;
            }

            clampFinalTitle.Text = String.Format(Resources.ClampFinalTitle, GeomTypeString(GeomType));
            clampNameDefault = _newClamp.GetDefaultName(AppVariablesHelper.VariablesHandler,
                                                       AppVariablesHelper.VariablePreferences);
            clampTitleBox.Text = clampNameDefault;
            clampNotesBox.Text = _newClamp.Notes;
        }

        /// <summary>
        /// Extract the human-readable name for the specified geometry type from the resource strings.
        /// </summary>
        private string GeomTypeString(SimpleStepGeomType geomType) {
            // Builds a resource key from the set prefix and the type's integer value, e.g.
            // standard type 3 gives "Geom3" and submersion type 3 gives "GeomSubmersion3".
            string baseName = GeomSet == SimpleStepGeomSet.Standard ? "Geom" : "GeomSubmersion";
            baseName = baseName + ((int)geomType).ToString();

            return Resources.ResourceManager.GetString(baseName);
        }

        private string formatDouble(double d) {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.GeneralDouble2, 12, 4, false);
        }

        // Convert the raw compliance (m/N) into micron/Newton
        private double toMicronsPerNewton(double complRaw) {
            return 101971.6213 * complRaw;
        }

        /// <summary>
        /// Check for illegal file system characters in the clamp name.
        /// </summary>
        private void clampTitleBox_TextChanged(object sender, EventArgs e) {
            // Strips every character that Path.GetInvalidFileNameChars lists, searching from the
            // end each time. Assigning Text raises this handler again, but the second pass finds
            // nothing and returns.
            int selInd = clampTitleBox.SelectionStart;
            string s = clampTitleBox.Text;
            char[] invChars = Path.GetInvalidFileNameChars();
            int charInd = s.LastIndexOfAny(invChars);
            if (charInd != -1) {
                while (charInd != -1) {
                    s = s.Remove(charInd, 1);
                    charInd = s.LastIndexOfAny(invChars);
                }
                clampTitleBox.Text = s;
                // The caret moves back one place however many characters were removed; e.g. typing
                // '/' into "abc" at position 2 leaves "abc" with the caret at 2.
                clampTitleBox.SelectionStart = selInd > 0 ? selInd - 1 : 0;
            }
        }

        /// <summary>
        /// Set main panels on each page to all the same width
        /// </summary>
        private void NewSimpleStepGeomWiz_Load(object sender, EventArgs e) {
            // Two groups are widened separately: the panels inside the type page, and the main
            // panels of the type and final pages.
            var twoTabPanels = new List<Control>()
                { standardTypePanel_x, submersionTypePanel_x, clampSetPanel };
            MakeControlsSameWidth(twoTabPanels);

            var threeTabPanels = new List<Control>()
                { clampTypeMainPanel, clampFinalPanel };
            // The form grows only, never shrinks. For example, with a margin of 20 and a widest
            // panel of 640, the form becomes 660 wide if it was narrower.
            int maxWidth = MakeControlsSameWidth(threeTabPanels);
            maxWidth += AdditionalWidth;
            if (maxWidth > this.Width) {
                this.Width = maxWidth;
            }
        }

        /// <summary>
        /// Sets every control to the widest width in the group and returns that width.
        /// </summary>
        private int MakeControlsSameWidth(List<Control> controls) {
            int maxWidth = GetMaxWidth(controls);
            foreach (Control control in controls) {
                SetWidth(control, maxWidth);
            }
            return maxWidth;
        }

        private int GetMaxWidth(IEnumerable<Control> controls) {
            // The extra 0 keeps Max from throwing on an empty list, which then gives 0.
            return Enumerable.Concat(controls.Select(control => control.Width), new int[] { 0 }).Max();
        }

        private void SetWidth(Control panel, int width) {
            // AutoSize is turned off first so the fixed width is kept.
            panel.AutoSize = false;
            panel.Width = width;
        }

        /// <summary>
        /// Record once how much wider the form is than the wizard control.
        /// </summary>
        private void NewSimpleStepGeomWiz_Layout(object sender, LayoutEventArgs e) {
            // Measured only on the first Layout event, so later layout passes after the form is
            // resized do not change the margin.
            if (!AdditionalWidthSet) {
                AdditionalWidth = Width - wizControl.Width;
                AdditionalWidthSet = true;
            }
        }

        /// <summary>
        /// Also removes the error handler from the form helper and disposes the picture bitmaps
        /// created in fillGeomPictures, which the components container does not own.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                DisconnectFormHelper();
                disposeGeomPictures();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSimpleStepGeomWiz));
            this.helpBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.nextBtn = new System.Windows.Forms.Button();
            this.backBtn = new System.Windows.Forms.Button();
            this.geom0 = new System.Windows.Forms.RadioButton();
            this.geom1 = new System.Windows.Forms.RadioButton();
            this.geom2 = new System.Windows.Forms.RadioButton();
            this.geom3 = new System.Windows.Forms.RadioButton();
            this.geom4 = new System.Windows.Forms.RadioButton();
            this.geom5 = new System.Windows.Forms.RadioButton();
            this.geom6 = new System.Windows.Forms.RadioButton();
            this.geom7 = new System.Windows.Forms.RadioButton();
            this.geomType32by32 = new System.Windows.Forms.ImageList(this.components);
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.wizControl = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.WizardControl();
            this.clampTypeTab = new System.Windows.Forms.TabPage();
            this.clampTypeMainPanel = new System.Windows.Forms.Panel();
            this.submersionTypePanel_x = new System.Windows.Forms.TableLayoutPanel();
            this.geomSubmersion5 = new System.Windows.Forms.RadioButton();
            this.geomSubmersion2 = new System.Windows.Forms.RadioButton();
            this.geomSubmersion4 = new System.Windows.Forms.RadioButton();
            this.geomSubmersion7 = new System.Windows.Forms.RadioButton();
            this.geomSubmersion1 = new System.Windows.Forms.RadioButton();
            this.standardTypePanel_x = new System.Windows.Forms.TableLayoutPanel();
            this.geom8 = new System.Windows.Forms.RadioButton();
            this.imagesPanel = new System.Windows.Forms.Panel();
            this.geomPic8 = new System.Windows.Forms.PictureBox();
            this.geomPic7 = new System.Windows.Forms.PictureBox();
            this.geomPic6 = new System.Windows.Forms.PictureBox();
            this.geomPic0 = new System.Windows.Forms.PictureBox();
            this.geomPic5 = new System.Windows.Forms.PictureBox();
            this.geomPic1 = new System.Windows.Forms.PictureBox();
            this.geomPic4 = new System.Windows.Forms.PictureBox();
            this.geomPic2 = new System.Windows.Forms.PictureBox();
            this.geomPic3 = new System.Windows.Forms.PictureBox();
            this.geomTypeBox = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.GeomTypeBox();
            this.clampTypeLabel = new System.Windows.Forms.Label();
            this.clampSetPanel = new System.Windows.Forms.TableLayoutPanel();
            this.standardClampSet = new System.Windows.Forms.RadioButton();
            this.submersionClampSet = new System.Windows.Forms.RadioButton();
            this.horzFormLine1 = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.clampShapeTab = new System.Windows.Forms.TabPage();
            this.flowLayoutScrewPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.singleScrewRadio = new System.Windows.Forms.RadioButton();
            this.dualScrewRadio = new System.Windows.Forms.RadioButton();
            this.shapePanel1 = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.ShapePanel();
            this.horzFormLine3 = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.label5 = new System.Windows.Forms.Label();
            this.shapeTitleLabel = new System.Windows.Forms.Label();
            this.geomShapeBox = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.GeomTypeBox();
            this.clampDimTab = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.horzFormLine4 = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.labelPromptEnterDimensions = new System.Windows.Forms.Label();
            this.dimensionsTitleLabel = new System.Windows.Forms.Label();
            this.geomDimensionsBox = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.GeomTypeBox();
            this.geomXamlHost = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.GeometryXamlHost();
            this.clampFinalTab = new System.Windows.Forms.TabPage();
            this.clampFinalPanel = new System.Windows.Forms.Panel();
            this.clampFinalTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.clampTitleBox = new System.Windows.Forms.TextBox();
            this.clampNotesBox = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.geomFinalBox = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.GeomTypeBox();
            this.horzFormLine5 = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.formHeaderWinForms1 = new CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms();
            this.flowLayoutPanel3.SuspendLayout();
            this.wizControl.SuspendLayout();
            this.clampTypeTab.SuspendLayout();
            this.clampTypeMainPanel.SuspendLayout();
            this.submersionTypePanel_x.SuspendLayout();
            this.standardTypePanel_x.SuspendLayout();
            this.imagesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic3)).BeginInit();
            this.clampSetPanel.SuspendLayout();
            this.clampShapeTab.SuspendLayout();
            this.flowLayoutScrewPanel.SuspendLayout();
            this.clampDimTab.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.clampFinalTab.SuspendLayout();
            this.clampFinalPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpBtn
            // 
            resources.ApplyResources(this.helpBtn, "helpBtn");
            this.helpBtn.Name = "helpBtn";
            this.helpBtn.UseVisualStyleBackColor = true;
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // nextBtn
            // 
            resources.ApplyResources(this.nextBtn, "nextBtn");
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.UseVisualStyleBackColor = true;
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // backBtn
            // 
            resources.ApplyResources(this.backBtn, "backBtn");
            this.backBtn.Name = "backBtn";
            this.backBtn.UseVisualStyleBackColor = true;
            this.backBtn.Click += new System.EventHandler(this.backBtn_Click);
            // 
            // geomType32by32
            // 
            this.geomType32by32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("geomType32by32.ImageStream")));
            this.geomType32by32.TransparentColor = System.Drawing.Color.Transparent;
            this.geomType32by32.Images.SetKeyName(0, "DualCantilever.ico");
            this.geomType32by32.Images.SetKeyName(1, "Film.ico");
            this.geomType32by32.Images.SetKeyName(2, "Compression.ico");
            this.geomType32by32.Images.SetKeyName(3, "ShearSandwich.ico");
            this.geomType32by32.Images.SetKeyName(4, "SingleCantilever.ico");
            this.geomType32by32.Images.SetKeyName(5, "Fiber.ico");
            this.geomType32by32.Images.SetKeyName(6, "penetration.ico");
            this.geomType32by32.Images.SetKeyName(7, "manualFactor.ico");
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.helpBtn);
            this.flowLayoutPanel3.Controls.Add(this.cancelBtn);
            this.flowLayoutPanel3.Controls.Add(this.nextBtn);
            this.flowLayoutPanel3.Controls.Add(this.backBtn);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // wizControl
            // 
            this.wizControl.Controls.Add(this.clampTypeTab);
            this.wizControl.Controls.Add(this.clampShapeTab);
            this.wizControl.Controls.Add(this.clampDimTab);
            this.wizControl.Controls.Add(this.clampFinalTab);
            resources.ApplyResources(this.wizControl, "wizControl");
            this.wizControl.Name = "wizControl";
            this.wizControl.SelectedIndex = 0;
            this.wizControl.TabStop = false;
            this.wizControl.SelectedIndexChanged += new System.EventHandler(this.onSelectedTabChanged);
            // 
            // clampTypeTab
            // 
            this.clampTypeTab.Controls.Add(this.clampTypeMainPanel);
            resources.ApplyResources(this.clampTypeTab, "clampTypeTab");
            this.clampTypeTab.Name = "clampTypeTab";
            this.clampTypeTab.UseVisualStyleBackColor = true;
            // 
            // clampTypeMainPanel
            // 
            resources.ApplyResources(this.clampTypeMainPanel, "clampTypeMainPanel");
            this.clampTypeMainPanel.Controls.Add(this.submersionTypePanel_x);
            this.clampTypeMainPanel.Controls.Add(this.standardTypePanel_x);
            this.clampTypeMainPanel.Controls.Add(this.imagesPanel);
            this.clampTypeMainPanel.Controls.Add(this.geomTypeBox);
            this.clampTypeMainPanel.Controls.Add(this.clampTypeLabel);
            this.clampTypeMainPanel.Controls.Add(this.clampSetPanel);
            this.clampTypeMainPanel.Controls.Add(this.horzFormLine1);
            this.clampTypeMainPanel.Name = "clampTypeMainPanel";
            // 
            // submersionTypePanel_x
            // 
            resources.ApplyResources(this.submersionTypePanel_x, "submersionTypePanel_x");
            this.submersionTypePanel_x.Controls.Add(this.geomSubmersion5, 1, 1);
            this.submersionTypePanel_x.Controls.Add(this.geomSubmersion2, 0, 0);
            this.submersionTypePanel_x.Controls.Add(this.geomSubmersion4, 1, 0);
            this.submersionTypePanel_x.Controls.Add(this.geomSubmersion7, 0, 2);
            this.submersionTypePanel_x.Controls.Add(this.geomSubmersion1, 0, 1);
            this.submersionTypePanel_x.Name = "submersionTypePanel_x";
            // 
            // geomSubmersion5
            // 
            resources.ApplyResources(this.geomSubmersion5, "geomSubmersion5");
            this.geomSubmersion5.Name = "geomSubmersion5";
            this.geomSubmersion5.Tag = "5";
            this.geomSubmersion5.UseVisualStyleBackColor = true;
            this.geomSubmersion5.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geomSubmersion2
            // 
            resources.ApplyResources(this.geomSubmersion2, "geomSubmersion2");
            this.geomSubmersion2.Checked = true;
            this.geomSubmersion2.Name = "geomSubmersion2";
            this.geomSubmersion2.TabStop = true;
            this.geomSubmersion2.Tag = "2";
            this.geomSubmersion2.UseVisualStyleBackColor = true;
            this.geomSubmersion2.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geomSubmersion4
            // 
            resources.ApplyResources(this.geomSubmersion4, "geomSubmersion4");
            this.geomSubmersion4.Name = "geomSubmersion4";
            this.geomSubmersion4.Tag = "4";
            this.geomSubmersion4.UseVisualStyleBackColor = true;
            this.geomSubmersion4.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geomSubmersion7
            // 
            resources.ApplyResources(this.geomSubmersion7, "geomSubmersion7");
            this.geomSubmersion7.Name = "geomSubmersion7";
            this.geomSubmersion7.Tag = "7";
            this.geomSubmersion7.UseVisualStyleBackColor = true;
            this.geomSubmersion7.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geomSubmersion1
            // 
            resources.ApplyResources(this.geomSubmersion1, "geomSubmersion1");
            this.geomSubmersion1.Name = "geomSubmersion1";
            this.geomSubmersion1.Tag = "1";
            this.geomSubmersion1.UseVisualStyleBackColor = true;
            this.geomSubmersion1.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // standardTypePanel_x
            // 
            resources.ApplyResources(this.standardTypePanel_x, "standardTypePanel_x");
            this.standardTypePanel_x.Controls.Add(this.geom7, 1, 3);
            this.standardTypePanel_x.Controls.Add(this.geom6, 1, 2);
            this.standardTypePanel_x.Controls.Add(this.geom5, 1, 1);
            this.standardTypePanel_x.Controls.Add(this.geom8, 0, 4);
            this.standardTypePanel_x.Controls.Add(this.geom0, 0, 0);
            this.standardTypePanel_x.Controls.Add(this.geom1, 0, 1);
            this.standardTypePanel_x.Controls.Add(this.geom4, 1, 0);
            this.standardTypePanel_x.Controls.Add(this.geom2, 0, 2);
            this.standardTypePanel_x.Controls.Add(this.geom3, 0, 3);
            this.standardTypePanel_x.Name = "standardTypePanel_x";
            // 
            // geom7
            // 
            resources.ApplyResources(this.geom7, "geom7");
            this.geom7.Name = "geom7";
            this.geom7.Tag = "7";
            this.geom7.UseVisualStyleBackColor = true;
            this.geom7.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom6
            // 
            resources.ApplyResources(this.geom6, "geom6");
            this.geom6.Name = "geom6";
            this.geom6.Tag = "6";
            this.geom6.UseVisualStyleBackColor = true;
            this.geom6.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom5
            // 
            resources.ApplyResources(this.geom5, "geom5");
            this.geom5.Name = "geom5";
            this.geom5.Tag = "5";
            this.geom5.UseVisualStyleBackColor = true;
            this.geom5.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom8
            // 
            resources.ApplyResources(this.geom8, "geom8");
            this.geom8.Checked = true;
            this.geom8.Name = "geom8";
            this.geom8.TabStop = true;
            this.geom8.Tag = "8";
            this.geom8.UseVisualStyleBackColor = true;
            this.geom8.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom0
            // 
            resources.ApplyResources(this.geom0, "geom0");
            this.geom0.Checked = true;
            this.geom0.Name = "geom0";
            this.geom0.TabStop = true;
            this.geom0.Tag = "0";
            this.geom0.UseVisualStyleBackColor = true;
            this.geom0.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom1
            // 
            resources.ApplyResources(this.geom1, "geom1");
            this.geom1.Name = "geom1";
            this.geom1.Tag = "1";
            this.geom1.UseVisualStyleBackColor = true;
            this.geom1.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom4
            // 
            resources.ApplyResources(this.geom4, "geom4");
            this.geom4.Name = "geom4";
            this.geom4.Tag = "4";
            this.geom4.UseVisualStyleBackColor = true;
            this.geom4.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom2
            // 
            resources.ApplyResources(this.geom2, "geom2");
            this.geom2.Name = "geom2";
            this.geom2.Tag = "2";
            this.geom2.UseVisualStyleBackColor = true;
            this.geom2.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // geom3
            // 
            resources.ApplyResources(this.geom3, "geom3");
            this.geom3.Name = "geom3";
            this.geom3.Tag = "3";
            this.geom3.UseVisualStyleBackColor = true;
            this.geom3.CheckedChanged += new System.EventHandler(this.onClampCheck);
            // 
            // imagesPanel
            // 
            resources.ApplyResources(this.imagesPanel, "imagesPanel");
            this.imagesPanel.Controls.Add(this.geomPic8);
            this.imagesPanel.Controls.Add(this.geomPic7);
            this.imagesPanel.Controls.Add(this.geomPic6);
            this.imagesPanel.Controls.Add(this.geomPic0);
            this.imagesPanel.Controls.Add(this.geomPic5);
            this.imagesPanel.Controls.Add(this.geomPic1);
            this.imagesPanel.Controls.Add(this.geomPic4);
            this.imagesPanel.Controls.Add(this.geomPic2);
            this.imagesPanel.Controls.Add(this.geomPic3);
            this.imagesPanel.Name = "imagesPanel";
            // 
            // geomPic8
            // 
            resources.ApplyResources(this.geomPic8, "geomPic8");
            this.geomPic8.Name = "geomPic8";
            this.geomPic8.TabStop = false;
            // 
            // geomPic7
            // 
            resources.ApplyResources(this.geomPic7, "geomPic7");
            this.geomPic7.Name = "geomPic7";
            this.geomPic7.TabStop = false;
            // 
            // geomPic6
            // 
            resources.ApplyResources(this.geomPic6, "geomPic6");
            this.geomPic6.Name = "geomPic6";
            this.geomPic6.TabStop = false;
            // 
            // geomPic0
            // 
            resources.ApplyResources(this.geomPic0, "geomPic0");
            this.geomPic0.Name = "geomPic0";
            this.geomPic0.TabStop = false;
            // 
            // geomPic5
            // 
            resources.ApplyResources(this.geomPic5, "geomPic5");
            this.geomPic5.Name = "geomPic5";
            this.geomPic5.TabStop = false;
            // 
            // geomPic1
            // 
            resources.ApplyResources(this.geomPic1, "geomPic1");
            this.geomPic1.Name = "geomPic1";
            this.geomPic1.TabStop = false;
            // 
            // geomPic4
            // 
            resources.ApplyResources(this.geomPic4, "geomPic4");
            this.geomPic4.Name = "geomPic4";
            this.geomPic4.TabStop = false;
            // 
            // geomPic2
            // 
            resources.ApplyResources(this.geomPic2, "geomPic2");
            this.geomPic2.Name = "geomPic2";
            this.geomPic2.TabStop = false;
            // 
            // geomPic3
            // 
            resources.ApplyResources(this.geomPic3, "geomPic3");
            this.geomPic3.Name = "geomPic3";
            this.geomPic3.TabStop = false;
            // 
            // geomTypeBox
            // 
            resources.ApplyResources(this.geomTypeBox, "geomTypeBox");
            this.geomTypeBox.Name = "geomTypeBox";
            this.geomTypeBox.TabStop = false;
            // 
            // clampTypeLabel
            // 
            resources.ApplyResources(this.clampTypeLabel, "clampTypeLabel");
            this.clampTypeLabel.Name = "clampTypeLabel";
            // 
            // clampSetPanel
            // 
            resources.ApplyResources(this.clampSetPanel, "clampSetPanel");
            this.clampSetPanel.Controls.Add(this.standardClampSet, 0, 0);
            this.clampSetPanel.Controls.Add(this.submersionClampSet, 1, 0);
            this.clampSetPanel.Name = "clampSetPanel";
            // 
            // standardClampSet
            // 
            resources.ApplyResources(this.standardClampSet, "standardClampSet");
            this.standardClampSet.Checked = true;
            this.standardClampSet.Name = "standardClampSet";
            this.standardClampSet.TabStop = true;
            this.standardClampSet.Tag = "0";
            this.standardClampSet.UseVisualStyleBackColor = true;
            this.standardClampSet.CheckedChanged += new System.EventHandler(this.onGeomSetChange);
            // 
            // submersionClampSet
            // 
            resources.ApplyResources(this.submersionClampSet, "submersionClampSet");
            this.submersionClampSet.Name = "submersionClampSet";
            this.submersionClampSet.Tag = "1";
            this.submersionClampSet.UseVisualStyleBackColor = true;
            this.submersionClampSet.CheckedChanged += new System.EventHandler(this.onGeomSetChange);
            // 
            // horzFormLine1
            // 
            resources.ApplyResources(this.horzFormLine1, "horzFormLine1");
            this.horzFormLine1.LineColor = System.Drawing.SystemColors.Highlight;
            this.horzFormLine1.Name = "horzFormLine1";
            this.horzFormLine1.TabStop = false;
            // 
            // clampShapeTab
            // 
            this.clampShapeTab.Controls.Add(this.flowLayoutScrewPanel);
            this.clampShapeTab.Controls.Add(this.shapePanel1);
            this.clampShapeTab.Controls.Add(this.horzFormLine3);
            this.clampShapeTab.Controls.Add(this.label5);
            this.clampShapeTab.Controls.Add(this.shapeTitleLabel);
            this.clampShapeTab.Controls.Add(this.geomShapeBox);
            resources.ApplyResources(this.clampShapeTab, "clampShapeTab");
            this.clampShapeTab.Name = "clampShapeTab";
            this.clampShapeTab.UseVisualStyleBackColor = true;
            // 
            // flowLayoutScrewPanel
            // 
            resources.ApplyResources(this.flowLayoutScrewPanel, "flowLayoutScrewPanel");
            this.flowLayoutScrewPanel.Controls.Add(this.label1);
            this.flowLayoutScrewPanel.Controls.Add(this.singleScrewRadio);
            this.flowLayoutScrewPanel.Controls.Add(this.dualScrewRadio);
            this.flowLayoutScrewPanel.Name = "flowLayoutScrewPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // singleScrewRadio
            // 
            resources.ApplyResources(this.singleScrewRadio, "singleScrewRadio");
            this.singleScrewRadio.Name = "singleScrewRadio";
            this.singleScrewRadio.UseVisualStyleBackColor = true;
            this.singleScrewRadio.CheckedChanged += new System.EventHandler(this.screwTypeSingle);
            // 
            // dualScrewRadio
            // 
            resources.ApplyResources(this.dualScrewRadio, "dualScrewRadio");
            this.dualScrewRadio.Checked = true;
            this.dualScrewRadio.Name = "dualScrewRadio";
            this.dualScrewRadio.TabStop = true;
            this.dualScrewRadio.UseVisualStyleBackColor = true;
            this.dualScrewRadio.CheckedChanged += new System.EventHandler(this.screwTypeDual);
            // 
            // shapePanel1
            // 
            resources.ApplyResources(this.shapePanel1, "shapePanel1");
            this.shapePanel1.Name = "shapePanel1";
            this.shapePanel1.Shape = DMAClampShape.Rectangular;
            // 
            // horzFormLine3
            // 
            this.horzFormLine3.LineColor = System.Drawing.SystemColors.Highlight;
            resources.ApplyResources(this.horzFormLine3, "horzFormLine3");
            this.horzFormLine3.Name = "horzFormLine3";
            this.horzFormLine3.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // shapeTitleLabel
            // 
            resources.ApplyResources(this.shapeTitleLabel, "shapeTitleLabel");
            this.shapeTitleLabel.Name = "shapeTitleLabel";
            // 
            // geomShapeBox
            // 
            resources.ApplyResources(this.geomShapeBox, "geomShapeBox");
            this.geomShapeBox.Name = "geomShapeBox";
            // 
            // clampDimTab
            // 
            this.clampDimTab.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.clampDimTab, "clampDimTab");
            this.clampDimTab.Name = "clampDimTab";
            this.clampDimTab.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.geomXamlHost, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.horzFormLine4);
            this.panel1.Controls.Add(this.labelPromptEnterDimensions);
            this.panel1.Controls.Add(this.dimensionsTitleLabel);
            this.panel1.Controls.Add(this.geomDimensionsBox);
            this.panel1.Name = "panel1";
            // 
            // horzFormLine4
            // 
            this.horzFormLine4.LineColor = System.Drawing.SystemColors.Highlight;
            resources.ApplyResources(this.horzFormLine4, "horzFormLine4");
            this.horzFormLine4.Name = "horzFormLine4";
            this.horzFormLine4.TabStop = false;
            // 
            // labelPromptEnterDimensions
            // 
            resources.ApplyResources(this.labelPromptEnterDimensions, "labelPromptEnterDimensions");
            this.labelPromptEnterDimensions.Name = "labelPromptEnterDimensions";
            // 
            // dimensionsTitleLabel
            // 
            resources.ApplyResources(this.dimensionsTitleLabel, "dimensionsTitleLabel");
            this.dimensionsTitleLabel.Name = "dimensionsTitleLabel";
            // 
            // geomDimensionsBox
            // 
            resources.ApplyResources(this.geomDimensionsBox, "geomDimensionsBox");
            this.geomDimensionsBox.Name = "geomDimensionsBox";
            // 
            // geomXamlHost
            // 
            resources.ApplyResources(this.geomXamlHost, "geomXamlHost");
            this.geomXamlHost.Name = "geomXamlHost";
            // 
            // clampFinalTab
            // 
            this.clampFinalTab.Controls.Add(this.clampFinalPanel);
            resources.ApplyResources(this.clampFinalTab, "clampFinalTab");
            this.clampFinalTab.Name = "clampFinalTab";
            this.clampFinalTab.UseVisualStyleBackColor = true;
            // 
            // clampFinalPanel
            // 
            resources.ApplyResources(this.clampFinalPanel, "clampFinalPanel");
            this.clampFinalPanel.Controls.Add(this.clampFinalTitle);
            this.clampFinalPanel.Controls.Add(this.tableLayoutPanel1);
            this.clampFinalPanel.Controls.Add(this.geomFinalBox);
            this.clampFinalPanel.Controls.Add(this.horzFormLine5);
            this.clampFinalPanel.Name = "clampFinalPanel";
            // 
            // clampFinalTitle
            // 
            resources.ApplyResources(this.clampFinalTitle, "clampFinalTitle");
            this.clampFinalTitle.Name = "clampFinalTitle";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label13, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.clampTitleBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.clampNotesBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label14, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // clampTitleBox
            // 
            resources.ApplyResources(this.clampTitleBox, "clampTitleBox");
            this.clampTitleBox.Name = "clampTitleBox";
            this.clampTitleBox.TextChanged += new System.EventHandler(this.clampTitleBox_TextChanged);
            // 
            // clampNotesBox
            // 
            resources.ApplyResources(this.clampNotesBox, "clampNotesBox");
            this.clampNotesBox.Name = "clampNotesBox";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // geomFinalBox
            // 
            resources.ApplyResources(this.geomFinalBox, "geomFinalBox");
            this.geomFinalBox.Name = "geomFinalBox";
            // 
            // horzFormLine5
            // 
            this.horzFormLine5.LineColor = System.Drawing.SystemColors.Highlight;
            resources.ApplyResources(this.horzFormLine5, "horzFormLine5");
            this.horzFormLine5.Name = "horzFormLine5";
            this.horzFormLine5.TabStop = false;
            // 
            // notifyIcon1
            // 
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.wizControl, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.formHeaderWinForms1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // formHeaderWinForms1
            // 
            resources.ApplyResources(this.formHeaderWinForms1, "formHeaderWinForms1");
            this.formHeaderWinForms1.Image = ((System.Drawing.Image)(resources.GetObject("formHeaderWinForms1.Image")));
            this.formHeaderWinForms1.Label = "New Clamp";
            this.formHeaderWinForms1.Name = "formHeaderWinForms1";
            this.formHeaderWinForms1.TabStop = false;
            // 
            // NewSimpleStepGeomWiz
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSimpleStepGeomWiz";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NewSimpleStepGeomWiz_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.NewSimpleStepGeomWiz_Layout);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.wizControl.ResumeLayout(false);
            this.clampTypeTab.ResumeLayout(false);
            this.clampTypeTab.PerformLayout();
            this.clampTypeMainPanel.ResumeLayout(false);
            this.clampTypeMainPanel.PerformLayout();
            this.submersionTypePanel_x.ResumeLayout(false);
            this.submersionTypePanel_x.PerformLayout();
            this.standardTypePanel_x.ResumeLayout(false);
            this.standardTypePanel_x.PerformLayout();
            this.imagesPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.geomPic8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geomPic3)).EndInit();
            this.clampSetPanel.ResumeLayout(false);
            this.clampSetPanel.PerformLayout();
            this.clampShapeTab.ResumeLayout(false);
            this.clampShapeTab.PerformLayout();
            this.flowLayoutScrewPanel.ResumeLayout(false);
            this.flowLayoutScrewPanel.PerformLayout();
            this.clampDimTab.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.clampFinalTab.ResumeLayout(false);
            this.clampFinalTab.PerformLayout();
            this.clampFinalPanel.ResumeLayout(false);
            this.clampFinalPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The designer adds the pages in the order type, shape, dimensions, final, which must
        /// match the index constants 0 to 3 used by the navigation code.
        /// </summary>
        private WizardControl wizControl;
        private System.Windows.Forms.TabPage clampTypeTab;
        private System.Windows.Forms.TabPage clampShapeTab;
        private System.Windows.Forms.TabPage clampDimTab;
        private System.Windows.Forms.Label clampTypeLabel;
        private System.Windows.Forms.Button helpBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button nextBtn;
        private System.Windows.Forms.Button backBtn;
        private System.Windows.Forms.RadioButton geom5;
        private System.Windows.Forms.RadioButton geom6;
        private System.Windows.Forms.RadioButton geom7;
        private System.Windows.Forms.RadioButton geom4;
        private System.Windows.Forms.RadioButton geom1;
        private System.Windows.Forms.RadioButton geom2;
        private System.Windows.Forms.RadioButton geom3;
        private System.Windows.Forms.RadioButton geom0;
        private System.Windows.Forms.RadioButton standardClampSet;
        private System.Windows.Forms.RadioButton submersionClampSet;
        private System.Windows.Forms.PictureBox geomPic0;
        private System.Windows.Forms.Panel imagesPanel;
        private System.Windows.Forms.PictureBox geomPic5;
        private System.Windows.Forms.PictureBox geomPic1;
        private System.Windows.Forms.PictureBox geomPic4;
        private System.Windows.Forms.PictureBox geomPic2;
        private System.Windows.Forms.PictureBox geomPic3;
        private System.Windows.Forms.ImageList geomType32by32;
        private HorzFormLine horzFormLine1;
        private GeomTypeBox geomTypeBox;
        private System.Windows.Forms.RadioButton geomSubmersion5;
        private System.Windows.Forms.RadioButton geomSubmersion7;
        private System.Windows.Forms.RadioButton geomSubmersion4;
        private System.Windows.Forms.RadioButton geomSubmersion1;
        private System.Windows.Forms.RadioButton geomSubmersion2;
        private System.Windows.Forms.Label shapeTitleLabel;
        private GeomTypeBox geomShapeBox;
        private HorzFormLine horzFormLine3;
        private System.Windows.Forms.Label label5;
        private ShapePanel shapePanel1;
        private System.Windows.Forms.TabPage clampFinalTab;
        private System.Windows.Forms.Label clampFinalTitle;
        private HorzFormLine horzFormLine5;
        private GeomTypeBox geomFinalBox;
        private System.Windows.Forms.TextBox clampNotesBox;
        private System.Windows.Forms.Label label14;
        /// <summary>
        /// Its TextChanged handler removes characters not allowed in file names; on finish its text
        /// becomes the clamp's name.
        /// </summary>
        private System.Windows.Forms.TextBox clampTitleBox;
        private System.Windows.Forms.Label label13;
        private GeometryXamlHost geomXamlHost;
        private System.Windows.Forms.RadioButton geom8;
        /// <summary>
        /// Its radio buttons carry numeric Tags that are cast to the type enum, and only this panel
        /// or the submersion panel is visible at a time.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel standardTypePanel_x;
        private System.Windows.Forms.TableLayoutPanel submersionTypePanel_x;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel clampSetPanel;
        private System.Windows.Forms.Panel clampTypeMainPanel;
        private System.Windows.Forms.PictureBox geomPic8;
        private System.Windows.Forms.PictureBox geomPic7;
        private System.Windows.Forms.PictureBox geomPic6;
        private System.Windows.Forms.Panel clampFinalPanel;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms formHeaderWinForms1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Panel panel1;
        private HorzFormLine horzFormLine4;
        private System.Windows.Forms.Label labelPromptEnterDimensions;
        private System.Windows.Forms.Label dimensionsTitleLabel;
        private GeomTypeBox geomDimensionsBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutScrewPanel;
        private System.Windows.Forms.RadioButton singleScrewRadio;
        private System.Windows.Forms.RadioButton dualScrewRadio;
        private System.Windows.Forms.Label label1;
    }
}

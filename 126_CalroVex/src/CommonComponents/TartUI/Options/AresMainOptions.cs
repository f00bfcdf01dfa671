/*
 * Options page for the user temperature settings: three temperature limits, an equilibration
 * window and the outer-loop control source. The instrument constructor fills the text boxes
 * through the shared scalar helper, links the hosting panel back to this page, and hooks the
 * panel's layout event so fields are filled again. When a text box loses focus, its value is
 * checked against that scalar's limits and any problem is flagged on the error provider. Saving is
 * started by the hosting panel, and the combo and the four boxes are written back only when the
 * user can calibrate.
 */
namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.CommonComponents.InstrumentAresG3;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.TartUI.Properties;
    using System;
    using System.Windows.Forms;

    public sealed partial class AresMainOptions : AresOptionsBase
    {
        /// <summary>
        /// This name is given to the hosting panel. Because it is not "ARESInfoOptions", the base
        /// layout handler reloads the fields on every layout pass.
        /// </summary>
        [System.ComponentModel.Localizable(false)] public static string PanelName = "ARESMainOptions";
        /// <summary>
        /// The option-set number under which the four temperature boxes are filled, so one change
        /// check on this set covers all of them at save time.
        /// </summary>
        public const int tempOptSet = 3;
        private readonly TempOffsetHelper toh;

        /// <summary>
        /// Only builds the controls. Without an instrument, the instrument and helper fields stay
        /// unset and no fields are filled.
        /// </summary>
        public AresMainOptions()
        {
            InitializeComponent();
        }

        public AresMainOptions(IAresG3Instrument aresG3)
            : base(aresG3)
        {
            toh = new TempOffsetHelper(aresG3);
            InitializeComponent();
            InitFields();
            // Gives the panel a path back to this page, so the panel's save call reaches
            // SaveDataChanges.
            aresOptionsPanel1.ParentPanel = this;
            aresOptionsPanel1.PanelName = PanelName;
            aresOptionsPanel1.Layout += new LayoutEventHandler(AresOptionsBase_Layout);
            outerLoopSrcCombo.Width = DropDownWidth(outerLoopSrcCombo);
        }

        /// <summary>
        /// Returns the widest item text in the combo's font plus a 20-pixel margin. For example,
        /// item widths of 85 and 120 give 140, and an empty list gives 20.
        /// </summary>
        private int DropDownWidth(ComboBox comboBox)
        {
            int maxWidth = 0;
            foreach (Object obj in comboBox.Items)
            {
                int width = TextRenderer.MeasureText(obj.ToString(), comboBox.Font).Width;
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }
            return (maxWidth + 20);
        }
        public override void InitFields()
        {
            base.InitFields();
            InitTempOptions();
            // Runs after the fill, so the helper's change state is cleared once the loaded values
            // are in the boxes.
            svh.ResetChangeHdlr();
        }

        private void InitTempOptions()
        {
            // Each box is tied to option set 3 and is editable according to CanCalibrate. The
            // label next to it shows the scalar's units.
            svh.FillTextBox(Link_ControlUserTempLimit_E, RheologyScalarIds.ControlUserTempLimit, tempOptSet, CanCalibrate);
            svh.SetUnits(Link_ControlUserTempLimit_U, RheologyScalarIds.ControlUserTempLimit);
            svh.FillTextBox(Link_TempControlLN2UpTemp_E, TartScalarIds.TempControlLN2UpTemp, tempOptSet, CanCalibrate);
            svh.SetUnits(Link_TempControlLN2UpTemp_U, TartScalarIds.TempControlLN2UpTemp);
            svh.FillTextBox(Link_TempControlLN2DnTemp_E, TartScalarIds.TempControlLN2DnTemp, tempOptSet, CanCalibrate);
            svh.SetUnits(Link_TempControlLN2DnTemp_U, TartScalarIds.TempControlLN2DnTemp);

            svh.FillTextBox(tempEqBox, TartScalarIds.TempEqWindow, tempOptSet, CanCalibrate);
            svh.SetUnits(tempEqLbl, TartScalarIds.TempEqWindow);

            // MakeToolTip also hooks each box's Leave event to the limit check below.
            MakeToolTip(Link_ControlUserTempLimit_E, svh.GetToolTipString(Link_ControlUserTempLimit_E, RheologyScalarIds.ControlUserTempLimit));
            MakeToolTip(Link_TempControlLN2UpTemp_E, svh.GetToolTipString(Link_TempControlLN2UpTemp_E, TartScalarIds.TempControlLN2UpTemp));
            MakeToolTip(Link_TempControlLN2DnTemp_E, svh.GetToolTipString(Link_TempControlLN2DnTemp_E, TartScalarIds.TempControlLN2DnTemp));
            MakeToolTip(tempEqBox, svh.GetToolTipString(tempEqBox, TartScalarIds.TempEqWindow));

            // The enum value is used directly as the item index, so the six combo items must
            // follow the enum's order.
            outerLoopSrcCombo.SelectedIndex = (int)((aresG3.TempControl as AresG3TemperatureControl).OuterLoopCntrl);
            outerLoopSrcCombo.Enabled = CanCalibrate;
        }

        protected override void Textbox_Leave_CheckLimits(object sender, EventArgs e)
        {
            // Matches the sender to its scalar id. Leaving any other control checks nothing.
            if (sender == Link_ControlUserTempLimit_E) svh.CheckScalarWithinLimitsEx(Link_ControlUserTempLimit_E, RheologyScalarIds.ControlUserTempLimit, errorProvider, Resources.ScalarFormHelperEnterValueInRange);
            else if (sender == Link_TempControlLN2UpTemp_E) svh.CheckScalarWithinLimitsEx(Link_TempControlLN2UpTemp_E, TartScalarIds.TempControlLN2UpTemp, errorProvider, Resources.ScalarFormHelperEnterValueInRange);
            else if (sender == Link_TempControlLN2DnTemp_E) svh.CheckScalarWithinLimitsEx(Link_TempControlLN2DnTemp_E, TartScalarIds.TempControlLN2DnTemp, errorProvider, Resources.ScalarFormHelperEnterValueInRange);
            else if (sender == tempEqBox) svh.CheckScalarWithinLimitsEx(tempEqBox, TartScalarIds.TempEqWindow, errorProvider, Resources.ScalarFormHelperEnterValueInRange);
        }

        public override void SaveDataChanges()
        {
            base.SaveDataChanges();
            SaveDataTempChanges();
        }
        private void SaveDataTempChanges()
        {
            // Without calibration rights nothing on this page is written, even if the boxes were
            // edited.
            if (CanCalibrate)
            {
                int outerLoopSrc = outerLoopSrcCombo.SelectedIndex;

                // The outer-loop source is written only when the selection differs from the
                // instrument's current value.
                bool changed = outerLoopSrc != (int)((aresG3.TempControl as AresG3TemperatureControl).OuterLoopCntrl);
                if (changed) (aresG3.TempControl as AresG3TemperatureControl).OuterLoopCntrl = (TempOuterLoopCntrl)outerLoopSrc;

                // A single check covers the whole set: if any box changed, all four are saved.
                if (svh.IsChanged(tempOptSet))
                {
                    svh.SaveTextBox(Link_ControlUserTempLimit_E, RheologyScalarIds.ControlUserTempLimit);
                    svh.SaveTextBox(Link_TempControlLN2DnTemp_E, TartScalarIds.TempControlLN2DnTemp);
                    svh.SaveTextBox(Link_TempControlLN2UpTemp_E, TartScalarIds.TempControlLN2UpTemp);
                    svh.SaveTextBox(tempEqBox, TartScalarIds.TempEqWindow);
                }
            }
        }

        /// <summary>
        /// The designer's hosting panel, which carries every control on this page.
        /// </summary>
        public override Panel OptionForm { get { return aresOptionsPanel1; } }

        public override string ComboListString
        {
            get { return Resources.ARESG2MainOptions; }
        }

        public override string LabelHeaderBase
        {
            get { return Resources.ARESG2MainOptionsTitle; }
        }
    }
}

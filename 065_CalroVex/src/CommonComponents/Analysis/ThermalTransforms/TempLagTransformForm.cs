/*
 * Lets the user pick the reference file for the temperature-lag transform from a drop-down of file
 * names, each paired with its heating rate. On load, names and rates from HrFiles go into the
 * combo and into heatRateList in the same order, so one index serves both lists. Choosing an entry
 * writes that index to ReferenceRow and the rate to HeatingRate.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{

    public partial class TempLagTransformForm : KineticsFormBase
    {
        public TempLagTransformForm()
        {
            InitializeComponent();
        }

        public TempLagTransformForm(TempLagTransformation transform)
            : base(transform)
        {
            InitializeComponent();
            calcComboWidth(tempModeCombo);
        }

        public override bool QueryForm() 
        {
            DialogResult dr = ShowDialog();
            return dr == DialogResult.OK;
        }

        private void onFormLoad(object sender, EventArgs e)
        {
            tempModeCombo.Items.Clear();
            heatRateList = new System.Collections.Generic.List<double>();

            if (HrFiles != null)
            {
                foreach (String s in HrFiles.Keys)
                {
                    heatRateList.Add(HrFiles[s]);
                    tempModeCombo.Items.Add(s);
                }
                // A ReferenceRow past the end of the list falls back to the first entry; setting
                // SelectedIndex then raises the change handler, which fills HeatingRate.
                if (tempModeCombo.Items.Count <= ReferenceRow) 
                    ReferenceRow = 0;

                if (tempModeCombo.Items.Count > 0)
                    tempModeCombo.SelectedIndex = ReferenceRow;
            }     
        }

        private void onRefTempChng(object sender, EventArgs e)
        {
            ReferenceRow = tempModeCombo.SelectedIndex;
            HeatingRate = heatRateList[ReferenceRow];
        }
    }
}

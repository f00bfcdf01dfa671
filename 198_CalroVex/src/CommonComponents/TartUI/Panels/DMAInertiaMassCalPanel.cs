using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Panel of the DMA inertia mass calibration analysis: takes the instrument and the results
    /// of the calibration run and shows how many calibration zones they hold.
    /// </summary>
    public class DMAInertiaMassCalPanel : TartPanel
    {
        private readonly Label resultLbl = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        private ITartInstrument tartInstr;
        private IResultsFile results;

        public DMAInertiaMassCalPanel()
        {
            Controls.Add(resultLbl);
        }

        public void DoAnalysis(ITartInstrument instr, IResultsFile rf)
        {
            tartInstr = instr;
            results = rf;
            int zones = 0;
            if (results != null)
            {
                foreach (IResultsZone zone in results)
                {
                    if (zone.ProcedureType == ProcedureType.PROCEDURE_RSA_CALIBRATION)
                        zones++;
                }
            }
            resultLbl.Text = (tartInstr != null ? tartInstr.Name + ": " : string.Empty) + zones;
        }
    }
}

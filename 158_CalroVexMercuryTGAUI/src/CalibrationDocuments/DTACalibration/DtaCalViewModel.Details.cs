/*
 * Builds the printable listing of the DTA calibration temperature table from the instrument
 * response held in the calibration summary, one numbered block per table row.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using Prism.Commands;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;


namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    public partial class DtaCalViewModel : CalibrationAnalysisBaseViewModel, IDtaCalViewModel
    {
        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        private string GetTempTableToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            int num = 1;
            // This is a direct cast, so a response of any other type throws InvalidCastException
            // rather than producing an empty listing.
            foreach (TGADtaTable dtaTable in ((TGACmdGetDtaCalibrationResponse) DtaCalSummary.InstrumentResponse)
                .TemperatureTableList)
            {
                // Rows are numbered from 1, and the counter advances after each use.
                stringBuilder.AppendLine(string.Format(Resources.TableRowDescriptorForPrint, num++));
                // N3 gives three decimals with group separators in the current culture, so 1234.5
                // prints as 1,234.500 under en-US.
                stringBuilder.Append(Resources.Temperature).Append(" : ").AppendLine(dtaTable.Temperature.ToString("N3"));
                stringBuilder.Append(Resources.Baseline).Append(" : ").AppendLine(dtaTable.Baseline.ToString("N3"));
            }

            // An empty table list yields an empty string.
            return stringBuilder.ToString();
        }
    }
}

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
using CalroVex.Thermal.Mercury.Tga.Container.MercuryTgaContainer;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;


namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    /// <summary>
    /// View model for the DTA signal calibration result, taken from the online instrument or from
    /// the instrument stored with a results document.
    /// </summary>
    public class DtaCalViewModel : CalibrationAnalysisBaseViewModel, IDtaCalViewModel
    {
        private ITgaCalData _dtaCalSummary;
        private IMercuryInstrument _instrumentService;

        public DtaCalViewModel(IAppDoc doc)
            : base(doc)
        {
            Title = Resources.DTASignal;

            if (MainApp.App is IHasInstrument instrument)
            {
                IInstrument inst = instrument.Instrument;

                // Only an online Trios Mercury TGA supplies the live instrument service; otherwise
                // a results document's own instrument is used. If neither matches,
                // InstrumentService stays null.
                if (inst.IsOnline && inst.InstrumentType == InstrumentType.TriosMercuryTGA)
                {
                    TriosMercuryCommonInstrument instrument1 = inst as TriosMercuryCommonInstrument;
                    if (instrument1 != null)
                        this.InstrumentService = instrument1.TheMercuryInstrument as TGAInstrument;
                }
                else
                {
                    if (doc is IResultsDoc)
                    {
                        if (((IHasInstrument) doc).Instrument is TriosMercuryTgaInstrument instrument2 )
                            this.InstrumentService = instrument2.TheMercuryInstrument;
                    }
                }
            }

            // First throws if no summary has the Dta calibration type, so construction needs at
            // least one such summary.
            DtaCalSummary =
                (ITgaCalData) CalibrationSummaries.First((x =>
                    ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == CalibrationTypes.Dta));

            // Auto calibration runs at most once per view model, because AnalysisMode is set to
            // CurveIdAndAnalysis right after it runs.
            if (AnalysisMode == AutoCalAction.CurveIdAndAnalysis)
                return;
            DoAutoCal(AnalysisMode);
            AnalysisMode = AutoCalAction.CurveIdAndAnalysis;
        }

        public ITgaCalData DtaCalSummary
        {
            get => _dtaCalSummary;
            set
            {
                _dtaCalSummary = value;
                RaisePropertyChanged("DtaCalSummary");
            }
        }

        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }

        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        /// <summary>
        /// Fills the print template by placeholder. The heating rate uses the current culture, so
        /// its decimal separator follows the user's locale.
        /// </summary>
        public override string PrintString =>
            Resources.TemperatureCalTemplate.Replace("<NAME>", DtaCalSummary.Name)
                .Replace("<DESC>", DtaCalSummary.Description)
                .Replace("<SERIAL>", DtaCalSummary.InstrumentSerial)
                .Replace("<PTYPE>", Thermal.Mercury.InstrumentSupport.MercuryPanTypes.GetName(DtaCalSummary.PanType))
                .Replace("<HRATE>",
                    DtaCalSummary.HeatingRate.ToString(CultureInfo.CurrentCulture) + " " +
                    Resources.StringDegreeCperMin)
                .Replace("<PGAS>", LocalizedEnums.GasSourceTypeToUserString(DtaCalSummary.GasType))
                .Replace("<TABLE>", GetTempTableToString());

        /// <summary>
        /// Prints each table row as a numbered header followed by temperature and baseline with
        /// three decimals. For example, 25.5 prints as "25.500" in an invariant culture. Numbering
        /// starts at 1, and an empty table gives an empty string.
        /// </summary>
        private string GetTempTableToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            int num = 1;
            // The cast assumes the DTA summary's response is a TGACmdGetDtaCalibrationResponse;
            // any other type throws InvalidCastException.
            foreach (TGADtaTable dtaTable in ((TGACmdGetDtaCalibrationResponse) DtaCalSummary.InstrumentResponse)
                .TemperatureTableList)
            {
                stringBuilder.AppendLine(string.Format(Resources.TableRowDescriptorForPrint, num++));
                stringBuilder.Append(Resources.Temperature).Append(" : ").AppendLine(dtaTable.Temperature.ToString("N3"));
                stringBuilder.Append(Resources.Baseline).Append(" : ").AppendLine(dtaTable.Baseline.ToString("N3"));
            }

            return stringBuilder.ToString();
        }
    }
}

/*
 * Supplies the data behind the magnet temperature calibration view. The constructor resolves the
 * instrument service from the online application instrument or from the results document. It then
 * picks the magnet temperature summary from CalibrationSummaries and runs any pending automatic
 * calibration once. PrintString lists the summary fields together with the factor and ADC offset
 * of the response. OnGoToCommand plots the chosen experiment as uncorrected sample temperature
 * against weight, using limits read from a zone comment.
 */
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.MagnetCal
{
    public class MagnetCalViewModel : CalibrationAnalysisBaseViewModel, IMagnetCalViewModel
    {
        private ITgaCalData _magnetCalSummary;

        private IMercuryInstrument _instrumentService;
        public MagnetCalViewModel(IAppDoc doc) : base(doc)
        {
            Title = Resources.MagnetTemperatureCalibration;


            if (MainApp.App is IHasInstrument app)
            {
                var inst = app.Instrument;

                // The online instrument is used only when it is online and of the common Mercury
                // type; otherwise a results document holding a TGA instrument supplies it. With
                // neither, InstrumentService stays null.
                if (inst.IsOnline && inst.InstrumentType == InstrumentType.TriosMercuryCommon) //instrument is online
                {
                    if (inst is TriosMercuryCommonInstrument mercInstrument)
                    {
                        // The as-cast leaves InstrumentService null when the underlying instrument
                        // is not a TGAInstrument.
                        InstrumentService = mercInstrument.TheMercuryInstrument as TGAInstrument;
                    }
                }
                else
                {
                    if (doc is IResultsDoc resultsDoc)
                    {
                        if (resultsDoc.Instrument is InstrumentTriosMercuryTGA.TriosMercuryTgaInstrument theTga)
                        {
                            InstrumentService = theTga.TheMercuryInstrument;
                        }
                    }
                }
            }

            // First throws when no summary has the MagnetTemperature type. The direct cast throws
            // if the match is not ITgaCalData, and every response checked must be an
            // IMercuryCalibration.
            MagnetCalSummary = (ITgaCalData)CalibrationSummaries.First(x =>
                ((IMercuryCalibration)x.InstrumentResponse)
                .CalibrationType == CalibrationTypes.MagnetTemperature);

            // AnalysisMode is reset after DoAutoCal so the automatic calibration is not reported
            // as pending again.
            if (AnalysisMode == AutoCalAction.None)
                return;
            
            DoAutoCal(AnalysisMode);
            AnalysisMode = AutoCalAction.None;
        }

        public ITgaCalData MagnetCalSummary
        {
            get => _magnetCalSummary;
            set
            {
                _magnetCalSummary = value;
                RaisePropertyChanged("MagnetCalSummary");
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

        /// <summary>
        /// The labels are fixed English text, not resources. The response must be a
        /// TGATransducerGetMagnetCalResponse: for any other type the as-cast gives null, and
        /// reading the factor or the offset throws NullReferenceException.
        /// </summary>
        public override string PrintString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Magnet Temperature Calibration: ");

                sb.AppendLine("Name: " + MagnetCalSummary.Name);
                sb.AppendLine("Description: " + MagnetCalSummary.Description);
                sb.AppendLine("Serial: " + MagnetCalSummary.InstrumentSerial);
                sb.AppendLine("Magnet Temperature Factor: " + ((MagnetCalSummary.InstrumentResponse as InstrumentMercuryTypesTga.Actions.Commands.Transducer.TGATransducerGetMagnetCalResponse))
                    .MagnetTemperatureFactor.ToString());
                sb.AppendLine("Magnet Temperature ADC Offset: " + ((MagnetCalSummary.InstrumentResponse as InstrumentMercuryTypesTga.Actions.Commands.Transducer.TGATransducerGetMagnetCalResponse))
                    .MagnetTemperatureAdcOffset.ToString());

                return sb.ToString();
            }
        }

        /// <summary>
        /// Runs only for a TempCalKCellAnalysis on a TriosMercuryTgaInstrument whose inner
        /// instrument is a TGAInstrument; anything else returns quietly.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            if (!(arg is TempCalKCellAnalysis))
                return;

            var experimentSummary = arg as TempCalKCellAnalysis;

            if (((IHasInstrument)AnalysisDocument).Instrument is not TriosMercuryTgaInstrument theInstrument)
                return;

            if (theInstrument.TheMercuryInstrument is not TGAInstrument)
                return;

            IResultsZone zone =
                AnalysisDocument!.Results.GetZoneFromProcedureId(experimentSummary.ResultFileProcedureGuid);

            // The axes are fixed thermal variables: uncorrected sample temperature on X, weight on
            // Y.
            var xColumnId = ThermalVariableConstants.SampleTemperatureUncorrected;
            var yColumnId = ThermalVariableConstants.Weight;

            var comments = ((ICommentable)zone).GetComments();

            // Takes the first zone comment that contains "Curie" and passes its comma-separated
            // fields 1 to 3 to ValidateLimits; for example, "Curie,358,340,370" passes 358, 340
            // and 370. A missing comment or fewer than four fields throws before validation.
            var sArray = comments.Find(x => x.Contains("Curie")).Split(',');
            if (ValidateLimits(sArray[1], sArray[2], sArray[3], out double peakTemp, out double leftLimit,
                out double rightLimit))
                ShowExperiment(xColumnId, yColumnId, experimentSummary.ResultFileProcedureGuid, peakTemp, leftLimit,
                    rightLimit);
        }
    }
}

/*
 * Supplies the data behind the DTA signal analysis view. The constructor takes the instrument
 * service either from the online application instrument or from the results document's instrument.
 * It then picks the TGA DTA summary from the base class's CalibrationSummaries and runs any
 * pending automatic calibration once. PrintString turns that summary and the gain, factor and
 * resistor values of the instrument response into plain text for the hosting tab. OnGoToCommand
 * opens the plot of a chosen experiment, taking its peak and limit values from a comment on the
 * results zone.
 */
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesTga;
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
using TGAGetDtaCalResponse = CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX.TGACmdGetDtaCalibrationResponse;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    public partial class DtaCalViewModel : CalibrationAnalysisBaseViewModel, IDtaCalViewModel
    {
        /// <summary>
        /// Backing field for DtaCalSummary, filled by the constructor.
        /// </summary>
        private ITgaCalData _dtcCalSummary;

        private IMercuryInstrument _instrumentService;
        public DtaCalViewModel(IAppDoc doc) : base(doc)
        {
            Title = Resources.DTASignalAnalysis;


            // The online path is taken only when the application instrument is online and of the
            // common Mercury type. Otherwise the instrument comes from the document, if that is a
            // results document holding a TGA instrument. If nothing matches, InstrumentService
            // stays null.
            if (MainApp.App is IHasInstrument app)
            {
                var inst = app.Instrument;

                if (inst.IsOnline && inst.InstrumentType == InstrumentType.TriosMercuryCommon) //instrument is online
                {
                    if (inst is TriosMercuryCommonInstrument mercInstrument)
                    {
                        // This is a direct cast, so an underlying instrument that is not a
                        // TGAInstrument throws InvalidCastException here.
                        InstrumentService = ((TGAInstrument)mercInstrument.TheMercuryInstrument);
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

            // First throws InvalidOperationException when no summary has the TGA DTA calibration
            // type. Each InstrumentResponse the predicate visits must be an IMercuryCalibration or
            // the cast throws. A match that is not ITgaCalData becomes null through the as-cast.
            DtaCalSummary = CalibrationSummaries.First(x =>
                    ((IMercuryCalibration)x.InstrumentResponse).
                    CalibrationType ==
                    CalibrationTypes.CalibrationTgaDta)
                as ITgaCalData;

            // AnalysisMode is cleared after DoAutoCal, so a later read finds no pending automatic
            // calibration.
            if (AnalysisMode == AutoCalAction.None)
                return;

            DoAutoCal(AnalysisMode);
            AnalysisMode = AutoCalAction.None;
        }

        /// <summary>
        /// The setter raises a change notification so that bindings to the summary refresh.
        /// </summary>
        public ITgaCalData DtaCalSummary
        {
            get => _dtcCalSummary;
            set
            {
                _dtcCalSummary = value;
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

        /// <summary>
        /// Builds the text one labelled line at a time. Only the time of day of the calibration
        /// date is printed, so two runs on different days at 14:05:30 print the same value.
        /// </summary>
        public override string PrintString
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine(Resources.DTASignalAnalysis + ": ");

                sb.AppendLine(Resources.Name + ": " + DtaCalSummary.Name);
                sb.AppendLine(Resources.Description + ": " + DtaCalSummary.Description);
                sb.AppendLine(Resources.InstrumentSerial + ": " + DtaCalSummary.InstrumentSerial);
                sb.AppendLine(Resources.CalibrationDateAndTime + ": " +
                              DtaCalSummary.Date.TimeOfDay.ToString());
                // These lines appear only for a TGAGetDtaCalResponse. The g4 format keeps four
                // significant digits, so 0.123456 prints as 0.1235, while beam gain uses the plain
                // general format.
                if (DtaCalSummary.InstrumentResponse is TGAGetDtaCalResponse)
                {
                    var response = DtaCalSummary.InstrumentResponse as TGAGetDtaCalResponse;
                    sb.AppendLine(Resources.DtaGain + ": " + response.CalGain.ToString("g4"));
                    sb.AppendLine(Resources.BeamGain + ": " + response.Gain.ToString("g"));
                    sb.AppendLine(Resources.DtaFactor + ": " + response.Factor.ToString("g4"));
                    sb.AppendLine(Resources.ReferenceResistor + ": " + response.ReferenceResistor.ToString("g4"));
                    sb.AppendLine(Resources.ReferenceResistorOffset + ": " +
                                  response.ReferenceResistorOffset.ToString("g4"));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Acts only for a TempCalKCellAnalysis on a document whose instrument is a
        /// TriosMercuryTgaInstrument wrapping a TGAInstrument; any other case returns without
        /// showing anything.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            if (!(arg is TempCalKCellAnalysis))
                return;

            var experimentSummary = arg as TempCalKCellAnalysis;

            // AnalysisDocument is cast directly, so it must implement IHasInstrument or this line
            // throws.
            if (((IHasInstrument)AnalysisDocument).Instrument is not TriosMercuryTgaInstrument theInstrument)
                return;

            if (theInstrument.TheMercuryInstrument is not TGAInstrument)
                return;

            IResultsZone zone =
                AnalysisDocument!.Results.GetZoneFromProcedureId(experimentSummary.ResultFileProcedureGuid);

            // The plot axes are the X and Y variable ids of the DTA calibration transformation.
            var xColumnId = InstrumentTriosMercuryTGA.CalibrationTransforms.TgaDtaCalTransformation.XVariableGuid;
            var yColumnId = InstrumentTriosMercuryTGA.CalibrationTransforms.TgaDtaCalTransformation.YVariableGuid;

            var comments = ((ICommentable)zone).GetComments();

            // The first zone comment containing "Curie" is split on commas, and fields 1 to 3 go
            // to ValidateLimits. For example, "Curie,358,340,370" passes 358, 340 and 370. If no
            // comment matches, Find returns null and Split throws; a comment with fewer than four
            // fields throws IndexOutOfRangeException. The plot opens only when ValidateLimits
            // returns true.
            var sArray = comments.Find(x => x.Contains("Curie")).Split(',');
            if (ValidateLimits(sArray[1], sArray[2], sArray[3], out double peakTemp, out double leftLimit,
                out double rightLimit))
                ShowExperiment(xColumnId, yColumnId, experimentSummary.ResultFileProcedureGuid, peakTemp, leftLimit,
                    rightLimit);
        }
    }
}

using System;
using System.Collections.Generic;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
    {
    /// <summary>
    /// View model contract for the Curie calibration screen; it is IDisposable, so whoever creates
    /// it must dispose it.
    /// </summary>
    public interface IRuboCurieCalViewModel : IDisposable
        {
        IRuboTempCalData CurieCalSummary { get; set; }
        IMercuryInstrument InstrumentService { get; set; }
        bool ShowSummary { get; set; }
        /// <summary>
        /// All analysis input files available to the calibration, as opposed to the selected subset
        /// used for temperature averaging.
        /// </summary>
        List<TempCalRuboAnalysis> AllInputFilesList { get; set; }
        /// <summary>
        /// Subset of input files whose temperatures are averaged; expected to be drawn from
        /// AllInputFilesList.
        /// </summary>
        List<TempCalRuboAnalysis> SelectedInputFilesTempAverageList { get; set; }
        /// <summary>
        /// Whether a temperature calibration exists to show alongside CurieCalSummary.
        /// </summary>
        bool HasTempCal { get; set; }
        /// <summary>
        /// Read-only list of all pressures in calibration curve
        /// </summary>
        List<float> Pressures { get; }
        /// <summary>
        /// Collection of Polynomial values keyed to their corresponding pressures
        /// </summary>
        Dictionary<float, List<FloatPropertyChangeWrapper>> BindablePolynomials { get; set; }
        /// <summary>
        /// List of number of polynomial terms within range for user to select
        /// </summary>
        List<int> AvailableNumberPolynomialTermsToSelect { get; }
        /// <summary>
        /// Number of terms the user has selected to use when executing fit
        /// </summary>
        int NumberOfPolynomialTermsToUse { get; set; }
        }
    }

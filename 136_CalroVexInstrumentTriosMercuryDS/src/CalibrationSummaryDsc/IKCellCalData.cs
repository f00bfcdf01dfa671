namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Mercury.General.CalibrationSummary;
    using CommonComponents.General;
    using ICalibrationSummaryBase = MercuryCommonCalibrationService.ICalibrationSummaryBase;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Interface describing the public api of a KCellCalData object.
    /// </summary>
    public interface IKcellCalData : IDscCalData
    {
        /// <summary>
        /// Gets or sets the temperature k cell input analysis. Dictionary type key is DefaultStandardsEnum. If the key is DefaultStandardsEnum.User, the json object
        /// will have a user name assigned to the object (in the json file it would be in the StandardFilename field).
        /// <para>Example of a KCellInputAnalysis entry in the json file:</para>
        /// <para> "KCellInputAnalysis": { "1": [ { "HeatFlow": 1, "StdMass_mg": 893.52368168454668, "StandardPowerS": 4.5231780093566815, "StandardPowerS2": 1.5752136154162962, "MassFactor": 5.0624934389620509, "StandardHeatCapacity": 939.4426153636217, "StandardEnthalpy": 92.460412230978027, "StatOrigHeatCap": 5.0624934389620509 }, { "HeatFlow": 1, "StdMass_mg": 893.52368168454668, "StandardPowerS": 4.5231780093566815, "StandardPowerS2": 1.5752136154162962, "MassFactor": 5.0624934389620509, "StandardHeatCapacity": 939.4426153636217, "StandardEnthalpy": 92.460412230978027, "StatOrigHeatCap": 5.0624934389620509 } ] }</para>
        /// </summary>
        /// <value>
        /// The temperature k cell input analysis.
        /// </value>
        Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> KCellInputAnalysis
        {
            // Each standard maps to a list of analyses, and entries stored under
            // DefaultStandardsEnum.User carry their user name in the StandardFilename field of the
            // json.
            get;
            set;
        }
        /// <summary>
        /// Builds a list of analyses with averaging applied; this parameterless form has no
        /// heat-flow argument, unlike the one on ITempCalData.
        /// </summary>
        List<TempCalKCellAnalysis> FillResponseWithAverageApplied();
        /// <summary>
        /// This uses the K cell temperature standard type, which differs from the Cp standard on
        /// ICpCalData.
        /// </summary>
        MercuryTemperatureKCellStandard SelectedStandard { get; set; }
        bool KcellAppliedChecked { get; set;}

        /// <summary>Gets or sets the coin cell k cell standard rows array.</summary>
        /// <value>The coin cell k cell standard rows array.</value>
        ObservableCollection<CoinCellKCellT1StandardRow> CoinCellKCellT1StandardRows { get; }

        /// <summary>Gets a value indicating whether to show coin cell k cell standards table.</summary>
        /// <value><c>true</c> if show coin cell k cell standards table; otherwise, <c>false</c>.</value>
        
        bool ShowCoinCellT1KCellStandardsTable { get; }

        /// <summary>Gets a value indicating whether to show legacy t1 k cell single value fields.</summary>
        /// <value><c>true</c> if show legacy t1 k cell single value fields; otherwise, <c>false</c>.</value>
        bool ShowLegacyT1KCellSingleValueFields { get; }

        /// <summary>Gets a value indicating whether to show standard user name beside k cell label.</summary>
        /// <value><c>true</c> if show standard user name beside k cell label; otherwise, <c>false</c>.</value>
        bool ShowStandardUserNameBesideKCellLabel
        {
            // Read-only and meant for display, together with the coin cell and legacy field flags
            // above.
            get;
        }
    }
}

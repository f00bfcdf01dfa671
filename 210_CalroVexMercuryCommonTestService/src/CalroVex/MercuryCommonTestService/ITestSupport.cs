/*
 * Groups what a test needs from the test service, namely standard tables, the sample tray and
 * segment lists; ITestService repeats all six members with the same signatures.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Standards and segment lists the tests of the test service draw on.
    /// </summary>
    public interface ITestSupport
    {
        /// <summary>
        /// The collection argument picks Current or Running segments, the only two values
        /// SegmentCollection holds.
        /// </summary>
        void AddSegment(ISegment segment, SegmentCollection collection);
        List<MercuryHeatCpStandard> HeatCpStandardsList { get; set; }
        ObservableCollection<ISegment> SegmentSource { get; }
        List<MercuryHumidityStandard> StandardHumidityVerificationList { get; set; }
        List<MercuryTemperatureKCellStandard> TemperatureStandardList { get; set; }
        List<IThermalPan> Tray { get; set; }
    }
}

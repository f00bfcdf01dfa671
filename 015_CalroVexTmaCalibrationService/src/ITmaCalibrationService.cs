/*
 * Extends the common calibration contract with calibration and verification test lists, three
 * flags and two single CTE tests; TmaCalibrationService implements them as notifying properties
 * and saves most of them to the instrument.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.TmaTestService;

// ReSharper disable once CheckNamespace
namespace CalroVex.TmaCalibrationService
{
    public interface ITmaCalibrationService : ICalibrationService
    {
        List<ITest> TempCalTests { get; set; }
        List<ITest> TempVerifyTests { get; set; }

        bool TempCalCalibrationMode { get; set; }

        bool TempCalVerifyAfterCal { get; set; }

        bool TempVerifyCalIfFail { get; set; }

        ITmaTest CteTest { get; set; }

        ITmaTest MTMACteTest { get; set; }
    }
}

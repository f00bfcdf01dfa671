/*
 * Declares the SDT calibration settings contract on top of ICalibrationService: six settable lists
 * of ITest, two single ISdtTest properties and twelve settable booleans. Nothing here links a flag
 * to a test list, so any such pairing rests with implementers.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;

namespace CalroVex.MercurySDTCalibrationService
{
    /// <summary>
    /// Represents the calibration settings of the SDT instrument
    /// </summary>
    public interface ISdtCalibrationService : ICalibrationService
    {
        /// <summary>
        /// Each list setter can replace the whole collection, so a caller holding an earlier
        /// reference keeps the old list.
        /// </summary>
        System.Collections.Generic.List<ITest> HeatFlowTests { get; set; }

        System.Collections.Generic.List<ITest> TempCalTests { get; set; }

        System.Collections.Generic.List<ITest> TempVerifyTests { get; set; }

        System.Collections.Generic.List<ITest> CellConstantCalTests { get; set; }

        System.Collections.Generic.List<ITest> CellConstantVerifyTests { get; set; }

        System.Collections.Generic.List<ITest> WeightCalTests { get; set; }

        /// <summary>
        /// Held as one ISdtTest rather than a list of ITest, so only one such test is kept at a
        /// time.
        /// </summary>
        ISdtTest RevCpTest { get; set; }

        ISdtTest BaselineTest { get; set; }

        bool HeatFlowChecked { get; set; }

        bool TempCalChecked { get; set; }

        bool CellConstChecked { get; set; }

        bool WeightCalChecked { get; set; }

        bool BaselineChecked { get; set; }

        bool RevCpChecked { get; set; }

        bool TempCalCalibrationMode { get; set; }

        bool TempCalVerifyAfterCal { get; set; }

        bool TempVerifyCalIfFail { get; set; }

        bool CellConstantCalCalibrationMode { get; set; }

        bool CellConstCalVerifyAfterCal { get; set; }

        bool CellConstVerifyCalIfFail { get; set; }
    }
}

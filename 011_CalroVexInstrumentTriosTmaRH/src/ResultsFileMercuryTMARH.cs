using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.Common.Variables;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA;
using CalroVex.InstrumentTriosTma;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Analysis;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using Immutable2;
using CalroVex.InstrumentMercuryTmaRH;
using CalroVex.Thermal.Mercury.Tma.TmaRH.Model.InstrumentService.InstrumentMercuryTmaRH;

namespace CalroVex.InstrumentTriosTmaRH
{
    /// <summary>
    /// Derived Results File (SQLite database) 
    /// used for Mercury TMA RH Instrument.
    /// </summary>
    public class ResultsFileMercuryTMARH : ResultsFileMercuryTMA
    {
        /// <summary>
        /// Mercury specific type definition.
        /// </summary>
        protected override short ObjectTypeId
        {
            get
            {
                // This tag is what marks a raw results file as TMA RH rather than plain TMA, so it
                // must not be shared with another file type.
                return 13605;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultsFileMercuryTMARH()
        {
            // Set the InstrumentType :
            this.InstrumentType = InstrumentType.TMARH;
        }

        /// <summary>
        /// Creates the results matrix calculator for the TMA RH instrument.
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public override CalroVex.CommonComponents.ResultsHandler.ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                // A null matrix is rejected before the RH calculator is built, so the calculator
                // never receives null.
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorMercuryTmaRH(matrix);
            }
        }

        /// <summary>
        /// Conditionally generate TMA RH-specific Configuration items.
        /// </summary>
        protected override IEnumerable<Utils.ParameterInformation> GetSpecificConfigurationParameters(IParameterInformationList items, List<MercuryGetRecord> getBucket)
        {
            // Only the first record with this substatus is used; if none is present, no standby
            // temperature item is added and the list is returned unchanged.
            var standbyTemp = getBucket.FirstOrDefault(x => x.Substatus == 0x0600_A005); // StandbyTemperature
            if (standbyTemp is object)
            {
                TmaHAGetStandbyTemperatureResponse haTemp = new TmaHAGetStandbyTemperatureResponse();
                // The first four bytes of the record data are skipped and the rest is decoded, so
                // a record of ten bytes yields six bytes for the response. Any decode exception is
                // set in the out variable and not checked here.
                InstrumentItemBase.FromBinary(haTemp, standbyTemp.Data.GetRange(4, standbyTemp.Data.Count() - 4), InstrumentProtocolVersion, out var exception);
                items.Add(Utils.ParameterInformation.CreateSingle(haTemp.StandbyTemp, InstrumentConfiguration.StandByTemperature, ThermalResources.Properties.Resources.StandbyTemp, haTemp.StandbyTemp.ToString(), resourceId: "Standbytemperature"));
            }
            return items as IEnumerable<Utils.ParameterInformation>;
        }

        /// <summary>
        /// Conditionally generate additional procedure items from raw data
        /// </summary>
        protected override IEnumerable<Utils.ParameterInformation> GetSpecificProcedureParameters(IParameterInformationList tmaRHProcedureItems, List<MercuryGetRecord> getBucket)
        {
            // The test type is always added, whatever the get records hold, as its name taken from
            // the procedure preamble.
            tmaRHProcedureItems.Add(Utils.ParameterInformation.CreateString(TmaRHTestTypes.GetName(ProcedurePreamble.Test_TestType), null, ThermalResources.Properties.Resources.TestType, resourceId: "TestType"));
            return tmaRHProcedureItems;
        }

        /// <summary>
        /// Generate instrument-specific SignalNames based on data from old or newer versions. 
        /// Most instruments use the generic CalibratedSignals list
        /// </summary>
        protected override MercuryInstrumentTypes GetSpecificLocalizedSignalsList() => MercuryInstrumentTypes.TmaRH;

        /// <summary>
        /// Generate instrument specific generated items - additional Version items
        /// </summary>
        protected override IEnumerable<Utils.ParameterInformation> GetSpecificVersionParameters(IParameterInformationList items, List<MercuryGetRecord> getBucket)
        {
            // Returns the list unchanged, so no version items are added for this instrument.
            return items; // NOP
        }

        /// <summary>
        /// Generate instrument specific generated items from CalibrationLog collection
        /// </summary>
        protected override IEnumerable<Utils.ParameterInformation> GetSpecificCalibrationLog(IParameterInformationList items, List<MercuryGetRecord> getBucket)
        {
            // Returns the list unchanged, so no calibration log items are added for this
            // instrument.
            return items;
        }

        #region ICloneable Members

        /// <inheritdoc/>
        public override object Clone()
        {
            lock (Key)
            {
                // A new RH instance keeps the RH type tag and instrument type on the copy.
                var res = new ResultsFileMercuryTMARH();
                res.CopyFrom(this);
                return res;
            }
        }

        /// <inheritdoc/>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var res = new ResultsFileMercuryTMARH();
                res.CopyFromSelectedZones(this, zoneIndices);
                return res;
            }
        }
        #endregion

        /// <inheritdoc/>
        public override bool IsThermalResultsZone(IResultsZone zone)
        {
            // Every zone counts as thermal results except thermal calibration zones.
            return (zone.ProcedureType != ProcedureType.CalThermal);
        }

        /// <inheritdoc/>
        public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            // The RH factory is returned so segments are built as RH items and not plain TMA ones.
            return TMARHInstrumentItemSegmentFactory.Instance;
        }
    }
}

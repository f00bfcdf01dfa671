/*
 * A coin-cell variant of DscTest: it stamps its serialized data with version 14, clones itself as
 * its own type, writes the CheckBox4 flag as a compressed data field, and turns CheckBox4 changes
 * into segment rebuilds for two procedure types. For IsothermalCoinCell and Pouch procedures it
 * stores the flag, raises the CheckBox4 change notice and rebuilds the matching segments itself,
 * while every other procedure type falls through to the base handling.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.Variables;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;
using MercuryProcedureType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType;

namespace CalroVex.MercuryDSCTestService
{
    public class CoinCellDscTest : DscTest
    {
        public CoinCellDscTest(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService applicationService, MercuryTestStatus status = MercuryTestStatus.Design) : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)
        {
        }

        protected override int SerializationVersion => 14;

        protected override DscTest CreateCloneInstance()
        {
            // No status is passed, so the clone takes the constructor's default of Design whatever
            // the status of the source test.
            return new CoinCellDscTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService);
        }

        protected override void WriteOptionalCheckBox4(IWriter writer, EntityId entityId)
        {
            writer.WriteField(entityId, Fields.CheckBox4Checked, CheckBox4,
                TargetFormatFlags.COMPRESSED | TargetFormatFlags.DATA);
        }
        protected override void Checkbox4ProcedureHandling(bool checkBox4Value)
        {
            if (TestType == MercuryProcedureType.IsothermalCoinCell)
            {
                // The backing field is written rather than the property, so the change notice is
                // raised by hand before the ramp segments are rebuilt from the new value.
                _checkBox4 = checkBox4Value;
                RaisePropertyChanged("CheckBox4");
                RebuildTemperatureRampSegments();
                return;
            }
            if (TestType == MercuryProcedureType.Pouch)
            {
                _checkBox4 = checkBox4Value;
                RaisePropertyChanged("CheckBox4");
                // Pouch procedures rebuild isothermal-to-ramp segments rather than temperature
                // ramp segments, which is the only difference from the branch above.
                RebuildIsothermalToRampSegments();
                return;
            }

            base.Checkbox4ProcedureHandling(checkBox4Value);
        }
    }
}

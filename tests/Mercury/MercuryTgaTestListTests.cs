using System;
using System.Reflection;
using System.Runtime.Serialization;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// The Trios TGA (016) reads the type of a TGA test as 180's test list gives it. The Trios TGA is
    /// one whose constructor has not run (it stops under Mono at its WPF bootstrapper), holding a TGA
    /// with no DTA sensor. Its CreateAutoCalFromProcedureType is not reached here: it reads its
    /// notification service from the bootstrapper, and every bootstrapper class holds a WPF UserControl.
    /// </summary>
    [Collection("MainApp")]
    public class MercuryTgaTestListTests
    {
        [Fact]
        public void ATgaWithoutADtaOffersNoDtaCalibration()
        {
            var trios = (TriosMercuryTgaInstrument)FormatterServices.GetUninitializedObject(typeof(TriosMercuryTgaInstrument));
            GC.SuppressFinalize(trios);
            typeof(TriosMercuryCommonInstrument).GetField("_theMercuryInstrument", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trios, new TGAInstrument());
            Assert.Contains(TgaTestTypes.GetAllTypes(), type => type.Key == MercuryProcedureType.CalibrationTgaDta);
            Assert.DoesNotContain(trios.GetTestList(), type => type.Key == MercuryProcedureType.CalibrationTgaDta);
        }
    }
}

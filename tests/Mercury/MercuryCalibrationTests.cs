/*
 * Connects a TGA, SDT and TMA to a MercuryInstrumentStandIn on a loopback address and checks that
 * a calibration response set through one of their nodes is then held there or read back with its
 * GUID. AppliedOnTheCortex does the connect, set and lookup for the three Cortex cases. The magnet
 * test repeats the connect inline but sets through the Transducer node and reads back with a get
 * command. The last test needs no connection: it round-trips a cloned dual-weight calibration
 * through binary.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Stubs;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// A calibration applied to a Mercury TGA, SDT and TMA connected to the instrument stand-in: the
    /// response a calibration summary carries is set on the instrument's Cortex as 101's
    /// TriosMercuryCommonInstrument.ApplyCalibration sets it (Cortex.SetCalibration, which looks the
    /// response's calibration type up in the node's table of set commands) and the node then holds it.
    /// Mono goes no higher: the Trios instruments that make the summaries stop in their constructors
    /// at CreateBootstrapper (WPF), as the DSC's does (see MercuryRunTests).
    /// </summary>
    public class MercuryCalibrationTests
    {
        /// <summary>
        /// Differs from the addresses the DSC and calibration-type test classes use (.63 and .73).
        /// </summary>
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.67");

        /// <summary>
        /// The type string goes to MercuryInstrumentStandIn with the address; each caller passes
        /// the name matching its instrument, such as "TGA" with a TGAInstrument.
        /// </summary>
        private static void AppliedOnTheCortex(MercuryInstrument instrument, string type, IMercuryCalibrationBinaryReadableWritable calibration)
        {
            using (new MercuryInstrumentStandIn(Address, type))
            {
                // Connect runs on a worker task so the wait is bounded at 30 seconds, and a hung
                // connect fails with a message instead of blocking the run.
                var connect = Task.Run(() => instrument.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                // Each call gives the response a new GUID before it is set.
                calibration.GUID = Guid.NewGuid();
                Assert.True(instrument.Cortex.SetCalibration(calibration));
                // Assert.Same requires the node to return the very object set, looked up by that
                // object's own CalibrationType, not a copy read back.
                Assert.Same(calibration, instrument.Cortex.GetCalibration(calibration.CalibrationType));
                instrument.Disconnect();
            }
        }

        [Fact]
        public void ATgaTemperatureCalibrationIsAppliedToItsCortex()
        {
            AppliedOnTheCortex(new TGAInstrument(), "TGA", new TGACmdGetTemperatureCalibrationResponse());
        }

        [Fact]
        public void ATgaMagnetCalibrationReachesTheInstrumentWithItsGuid()
        {
            var instrument = new TGAInstrument();
            using (new MercuryInstrumentStandIn(Address, "TGA"))
            {
                var connect = Task.Run(() => instrument.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                var calibration = new TGATransducerGetMagnetCalResponse { GUID = Guid.NewGuid() };
                Assert.True(instrument.Transducer.SetCalibration(calibration));
                // This case reads the calibration back with a get command rather than from the
                // node's table, so the GUID compared is the one in the instrument's answer.
                var get = instrument.SendCommand(new TGATransducerGetMagnetCalCommand());
                Assert.Equal(calibration.GUID, ((IMercuryCalibration)get.Response).GUID);
                instrument.Disconnect();
            }
        }

        [Fact]
        public void AnSdtHeatCapacityCalibrationIsAppliedToItsCortex()
        {
            AppliedOnTheCortex(new SDTInstrument(), "SDT", new SDTCmdGetRevHeatCapacityCalibrationResponse());
        }

        [Fact]
        public void ATmaTemperatureCalibrationIsAppliedToItsCortex()
        {
            AppliedOnTheCortex(new MercuryTmaInstrument(), "TMA", new TmaCmdGetTempCalResponse());
        }

        [Fact]
        public void AClonedSdtDualWeightCalibrationWritesAllItsPoints()
        {
            var calibration = new SDTCmdGetDualWeightCalibrationResponse { GUID = Guid.NewGuid(), NumberofPoints = 2 };
            calibration.DualWeightList.Add(new SDTDualWeightPoints { Temperature = 100, SampleWeight = 1, ReferenceWeight = 2 });
            calibration.DualWeightList.Add(new SDTDualWeightPoints { Temperature = 200, SampleWeight = 3, ReferenceWeight = 4 });

            // The clone is written, not the original, so the read-back temperatures of 100 and 200
            // show that Clone kept both points; the 4 passed to WriteToBinary and ReadFromBinary
            // must match.
            var stream = new MemoryStream();
            ((SDTCmdGetDualWeightCalibrationResponse)calibration.Clone()).WriteToBinary(new BinaryWriter(stream), 4);
            // Rewinds the stream so the read starts at the first written byte.
            stream.Position = 0;
            var read = new SDTCmdGetDualWeightCalibrationResponse();
            read.ReadFromBinary(new BinaryReader(stream), 4);
            Assert.Equal(new float[] { 100, 200 }, read.DualWeightList.Select(p => p.Temperature));
        }
    }
}

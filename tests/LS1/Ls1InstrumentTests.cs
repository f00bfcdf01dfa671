/*
 * Tests the LS1 instrument and its HTTP client against an Ls1InstrumentStandIn on a free port,
 * plus two checks that need no device: reading saved auto-find options and choosing a data
 * reducer. The instrument test creates the instrument through the factory and hooks each new
 * results file's data hub, recording its test type, graph provider and load completion in a Run.
 * It then waits until the device holds no tests. The client tests call
 * PollForActiveExperimentAsync directly with UnknownTest contexts, which end the poll by
 * cancelling when marked missing or by the token's timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1;
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.XmlRpc;
using Xunit;

namespace CalroVex.Tests.LS1
{
    /// <summary>
    /// The LS1 instrument as the program makes it (122's factory, 141's HTTP client) against the
    /// stand-in of the instrument's HTTP service on 127.0.0.66; what the LS1 view (076) and its graph
    /// window show comes from the results' event hub and the graph data provider it hands them.
    /// </summary>
    [Collection("MainApp")]
    public class Ls1InstrumentTests
    {
        /// <summary>
        /// Both the device and FreePort use this address, so the port found free is on the same
        /// address the device binds.
        /// </summary>
        private const string Address = "127.0.0.66";

        [Fact]
        public void TheProgramFollowsEachOfTheInstrumentsTestsToItsEndWithItsDataAndDeletesIt()
        {
            using (JobsHost host = new JobsHost())
            using (Ls1InstrumentStandIn device = new Ls1InstrumentStandIn(Address, FreePort()))
            {
                Ls1InstrumentStandIn.Test first = device.AddTest(10, 0.1, 2000);
                Ls1InstrumentStandIn.Test second = device.AddTest(5, 0.2, 1000);
                var followed = new List<Run>();
                Uri url = new Uri(device.Url);
                var instrument = (Ls1Instrument)Ls1InstrumentFactory.CreateInstrument(new INST_ACCESS { dotIP = url.Host, portNo = url.Port }, null);
                // Subscribed before OnInitializationComplete so no results file is missed. Each
                // file gets a Run whose fields are filled in from its data hub's events as they
                // arrive.
                instrument.NewResults += (sender, e) =>
                {
                    Run run = new Run { Results = (ResultsFileLS1)e.Results };
                    followed.Add(run);
                    var hub = run.Results.DataRouter;
                    hub.TestTypeReceived += (s, type) => run.Type = type;
                    hub.Ls1GraphDataProviderChanged += (s, graph) => run.Graph = graph;
                    hub.Ls1DataLoadCompleted += (s, a) => run.Completed = true;
                };

                // The tests are expected in the order they were added; the check below relies on
                // this when it zips followed with first and second.
                Assert.Equal(new[] { first.Id, second.Id }, device.Tests.Select(t => t.Id));
                instrument.OnInitializationComplete();
                Stopwatch watch = Stopwatch.StartNew();
                // Polls every 100 ms, for up to 40 s, until the instrument has deleted both tests
                // from the device.
                while (device.Tests.Count > 0 && watch.Elapsed < TimeSpan.FromSeconds(40))
                    Thread.Sleep(100);
                instrument.CloseConnection();

                // On a timeout, the host's notifications become the failure message.
                Assert.True(device.Tests.Count == 0, string.Join(Environment.NewLine, host.Notifications));
                Assert.Equal(2, followed.Count);
                foreach (var (test, run) in new[] { first, second }.Zip(followed, (t, r) => (t, r)))
                {
                    Assert.Equal(Ls1TestType.Cyclic, run.Type);
                    Assert.True(run.Completed);
                    // The results' matrix and the graph's Disp against time: 20 points a scan,
                    // the sine's crest at the amplitude.
                    Assert.Equal(test.Scans * 20, run.Results[0].MatrixView.PointCount);
                    Assert.Equal(test.Scans * 20, run.Graph.GetCount());
                    Assert.Equal(test.Amplitude, run.Graph.MaxY, 6);
                    // The last point's X is in ticks. For first, with 10 scans, (9 × 0.1 + 19 ×
                    // 0.005) s is 0.995 s, or 9,950,000 ticks, and the check allows one tick
                    // either way.
                    Assert.Equal(((test.Scans - 1) * 0.1 + 19 * 0.005) * TimeSpan.TicksPerSecond, run.Graph.GetLastDataPoint().X, 1.0);
                }
            }
        }

        [Fact]
        public void AnUnknownTestIdReachesTheClientsMissingExperimentPath()
        {
            using (JobsHost host = new JobsHost())
            using (Ls1InstrumentStandIn device = new Ls1InstrumentStandIn(Address, FreePort()))
            using (Ls1HttpClient client = new Ls1HttpClient(new Ls1LoggerAdapter(host), new Uri(device.Url)))
            using (CancellationTokenSource stop = new CancellationTokenSource())
            {
                device.AddTest(5, 0.1, 2000);
                UnknownTest context = new UnknownTest(stop);
                // The unknown context marks itself missing and cancels the token. The poll is then
                // expected to end as Canceled, with a host notification numbered 50010 that names
                // the context's id.
                DataRetrievalStatus status = client.PollForActiveExperimentAsync((instrument, id) => context, () => { }, stop.Token).Result;

                Assert.Equal(DataRetrievalStatus.Canceled, status);
                Assert.True(context.Missing);
                Assert.Contains(host.Notifications, n => n.StartsWith("50010 ") && n.Contains(context.Id.ToString()));
            }
        }

        /// <summary>
        /// Linear auto-find options saved at version 1, before the acceptance-criteria flag (auto-find off, overall
        /// pass/fail only, limits 1 %, 10 % and 30 %): read back with those settings, and the ASTM criteria still in use.
        /// </summary>
        [Fact]
        public void AutoFindOptionsSavedBeforeTheAcceptanceCriteriaFlagAreReadWithTheirSettings()
        {
            var stream = new System.IO.MemoryStream();
            var w = new System.IO.BinaryWriter(stream);
            // Writes a header and then the version-1 fields: auto-find off, reporting level 0, the
            // three limits, and a trailing short.
            w.Write((short)12091); w.Write((byte)1); w.Write(29);
            w.Write(false); w.Write(0); w.Write(0.01); w.Write(0.1); w.Write(30.0); w.Write((short)1);
            stream.Position = 0;
            var options = new CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1.MonotonicLinearAutoFindOptions();
            Assert.True(options.Read(new System.IO.BinaryReader(stream), null, null));
            Assert.False(options.AutoFind);
            Assert.Equal(CalroVex.Common.Analysis.Models.LS1.ASTME3076ReportingLevel.OverallPassFailOnly, options.ReportingLevel);
            Assert.True(options.UseASTMSpecifiedAcceptanceCriteria);
            Assert.Equal(new[] { 0.01, 0.1, 30.0 }, new[] { options.MaximumNormalizedNoise, options.MaximumQuartileResidualSlopeCoefficient, options.MinimumYRangePercentage });
            // Read must consume exactly the bytes written, so the acceptance-criteria flag is not
            // taken from the stream and comes out true.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void TheClientAsksForTheActiveTestAtMostOnceASecond()
        {
            using (JobsHost host = new JobsHost())
            using (Ls1InstrumentStandIn device = new Ls1InstrumentStandIn(Address, FreePort()))
            using (Ls1HttpClient client = new Ls1HttpClient(new Ls1LoggerAdapter(host), new Uri(device.Url)))
            using (CancellationTokenSource stop = new CancellationTokenSource(3500))
            {
                device.AddTest(5, 0.1, 2000);
                int asked = 0;
                // The context factory counts its calls. UnknownTest(null) has no token to cancel,
                // so only the 3.5 s timeout ends the poll, and Wait blocks until it does.
                client.PollForActiveExperimentAsync((instrument, id) => { asked++; return new UnknownTest(null); }, () => { }, stop.Token).Wait();

                // Asked at 0, 1, 2 and 3 s.
                Assert.InRange(asked, 1, 4);
            }
        }

        [Fact]
        public void ALiveCyclicTestWithoutAnEstimatedSizeKeepsEveryPointOfCyclesUnderTheRowLimit()
        {
            // 10 Hz sampled every millisecond is 100 points a cycle: its 500 cycles are 50,000 points, under the
            // 1,000,000 row limit, so none is dropped.
            var setup = new ApexTestSetup
            {
                TestType = Ls1TestType.Cyclic,
                WaveformData = new WaveformData(WaveType.Sine, 3, 8, 1, 1, 0, new WaveformSetup(1, -1, 10, 500, 10, 10, 0)),
            };

            // The second argument is the sampling interval, 0.001 s. UnreducedDataHandler is the
            // reducer expected to keep every point.
            Assert.IsType<CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction.UnreducedDataHandler>(ApexDataProcessor.SelectReducerByTestSetup(setup, 0.001));
        }

        /// <summary>
        /// A context for a test the instrument does not hold; it stops the poll when marked missing.
        /// </summary>
        private sealed class UnknownTest : IExperimentContext
        {
            /// <summary>
            /// Null when the poll should end only by its own timeout; MarkMissing then only records
            /// the flag.
            /// </summary>
            private readonly CancellationTokenSource _stop;
            public UnknownTest(CancellationTokenSource stop) { _stop = stop; }
            public bool Missing;
            public Guid Id { get; } = Guid.NewGuid();
            public long InstrumentId => Ls1InstrumentStandIn.InstrumentId;
            public long Offset => 0;
            /// <summary>
            /// ProcessData, Fail and Finish throw, so any path other than the missing-test path
            /// fails the test.
            /// </summary>
            public bool ProcessData(ExperimentDataResult data) => throw new InvalidOperationException("no data expected");
            public bool ProcessDataTest(ExperimentDataResult data) => ProcessData(data);
            public void MarkMissing() { Missing = true; _stop?.Cancel(); }
            public void Fail() => throw new InvalidOperationException("not a failure");
            public void Finish() => throw new InvalidOperationException("not finished");
            public void Cancel() { }
        }

        /// <summary>
        /// Filled in by the results file's hub events. Type starts as Unknown, so a run that never
        /// reports its type fails the Cyclic check.
        /// </summary>
        private sealed class Run
        {
            public ResultsFileLS1 Results;
            public Ls1TestType Type = Ls1TestType.Unknown;
            public ILs1GraphDataProvider Graph;
            public bool Completed;
        }

        /// <summary>
        /// Binding port 0 lets the system pick an unused port, which is released at once so the
        /// device can bind it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(Address), 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

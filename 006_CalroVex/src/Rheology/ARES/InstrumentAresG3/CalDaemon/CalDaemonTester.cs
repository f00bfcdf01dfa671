/*
 * Test harness that drives each calibration daemon through a scripted sequence from inside the
 * running application, using fixed delays instead of waiting for completion. Each method creates a
 * daemon on the given ISuperTartDB, starts it, casts it back to its concrete type to reach the
 * daemon-specific calls, feeds it readings or triggers, and usually closes it. The delays stand in
 * for firmware run time and user input, so a method can take from seconds to over twenty minutes
 * to finish. The empty static handlers at the end exist only so that events can be subscribed and
 * later unsubscribed.
 */
using System.Diagnostics;
using System.Threading.Tasks;

using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{

    //
    //  A series of methods that can be used to test CalDaemon objects
    //  from somewhere within the application.
    //
    //  E.g. In files with partial views, put a button on the page and hook the click
    //  up to CalDaemonTester.TestMyCalCodeAsync(SuperTart).
    //

    public class CalDaemonTester
    {
        /// <summary>
        /// Single entry point for a button handler; point the await at whichever test is needed,
        /// currently the loopback test.
        /// </summary>
        public static async Task TestMyCalCodeAsync(ISuperTartDB tart)
        {
            await TestLoopback(tart);
        }

        public static async Task NormalPosnCal(ISuperTartDB tart)
        {
            // Start is called before the events are hooked, so any position or offset change
            // raised during Start is not observed.
            ICalDaemon cal = new NormalPosnCalDaemon(tart);
            cal.Start();

            NormalPosnCalDaemon normCal = cal as NormalPosnCalDaemon;
            normCal.OnPositionChng += NormCal_OnPositionChng;
            normCal.OnOffsetChng += NormCal_OnOffsetChng;

            double fx = normCal.CurrentOffset;
            Stopwatch sw = Stopwatch.StartNew();
            // The offset is read before and after CalculateAsync so the two values can be compared
            // in a debugger.
            bool bRun = await normCal.CalculateAsync();

            double xzero = normCal.CalculatedOffset;

            // Commit runs only when the daemon's own range check passes; otherwise nothing is
            // written.
            if (cal.CanCommit)
            {
                cal.Commit();
            }

            // Handlers are removed after Close so that events raised while closing still reach the
            // empty handlers.
            cal.Close();
            normCal.OnPositionChng -= NormCal_OnPositionChng;
            normCal.OnOffsetChng -= NormCal_OnOffsetChng;
        }

        public static async Task TestGainBandwidthCal(ISuperTartDB tart, CalMode calMode)
        {
            // The status handler is attached before Reset and Start so that both transitions are
            // observed.
            ICalDaemon cal = new GainBandwidthCalDaemon(calMode, tart);
            cal.OnCalStatusChanged += Cal_OnCalStatusChanged;

            cal.Reset();
            await Task.Delay(5000);
            cal.Start();
            await Task.Delay(5000);

            GainBandwidthCalDaemon gainBandwidthCal = cal as GainBandwidthCalDaemon;
            gainBandwidthCal.On4HzAmplitudeChng += GainBandwidthCal_On4HzAmplitudeChng;
            gainBandwidthCal.On400HzAmplitudeChng += GainBandwidthCal_On400HzAmplitudeChng;

            // Two 4 Hz amplitudes, then two 400 Hz gains, are each given 20 s to settle, with a
            // stop after each pair; together with the other waits the run takes about 130 s.
            gainBandwidthCal.UpdateAmplitude4Hz(0.604);
            await Task.Delay(20000);
            gainBandwidthCal.UpdateAmplitude4Hz(0.610);
            await Task.Delay(20000);
            gainBandwidthCal.StopGainBandWidth();
            await Task.Delay(20000);

            gainBandwidthCal.UpdateGainBandwidth400Hz(2.000);
            await Task.Delay(20000);
            gainBandwidthCal.UpdateGainBandwidth400Hz(3.000);
            await Task.Delay(20000);
            gainBandwidthCal.StopGainBandWidth();
            await Task.Delay(20000);

            gainBandwidthCal.Close();
            await Task.Delay(10000);
            cal.OnCalStatusChanged -= Cal_OnCalStatusChanged;

            gainBandwidthCal.On4HzAmplitudeChng -= GainBandwidthCal_On4HzAmplitudeChng;
            gainBandwidthCal.On400HzAmplitudeChng -= GainBandwidthCal_On400HzAmplitudeChng;
        }

        public static async Task TestMappingAndImpairments(ISuperTartDB tart)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            ICalDaemon cal = new MappingAndImpairments(tart);
            cal.Start();
            // The status handler is attached after Start, so only transitions after that point are
            // seen.
            cal.OnCalStatusChanged += Cal_OnCalStatusChanged;
            MappingAndImpairments mapCal = cal as MappingAndImpairments;

            await Task.Delay(2000);

            mapCal.Update();

            // ExpectedRunTime is 900 s for this daemon, so the wait is 1000 × (900 + 400) ms,
            // about 21.7 minutes, before the saved results file is loaded.
            await Task.Delay(1000 * (mapCal.ExpectedRunTime + 400));

            mapCal.LoadResults();
        }

        public static async Task TestMotorTorqueCorrection(ISuperTartDB tart)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            ICalDaemon cal = new MotorTorqueCalDaemon(tart);
            cal.Start();
            cal.OnCalStatusChanged += Cal_OnCalStatusChanged;
            MotorTorqueCalDaemon torqueCal = cal as MotorTorqueCalDaemon;

            await Task.Delay(2000);

            torqueCal.Update();

            // Uses the same run-time-plus-400-second margin as the mapping test, based on this
            // daemon's own ExpectedRunTime.
            await Task.Delay(1000 * (torqueCal.ExpectedRunTime + 400));

            torqueCal.LoadResults();
        }

        public static async Task TestNormalGainAndLinearity(ISuperTartDB tart)
        {
            ICalDaemon cal = new NormalGainAndLinearity(tart);
            cal.Start();

#pragma warning disable RCS1090

            NormalGainAndLinearity linearityCal = cal as NormalGainAndLinearity;
            await linearityCal.StartAsync();
            // These readings give 100 × (1 − 2 × 1.552 / 3.111) ≈ 0.225 % linearity, below 1.0, so
            // CanCommit would be true; the test closes without committing.
            linearityCal.Update500g(1.552);
            linearityCal.Update1000g(3.111);
            linearityCal.Close();
#pragma warning restore RCS1090 // Call 'ConfigureAwait(false)'.	
        }

        public static async Task TestTorqueXducerMotorCalDaemon(ISuperTartDB tart)
        {
            double updateValue = 0.25;
            ICalDaemon cal = new TorqueXducerMotorCalDaemon(tart);
            cal.Start();
            TorqueXducerMotorCalDaemon torqueCal = cal as TorqueXducerMotorCalDaemon;
            torqueCal.Start();

            await Task.Delay(2000);

            // 0.25 is passed straight to the daemon's Update as a single reading, two seconds
            // after starting.
            torqueCal.Update(updateValue);
        }

        public static async Task TestNormalXducerMotorCalDaemon(ISuperTartDB tart)
        {

            double updateValue = 0.35;
            ICalDaemon cal = new NormalXducerMotorCalDaemon(tart);
            cal.Start();

            await Task.Delay(2000);

            NormalXducerMotorCalDaemon torqueCal = cal as NormalXducerMotorCalDaemon;
            torqueCal.Start();

            // 0.35 is taken as the 1000 g reference voltage, within the 0.001–1.0 V range accepted
            // by IsValidVoltage.
            torqueCal.Update(updateValue);
        }

        public static async Task TestShaftMassCompDaemon(ISuperTartDB tart)
        {
            Stopwatch sw = new Stopwatch();
            int lastValue = 0;
            ICalDaemon cal = new ShaftMassCompDaemon(tart);
            // The stopwatch measures time from the Run status to Done, and lastValue keeps the
            // most recent compensation value for inspection in a debugger.
            cal.OnCalStatusChanged += (CalStatus stat) =>
            {
                if (stat == CalStatus.Run) sw.Start();
                else if (stat == CalStatus.Done)
                {
                    sw.Stop();
                }
            };

            await Task.Delay(2000);

            ShaftMassCompDaemon shaftMassCal = cal as ShaftMassCompDaemon;
            shaftMassCal.OnCompensationChng += (int ival) =>
            {
                lastValue = ival;
            };

            // Both handlers are in place before Start, so the Run transition that starts the
            // stopwatch is not missed.
            shaftMassCal.Start();
            shaftMassCal.Update();

            // A fixed 200 s wait gives the compensation run time to reach Done before the daemon
            // is closed.
            await Task.Delay(200000);

            cal.Close();
        }

        public static async Task TestOrthoNormalPosnCal(ISuperTartDB tart)
        {
            ICalDaemon cal = new OrthoNormalPosnCal(tart);
            cal.Start();

            cal.OnCalStatusChanged += Cal_OnCalStatusChanged;

            await Task.Delay(2000);

            OrthoNormalPosnCal orthoCal = cal as OrthoNormalPosnCal;
            // Run puts the DSP in ortho position mode; it is left running for 8 s and then
            // returned to no calibration mode by Stop.
            orthoCal.Run();

            await Task.Delay(8000);

            orthoCal.Stop();

            await Task.Delay(2000);

            cal.Close();
        }

        public static async Task TestLoopback(ISuperTartDB tart)
        {
            ICalDaemon cal = new LoopBackCal(tart);
            cal.Start();
            cal.OnCalStatusChanged += Cal_OnCalStatusChanged;
            LoopBackCal loopBackCal = cal as LoopBackCal;

            // Gives the loopback daemon 8 s to settle before the test is triggered, then another 8
            // s for the result word to arrive through the daemon's event.
            await Task.Delay(8000);

            loopBackCal.Update();

            await Task.Delay(8000);

            cal.Close();

            await Task.Delay(4000);
        }

        /// <summary>
        /// Named static methods, rather than lambdas, are needed so that -= removes the same
        /// delegate that += added.
        /// </summary>
        private static void Cal_OnCalStatusChanged(CalStatus stat) { }
        private static void NormCal_OnPositionChng(double position) { }
        private static void NormCal_OnOffsetChng(double position) { }
        private static void GainBandwidthCal_On4HzAmplitudeChng(double dval) { }
        private static void GainBandwidthCal_On400HzAmplitudeChng(double dval) { }
    }
}

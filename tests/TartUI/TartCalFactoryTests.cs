/*
 * Checks three calibration helpers of the Tart UI: whether a filter calibration may be
 * recalculated for an instrument and file, how the G2 phase spline fills values between two knots,
 * and which raw points feed the spline phase calibration. The first test builds no real instrument
 * or results file. Instead, a RealProxy answers each interface member from a dictionary it keeps
 * by reference, so a test can change an answer between calls. The other two tests build real
 * ResultsFile zones and read back the matrices the helpers fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.G3;
using CalroVex.CommonComponents.Variables;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    public class TartCalFactoryTests
    {
        // Answers each property or method by name from a table (a function is called for its value).
        class Answers : RealProxy, IRemotingTypeInfo
        {
            /// <summary>
            /// The dictionary is held by reference, not copied, so a change a test makes after the
            /// proxy is made shows in later answers.
            /// </summary>
            readonly Dictionary<string, object> values;
            Answers(Type type, Dictionary<string, object> values) : base(type) { this.values = values; }
            public static T Of<T>(Dictionary<string, object> values) => (T)new Answers(typeof(T), values).GetTransparentProxy();
            public string TypeName { get; set; }
            /// <summary>
            /// Returning true lets the transparent proxy be cast to whatever interface the caller
            /// asks for.
            /// </summary>
            public bool CanCastTo(Type type, object o) => true;
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Property reads arrive as get_ methods, so get_IsOnline is looked up as IsOnline,
                // while a method such as GetEnumerator is looked up by its own name.
                string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
                // A name missing from the table leaves value null, and null is returned as the
                // member's result.
                values.TryGetValue(name, out object value);
                // A Func<object> is called on every invocation, so each call can get a fresh
                // object.
                return new ReturnMessage(value is Func<object> f ? f() : value, null, 0, call.LogicalCallContext, call);
            }
        }

        static IResultsFile FileOf(params OscillationRampType[] ramps)
        {
            // The G3 instrument writes its oscillation tests' zones, the calibrations among them, as Oscillation (AresTartTest).
            var zones = ramps.Select(r => Answers.Of<IResultsZone>(new Dictionary<string, object>
                { ["ProcedureType"] = ProcedureType.Oscillation, ["RampType"] = (int)r })).ToList();
            // GetEnumerator is a function so that each enumeration of the file gets a new
            // enumerator starting at the first zone.
            return Answers.Of<IResultsFile>(new Dictionary<string, object>
                { ["GetEnumerator"] = (Func<object>)(() => zones.GetEnumerator()) });
        }

        [Fact]
        public void FilterCalibrationIsRecalculatedOnlyFromExactlyThreeFilterZonesOfAnOnlineMaster()
        {
            var master = new Dictionary<string, object> { ["CanUserCalibrate"] = true, ["IsOnline"] = true, ["IsMaster"] = true };
            var instrument = Answers.Of<ITartInstrument>(master);
            var f = OscillationRampType.FilterCal;

            // This file has three FilterCal zones out of four, and the Frequency zone is not
            // counted, so the check passes.
            Assert.True(TartCalFactory.CanDoFilterCalCalc(instrument, FileOf(f, f, OscillationRampType.Frequency, f)));
            Assert.False(TartCalFactory.CanDoFilterCalCalc(instrument, FileOf(f, f)));
            Assert.False(TartCalFactory.CanDoFilterCalCalc(instrument, FileOf(f, f, f, f)));
            // The proxy reads this same dictionary, so from here on the instrument answers
            // IsMaster as false.
            master["IsMaster"] = false;
            Assert.False(TartCalFactory.CanDoFilterCalCalc(instrument, FileOf(f, f, f)));
        }

        /// <summary>The G2 phase calibration's curve between two spline knots follows their slopes: knots at 0 and 10 rad/s of the
        /// phase x² (0 and 100, slopes 0 and 20 per rad/s) give 25 at 5 rad/s.</summary>
        [Fact]
        public void ThePhaseCalibrationsCurveBetweenTwoKnotsFollowsTheirSlopes()
        {
            var file = new ResultsFile();
            var vars = new List<Guid> { VariableConstants.AngularFrequency, VariableConstants.Delta };
            var input = file.AddZone().Matrix;
            var output = file.AddZone().Matrix;
            foreach (var v in vars) { input.AddVariable(v); output.AddVariable(v); }
            input.AddPoint(1);
            // Point 0 of variable 0 (angular frequency) is the frequency to evaluate, 5 rad/s.
            input.SetValue(0, 0, 5.0);
            // Row 0 stays all zero, giving a knot at 0 rad/s with phase 0 and slope 0. Row 1 is 10
            // rad/s, phase 100 and slope 20, which are x² and 2x at 10.
            var knots = new TAMatrix(2, 3);
            knots[1, 0] = 10; knots[1, 1] = 100; knots[1, 2] = 20;

            new CalroVex.CommonComponents.TartUI.DocTabs.OspPhaseSplineSet(input, vars, null).FillOutputMatrix(output, input, knots);
            // Delta is variable 1 of the output, read at point 0. A straight line between the
            // knots would give 50 at 5 rad/s; x² gives 25.
            Assert.Equal(25.0, output.GetDouble(1, 0), 9);
        }

        /// <summary>The spline phase calibration's source data keeps every point before the first one above its limit: of a G2's
        /// calibration at 10, 400 and 700 rad/s (limit 680) it keeps 10 and 400.</summary>
        [Fact]
        public void ThePhaseCalibrationsSourceKeepsEveryPointBelowItsFrequencyLimit()
        {
            var file = new ResultsFile();
            var raw = file.AddZone().Matrix;
            foreach (var v in new[] { VariableConstants.AngularFrequency, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseDisplacement,
                VariableConstants.OscillatoryTorque, VariableConstants.OscillatoryDisplacement })
                raw.AddVariable(v);
            raw.AddPoint(3);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 5; j++)
                    raw.SetValue(j, i, j == 0 ? new[] { 10.0, 400, 700 }[i] : 1.0);

            var source = CalroVex.CommonComponents.TartUI.DocTabs.SplinePhaseHelpers.BuildSourceZone(file, file[0], InstrumentType.AresG2).Matrix;
            Assert.Equal(new[] { 10.0, 400 }, Enumerable.Range(0, source.PointCount).Select(i => source.GetDouble(0, i)));
        }
    }
}

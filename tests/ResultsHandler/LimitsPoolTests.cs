/*
 * Checks how limits judge values for the AR rheometer. A gap speed past the high error limit
 * (loaded from the AR general limits resource) is refused with a message showing that limit, and
 * half of it passes. A record flagged as a smaller-than high warning warns at its limit.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentARSettings;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Xunit;

namespace CalroVex.Tests.ResultsHandler
{
    /// <summary>
    /// The limits check of a value entered for a scalar, against the AR rheometer's gap speed limit
    /// (a step's scalar takes its range id the way the step limits give it one).
    /// </summary>
    public class LimitsPoolTests
    {
        [Fact]
        public void AValuePastTheHighLimitIsRefusedNamingTheLimit()
        {
            ArDefinitions.Instance.EnsureLoaded();
            var limits = new LimitsPool();
            limits.LoadLimitsDefinitions(InstrumentArData.Instance.GetResourceStream("ArGeneralLimits.xml"));
            // The checks below use multiples of whatever this limit is, so the test needs no fixed
            // number: if it were 10, then 20 must be refused and 5 accepted.
            limits.GetLimit(ArLimitId.GapSpeed, LimitCheck.HiError, out double high);
            var scalar = new Scalar(ARScalarIds.ARProcedureGapSpeed);
            scalar.ReplaceRangeId(ArLimitId.GapSpeed);
            var variable = VariablesManager.Instance.FindVariable(scalar.VariableId);
            var preferences = new VariablePreferences();

            // A returned string means the value was refused, and null means it passed.
            string message = LimitsPool.CheckValueInRange(high * 2, scalar, variable, preferences,
                new List<ILimitsPool> { limits }, "{0}", out _);

            // The message must show the limit as the variable itself formats it with these same
            // preferences.
            Assert.Contains(variable.Format(high, preferences, null, true, 0, false), message);
            Assert.Null(LimitsPool.CheckValueInRange(high / 2, scalar, variable, preferences,
                new List<ILimitsPool> { limits }, "{0}", out _));
        }

        [Fact]
        public void AValueAtTheHighWarningLimitWarnsWhenTheLimitIsSmallerThan()
        {
            var record = new LimitsRecord((uint)(LimitsRecord.LimitsFlags.HiWarn | LimitsRecord.LimitsFlags.SmallerThan),
                new double[] { 0, 0, 0, 10, 0 });

            // With SmallerThan the value must stay below the limit, so 10 itself warns while 9 is
            // Ok.
            Assert.Equal(LimitCheck.HiWarn, record.CheckValue(10.0));
            Assert.Equal(LimitCheck.Ok, record.CheckValue(9.0));
        }
    }
}

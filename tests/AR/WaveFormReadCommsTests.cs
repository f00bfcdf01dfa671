/*
 * Reaches a non-public waveform request by reflection and calls its StoreData for a torque
 * waveform (false) and a force waveform (true), checking the columns of each matrix it returns.
 */
using System;
using System.Reflection;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using Xunit;

namespace CalroVex.Tests.AR
{
    /// <summary>The waveform an AR oscillation point stores: the three columns the waveform request's StoreData makes.</summary>
    public class WaveFormReadCommsTests
    {
        [Fact]
        public void AWaveformIsStoredAsThreeDoubleColumnsForATorqueAndForAForceWaveform()
        {
            // Passing true makes GetType throw if the type name no longer resolves, so the test
            // fails here rather than on a null.
            Type type = typeof(ArInstrument).Assembly.GetType("CalroVex.CommonComponents.InstrumentAR.Oscillation.WaveFormReadComms", true);
            object request = Activator.CreateInstance(type, true); // its empty constructor, "used for testing"
            MethodInfo storeData = type.GetMethod("StoreData");
            foreach (var (linear, measured) in new[] { (false, ARVariableConstants.ARWaveformTorque), (true, ARVariableConstants.ARWaveformForce) })
            {
                var matrix = (ResultsMatrix)storeData.Invoke(request, new object[] { linear });
                // Only the first two columns are pinned: the waveform x, then the measured
                // variable; the third is only counted and checked as double.
                Assert.Equal(new[] { RheologyVariableConstants.WaveformX, measured }, matrix.GetVariables().GetRange(0, 2));
                Assert.Equal(3, matrix.VariableCount);
                Assert.All(matrix.GetVariables(), id => Assert.Equal(ValueStorageType.Double, matrix.GetColumnStorageType(id)));
            }
        }
    }
}

using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Tests.MainProgram;
using Xunit;

namespace CalroVex.Tests.ThermalCommon
{
    /// <summary>
    /// The enthalpy of a calibration run's melt (053 ValidateTemperatureEnthalpy, the K-cell helpers):
    /// a peak integration on the run's last zone, in the program (JobsHost as MainApp.App).
    /// </summary>
    [Collection("MainApp")]
    public class AnalysisUtilsTests
    {
        [Fact]
        public void CalculateEnthalpyIntegratesTheMeltPeakOverTimeAndScalesItBySampleSize()
        {
            // A 10 °C/min ramp from 100 °C, one point a second, on a flat 0.1 W/g baseline with an
            // endothermic Gaussian peak of 1 W/g and sigma 20 s at 200 °C (600 s).
            using var host = new JobsHost();
            // As the thermal instruments and their results files do before a run's data is read.
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = file.AddZone(ProcedureType.NGDSC);
            var matrix = zone.Matrix;
            matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            matrix.AddVariable(VariableConstants.Temperature);
            matrix.AddVariable(ThermalVariableConstants.NormalizedHeatFlow);
            const int points = 1201;
            matrix.AddPoint(points);
            for (int i = 0; i < points; i++)
            {
                double t = i;
                matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, t);
                matrix.SetValue(VariableConstants.Temperature, i, 100.0 + t / 6.0);
                matrix.SetValue(ThermalVariableConstants.NormalizedHeatFlow, i, 0.1 - Math.Exp(-(t - 600) * (t - 600) / (2.0 * 20 * 20)));
            }
            const double sampleSize = 5.0;
            ((SuperValue)zone.ScalarPool[ScalarIds.ThermalSampleSize]).SetValue(sampleSize);

            double enthalpy = AnalysisUtils.CalculateEnthalpy(zone, ThermalVariableConstants.NormalizedHeatFlow, VariableConstants.Temperature, 150, 250);

            // The peak area against time in W/g·s = J/g: -1 * 20 * sqrt(2 pi).
            double expectedNormalized = -20 * Math.Sqrt(2 * Math.PI);
            Assert.Equal(expectedNormalized, zone.ScalarPool[ScalarIds.EnthalpyNormalized].GetNumericValue(), 2);
            Assert.Equal(expectedNormalized * sampleSize, enthalpy, 1);
        }
    }
}

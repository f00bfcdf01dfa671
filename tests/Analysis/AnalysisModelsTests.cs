using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.Tests.MainProgram;
using Xunit;

namespace CalroVex.Tests.Analysis
{
    /// <summary>
    /// Every built-in model (065's definition files) is made as the program makes it, through
    /// AnalysisManager, and takes a curve: its step's parameter lists must be as many as the step
    /// code indexes, or creating it or setting its input throws.
    /// </summary>
    [Collection("MainApp")]
    public class AnalysisModelsTests
    {
        [Fact]
        public void EveryBuiltInModelIsCreatedAndTakesACurve()
        {
            using var host = new JobsHost();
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
                matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, (double)i);
                matrix.SetValue(VariableConstants.Temperature, i, 100.0 + i / 6.0);
                matrix.SetValue(ThermalVariableConstants.NormalizedHeatFlow, i, 0.1 - Math.Exp(-(i - 600) * (i - 600) / (2.0 * 20 * 20)));
            }
            var variables = new AnalysisVariables(AnalysisAxesType.XYAxes);
            variables[0] = VariableConstants.Temperature;
            variables[1] = ThermalVariableConstants.NormalizedHeatFlow;

            var failures = new List<string>();
            foreach (var member in typeof(AnalysisModels).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(Guid)))
            {
                var id = (Guid)member.GetValue(null);
                if (!AnalysisManager.Instance.CanCreate(id))
                    continue;
                AnalysisModel model;
                try
                {
                    model = AnalysisManager.Instance.Create(id);
                }
                catch (Exception e)
                {
                    failures.Add($"{member.Name} (create): {e.GetType().Name} {e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("CalroVex"))?.Trim()}");
                    continue;
                }
                try
                {
                    model.SetInputData(null, zone, null, null, variables);
                }
                // Only a parameter index the definition lacks: models that read what a DSC curve
                // has not (rheology file options, other variables) fail here for their own reasons.
                catch (Exception e) when (e is ArgumentOutOfRangeException || e is IndexOutOfRangeException)
                {
                    failures.Add($"{member.Name} (input): {e.GetType().Name} {e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("CalroVex"))?.Trim()}");
                }
                catch (Exception)
                {
                }
            }
            Assert.True(failures.Count == 0, "Models that fail: " + Environment.NewLine + string.Join(Environment.NewLine, failures));
        }
    }
}

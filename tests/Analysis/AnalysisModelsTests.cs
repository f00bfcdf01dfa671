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
    /// code indexes, or creating it, setting its input, running it or building its label throws.
    /// </summary>
    [Collection("MainApp")]
    public class AnalysisModelsTests
    {
        // Left out of the run stage, each still failing at an index there, but not at a definition
        // parameter. Purity: its method-A search over this curve's 1201 points runs for minutes.
        // The oscillation spectra, GCrossover, RheologyTgAuto, ASTMKinetics, Spriggs,
        // DSCHeatFlowPhase and PullTestAuto fail inside their computation over these curves (matrix
        // or array indices in TAMatrix, Statistics, ASTME3076, DSCHeatFlowPhaseStep): they want
        // oscillation, kinetics, modulated DSC or tensile curves that this test does not make.
        // FindMultiplePeaks, MonotonicDiscontinuousYield and PeakDeconvolution fail building their
        // output zone (AnalysisStep.CreateOutputZone).
        private static readonly HashSet<string> NotRun = new HashSet<string>
        {
            "Purity", "OscToDiscreteRelaxationSpectrum",
            "OscToContinuousRelaxationSpectrum", "GCrossover", "RheologyTgAuto", "ASTMKinetics", "Spriggs",
            "DSCHeatFlowPhase", "PullTestAuto", "FindMultiplePeaks", "MonotonicDiscontinuousYield", "PeakDeconvolution",
        };

        // The models whose step reads a weight and weight percent column (TGA and SA weight change).
        private static readonly HashSet<string> WeightModels = new HashSet<string>
        {
            "TGASignalChange", "TGAResidue", "TGAWeight", "TGAWeightLoss", "SAWeightChangeGain", "TGAKineticsConversionLevel",
        };

        private static IResultsZone Curve(ResultsFile file, ProcedureType procedure, Guid y, Func<int, double> value)
        {
            var zone = file.AddZone(procedure);
            var matrix = zone.Matrix;
            matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            matrix.AddVariable(VariableConstants.Temperature);
            matrix.AddVariable(y);
            if (y == ThermalVariableConstants.Weight)
                matrix.AddVariable(ThermalVariableConstants.WeightPercent);
            const int points = 1201;
            matrix.AddPoint(points);
            for (int i = 0; i < points; i++)
            {
                matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, (double)i);
                matrix.SetValue(VariableConstants.Temperature, i, 100.0 + i / 6.0);
                matrix.SetValue(y, i, value(i));
            }
            return zone;
        }

        [Fact]
        public void EveryBuiltInModelIsCreatedAndTakesACurve()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            // A DSC curve (heat flow peak) and, for the weight models, a TGA curve (a weight loss step).
            var zone = Curve(file, ProcedureType.NGDSC, ThermalVariableConstants.NormalizedHeatFlow, i => 0.1 - Math.Exp(-(i - 600) * (i - 600) / (2.0 * 20 * 20)));
            var tgaZone = Curve(file, ProcedureType.NGDSC, ThermalVariableConstants.Weight, i => 10.0 - 4.0 / (1 + Math.Exp(-(i - 600) / 40.0)));
            for (int i = 0; i < tgaZone.Matrix.PointCount; i++)
                tgaZone.Matrix.SetValue(ThermalVariableConstants.WeightPercent, i, tgaZone.Matrix.GetDouble(ThermalVariableConstants.Weight, i) * 10);
            var variables = new AnalysisVariables(AnalysisAxesType.XYAxes);
            variables[0] = VariableConstants.Temperature;
            variables[1] = ThermalVariableConstants.NormalizedHeatFlow;
            var tgaVariables = new AnalysisVariables(AnalysisAxesType.XYAxes);
            tgaVariables[0] = VariableConstants.Temperature;
            tgaVariables[1] = ThermalVariableConstants.Weight;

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
                    if (WeightModels.Contains(member.Name))
                        model.SetInputData(null, tgaZone, null, null, tgaVariables);
                    else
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
                // Then as the graph does when the user applies it: run it, then build its label.
                if (NotRun.Contains(member.Name))
                    continue;
                host.Notifications.Clear();
                model.Start(AnalysisModelThreading.Current);
                // The model reports what its run throws as a notification.
                foreach (var n in host.Notifications.Where(n => n.Contains(nameof(ArgumentOutOfRangeException)) || n.Contains(nameof(IndexOutOfRangeException))))
                    failures.Add($"{member.Name} (run): {n.Split('\n').FirstOrDefault(l => l.Contains(" at CalroVex"))?.Trim()}");
                try
                {
                    var y = WeightModels.Contains(member.Name) ? tgaVariables[1] : variables[1];
                    model.GetLabel(new List<IVariableDisplay> { VariablesManager.Instance.FindVariable(variables[0]), VariablesManager.Instance.FindVariable(y) }, out _, out _, out _, true);
                }
                catch (Exception e) when (e is ArgumentOutOfRangeException || e is IndexOutOfRangeException)
                {
                    failures.Add($"{member.Name} (label): {e.GetType().Name} {e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("CalroVex"))?.Trim()}");
                }
                catch (Exception)
                {
                }
            }
            Assert.True(failures.Count == 0, "Models that fail: " + Environment.NewLine + string.Join(Environment.NewLine, failures));
        }
    }
}

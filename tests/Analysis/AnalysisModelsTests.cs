using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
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
    /// AnalysisManager, and takes a curve of the kind it analyses: its step's parameter lists must
    /// be as many as the step code indexes, or creating it, setting its input, running it or
    /// building its label throws, and its run must give outputs computed from that curve.
    /// </summary>
    [Collection("MainApp")]
    public class AnalysisModelsTests
    {
        // The models whose step reads a weight and weight percent column (TGA and SA weight change).
        private static readonly HashSet<string> WeightModels = new HashSet<string>
        {
            "TGASignalChange", "TGAResidue", "TGAWeight", "TGAWeightLoss", "SAWeightChangeGain", "TGAKineticsConversionLevel",
        };

        private static IResultsZone Curve(ResultsFile file, ProcedureType procedure, Guid y, Func<int, double> value)
        {
            var columns = new List<(Guid, Func<int, double>)> { (VariableConstants.ExperimentTimeSeconds, i => i), (VariableConstants.Temperature, i => 100.0 + i / 6.0), (y, value) };
            if (y == ThermalVariableConstants.Weight)
                columns.Add((ThermalVariableConstants.WeightPercent, i => value(i) * 10));
            return Zone(file, procedure, 1201, columns.ToArray());
        }

        private static IResultsZone Zone(ResultsFile file, ProcedureType procedure, int points, params (Guid id, Func<int, double> value)[] columns)
        {
            var zone = file.AddZone(procedure);
            var matrix = zone.Matrix;
            foreach (var column in columns)
                matrix.AddVariable(column.id);
            matrix.AddPoint(points);
            for (int i = 0; i < points; i++)
                foreach (var column in columns)
                    matrix.SetValue(column.id, i, column.value(i));
            return zone;
        }

        private static AnalysisVariables Axes(params Guid[] ids)
        {
            var variables = new AnalysisVariables(ids.Length == 3 ? AnalysisAxesType.DoubleY : AnalysisAxesType.SingleY);
            for (int i = 0; i < ids.Length; i++)
                variables[i] = ids[i];
            return variables;
        }

        // The curves of the kinds that the models other than the DSC and TGA ones analyse, each
        // made as the instrument's file holds it: a frequency sweep (G', G'', η', η'' of one
        // Maxwell element, crossing at 1 rad/s), an oscillation temperature ramp through a glass
        // transition, peak temperatures of DSC runs at four heating rates, a modulated DSC run,
        // tensile pulls with a linear elastic start and with a discontinuous yield, a DSC curve
        // of three peaks and a purity run's melting peak.
        private static Dictionary<string, (IResultsZone zone, AnalysisVariables axes)> CurvesOfTheirKind(ResultsFile file)
        {
            Func<int, double> w = i => Math.Pow(10, -2 + i / 100.0);
            Func<int, double> gPrime = i => 1e5 * w(i) * w(i) / (1 + w(i) * w(i)), gDoublePrime = i => 1e5 * w(i) / (1 + w(i) * w(i));
            var sweep = Zone(file, ProcedureType.Oscillation, 401, (VariableConstants.ExperimentTimeSeconds, i => i), (VariableConstants.AngularFrequency, w),
                (VariableConstants.GPrime, gPrime), (VariableConstants.GDoublePrime, gDoublePrime),
                (VariableConstants.EtaPrime, i => gDoublePrime(i) / w(i)), (VariableConstants.EtaDoublePrime, i => gPrime(i) / w(i)));
            Func<int, double> t = i => -50.0 + i / 4.0, step = i => 1 / (1 + Math.Exp((t(i) - 50) / 5.0));
            var ramp = Zone(file, ProcedureType.Oscillation, 801, (VariableConstants.ExperimentTimeSeconds, i => 6.0 * i), (VariableConstants.Temperature, t),
                (VariableConstants.GPrime, i => 1e6 + 1e9 * step(i)), (VariableConstants.GDoublePrime, i => 1e5 + 1e8 * Math.Exp(-Math.Pow((t(i) - 45) / 8, 2))),
                (VariableConstants.TanDelta, i => 0.05 + 1.2 * Math.Exp(-Math.Pow((t(i) - 55) / 6, 2))));
            double[] rates = { 1, 2, 5, 10 }, peaks = { 430.1, 437.6, 447.9, 456.1 };
            var kinetics = Zone(file, ProcedureType.NGDSC, 4, (VariableConstants.HeatingRate, i => rates[i] / 60), (AnalysisThermalVariableConstants.OneOverPeakMaxTemp, i => 1 / peaks[i]));
            var modulated = Zone(file, ProcedureType.NGDSC, 1201, (VariableConstants.ExperimentTimeSeconds, i => 3.0 * i), (VariableConstants.Temperature, i => 20 + i / 10.0),
                (ThermalVariableConstants.Modulated_HeatFlowPhaseShift, i => -0.02 - 0.1 * Math.Exp(-Math.Pow((i - 600) / 40.0, 2))),
                (ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal, i => 1.5 + 0.3 / (1 + Math.Exp(-(i - 600) / 20.0))));
            Func<int, double> pull = i => i < 2000 ? 200.0 * i / 2000 : 200 + 100 * (1 - Math.Exp(-(i - 2000) / 800.0));
            var tensile = Zone(file, ProcedureType.Oscillation, 6000, (VariableConstants.ExperimentTimeSeconds, i => i / 10.0), (VariableConstants.Strain, i => i / 50000.0),
                (VariableConstants.Stress, i => i < 5500 ? pull(i) : 0));
            Func<int, double> yielding = i => i < 1500 ? 300.0 * i / 1500 : i < 2000 ? 300 - 40.0 * (i - 1500) / 500 : i < 3000 ? 260 + 5 * Math.Sin((i - 2000) * Math.PI / 250) : 260 + 80 * (1 - Math.Exp(-(i - 3000) / 1000.0));
            var yieldPull = Zone(file, ProcedureType.Oscillation, 6000, (VariableConstants.ExperimentTimeSeconds, i => i / 10.0), (VariableConstants.Strain, i => i / 50000.0), (VariableConstants.Stress, yielding));
            Func<int, double> g = i => Math.Exp(-Math.Pow((i - 300) / 25.0, 2)) + 0.6 * Math.Exp(-Math.Pow((i - 600) / 30.0, 2)) + 0.8 * Math.Exp(-Math.Pow((i - 900) / 20.0, 2));
            var threePeaks = Curve(file, ProcedureType.NGDSC, ThermalVariableConstants.NormalizedHeatFlow, g);
            // A purity run: the melting endotherm of a nearly pure sample, steepest at its end.
            var melt = Zone(file, ProcedureType.NGDSC, 201, (VariableConstants.ExperimentTimeSeconds, i => 6.0 * i), (VariableConstants.Temperature, i => 150 + i / 20.0),
                (ThermalVariableConstants.NormalizedHeatFlow, i => i < 160 ? -0.05 - 2.0 / Math.Pow(165 - i, 1.2) : -0.05 - 2.0 / Math.Pow(5, 1.2) * Math.Exp(-(i - 160) / 4.0)));
            var sweepModuli = (sweep, Axes(VariableConstants.AngularFrequency, VariableConstants.GPrime, VariableConstants.GDoublePrime));
            return new Dictionary<string, (IResultsZone, AnalysisVariables)>
            {
                ["GCrossover"] = sweepModuli,
                ["OscToDiscreteRelaxationSpectrum"] = sweepModuli,
                ["OscToContinuousRelaxationSpectrum"] = sweepModuli,
                ["Spriggs"] = (sweep, Axes(VariableConstants.AngularFrequency, VariableConstants.EtaPrime, VariableConstants.EtaDoublePrime)),
                ["RheologyTgAuto"] = (ramp, Axes(VariableConstants.Temperature, VariableConstants.TanDelta)),
                ["ASTMKinetics"] = (kinetics, Axes(AnalysisThermalVariableConstants.OneOverPeakMaxTemp, VariableConstants.HeatingRate)),
                ["DSCHeatFlowPhase"] = (modulated, Axes(VariableConstants.Temperature, ThermalVariableConstants.Modulated_HeatFlowPhaseShift)),
                ["PullTestAuto"] = (tensile, Axes(VariableConstants.Strain, VariableConstants.Stress)),
                ["MonotonicDiscontinuousYield"] = (yieldPull, Axes(VariableConstants.Strain, VariableConstants.Stress)),
                ["FindMultiplePeaks"] = (threePeaks, Axes(VariableConstants.Temperature, ThermalVariableConstants.NormalizedHeatFlow)),
                ["Purity"] = (melt, Axes(VariableConstants.Temperature, ThermalVariableConstants.NormalizedHeatFlow)),
                ["PeakDeconvolution"] = (threePeaks, Axes(VariableConstants.Temperature, ThermalVariableConstants.NormalizedHeatFlow)),
            };
        }

        // Its outputs: result values, fitted parameters or a computed curve, or those of the
        // analyses it queues, run as the graph runs them.
        private static bool Computed(AnalysisModel model) =>
            model.OutputParameters.Any(o => o.IsNumeric && !double.IsNaN(o.Value)) || model.Parameters.Any(o => !double.IsNaN(o.OutputValue))
            || ((AnalysisMatrixInputData)model.Step.InputData[0]).OutputData.Any(m => m != null && Enumerable.Range(0, m.RowCount).Any(r => Enumerable.Range(1, m.ColumnCount - 1).Any(c => !double.IsNaN(m[r, c]))))
            || model.Step.QueuedAnalyses.Any(q => { q.Model.Start(AnalysisModelThreading.Current); return Computed(q.Model); });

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
            var ofTheirKind = CurvesOfTheirKind(file);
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
                    if (ofTheirKind.TryGetValue(member.Name, out var kind))
                        model.SetInputData(null, kind.zone, null, null, kind.axes);
                    else if (WeightModels.Contains(member.Name))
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
                // What the user enters in a model's dialog before it runs: the purity method A
                // settings (areas, peak fractions) and the sample's molecular weight.
                if (member.Name == "Purity")
                {
                    var purity = new AnalysisParameterHelper(model.Step);
                    purity.SetInput(AnalysisThermalScalarIds.Purity_MethodType, 0);
                    purity.SetInput(AnalysisThermalScalarIds.Purity_NumAreas, 6);
                    purity.SetInput(AnalysisThermalScalarIds.Purity_MinPeakFrac, 0.1);
                    purity.SetInput(AnalysisThermalScalarIds.Purity_MaxPeakFrac, 0.5);
                    purity.SetInput(AnalysisThermalScalarIds.Purity_ContrainCorr, 0);
                    purity.SetInput(AnalysisThermalScalarIds.Purity_MW, 180.0);
                }
                // Then as the graph does when the user applies it: run it, then build its label.
                host.Notifications.Clear();
                model.Start(AnalysisModelThreading.Current);
                // The model reports what its run throws as a notification.
                if (!Computed(model))
                    failures.Add($"{member.Name} (no output): {string.Join(" | ", host.Notifications.Select(n => n.Split('\n')[0]))}");
                foreach (var n in host.Notifications.Where(n => n.Contains(nameof(ArgumentOutOfRangeException)) || n.Contains(nameof(IndexOutOfRangeException))))
                    failures.Add($"{member.Name} (run): {n.Split('\n').FirstOrDefault(l => l.Contains("Exception"))} {string.Join(" / ", n.Split('\n').Where(l => l.Contains(" at CalroVex")).Take(5).Select(l => l.Trim().Split('(')[0]))}");
                try
                {
                    var axes = ofTheirKind.TryGetValue(member.Name, out var kind) ? kind.axes : WeightModels.Contains(member.Name) ? tgaVariables : variables;
                    model.GetLabel(new List<IVariableDisplay> { VariablesManager.Instance.FindVariable(axes[0]), VariablesManager.Instance.FindVariable(axes[1]) }, out _, out _, out _, true);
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

        // A sorption isotherm at 25 °C, weight change (%) against humidity from 0 to 90 %RH in steps of 5: a GAB curve
        // (Wm 0.005 mol/g of water, C 10, K 0.8), with no weight change at 0 %RH. The model is applied as the graph applies
        // it (GraphTab.SetModelLimits): both cursors at the selected points from first to last, then its input set and run.
        private static AnalysisModel SorptionModel(ResultsFile file, Guid id, int first, int last)
        {
            Func<int, double> aw = i => i / 20.0;
            var zone = Zone(file, ProcedureType.NGSA, 19, (VariableConstants.ExperimentTimeSeconds, i => 3600.0 * i), (VariableConstants.Temperature, i => 25.0),
                (ThermalVariableConstants.IdHumiditySetting_PercentRH, i => 100 * aw(i)),
                (ThermalVariableConstants.WeightChangePercent, i => 100 * 18.01528 * 0.005 * 10 * 0.8 * aw(i) / ((1 - 0.8 * aw(i)) * (1 + 9 * 0.8 * aw(i)))));
            var model = AnalysisManager.Instance.Create(id);
            foreach (var (cursor, point) in new[] { (0, first), (1, last) })
            {
                model.Step.LimitParameters[cursor].Value = zone.Matrix.GetDouble(ThermalVariableConstants.IdHumiditySetting_PercentRH, point);
                model.Step.LimitParameters[2 + cursor].Value = zone.Matrix.GetDouble(ThermalVariableConstants.WeightChangePercent, point);
            }
            model.SetInputData(null, zone, null, null, Axes(ThermalVariableConstants.IdHumiditySetting_PercentRH, ThermalVariableConstants.WeightChangePercent));
            model.Start(AnalysisModelThreading.Current);
            return model;
        }

        /// <summary>
        /// BET applied at one selected point (50 %RH) of an isotherm that starts at 0 %RH with no weight change, so it takes
        /// its default range: C, the monolayer amount and the surface area are numbers.
        /// </summary>
        [Fact]
        public void ABETAtOnePointOfAnIsothermFromZeroHumidityGivesNumbers()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var model = SorptionModel(file, AnalysisModels.SABET, 10, 10);
            var bet = (CalroVex.CommonComponents.Analysis.Models.SA.SaBETStep)model.Step;
            Assert.All(new[] { CalroVex.CommonComponents.Analysis.Models.SA.SaLangmuirStep.MonolayerCapacityIndex, CalroVex.CommonComponents.Analysis.Models.SA.SaLangmuirStep.ConstantIndex, bet.SurfaceAreaIndex },
                i => Assert.False(double.IsNaN(model.OutputParameters[i].Value) || double.IsInfinity(model.OutputParameters[i].Value), $"output {i}: {model.OutputParameters[i].Value}"));
        }

        /// <summary>
        /// GAB from 5 to 90 %RH on a run whose file names a gas 4 type (an absorbate other than water): its surface area is
        /// Wm x Avogadro's number x that absorbate's area, 2.2e-19 m².
        /// </summary>
        [Fact]
        public void AGABSurfaceAreaTakesTheAreaOfAnAbsorbateOtherThanWater()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.ScalarPool.MainBucket.Add(ScalarIds.BgdmGas4Type);
            file.ScalarPool.MainBucket[ScalarIds.BgdmGas4Type].SetValue(0);
            var model = SorptionModel(file, AnalysisModels.SAGAB, 1, 18);
            double wm = model.Parameters[CalroVex.CommonComponents.Analysis.Models.SA.SaGABStep.wmCalcParamIndex].OutputValue;
            Assert.False(double.IsNaN(wm));
            Assert.Equal(wm * 6.0221e23 * 2.2e-19, model.OutputParameters[CalroVex.CommonComponents.Analysis.Models.SA.SaGABStep.SaOutParamIndex].Value, 6);
        }

        /// <summary>
        /// A weight change whose start percent the user overrides with 95 %: the end percent is 95 % less the
        /// measured change, and the override stays as the user entered it.
        /// </summary>
        [Fact]
        public void AWeightChangeWithAnOverriddenStartPercentEndsThatChangeBelowIt()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = Curve(file, ProcedureType.NGDSC, ThermalVariableConstants.Weight, i => 10.0 - 4.0 / (1 + Math.Exp(-(i - 600) / 40.0)));
            var model = AnalysisManager.Instance.Create(AnalysisModels.TGASignalChange);
            var variables = new AnalysisVariables(AnalysisAxesType.XYAxes);
            variables[0] = VariableConstants.Temperature;
            variables[1] = ThermalVariableConstants.Weight;
            model.SetInputData(null, zone, null, null, variables);
            var weightChange = new AnalysisParameterHelper(model.Step);
            weightChange.SetInput(AnalysisVariableConstants.WtChng_OverrideStart, 1);
            weightChange.SetInput(AnalysisVariableConstants.WtChng_WeightPercentOverride, 95.0);

            model.Start(AnalysisModelThreading.Current);

            double change = weightChange.GetOutputDbl(AnalysisVariableConstants.WtChng_WeightPercentChange);
            Assert.True(change > 1, "No weight change was measured.");
            Assert.Equal(95.0, weightChange.GetInputDbl(AnalysisVariableConstants.WtChng_WeightPercentOverride), 6);
            Assert.Equal(95.0 - change, weightChange.GetOutputDbl(AnalysisVariableConstants.WtChng_WeightPercentEnd), 6);
        }

        /// <summary>
        /// Baseline subtraction by temperature, with a baseline run whose temperature turns back for a moment
        /// (0, 1, 0.5, 3 °C): the points at 2 and 2.5 °C are found on the baseline and have it subtracted.
        /// </summary>
        [Fact]
        public void ABaselineWhoseTemperatureTurnsBackIsSubtracted()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var baseline = new ResultsFile();
            baseline.CreateDefaultObjects();
            double[] temperatures = { 0, 1, 0.5, 3 };
            Zone(baseline, ProcedureType.NGDSC, 4, (VariableConstants.Temperature, i => temperatures[i]), (ThermalVariableConstants.NormalizedHeatFlow, i => 1.0));
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = Zone(file, ProcedureType.NGDSC, 2, (VariableConstants.ExperimentTimeSeconds, i => i), (VariableConstants.Temperature, i => 2.0 + i / 2.0),
                (ThermalVariableConstants.NormalizedHeatFlow, i => 5.0));
            var model = (BaselineSubtractionModel)AnalysisManager.Instance.Create(AnalysisModels.BaselineSubtraction);
            var heatFlow = new List<Guid> { ThermalVariableConstants.NormalizedHeatFlow };
            model.BaselineParameters = new BaselineSubtractionParameters { BaseLine = baseline, SelectedBaselineVariableIds = heatFlow, SelectedActiveVariableIds = heatFlow, EquivalentVariableIds = heatFlow };
            model.SetInputData(null, zone, null, null, Axes(VariableConstants.Temperature, ThermalVariableConstants.NormalizedHeatFlow));

            var run = System.Threading.Tasks.Task.Run(() => model.Start(AnalysisModelThreading.Current));
            Assert.True(run.Wait(30000), "The subtraction never ends.");
            var output = ((AnalysisMatrixInputData)model.Step.InputData[0]).OutputData[0];
            Assert.Equal(4.0, output[0, 1], 6);
            Assert.Equal(4.0, output[1, 1], 6);
        }

        /// <summary>
        /// A discrete relaxation spectrum of two modes (1000 Pa at 1 s and at 10 s) with an equilibrium
        /// modulus of 1000 Pa, turned into a retardation spectrum: its J0 is 1 / (Ge + G1 + G2).
        /// </summary>
        [Fact]
        public void ARetardationSpectrumTakesTheEquilibriumModulusOnceIntoJ0()
        {
            using var host = new JobsHost();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = Zone(file, ProcedureType.RelaxationSpectrum, 2, (VariableConstants.RelaxationTime, i => Math.Pow(10, i)), (VariableConstants.RelaxationG, i => 1000.0));
            zone.ScalarPool[ScalarIds.Ge].SetValue(1000.0);
            var result = AnalysisManager.Instance.Transform(file, new List<int> { 0 }, "ToRetardationSpectrumTransformation");
            Assert.Equal(1.0 / 3000, result.NewResults[0][0].ScalarPool[ScalarIds.J0].GetDouble(), 12);
        }

        /// <summary>
        /// The log-spaced temperatures of a kinetics table (KineticsHelper.GenerateVector) run from
        /// its minimum to its maximum: 0 to 99 in three points gives 0, 9 and 99.
        /// </summary>
        [Fact]
        public void ALogSpacedKineticsTableEndsAtItsMaximum()
        {
            var temperatures = CalroVex.CommonComponents.Analysis.ThermalTransforms.KineticsHelper.GenerateVector(0, 99, 3, true);
            Assert.Equal(0.0, temperatures[0], 6);
            Assert.Equal(9.0, temperatures[1], 6);
            Assert.Equal(99.0, temperatures[2], 6);
        }

        /// <summary>
        /// Iso kinetics with its default autocatalyzed model, on an isothermal cure whose rate is
        /// 0.05 x (1 - x): the fit finds the autocatalytic exponent m near 1.
        /// </summary>
        [Fact]
        public void AnAutocatalyzedIsoKineticsFitFindsItsExponentM()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            Func<int, double> x = i => 1 / (1 + Math.Exp(-0.05 * (i - 100)));
            var cure = Zone(file, ProcedureType.NGDSC, 201, (AnalysisThermalVariableConstants.ReactionTime, i => i), (AnalysisThermalVariableConstants.ReactionConversion, x),
                (AnalysisThermalVariableConstants.ReactionRate, i => 0.05 * x(i) * (1 - x(i))), (VariableConstants.Temperature, i => 120.0));
            var model = AnalysisManager.Instance.Create(AnalysisModels.IsoKinetics);
            model.SetInputData(null, cure, null, null, Axes(AnalysisThermalVariableConstants.ReactionConversion, AnalysisThermalVariableConstants.ReactionRate));
            model.Start(AnalysisModelThreading.Current);
            Assert.Equal(1.0, model.Parameters[2].OutputValue, 1);
        }

        /// <summary>
        /// Purity by method A over the whole peak (maximum peak fraction 1) of a melt recorded up to
        /// its steepest point: the fit window ends at the last point and the fit runs.
        /// </summary>
        [Fact]
        public void APurityOverTheWholePeakRunsItsFit()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var melt = Zone(file, ProcedureType.NGDSC, 161, (VariableConstants.ExperimentTimeSeconds, i => 6.0 * i), (VariableConstants.Temperature, i => 150 + i / 20.0),
                (ThermalVariableConstants.NormalizedHeatFlow, i => -0.05 - 2.0 / Math.Pow(165 - i, 1.2)));
            var model = AnalysisManager.Instance.Create(AnalysisModels.Purity);
            model.SetInputData(null, melt, null, null, Axes(VariableConstants.Temperature, ThermalVariableConstants.NormalizedHeatFlow));
            var purity = new AnalysisParameterHelper(model.Step);
            purity.SetInput(AnalysisThermalScalarIds.Purity_MethodType, 0);
            purity.SetInput(AnalysisThermalScalarIds.Purity_NumAreas, 6);
            purity.SetInput(AnalysisThermalScalarIds.Purity_MinPeakFrac, 0.1);
            purity.SetInput(AnalysisThermalScalarIds.Purity_MaxPeakFrac, 1.0);
            purity.SetInput(AnalysisThermalScalarIds.Purity_ContrainCorr, 0);
            purity.SetInput(AnalysisThermalScalarIds.Purity_MW, 180.0);
            model.Start(AnalysisModelThreading.Current);
            Assert.DoesNotContain(host.Notifications, n => n.Contains(nameof(IndexOutOfRangeException)) || n.Contains(nameof(ArgumentOutOfRangeException)));
            Assert.False(double.IsNaN(purity.GetOutputDbl(AnalysisThermalScalarIds.Purity_AreaCorr)));
        }

        /// <summary>
        /// A multi-sample baseline whose first ten heat flow A points are missing, so the analysis holds
        /// the zone's rows from the eleventh on: heat flow A leaves the good band in the zone's last ten
        /// rows, and the check grades it CheckTZeroCalibration (4).
        /// </summary>
        [Fact]
        public void AMultiBaselineWithMissingFirstPointsIsGradedToItsLastPoint()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = Zone(file, ProcedureType.NGDSC, 300, (VariableConstants.ExperimentTimeSeconds, i => i), (MultiSampleVariableConstants.IdMSReferenceTemperatureCommon, i => 20 + i / 60.0),
                (MultiSampleVariableConstants.IdHeatFlowA, i => i < 10 ? double.NaN : i < 290 ? 0 : 0.001), (MultiSampleVariableConstants.IdHeatFlowB, i => 0.0), (MultiSampleVariableConstants.IdHeatFlowC, i => 0.0));
            var model = AnalysisManager.Instance.Create(AnalysisModels.BaselineMultiVerification);
            model.SetInputData(null, zone, null, null, Axes(VariableConstants.ExperimentTimeSeconds, MultiSampleVariableConstants.IdHeatFlowA));
            model.Start(AnalysisModelThreading.Current);
            Assert.Equal(4.0, model.OutputParameters[0].Value);
        }

        /// <summary>
        /// A powder shear run whose first two shear stress points are missing, so the analysis holds the
        /// zone's rows from the third on: the stress picked is the peak, 100 at the zone's row 10.
        /// </summary>
        [Fact]
        public void AShearPeakStressWithMissingFirstPointsPicksThePeak()
        {
            using var host = new JobsHost();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = Zone(file, ProcedureType.Powder, 20, (VariableConstants.ExperimentTimeSeconds, i => i), (VariableConstants.Temperature, i => 25.0), (VariableConstants.NormalStress, i => 9.0),
                (VariableConstants.ShearStress, i => i < 2 ? double.NaN : i == 10 ? 100 : 10 + i / 10.0));
            var model = AnalysisManager.Instance.Create(AnalysisModels.ShearPeakStress);
            model.SetInputData(null, zone, null, null, Axes(VariableConstants.ExperimentTimeSeconds, VariableConstants.ShearStress));
            model.Start(AnalysisModelThreading.Current);
            Assert.Equal(100.0, model.OutputParameters[0].Value, 6);
        }

        // Conversion ramps (an analysis zone each) of one reaction run at the given heating rates (°C/min), from
        // 50 to 300 °C, its conversion a logistic in temperature that comes later the faster the run.
        private static List<IResultsZone> ConversionRamps(ResultsFile file, params double[] rates) => rates.Select(rate =>
        {
            Func<int, double> t = i => 50 + i / 2.0, a = i => 1 / (1 + Math.Exp(-(t(i) - 150 - 10 * Math.Log(rate)) / 10));
            var zone = Zone(file, ProcedureType.Analysis, 501, (AnalysisThermalVariableConstants.ReactionTime, i => (t(i) - 50) / rate), (VariableConstants.Temperature, t),
                (AnalysisThermalVariableConstants.ReactionConversion, a), (AnalysisThermalVariableConstants.ReactionRate, i => rate * a(i) * (1 - a(i)) / 10));
            zone.RampType = (int)CalroVex.CommonComponents.Analysis.ThermalTransforms.AnalysisThermalRampType.ConversionRamp;
            return zone;
        }).ToList();

        /// <summary>
        /// Model free kinetics of four runs, made as its transformation makes it (conversion levels, the Ea zone, then a
        /// ramp zone at 10 °C/min): each point of the ramp zone has one less its conversion as its unreacted fraction.
        /// </summary>
        [Fact]
        public void AModelFreeKineticsRampZoneHoldsOneLessItsConversionAsUnreacted()
        {
            using var host = new JobsHost();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var mfk = new CalroVex.CommonComponents.Analysis.ThermalTransforms.MFKMatrixSet(ConversionRamps(file, 2, 5, 10, 20), CalroVex.CommonComponents.Analysis.ThermalTransforms.MFKCalcType.Nonlin2);
            foreach (var conversion in new[] { 0.1, 0.3, 0.5, 0.7, 0.9 })
                mfk.AddConversion(conversion);
            var result = new ResultsFile(true, true);
            mfk.AddEaZone(result);
            mfk.AddConversionRate(result, 10, 100, 250);
            var ramp = result.LastZone().Matrix;
            Assert.All(Enumerable.Range(0, ramp.PointCount), i => Assert.Equal(1 - ramp.GetDouble(AnalysisThermalVariableConstants.ReactionConversion, i),
                ramp.GetDouble(AnalysisThermalVariableConstants.ReactionUnreacted, i), 1e-6));
        }

        /// <summary>
        /// The linear model free kinetics matrix of a conversion level over three runs and a fourth too short for its
        /// conversion spline: it holds the three runs' rows, sorted on 1/T.
        /// </summary>
        [Fact]
        public void ALinearModelFreeKineticsMatrixKeepsTheRowsOfItsValidRuns()
        {
            using var host = new JobsHost();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var shortRun = Zone(file, ProcedureType.Analysis, 3, (AnalysisThermalVariableConstants.ReactionTime, i => i), (VariableConstants.Temperature, i => 100.0 + i),
                (AnalysisThermalVariableConstants.ReactionConversion, i => i / 2.0), (AnalysisThermalVariableConstants.ReactionRate, i => 0.5));
            var zones = ConversionRamps(file, 2, 5, 10).Append(shortRun).Select(z => new CalroVex.CommonComponents.Analysis.ThermalTransforms.MFKZone(z)).ToList();
            var matrix = new CalroVex.CommonComponents.Analysis.ThermalTransforms.MFKMatrixWrapper(zones, 0.5).MFKMatrix;
            var inverseT = Enumerable.Range(0, matrix.RowCount).Select(i => matrix[i, CalroVex.CommonComponents.Analysis.ThermalTransforms.MFKMatrixWrapper.iRTemp]).ToList();
            Assert.Equal(3, inverseT.Count);
            Assert.All(inverseT, x => Assert.True(x > 0));
            Assert.Equal(inverseT.OrderBy(x => x), inverseT);
        }

        /// <summary>
        /// The oxidation time's input form, as the analysis settings show it, its gas start time box given 5 and tabbed
        /// from, then given text that is no time and tabbed from: the gas start time stays that of the 5.
        /// </summary>
        [Fact]
        public void AnOxidationTimesGasStartTimeIsKeptWhenItsBoxIsGivenNoNumber()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var zone = Curve(file, ProcedureType.NGDSC, ThermalVariableConstants.NormalizedHeatFlow, i => i < 600 ? 0.1 : 0.1 + (i - 600) / 100.0);
            var model = AnalysisManager.Instance.Create(AnalysisModels.OxidationTime);
            model.SetInputData(null, zone, null, null, Axes(VariableConstants.ExperimentTimeSeconds, ThermalVariableConstants.NormalizedHeatFlow));
            using var form = new System.Windows.Forms.Form();
            form.Controls.Add((System.Windows.Forms.Control)model.InputParametersForm);
            model.InputParametersForm.RefreshContents();
            form.Show();
            var boxes = CalroVex.Tests.DatabaseViewer.Programs.All(form).Where(c => c.Name.EndsWith("TextBox")).ToDictionary(c => c.Name);
            var gasStart = model.Step.InputParameters[CalroVex.CommonComponents.Analysis.Models.Thermal2.OxidationTimeStep.OxidationGasStartTimeIndexInput];
            double typed = double.NaN;
            foreach (var (box, text) in new[] { ("gasStartTimeTextBox", "5"), ("signalThresholdTextBox", null), ("gasStartTimeTextBox", "five"), ("signalThresholdTextBox", null) })
            {
                if (text == "five") typed = gasStart.Value;
                Assert.True(boxes[box].Focus(), box);
                if (text != null) boxes[box].Text = text;
            }
            Assert.NotEqual(0, typed);
            Assert.Equal(typed, gasStart.Value);
        }
    }
}

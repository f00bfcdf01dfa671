/*
 * Turns a raw oscillation step into a frequency table in real time. CreateNewStep builds an empty
 * LVE destination zone and records which storage and loss modulus variables it holds. DoTransform
 * then reads the source step's time, stress and strain, runs a discrete Fourier transform at each
 * configured frequency, and writes one point per frequency. The two Guid fields carry state
 * between these calls, so CreateNewStep must run on the same instance before DoTransform. The
 * real-time entry points do nothing unless the OWCh setting is enabled.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.Variables;

    using CalroVex.Common.Analysis;
    using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
    using CalroVex.Utils;

    /// <summary>
    /// OWCh oscillation transform; uses the Discrete Fourier Transform method
    /// </summary>
    public class OWCh_OscDFTTransFreq
        : ResultsTransformation, IRealTimeTransform
    {
        /// <summary>
        /// Storage and loss modulus variable ids, chosen in CreateNewStep and written in
        /// DoTransform; they stay unset until CreateNewStep has run.
        /// </summary>
        Guid lossVariable;
        Guid storageVariable;

        [Localizable(false)]
        public override string Type { get { return "OWCh_OscDFTTransformation"; } }

        public override string FileNameModifier {  get { return "-owch"; } }

        public override string TransformationName { get { return "OWCh Oscillation Transform (DFT)"; } }

        protected override bool HasForm { get { return true; }  }

        /// <summary>
        /// Accepts only OST or FST steps whose matrix holds stress, strain and zone time, either
        /// all in rotational form or all in linear form; a step mixing rotational stress with
        /// linear strain fails both checks.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool bRetVal = false;

            ProcedureType procType = results[index].ProcedureType;
            if ((ProcedureType.OST == procType) || (ProcedureType.FST == procType))
            {
                bRetVal = true;

                List<Guid> needed = new List<Guid> { VariableConstants.ShearStress, VariableConstants.Strain, VariableConstants.ZoneTimeSeconds };
                List<Guid> linearNeeded = new List<Guid> { VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, true), VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, true), VariableConstants.ZoneTimeSeconds };

                if (!results[index].Matrix.ContainsVariables(needed) && !results[index].Matrix.ContainsVariables(linearNeeded))
                {
                    bRetVal = false;
                }
            }

            return bRetVal;
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase data)
        {
            CheckParameter.ForNull(results, null);

            // Create the outputCollection
            List<IResultsFile> outputCollection = new List<IResultsFile>();

            return outputCollection;
        }

        #region real time support
        /// <summary>
        /// The real-time gate depends only on the global OWCh setting, not on the file or step
        /// passed in.
        /// </summary>
        bool IRealTimeTransform.CanTransform(IResultsFile results, int index)
        {
            return true==DataTransformSettings.Instance.IsOWChEnabled;
        }

        IResultsZone IRealTimeTransform.CreateNewStep(IResultsFile newResults, IResultsZone sourceStep)
        {
            bool linear = false;
            // The zone is created without default variables, so every column DoTransform fills
            // must be added below.
            IResultsZone destinationStep = newResults.AddZone(ProcedureType.LVE, ResultsFile.AddDefaultVariables.No);

            destinationStep.RampType = 1;

            destinationStep.Name = $"{sourceStep.Name} {FileNameModifier}";

            destinationStep.UseGenericCalculator = true;

            // Preload Variables
            ResultsMatrix stats = destinationStep.Matrix;
            stats.AddVariable(RheologyVariableConstants.ZonePointIndex);
            stats.AddVariable(VariableConstants.Temperature);
            stats.AddVariable(VariableConstants.AngularFrequency);
            stats.AddVariable(VariableConstants.OscillatoryStrain);
            stats.AddVariable(VariableConstants.OscillatoryStress);
            stats.AddVariable(VariableConstants.ExperimentTimeSeconds);
            // Because linear is false here, the rotational equivalents of G' and G'' are the
            // columns added and later written.
            storageVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, linear);
            destinationStep.Matrix.AddVariable(storageVariable);
            lossVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, linear);
            destinationStep.Matrix.AddVariable(lossVariable);
            destinationStep.Matrix.AddAvailableCalculatedVariables();

            return destinationStep;
        }


        public bool DoTransform(IResultsZone step, IResultsZone destinationStep)
        {
            bool success = false;
            // Checked again so that a direct call does nothing and returns false when OWCh is
            // disabled.
            if (true != DataTransformSettings.Instance.IsOWChEnabled)
            {
                return success;
            }

            // Build frequency list
            List<double> freqVec = FTRheoHelpers.BuildFrequencies();

            if (0 == freqVec.Count)
            {
                return success;
            }

            // Seperate out Data Transformations
            double StartFreq = DataTransformSettings.Instance.OWChMinFreq;
            double EndFreq = DataTransformSettings.Instance.OWChMaxFreq;
            if (StartFreq > EndFreq)
            {
                double temp = EndFreq;
                EndFreq = StartFreq;
                StartFreq = temp;
            }

            // Limits
            if (LimitsActive)
                ApplyLimits(step);

            // Get new & source result matrices
            ResultsMatrix newStats = destinationStep.Matrix;
            ResultsMatrix stats = step.Matrix;

            // Other Setup
            double deltaTime = (stats.GetDouble(VariableConstants.ZoneTimeSeconds, stats.PointCount - 1) - stats.GetDouble(VariableConstants.ZoneTimeSeconds, 0)) / (stats.PointCount - 1); //Inverse Sampling Frequency

            // What type - relevant to shear stress and strain variables?
            // true=linear, false=rotational
            bool linear = FTRheoHelpers.IsLinearTest(step);

            // Average Temperature
            double inletval = FTRheoHelpers.GetAverageTemp(step);

            // Average Time
            double avgTime = FTRheoHelpers.GetAverageTime(step);

            // Perform Transform, velocity/force or position/torque
            DFTEx tf = new DFTEx();
            Guid stressID = VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, linear);
            Guid strainID = VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, linear);
            // Item1 holds the strain spectrum and Item2 the stress spectrum, each a complex value
            // per frequency in freqVec order.
            var data = tf.Transform(freqVec, deltaTime, stats, strainID, stressID);

            var StrainVec = data.Item1;
            var StressVec = data.Item2;

            // Populate result matrix
            for (int i = 0; i < freqVec.Count; ++i)
            {
                newStats.AddPoint();
                // One output point is added per frequency, and the loop index i serves both as the
                // row and as the ZonePointIndex value.
                newStats.SetValue(RheologyVariableConstants.ZonePointIndex, i, i, FromExperiment.Yes);
                #region Calcs
                double fStressAmp = StressVec[i].Modulus;
                double fStrainAmp = StrainVec[i].Modulus;
                double fFrequency = freqVec[i];
                // The complex modulus is the amplitude ratio, split by the stress-to-strain phase
                // lag. For example, stress 200, strain 2 and a 30 degree lag give 100, so G' =
                // 86.6 and G'' = 50.
                double ModComplex = fStressAmp / fStrainAmp;
                newStats.SetValue(VariableConstants.OscillatoryStrain, i, fStrainAmp, FromExperiment.Yes);
                newStats.SetValue(VariableConstants.OscillatoryStress, i, fStressAmp, FromExperiment.Yes);
                double xStoreModulus = ModComplex * Math.Cos(StressVec[i].Argument - StrainVec[i].Argument);
                double xLossModulus = ModComplex * Math.Sin(StressVec[i].Argument - StrainVec[i].Argument);
                newStats.SetValue(lossVariable, i, xLossModulus, FromExperiment.Yes);
                newStats.SetValue(storageVariable, i, xStoreModulus, FromExperiment.Yes); 
                #endregion
                newStats.SetValue(VariableConstants.Temperature, i, inletval, FromExperiment.Yes);
                newStats.SetValue(VariableConstants.ExperimentTimeSeconds, i, avgTime, FromExperiment.Yes);
                newStats.SetValue(VariableConstants.AngularFrequency, i, fFrequency, FromExperiment.Yes);
            }
            success = true;
            return success;
        }
        #endregion real time support
    }
}

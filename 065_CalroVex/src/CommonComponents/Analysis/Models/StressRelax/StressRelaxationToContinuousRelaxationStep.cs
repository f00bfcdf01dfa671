/*
 * Fits a continuous relaxation spectrum to stress relaxation data by calling a native library.
 * DoAnalysis passes the x and y columns to the native routine and, on success, stores the term
 * count, Ge, the strengths g and the times t in the step's parameters, keeps J0, Eta0, Je and the
 * j, error and t arrays in fields, and rebuilds the theoretical curve. CopyParametersToStep and
 * CopyOppositeParametersToStep write relaxation or retardation data into a results zone for the
 * model's Transform, and Write and Read persist the field-held results ahead of base state. The
 * copy and curve methods read the term count from OutputParameters, so they depend on a successful
 * DoAnalysis.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.StressRelax
{
    public class StressRelaxationToContinuousRelaxationStep : SpectrumStep
    {
        /// <summary>
        /// Layout of Parameters: index 0 is Ge, 1 to 200 hold the strengths g and 201 to 400 the
        /// times t, so term i (from 0) sits at 1+i and 201+i; the third term uses 3 and 203.
        /// NumberOfTermsIndex addresses OutputParameters, not Parameters.
        /// </summary>
        const int GeIndex = 0;
        const int GIndex = 1;
        const int TIndex = 201;
        const int NumberOfTermsIndex = 0;
        public const int MaxNumberOfTerms = 200;

	    /// <summary>
	    /// These fields hold native outputs not kept in Parameters; the arrays are handed to the
	    /// call directly, so they hold whatever the last call wrote, whereas g is a local copied
	    /// into Parameters only on success.
	    /// </summary>
	    double _j0;
        double _eta0;
        double _je;
		readonly double[] _j;
        readonly double[] _jError;
        readonly double[] _gError;
        readonly double[] _t;


		/// <summary>
        /// Scalar outputs returned by the native spectrum library. These do not depend on the
        /// number of terms in the model.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct FreiburgOutputParameters
		{
            /// <summary>
            /// Members are marshalled in declaration order under Sequential layout, so their order
            /// and types, including the 16-bit NumberOfTerms, must match what the native routine
            /// writes.
            /// </summary>
            public double J0;
            public double Eta0;
            public Int16 NumberOfTerms;
            public double Je;
            public double Ge;
        }

        /// <summary>
        /// The entry point is bound by ordinal 5, not by name; every array passed has
        /// MaxNumberOfTerms elements, the same capacity DoAnalysis places in inputParameters.
        /// </summary>
        [DllImport("CalroVex.Common.CppDlls.Freiburg64.Dll", EntryPoint = "#5", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StressRelaxationToContinuousRelaxationSpectrum64(double[] x, double[] y, int numPoints,
                                                                         SpectrumModelInputParameters inputParameters,
                                                                         double[] j, double[] g, double[] t,
                                                                         double[] jError,
                                                                         double[] gError,
                                                                         ref FreiburgOutputParameters outputParameters);

        public override bool IsContinuous
        {
            get
            {
                return true;
            }
        }

        public StressRelaxationToContinuousRelaxationStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            _j = new double[MaxNumberOfTerms];
            _jError = new double[MaxNumberOfTerms];
            _gError = new double[MaxNumberOfTerms];
            _t = new double[MaxNumberOfTerms];
        }

        protected override void DoAnalysis()
        {
            // Column 0 of the input matrix is x and column 1 is y; both are copied to plain arrays
            // for marshalling.
            var x = matrix[0].ToArray();
            var y = matrix[1].ToArray();
            var numPoints = matrix.RowCount;
            var inputParameters = SpectrumParameters.SpectrumParameters;
            inputParameters.MaxNumberOfTerms = MaxNumberOfTerms;
            var g = new double[MaxNumberOfTerms];
            var t = _t;
            // Starting NumberOfTerms at 0 means a call that leaves it unset fails the
            // more-than-one-term test below.
            var outputParameters = new FreiburgOutputParameters
            {
                NumberOfTerms = 0,
                Ge = 0.0
            };
            int ok = StressRelaxationToContinuousRelaxationSpectrum64(x, y, numPoints, inputParameters, _j, g, t, _jError, _gError, ref outputParameters);

            // Treats a non-zero return or fewer than two terms as failure. In that case the parameters from
            // any previous run are left as they were.
            if (ok == 0 && outputParameters.NumberOfTerms > 1)
            {
                // The term count is stored first because SetTermVisibility and
                // GenerateTheoreticalCurve read it back from OutputParameters.
                OutputParameters[NumberOfTermsIndex].Value = outputParameters.NumberOfTerms;
                Parameters[GeIndex].OutputValue = outputParameters.Ge;
                int termsUsed = outputParameters.NumberOfTerms;
                // Copies only the terms the library reported; parameters of unused terms keep
                // earlier values but are hidden by SetTermVisibility.
                for (int i = 0; i < termsUsed; i++)
                {

                    Parameters[GIndex + i].OutputValue = g[i];
                    Parameters[TIndex + i].OutputValue = t[i];

                }
                _j0 = outputParameters.J0;
                _eta0 = outputParameters.Eta0;
                _je = outputParameters.Je;
                SetTermVisibility();

                GenerateTheoreticalCurve();
                UpdateProgressIndicators(CalculateStandardError());
            }
            else
            {
                // Marks the step as fatally stopped and records a convergence error on the owning
                // model.
                TerminationReason = AnalysisStepTerminationReason.FatalError;
                _model.Errors.Add(AnalysisErrorType.StepError,
                                  new object[] {Properties.Resources.SpectrumModelFailedToConverge});
            }
        }

        /// <summary>
        /// Evaluates y(x) = Ge + ln(t1/t0) * sum over k of g_k * exp(-x / t_k) at each output x;
        /// with t0 = 0.1 and t1 = 1 the factor is ln 10, about 2.303. Reading t[1] needs at least
        /// two terms, which DoAnalysis ensures before calling; Parameters[0] is the Ge slot.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            var rowcount = outputMatrix.RowCount;
            var termsused = (int)OutputParameters[NumberOfTermsIndex].Value;
            var t = new double[termsused];
            var g = new double[termsused];
            for (int i = 0; i < termsused; i++)
            {
                g[i] = Parameters[GIndex + i].OutputValue;
                t[i] = Parameters[TIndex + i].OutputValue;
            }
            for (int i = 0; i < rowcount; i++)
            {
                double y = 0;
                double x = outputMatrix[i, 0];
                for (int k = 0; k < termsused; k++)
                {
                    y += g[k] * Math.Exp(-x / t[k]);
                }
                y *= Math.Log(t[1] / t[0]);
                y += Parameters[0].OutputValue;
                outputMatrix[i, 1] = y;
            }
        }

        /// <summary>
        /// Shows the g and t parameters of used terms and hides the rest; with 50 terms, indices 1
        /// to 50 and 201 to 250 are visible.
        /// </summary>
        private void SetTermVisibility()
        {
            int termsused = (int)OutputParameters[NumberOfTermsIndex].Value;
            for (int i = 0; i < MaxNumberOfTerms; i++)
            {
                Parameters[GIndex + i].Scalar.Visible = (termsused > i);
                Parameters[TIndex + i].Scalar.Visible = (termsused > i);
            }
        }

        /// <summary>
        /// Clears the zone matrix, calls AddPoint with the term count, then fills rows 0 to count-1
        /// with strength, time and the _gError value per term, followed by Ge, temperature and an
        /// IsLinear flag from the second input variable.
        /// </summary>
        public void CopyParametersToStep(IResultsZone step)
        {
            step.Matrix.RemoveAllPoints();
            var numberOfValuesToCopy = (int)OutputParameters[NumberOfTermsIndex].Value;
            step.Matrix.AddPoint(numberOfValuesToCopy);
            for (int i = 0; i < numberOfValuesToCopy; i++)
            {
                step.Matrix.SetValue(VariableConstants.RelaxationH, i, Parameters[GIndex + i].OutputValue, FromExperiment.Yes);
                step.Matrix.SetValue(VariableConstants.RelaxationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.Yes);
                step.Matrix.SetValue(VariableConstants.RelaxationHError, i, _gError[i], FromExperiment.Yes);

            }
            step.ScalarPool[ScalarIds.Ge].SetValue(Parameters[GeIndex].OutputValue);

            step.ScalarPool[ScalarIds.Temperature].SetValue(Temperature);
            var variables = MatrixInputData.Variables;
            var stressVariable = variables[1];
            var linear = VariablesManager.Instance.IsEquivalentLinear(stressVariable);
            step.ScalarPool[ScalarIds.IsLinear].SetValue(linear);
        }

        /// <summary>
        /// Same row layout as CopyParametersToStep, but rows take j and jError from the fields and
        /// reuse the relaxation times as retardation times, the scalars are J0, Eta0 and Je, and
        /// the row count is still the relaxation term count.
        /// </summary>
        public void CopyOppositeParametersToStep(IResultsZone step)
        {
            step.Matrix.RemoveAllPoints();
            var numberOfValuesToCopy = (int)OutputParameters[NumberOfTermsIndex].Value;
            step.Matrix.AddPoint(numberOfValuesToCopy);
            for (int i = 0; i < numberOfValuesToCopy; i++)
            {
                step.Matrix.SetValue(VariableConstants.RetardationL, i, _j[i], FromExperiment.Yes);
                step.Matrix.SetValue(VariableConstants.RetardationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.Yes);
                step.Matrix.SetValue(VariableConstants.RetardationLError, i, _jError[i], FromExperiment.Yes);

            }
            step.ScalarPool[ScalarIds.J0].SetValue(_j0);
            step.ScalarPool[ScalarIds.Eta0].SetValue(_eta0);
            step.ScalarPool[ScalarIds.EquilibriumCompliance].SetValue(_je);

            step.ScalarPool[ScalarIds.Temperature].SetValue(Temperature);
            var variables = MatrixInputData.Variables;
            var stressVariable = variables[1];
            var linear = VariablesManager.Instance.IsEquivalentLinear(stressVariable);
            step.ScalarPool[ScalarIds.IsLinear].SetValue(linear);
        }

        /// <summary>
        /// Reserves an entity id and lets the helper frame FastWriteContent with this type's
        /// ObjectTypeId and Version.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
	        EntityId id = writer.GetNextEntityId(entityIdToUse);
	        FastSerializationWriteHelperV2.Write(writer, id, ObjectTypeId, Version, FastWriteContent, context);
            return id;
        }

	    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
	    {
	        // Field order mirrors FastReadContent: J0, Eta0, Je, the count, then j, jError and t
	        // for each term, then base state. All 200 slots are written whatever the term count.
	        writer.WriteField(entityId, Fields.J0, _j0, TargetFormatFlags.FilterOutNonCSharpFormat);
	        writer.WriteField(entityId, Fields.ETA0, _eta0, TargetFormatFlags.FilterOutNonCSharpFormat);
	        writer.WriteField(entityId, Fields.JE, _je, TargetFormatFlags.FilterOutNonCSharpFormat);
	        writer.WriteLegacyFormatOnly(MaxNumberOfTerms);
	        for (int i = 0; i < MaxNumberOfTerms; i++)
	        {
                    EntityId subEntityId = writer.GetNextEntityId();
                    writer.WriteField(subEntityId, Fields.J, _j[i], TargetFormatFlags.FilterOutNonCSharpFormat);
                    writer.WriteField(subEntityId, Fields.JError, _jError[i], TargetFormatFlags.FilterOutNonCSharpFormat);
                    writer.WriteField(subEntityId, Fields.T, _t[i], TargetFormatFlags.FilterOutNonCSharpFormat);
                    writer.WriteField(subEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
	            writer.WriteField(entityId,
	                              Fields.StressRelaxationToContinuousRelaxationStepElement, subEntityId);
	        }
	        base.Write(writer, context, entityId);
	    }

	    public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
	    {
	        var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
	        byte version;
	        int size;
	        bool retVal = helper.PreRead(out version, out size);
	        // FastReadContent and PostRead run only when PreRead succeeds; otherwise its false
	        // result is returned unchanged.
	        if (retVal)
	        {
	            retVal = FastReadContent(reader, log, o);
	            helper.PostRead();
	        }

	        return retVal;
	    }

	    private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
	    {
	        _j0 = reader.ReadDouble();
	        _eta0 = reader.ReadDouble();
	        _je = reader.ReadDouble();
	        // Entries past MaxNumberOfTerms are still read, so the stream stays aligned for
	        // base.Read, but are dropped.
	        var matrixCount = reader.ReadInt32();
	        for (int i = 0; i < matrixCount; i++)
	        {
	            double j = reader.ReadDouble();
	            double jError = reader.ReadDouble();
	            double t = reader.ReadDouble();
	            if (i < MaxNumberOfTerms)
	            {
	                _j[i] = j;
	                _jError[i] = jError;
	                _t[i] = t;
	            }
	        }
	        return base.Read(reader, log, o);
	    }

        /// <summary>
        /// Version and ObjectTypeId go to both the write and the read helper, so the two sides
        /// agree on them.
        /// </summary>
        byte Version
        {
            get { return 1; }
        }

        Int16 ObjectTypeId
        {
            get
            {
                return 12063;
            }
        }
    }
}

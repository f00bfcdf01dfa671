/*
 * Fits a continuous retardation spectrum to creep or creep-recovery data through a native routine
 * and keeps the fitted terms for display, curve generation, file transformation and saving.
 * DoAnalysis passes the first two matrix columns to the native call, which fills the step's term
 * buffers and an output struct. On success the J and time values go into Parameters, term
 * visibility and the theoretical curve are updated, and J0 and Eta0 are written back to the input
 * zone. CopyParametersToStep and CopyOppositeParametersToStep later read those stored values to
 * build retardation and relaxation zones. The relaxation values and Ge live only in private
 * fields, which Write and Read persist alongside the base step data.
 */
using System;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis.Properties;
using System.Linq;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using System.IO;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    public class CreepToContinuousRetardationStep : SpectrumStep
    {

        /// <summary>
        /// This struct is passed by ref to the native call, so its field order and types must match
        /// the native output structure; it is zeroed before each call.
        /// </summary>
        private struct FreiburgOutputParameters
        {
            public double J0;
            public double Eta0;
            public Int16 NumberOfTerms;
            public double Je;
            public double Ge;
        }

        #region private members

        /// <summary>
        /// Parameters layout: J0 at 0, Eta0 at 1, J terms from 2 and time terms from 202, so term i
        /// sits at 2+i and 202+i. With 200 terms, the list needs at least 402 entries.
        /// </summary>
        private const int J0Index = 0;
        protected const int Eta0Index = 1;
        private const int JIndex = 2;
        private const int TIndex = 202;

        /// <summary>
        /// These index OutputParameters, a separate list from Parameters: the term count is at 0
        /// and the equilibrium compliance Je is at 1.
        /// </summary>
        private const int NumberOfTermsIndex = 0;
        private const int JeIndex = 1;
        /// <summary>
        /// Sets the length of every term buffer, the term limit handed to the native fit and the
        /// number of entries serialized.
        /// </summary>
        public const int MaxNumberOfTerms = 200;

        /// <summary>
        /// Native fit bound by export ordinal. The j, g, t, jError and gError arrays are filled in
        /// place, and each must hold at least MaxNumberOfTerms values.
        /// </summary>
        [DllImport("CalroVex.Common.CppDlls.Freiburg64.Dll", EntryPoint = "#1", CallingConvention = CallingConvention.Cdecl)]
        static private extern Int32 CreepToContinuousRetardationSpectrum64(
            double[] x,
            double[] y,
            Int32 numPoints,
            SpectrumModelInputParameters inputParameters,
            double[] j,
            double[] g,
            double[] t,
            double[] jError,
            double[] gError,
            ref FreiburgOutputParameters outputParameters,
            Int16 isCreepRecovery);

        /// <summary>
        /// These buffers are reused across analyses. Only _g, _gError, _t and _ge are saved by
        /// Write and restored by Read; _j and _jError are set only by the native call in
        /// DoAnalysis.
        /// </summary>
        private readonly double[] _j;
        private readonly double[] _jError;
        private readonly double[] _g;
        private readonly double[] _gError;
        private readonly double[] _t;
        /// <summary>
        /// Ge from the last successful fit, written to the relaxation zone and serialized.
        /// </summary>
        private double _ge;

        #endregion

        public override bool IsContinuous
        {
            get { return true; }
        }
        
        public CreepToContinuousRetardationStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            _j = new double[MaxNumberOfTerms];
            _jError = new double[MaxNumberOfTerms];
            _g = new double[MaxNumberOfTerms];
            _gError = new double[MaxNumberOfTerms];
            _t = new double[MaxNumberOfTerms];
        }

        #region ISpectrumStep Interface Implementation

        protected override void DoAnalysis()
        {
            // Column 0 is taken as x and column 1 as y; numPoints is the row count of the same
            // matrix.
            double[] x = matrix[0].ToArray();
            double[] y = matrix[1].ToArray();
            int numPoints = matrix.RowCount;

            // Sets the term limit passed to the native fit to the buffer length.
            SpectrumModelInputParameters freiburgInputParameters = SpectrumParameters.SpectrumParameters;
            freiburgInputParameters.MaxNumberOfTerms = MaxNumberOfTerms;

            FreiburgOutputParameters freiburgOutputParameters = new FreiburgOutputParameters();
            freiburgOutputParameters.NumberOfTerms = 0;
            freiburgOutputParameters.J0       = 0;
            freiburgOutputParameters.Eta0     = 0;
            freiburgOutputParameters.Je       = 0;
            freiburgOutputParameters.Ge       = 0;

            // The last argument is 1 for creep-recovery data and 0 otherwise.
            Int32 returnValue = CreepToContinuousRetardationSpectrum64(x, y, numPoints, freiburgInputParameters, _j, _g, _t, _jError, _gError, ref freiburgOutputParameters, IsCreepRecovery ? (Int16)1 : (Int16)0);

            // Results are accepted only when the call returns zero and at least two terms come
            // back. Otherwise the step is marked fatal and no parameters change.
            if (returnValue == 0 && freiburgOutputParameters.NumberOfTerms > 1)
            {
                Parameters[J0Index].OutputValue = freiburgOutputParameters.J0;
                Parameters[Eta0Index].OutputValue = freiburgOutputParameters.Eta0;

                OutputParameters[NumberOfTermsIndex].Value  = freiburgOutputParameters.NumberOfTerms;
                OutputParameters[JeIndex].Value = freiburgOutputParameters.Je;

                // Terms are copied in the order returned. For example, with 3 terms, _j[0..2] go
                // to Parameters 2..4 and _t[0..2] to 202..204. Slots at or beyond numTerms keep
                // their old values but are hidden by SetTermVisibility.
                int numTerms = freiburgOutputParameters.NumberOfTerms;
                for (int i = 0; i < numTerms; i++)
                {
                    Parameters[JIndex + i].OutputValue = _j[i];
                    Parameters[TIndex + i].OutputValue = _t[i];
                }
                _ge = freiburgOutputParameters.Ge;

                // SetTermVisibility and GenerateTheoreticalCurve both read the term count just
                // stored in OutputParameters, so they must come after the copy above.
                SetTermVisibility();

                GenerateTheoreticalCurve();

                UpdateProgressIndicators(CalculateStandardError());

                IResultsZone inputZone = MatrixInputData.InputZone;

                if (inputZone != null)
                {
                    // J0 and Eta0 are written back to the source zone inside a transaction on that
                    // zone; nothing is written when the input has no zone.
                    using (Transaction t = Transaction.On(inputZone))
                    {
                        inputZone.ScalarPool[ScalarIds.J0].SetValue(Parameters[J0Index].OutputValue);
                        inputZone.ScalarPool[ScalarIds.Eta0].SetValue(Parameters[Eta0Index].OutputValue);
                    }
                }
            }
            else
            {
                TerminationReason = AnalysisStepTerminationReason.FatalError;
                _model.Errors.Add(AnalysisErrorType.StepError, Resources.SpectrumModelFailedToConverge);
            }
        }
    
        /// <summary>
        /// For each output row, evaluates J0 + x/Eta0 + ln(t[1]/t[0]) times the sum of j_k(1 -
        /// exp(-x/t_k)). The terms are read back from Parameters rather than from the native
        /// buffers.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            int outputRowCount = outputMatrix.RowCount;
            int numTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            double[] j = new double[numTerms];
            double[] t = new double[numTerms];

            for (int i = 0; i < numTerms; i++)
            {
                j[i] = Parameters[JIndex + i].OutputValue;
                t[i] = Parameters[TIndex + i].OutputValue;
            }

            for (int i = 0; i < outputRowCount; i++)
            {
                double sum = 0;
                double x = outputMatrix[i, 0];

                for (int t1 = 0; t1 < numTerms; t1++)
                {
                    sum += j[t1] * (1 - Math.Exp(-x / t[t1]));
                }
                // The sum is scaled by ln(t[1]/t[0]), the log step between the first two times, so
                // at least two terms are needed; DoAnalysis only accepts fits with more than one.
                // For example, times 1 and 10 give a factor of about 2.303.
                sum *= Math.Log(t[1] / t[0]);

                // J0 is added as a constant and x/Eta0 as a term linear in x. For example, J0 =
                // 1e-5, x = 100 and Eta0 = 1e7 add 1e-5 + 1e-5 = 2e-5.
                sum += Parameters[J0Index].OutputValue + x / Parameters[Eta0Index].OutputValue;

                outputMatrix[i, 1] = sum;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Shows the J and time parameters for the first numberOfTerms slots and hides the rest of
        /// the 200; for example, 5 terms leave slots 0..4 visible.
        /// </summary>
        private void SetTermVisibility()
        {
            int numberOfTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            for (int i = 0; i < MaxNumberOfTerms; i++)
            {
                Parameters[JIndex + i].Scalar.Visible = numberOfTerms > i;
                Parameters[TIndex + i].Scalar.Visible = numberOfTerms > i;
            }
        }

        #endregion

        /// <summary>
        /// Fills a retardation zone with one matrix row per fitted term (L value, time and error),
        /// then sets J0, Eta0, Je, temperature and an IsLinear flag. It relies on a prior
        /// successful DoAnalysis for the term count and the values.
        /// </summary>
        public void CopyParametersToStep(IResultsZone step)
        {
            CheckParameter.ForNull(step, nameof(step));

            // Copy results from analysis step into 
            step.Matrix.RemoveAllPoints();
            int numTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            // Existing rows are cleared first, then numTerms rows are added so that SetValue can
            // address rows 0..numTerms-1.
            step.Matrix.AddPoint(numTerms);

            for (int i = 0; i < numTerms; i++)
            {
                step.Matrix.SetValue(VariableConstants.RetardationL, i, Parameters[JIndex + i].OutputValue, FromExperiment.No);
                step.Matrix.SetValue(VariableConstants.RetardationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.No);
                step.Matrix.SetValue(VariableConstants.RetardationLError, i, _jError[i], FromExperiment.No);
            }

            step.ScalarPool[ScalarIds.J0].SetValue(Parameters[J0Index].OutputValue);
            step.ScalarPool[ScalarIds.Eta0].SetValue(Parameters[Eta0Index].OutputValue);
            step.ScalarPool[ScalarIds.EquilibriumCompliance].SetValue(OutputParameters[JeIndex].Value);
            step.ScalarPool[ScalarIds.Temperature].SetValue(this.Temperature);
            AnalysisMatrixInputData inputData = MatrixInputData;

            CheckParameter.ForAsFailure(inputData, nameof(inputData));
            if (inputData != null)
            {
                // Variables[1] of the input data is checked for equivalent linearity, and the
                // result is stored as the zone's IsLinear scalar.
                Guid xVariableId = inputData.Variables[1];
                bool isEquivalentLinear = VariablesManager.Instance.IsEquivalentLinear(xVariableId);
                step.ScalarPool[ScalarIds.IsLinear].SetValue(isEquivalentLinear);
            }
        }

        /// <summary>
        /// Builds the relaxation zone from the same time terms and term count as the retardation
        /// zone, but with the g values and errors from the native buffers, plus Ge.
        /// </summary>
        public void CopyOppositeParametersToStep(IResultsZone step)
        {
            CheckParameter.ForNull(step, nameof(step));

            // Copy results from analysis step into 
            step.Matrix.RemoveAllPoints();
            int numTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            step.Matrix.AddPoint(numTerms);


            for (int i = 0; i < numTerms; i++)
            {
                // _g and _gError are read straight from the buffers, so after a file load they
                // hold the deserialized values, while the times come from Parameters.
                step.Matrix.SetValue(VariableConstants.RelaxationH, i, _g[i], FromExperiment.No);
                step.Matrix.SetValue(VariableConstants.RelaxationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.No);
                step.Matrix.SetValue(VariableConstants.RelaxationHError, i, _gError[i], FromExperiment.No);
            }
            
            step.ScalarPool[ScalarIds.Ge].SetValue(_ge);

            AnalysisMatrixInputData inputData = MatrixInputData;

            CheckParameter.ForAsFailure(inputData, nameof(inputData));
            if (inputData != null)
            {
                Guid xVariableId = inputData.Variables[1];
                bool isEquivalentLinear = VariablesManager.Instance.IsEquivalentLinear(xVariableId);
                step.ScalarPool[ScalarIds.IsLinear].SetValue(isEquivalentLinear);
            }
        }

        #region ISupportFastSerialization Members


        /// <summary>
        /// Takes the next entity id (or the one supplied), writes this step's fields through
        /// FastWriteContent and returns that id.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId thisEntityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, thisEntityId, ObjectTypeId, Version, FastWriteContent, context);

            return thisEntityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Ge, G, GError and T are written only for the legacy V10 and V11 targets, as is the
            // count, while PositionInParent is written only for non-legacy targets. All 200 slots
            // are written regardless of the current term count.
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.Ge, _ge, TargetFormatFlags.Legacy_V10 | TargetFormatFlags.Legacy_V11);
            writer.WriteLegacyFormatOnly(MaxNumberOfTerms);
            for (int i = 0; i < MaxNumberOfTerms; i++)
            {
                EntityId itemEntityId = writer.GetNextEntityId();
                
                writer.WriteField(itemEntityId, LegacyTriFileFormat.Fields.G, _g[i], TargetFormatFlags.Legacy_V10 | TargetFormatFlags.Legacy_V11);
                writer.WriteField(itemEntityId, LegacyTriFileFormat.Fields.GError, _gError[i], TargetFormatFlags.Legacy_V10 | TargetFormatFlags.Legacy_V11);
                writer.WriteField(itemEntityId, LegacyTriFileFormat.Fields.T, _t[i], TargetFormatFlags.Legacy_V10 | TargetFormatFlags.Legacy_V11);
                writer.WriteField(itemEntityId, LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                // Each element is its own entity and is linked to this step through the element
                // field.
                writer.WriteField(entityId, LegacyTriFileFormat.Fields.CreepToContinuousRetardationStepElement, itemEntityId);
            }
            // The base step data follows the element list; Read expects this same order.
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// Content is read only when PreRead accepts the header, and PostRead runs only in that
        /// case; the result of FastReadContent is returned.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, nameof(reader));

            FastSerializationReadHelper2 readHelper = 
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte legacyFileFormat;
            int numberOfRecords;            
            bool readSuccessful = readHelper.PreRead(out legacyFileFormat, out numberOfRecords);
            if (readSuccessful)
            {
                readSuccessful = FastReadContent(reader, log, o);
                
                readHelper.PostRead();                
            }
            return readSuccessful;
        }

        /// <summary>
        /// Mirrors the legacy layout of FastWriteContent: Ge, a count, then G, GError and T for
        /// each entry, then the base step.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {         
            _ge = reader.ReadDouble();
            int numGs = reader.ReadInt32();
            // The count bounds the loop into the fixed 200-slot buffers, and any value outside
            // 0..200 throws. Slots past the count keep their previous values.
            if (numGs < 0 || numGs > MaxNumberOfTerms)
            {
                throw new InvalidDataException(string.Format("Invalid number of spectrum terms: {0}", numGs));
            }
            for(int i = 0; i < numGs; i++)
            {
                _g[i] = reader.ReadDouble();
                _gError[i] = reader.ReadDouble();
                _t[i] = reader.ReadDouble();
            }
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Version and ObjectTypeId identify this type in the fast-serialization stream and are
        /// passed to both the write and the read helper.
        /// </summary>
        private byte Version
        {
            get
            {
                return 1;
            }
        }

        private short ObjectTypeId
        {
            get
            {
                return 12062;
            }
        }
        #endregion
    }
}

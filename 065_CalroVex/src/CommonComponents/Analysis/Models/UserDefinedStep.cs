/*
 * Fits a user-entered equation to x, y data. When UDESvdLsq recognizes the equation, DoAnalysis
 * can solve it as a linear least-squares problem by singular value decomposition. Otherwise, or
 * when the input definition asks for it, the base nonlinear analysis is used.
 * GenerateTheoreticalCurve pushes the parameter values into every compiled equation and evaluates
 * each one over the output rows, working in the axes' display units.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class UserDefinedStep : RheologyWizardStep
    {
        /// <summary>
        /// First matrix input definition found; its EvaluationMethod picks the solution path in
        /// DoAnalysis, and null is handled like Detect.
        /// </summary>
        private AnalysisMatrixInputDefinition _analysisMatrixInputDefinition;

        public UserDefinedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {

            foreach (AnalysisInputDefinition analysisInputDefinition in definition.RequiredInputDefinitions)
            {
                _analysisMatrixInputDefinition = analysisInputDefinition as AnalysisMatrixInputDefinition;
                if (_analysisMatrixInputDefinition != null)
                {
                    // Evaluation method for all matrix inputs are the same.
                    break;
                }
            }

            List<AnalysisInputDefinition> a = definition.RequiredInputDefinitions;
            AnalysisInputDefinition b = a[0];

        }
        internal UserDefinedStep(AnalysisModel model)
            : base(model)
        {
        }

        protected override void GuessStartParameters()
        {
        }

        protected bool doAnalysisLinear()
        {
            AnalysisMatrixInputData inputData = MatrixInputData;
            AnalysisUserEquation firstEquation = inputData.CompiledEquations[0];
            String firstEquationText = firstEquation.EquationText;
            // Only equations UDESvdLsq accepts for the model's type id take this path; false tells
            // callers to use another method.
            if (UDESvdLsq.IsLsqEquation(firstEquationText, _model.OriginalTypeId))
            {
                UDESvdLsq lsq = new UDESvdLsq(firstEquationText, _model.OriginalTypeId);
                if (lsq.BuildTerms())
                {
                    // matrix[0] feeds the design matrix and matrix[1] is the target vector.
                    TAVector q = matrix[0];
                    TAVector t = matrix[1];
                    TAMatrix X = lsq.BuildFitMatrix(q);
                    // Solves X a = t as a = V S^-1 U^T t, the SVD pseudo-inverse solution.
                    Polynomial.SingularValueDecomposition solver = new Polynomial.SingularValueDecomposition(X);
                    TAMatrix U1 = TAMatrix.Transpose(solver.U);
                    TAVector UTt = U1 * t;
                    TAVector b = UTt / solver.S;
                    TAVector a = solver.V * b;
                    // Maps each solved coefficient to the model parameter index given by
                    // CoeffList.
                    List<int> CoeffInts = lsq.CoeffList;
                    for (int i = 0; i < a.Count; i++)
                    {
                        System.Diagnostics.Trace.WriteLine("c[" + (CoeffInts[i]).ToString() + "] = " + a[i].ToString());
                        _model.Parameters[CoeffInts[i]].OutputValue = a[i];
                    }
                }
                // Runs whenever the equation is recognized, even if BuildTerms fails, in which
                // case the parameters keep their current values.
                GenerateTheoreticalCurve();
                UpdateProgressIndicators(CalculateStandardError());
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void DetectAnalysisSolutionMethod()
        {
            if (!doAnalysisLinear()) base.DoAnalysis();
        }

        protected override void DoAnalysis()
        {
            if (_analysisMatrixInputDefinition != null)
            {
                // LinearLeastSquares calls only the linear path and ignores its result; Detect
                // tries it and falls back to the base analysis.
                switch (_analysisMatrixInputDefinition.EvaluationMethod)
                {
                    case EvaluationMethod.LinearLeastSquares:
                        doAnalysisLinear();
                        break;
                    case EvaluationMethod.NonLinearMinimization:
                        base.DoAnalysis();
                        break;
                    case EvaluationMethod.Detect:
                        DetectAnalysisSolutionMethod();
                        break;
                }
            }
            else
            {
                // Without a matrix input definition the step behaves as Detect.
                if (!doAnalysisLinear()) base.DoAnalysis();
            }

        }

        public override void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData inputData = MatrixInputData;

            if (inputData != null)
            {
                IAnalyseableViewAxis XAxis = inputData.GraphAxes[0];
                Guid XVar = inputData.Variables[0];
                IAnalyseableViewAxis YAxis = inputData.GraphAxes[1];
                Guid YVar = inputData.Variables[1];
                AnalysisMatrix outputMatrix = inputData.OutputData[0];
                int numCompiledEquations = inputData.CompiledEquations.Count;

                int i;

                int numParameters = Parameters.Count;

                // Parameter i is set as variable i in every equation, so parameter order must
                // match the equations' variable numbering.
                for (i = 0; i < numParameters; i++)
                {
                    for (int ix = 0; ix < numCompiledEquations; ix++)
                    {
                        inputData.CompiledEquations[ix].SetVariable(i, Parameters[i].OutputValue);
                    }
                }

                int rowCount = outputMatrix.RowCount;
                // Each row's x is converted from base to display units before evaluation, and the
                // result is converted back to base units, so the equations work in the units shown
                // on the axes.
                for (int rx = 0; rx < rowCount; rx++)
                {
                    for (int ex = 0; ex < numCompiledEquations; ex++)
                    {
                        double xValue = outputMatrix[rx, 0];
                        xValue = XAxis.BaseValueToDisplayValue(xValue, XVar);
                        inputData.CompiledEquations[ex].SetX(xValue);
                        double yValue = inputData.CompiledEquations[ex].Evaluate();
                        yValue = YAxis.DisplayValueToBaseValue(yValue, YVar);
                        // Equation ex writes column 1 + ex; for example, two equations fill
                        // columns 1 and 2.
                        outputMatrix[rx, (1 + ex)] = yValue;
                    }
                }
            }
        }
    }
}

/*
 * Fits a polynomial whose term count is held in the first input parameter and kept between 1 and
 * 8; that count decides how many coefficients are fitted and shown. DoAnalysis tries a direct
 * polynomial fit first, stepping down in term count until the first coefficient is finite, and
 * hands over to the base analysis when that cannot work. GuessStartParameters seeds free
 * coefficients from the same kind of fit, and GenerateTheoreticalCurve evaluates p0 + p1 x + p2
 * x^2 + ... over the output rows.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class PolynomialStep : RheologyWizardStep
    {
        const int NumberOfTermsIndex = 0;

        /// <summary>
        /// Reads and writes the term count through the SuperValue behind the first input parameter.
        /// </summary>
        public int NumberOfTerms
        {
            get { return (InputParameters[NumberOfTermsIndex].Scalar as SuperValue).GetInt(); }
            set { (InputParameters[NumberOfTermsIndex].Scalar as SuperValue).SetValue(value); }
        }

        public PolynomialStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            (InputParameters[NumberOfTermsIndex].Scalar as SuperValue).SuperValueChanged += new System.EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
            SetTermVisibility();
        }

        private void Scalar_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Out-of-range values are written back clamped to 1 or 8; visibility is refreshed here
            // only on the in-range branch.
            if (NumberOfTerms < 1)
            {
                NumberOfTerms = 1;
            }
            else if (NumberOfTerms > 8)
            {
                NumberOfTerms = 8;
            }
            else
            {
                SetTermVisibility();
            }

        }

        protected override void DoAnalysis()
        {
            // Indices of parameters locked at exactly 0, handed to Polynomial with the fit.
            List<int> locked = new List<int>();

            //can only do straight analysis if all parameters are either free or locked to zero

            bool canDoPolynomial = true;
            for (int ii = 0; ii < Parameters.Count; ii++)
            {
                if (Parameters[ii].IsLocked)
                {
                    if (Parameters[ii].InputValue == 0)
                    {
                        locked.Add(ii);
                    }
                    else
                    {
                        // Any such parameter sends the step to base.DoAnalysis below.
                        canDoPolynomial = false;
                    }
                }
            }

            bool analysisDone = false;

            if (Parameters.NoneLocked || canDoPolynomial)
            {
                // Tries fewer terms while the leading coefficient is NaN or infinite, stopping at
                // 1; the term count is capped at the number of rows.
                for (int ii = NumberOfTerms; ii >= 1 && !analysisDone; ii--)
                {
                    // Example: NumberOfTerms 4 with 3 rows first fits 3 terms.
                    Polynomial polynomial = new Polynomial(matrix, 0, 1, System.Math.Min(ii, matrix.RowCount), locked);

                    if (!double.IsNaN(polynomial.Coefficients[0]) && !double.IsInfinity(polynomial.Coefficients[0]))
                    {
                        // The fitted coefficients fill the parameters that are not locked, in
                        // order.
                        Parameters.SetNonLockedOutput(polynomial.Coefficients);

                        GenerateTheoreticalCurve();

                        UpdateProgressIndicators(CalculateStandardError());

                        analysisDone = true;
                    }
                }
            }

            if (!analysisDone)
            {
                base.DoAnalysis();
            }

        }

        protected override void GuessStartParameters()
        {
            int count = NumberOfTerms;
            Polynomial polynomial = new Polynomial(matrix, 0, 1, count);

            var parameters = polynomial.Coefficients;
            for (int ii = 0; ii < count; ii++)
            {
                if (Parameters[ii].IsFree)
                {
                    // A NaN or infinite coefficient becomes 1 so the search starts from a finite
                    // value; locked parameters keep their values.
                    Parameters[ii].OutputValue = (double.IsNaN(parameters[ii]) || double.IsInfinity(parameters[ii])) ? 1 : parameters[ii];
                }
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            int termCount = NumberOfTerms;
            int pointCount = outputMatrix.RowCount;

            for (int i = 0; i < pointCount; i++)
            {
                double oldX = outputMatrix[i, 0];
                double newY = Parameters[0].OutputValue;
                for (int ii = 1; ii < termCount; ii++)
                {
                    // Example: 3 terms with parameters 1, 2, 3 at x = 2 give 1 + 4 + 12 = 17;
                    // parameters at or beyond the term count are ignored.
                    newY += Parameters[ii].OutputValue * System.Math.Pow(oldX, ii);
                }
                outputMatrix[i, 1] = newY;
            }
        }

        void SetTermVisibility()
        {
            int termCount = NumberOfTerms;
            for (int ii = 0, count = Parameters.Count; ii < count; ii++)
            {
                // Example: 3 terms show parameters 0 to 2 and hide the rest.
                Parameters[ii].Scalar.Visible = termCount > ii;
            }

            if (_model.LabelVisibilityWatcher != null)                             // Later, when serializaing, the watcher can be missing
            {
                // Labels are rebuilt to match the new visibility before the watcher is notified.
                CreateLabelVisibility();
                _model.LabelVisibilityWatcher.VisibilityChanged();
            }
        }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // Created on first access and cached.
            get { return inputParametersForm ?? (inputParametersForm = new PolynomialInputParametersForm(_model as PolynomialModel)); }
        }
    }
}

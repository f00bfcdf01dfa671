/*
 * Computes first or second derivatives of column 1 against column 0 of an analysis matrix. It uses
 * one of three techniques: central differences, a cubic spline, or a slope fitted by least squares
 * over a sliding window. DoAnalysis runs it on the step's own input and output data, and Go runs
 * it on matrices passed in directly. Second derivatives from differences or windows are produced
 * by applying the first-derivative pass twice. PostAnalysis then tags each output point with the
 * number of the input point it came from.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models
{
  public class DerivativeStep : AnalysisStep
  {
    /// <summary>
    /// Meaning depends on WindowType: a percent of the x range, a width in x units, or a point
    /// count in fixed mode.
    /// </summary>
    public double Window { get; set; }
    public DerivativeAndSmoothingWindowType WindowType = DerivativeAndSmoothingWindowType.Percent;
    public DerivativeTechnique Technique = DerivativeTechnique.CubicSpline;
    public DerivativeType Type = DerivativeType.Derivative;

    public DerivativeStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
    {
    }

    protected override void DoAnalysis()
    {
      AnalysisMatrixInputData data = MatrixInputData;
      var inputMatrix = data.InputData[0];
      var outputMatrix = data.OutputData[0];

      if (Technique == DerivativeTechnique.CentralDifference)
      {
        if (inputMatrix.RowCount < 2)
          return;
        if (Type == DerivativeType.Derivative)
        {
          DoCentralDifference(inputMatrix, outputMatrix);
        }
        else
        {
          // The second pass reads x from column 0 of the temporary matrix, so the temporary is
          // copied from the output, which must already carry the x values.
          AnalysisMatrix _st = new AnalysisMatrix();
          _st.CopyFrom(outputMatrix);
          DoCentralDifference(inputMatrix, _st);
          DoCentralDifference(_st, outputMatrix);
        }
      }
      else if (Technique == DerivativeTechnique.CubicSpline)
      {
        DoCubicSpline(inputMatrix, outputMatrix);
      }
      else if (Technique == DerivativeTechnique.LeastSquaresWindow)
      {
        if (Type == DerivativeType.Derivative)
        {
          DoLeastSquaresWindow(inputMatrix, outputMatrix);
        }
        else
        {
          AnalysisMatrix _st = new AnalysisMatrix();
          _st.CopyFrom(outputMatrix);
          DoLeastSquaresWindow(inputMatrix, _st);
          DoLeastSquaresWindow(_st, outputMatrix);
        }
      }
    }

    internal void Go(TAMatrix inputMatrix, TAMatrix outputMatrix)
    {
      // This guard covers every technique, whereas DoAnalysis checks the row count only for
      // central differences.
      if (inputMatrix.RowCount < 2)
        return;

      if (Technique == DerivativeTechnique.CentralDifference)
      {
        if (Type == DerivativeType.Derivative)
        {
          DoCentralDifference(inputMatrix, outputMatrix);
        }
        else
        {
          AnalysisMatrix _st = new AnalysisMatrix();
          _st.CopyFrom(outputMatrix);
          DoCentralDifference(inputMatrix, _st);
          DoCentralDifference(_st, outputMatrix);
        }
      }
      else if (Technique == DerivativeTechnique.CubicSpline)
      {
        DoCubicSpline(inputMatrix, outputMatrix);
      }
      else if (Technique == DerivativeTechnique.LeastSquaresWindow)
      {
        if (Type == DerivativeType.Derivative)
        {
          DoLeastSquaresWindow(inputMatrix, outputMatrix);
        }
        else
        {
          AnalysisMatrix _st = new AnalysisMatrix();
          _st.CopyFrom(outputMatrix);
          DoLeastSquaresWindow(inputMatrix, _st);
          DoLeastSquaresWindow(_st, outputMatrix);
        }
      }
    }

    private void DoCentralDifference(TAMatrix inputMatrix, TAMatrix outputMatrix)
    {
      int rows = inputMatrix.RowCount;

      // With two rows, one slope is shared by both. For example, (0,1) and (2,5) give 2 at each
      // point.
      if (rows < 3)
      {
        double deriv;
        double a = inputMatrix [0, 0];
        double b = inputMatrix [0, 1];
        double c = inputMatrix [1, 0];
        double d = inputMatrix [1, 1];
        deriv = (d - b) / (c - a);
        outputMatrix [0, 1] = deriv;
        outputMatrix [1, 1] = deriv;
      }
      else
      {
        double deriv;
        double x1, y1, x2, y2;

        // Do central portion of the curve.
        for (int row = 1; row < rows - 1; row++)
        {
          x1 = inputMatrix [row - 1, 0];
          y1 = inputMatrix [row - 1, 1];
          x2 = inputMatrix [row + 1, 0];
          y2 = inputMatrix [row + 1, 1];

          deriv = (y2 - y1) / (x2 - x1);
          outputMatrix [row, 1] = deriv;
        }

        // Do first point
        double y0 = inputMatrix [0, 1];
        y1 = inputMatrix [1, 1];
        y2 = inputMatrix [2, 1];
        x1 = inputMatrix [0, 0];
        x2 = inputMatrix [2, 0];
        // This is the three-point one-sided formula, since x2 − x1 equals 2h for evenly spaced x.
        // For y = x² at x = 0, 1, 2 it gives (0 + 4 − 4) / 2 = 0, the exact slope. Equal x values
        // make the result infinite or NaN.
        deriv = (-3 * y0 + 4 * y1 - y2) / (x2 - x1);
        outputMatrix [0, 1] = deriv;

        // Do last point.
        y0 = inputMatrix [rows - 3, 1];
        y1 = inputMatrix [rows - 2, 1];
        y2 = inputMatrix [rows - 1, 1];
        x1 = inputMatrix [rows - 3, 0];
        x2 = inputMatrix [rows - 1, 0];
        // The mirrored formula, for the same data, gives (0 − 4 + 12) / 2 = 4 at x = 2.
        deriv = (y0 - 4 * y1 + 3 * y2) / (x2 - x1);
        outputMatrix [rows - 1, 1] = deriv;
      }

    }

    private void DoCubicSpline(TAMatrix inputMatrix, TAMatrix outputMatrix)
    {
      CubicSpline spline = new CubicSpline(inputMatrix, 0, 1);

      if (spline.Succeeded)
      {
        // The spline supplies second derivatives directly, so no double pass is needed here.
        outputMatrix.CopyColumnFrom(1, Type == DerivativeType.Derivative
                                           ? spline.Derivatives
                                           : spline.SecondDerivatives);

      }
      else
      {
        // The error recorded here is what makes DerivativeModel.Go report failure.
        _model.Errors.Add(AnalysisErrorType.StepError, Resources.DerivativeFailure);
        TerminationReason = AnalysisStepTerminationReason.FatalError;
      }
    }

    private void DoLeastSquaresWindow(TAMatrix inputMatrix, TAMatrix outputMatrix)
    {
      DoLeastSquaresWindow(inputMatrix, outputMatrix, WindowType, Window);
    }

    public static void DoLeastSquaresWindow(TAMatrix inputMatrix, TAMatrix outputMatrix, DerivativeAndSmoothingWindowType WindowType, double Window, int xAxis = 0, int yAxis = 1)
    {
      if (WindowType == DerivativeAndSmoothingWindowType.Percent || WindowType == DerivativeAndSmoothingWindowType.X)
      {
        // Half-width in x units. For example, x running from 0 to 200 with a Window of 10 percent
        // gives (200 × 10 / 100) / 2 = 10. Descending x makes the width negative, and the else
        // branches flip every comparison to suit.
        double width = WindowType == DerivativeAndSmoothingWindowType.Percent
                         ? ((inputMatrix[inputMatrix.RowCount - 1, xAxis] - inputMatrix[0, xAxis]) * Window / 100) / 2
                         : Window / 2;

        Statistics lsm = new Statistics();
        int leftIndex = 0;
        double left = inputMatrix[0, xAxis];
        double leftValue = inputMatrix[0, yAxis];
        lsm.AddPoint(left, leftValue);

        int rightIndex = 0;
        for (int rows = inputMatrix.RowCount, row = 0; row < rows; row++)
        {
          double val = inputMatrix[row, xAxis];

          if (width > 0)
          {
            // Points more than the half-width behind the current x are dropped, but at least two
            // always remain in the fit.
            while ((val - left) > width && lsm.Count > 2)
            {
              lsm.RemovePoint(left, leftValue);
              leftIndex++;
              left = inputMatrix[leftIndex, xAxis];
              leftValue = inputMatrix[leftIndex, yAxis];
            }
          }
          else
          {
            while ((val - left) < width && lsm.Count > 2)
            {
              lsm.RemovePoint(left, leftValue);
              leftIndex++;
              left = inputMatrix[leftIndex, xAxis];
              leftValue = inputMatrix[leftIndex, yAxis];
            }
          }

          bool added;
          do
          {
            added = false;
            if (rightIndex < rows - 1)
            {
              double right = inputMatrix[rightIndex + 1, xAxis];
              if (width > 0)
              {
                // Points within the half-width ahead are added, or any point if the fit holds one
                // or fewer. For example, with x = 0, 1, 2, … and a width of 1.5, row 5 fits x 4, 5
                // and 6.
                if ((right - val) < width || lsm.Count <= 1)
                {
                  rightIndex++;
                  double rightt = right;
                  double rightValue = inputMatrix[rightIndex, yAxis];

                  lsm.AddPoint(rightt, rightValue);
                  added = true;

                }
              }
              else
              {
                if ((right - val) > width || lsm.Count <= 1)
                {
                  rightIndex++;
                  double rightt = right;
                  double rightValue = inputMatrix[rightIndex, yAxis];

                  lsm.AddPoint(rightt, rightValue);
                  added = true;
                }
              }
            }
          } while (added);

          double deriv = lsm.Slope;
          // The slope is always written to column 1, whatever yAxis is.
          outputMatrix[row, 1] = deriv;


          // Every 1000 rows the running sums are rebuilt from exactly the points now in the
          // window, instead of a long chain of additions and removals.
          if (row % 1000 == 0 && row > 0)
          {
            lsm = new Statistics();

            for (int indx = leftIndex; indx <= rightIndex; indx++)
            {
              lsm.AddPoint(inputMatrix[indx, xAxis], inputMatrix[indx, yAxis]);
            }
          }
        }
      }
      else
      {
        // Fixed mode counts rows. For example, a Window of 7 gives 3 rows on each side, seven
        // points in all, with fewer points near the ends.
        int width = (int)(Window / 2);

        Statistics lsm = new Statistics();
        int leftIndex = 0;
        double left = inputMatrix[0, xAxis];
        double leftValue = inputMatrix[0, yAxis];
        lsm.AddPoint(left, leftValue);

        int rightIndex = 0;
        for (int rows = inputMatrix.RowCount, row = 0; row < rows; row++)
        {
          while ((row - leftIndex) > width)
          {
            lsm.RemovePoint(left, leftValue);
            leftIndex++;
            left = inputMatrix[leftIndex, xAxis];
            leftValue = inputMatrix[leftIndex, yAxis];
          }

          bool added;
          do
          {
            added = false;
            if (rightIndex < rows - 1)
            {
              double right = inputMatrix[rightIndex + 1, xAxis];
              if ((rightIndex + 1 - row) <= width)
              {
                rightIndex++;
                double rightt = right;
                double rightValue = inputMatrix[rightIndex, yAxis];

                lsm.AddPoint(rightt, rightValue);
                added = true;

              }
            }
          } while (added);

          double deriv = lsm.Slope;
          outputMatrix[row, 1] = deriv;


          if (row % 1000 == 0 && row > 0)
          {
            lsm = new Statistics();

            for (int indx = leftIndex; indx <= rightIndex; indx++)
            {
              lsm.AddPoint(inputMatrix[indx, xAxis], inputMatrix[indx, yAxis]);
            }
          }
        }
      }
    }

    protected override void PostAnalysis()
    {
      base.PostAnalysis();

      AnalysisMatrixInputData data = MatrixInputData;
      IResultsZone outputZone = data.OutputZones [0];

      // Adds OriginalPointNumber to the first output zone and fills each row with the matching
      // input point number, after the base class has finished its own processing.
      outputZone.Matrix.AddVariable(AnalysisVariableConstants.OriginalPointNumber);

      for (int rows = outputZone.Matrix.PointCount, row = 0; row < rows; row++)
      {
        outputZone.Matrix.SetValue(AnalysisVariableConstants.OriginalPointNumber, row,
                            data.InputDataPointNumbers [0] [row], FromExperiment.Yes);
      }
    }
  }
}

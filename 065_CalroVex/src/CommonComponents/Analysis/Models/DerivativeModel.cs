/*
 * Analysis model built from derivative steps. Its properties read and write the settings of the
 * first step. Go lets a caller run that step directly on a results matrix. Go collects the usable
 * points into a three-column matrix of x, y and source row index, with log scaling applied if
 * requested. It differentiates a copy of that matrix and returns a new zone holding the derivative
 * and the original point numbers, but only when the model recorded no errors.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
  public class DerivativeModel : AnalysisModel
  {
    public DerivativeModel(AnalysisModelDefinition definition) : base(definition)
    {
    }

    protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
    {
      return new DerivativeStep(this, stepDefinition);
    }

    /// <summary>
    /// Each property forwards to Steps[0]. CreateStep only builds DerivativeStep instances, so the
    /// cast holds for steps created that way.
    /// </summary>
    public DerivativeType DerivativeType
    {
      get { return ((DerivativeStep)Steps [0]).Type; }
      set { ((DerivativeStep)Steps [0]).Type = value; }
    }

    public DerivativeTechnique DerivativeTechnique
    {
      get { return ((DerivativeStep)Steps [0]).Technique; }
      set { ((DerivativeStep)Steps [0]).Technique = value; }
    }

    public DerivativeAndSmoothingWindowType WindowType
    {
      get { return ((DerivativeStep)Steps [0]).WindowType; }
      set { ((DerivativeStep)Steps [0]).WindowType = value; }
    }

    public double Window
    {
      get { return ((DerivativeStep)Steps [0]).Window; }
      set { ((DerivativeStep)Steps [0]).Window = value; }
    }

    // This function should be called only by the unit test functions to perform a Derivative of the results
    // returns false if there were errors, else true.
    public bool Go(ResultsMatrix matrix, Guid yVariableId, Guid xVariableId, bool yLog, LogBase yLogBase, bool xLog, LogBase xLogBase, int startPoint, IVariablePreferences preferences, out IResultsZone outputZone)
    {
      bool success = false;
      outputZone = null;

      // Every read of the matrix happens inside this scope, which is disposed on every exit,
      // including the early return for an unknown variable.
      using (Transaction.On(matrix))
      {
        Variable yVariable = VariablesManager.Instance.FindVariable(yVariableId);
        Variable xVariable = VariablesManager.Instance.FindVariable(xVariableId);

        if (xVariable == null || yVariable == null)
          return false;

        Guid[] variableIds = { xVariableId, yVariableId };
        Variable[] variableTypes = { xVariable, yVariable };

        int matrixRows = matrix.PointCount;

        AnalysisMatrix inputMatrix = new AnalysisMatrix(matrix.PointCount, 3);

        int varIdLength = variableIds.Length;
        int k = 0;

        // A row is used only if it is not flagged for recalculation and both its x and y values
        // are visible and not NaN. Accepted values are converted to display units.
        for (int i = startPoint; i < matrixRows; i++)
        {
          //If the point isn't a recalc point
          if (!matrix.GetPointFlag(i, ResultsPointStoredFlags.RecalcData))
          {
            bool valid = true;
            for (int l = 0; l < variableTypes.Length; l++)
            {
              if (matrix.GetValueHidden(variableIds[l], i))
              {
                valid = false;
              }
              else
              {
                double value = matrix.GetDouble(variableIds[l], i);
                if (double.IsNaN(value))
                {
                  valid = false;
                }
                else
                {

                  value = variableTypes[l].ConvertToDisplay(value, preferences);

                  // A rejected row may leave a value written at row k. Because k does not advance,
                  // the next accepted row overwrites it.
                  inputMatrix[k, l] = value;
                }
              }
            }
            if (valid)
            {

              // Column 2 records the source row. For example, with startPoint 1 and a hidden value
              // at row 3 of five, rows 1, 2 and 4 are kept, and column 2 holds 1, 2 and 4.
              inputMatrix [k, varIdLength] = i;
              k++;
            }
          }
        }


        if (k < matrixRows)
          inputMatrix.RowCount = k;

        if (xLog)
        {
          if (xLogBase == LogBase.Base10)
          {
            inputMatrix.Log10Column(0);
          }
          else
          {
            inputMatrix.LogColumn(0);
          }
        }

        if (yLog)
        {
          if (yLogBase == LogBase.Base10)
          {
            inputMatrix.Log10Column(1);
          }
          else
          {
            inputMatrix.LogColumn(1);
          }
        }

        // The step writes only column 1 of gateMatrix, so x and the source rows survive. With
        // fewer than two rows the step writes nothing, and column 1 keeps the copied y values.
        AnalysisMatrix gateMatrix = new AnalysisMatrix();
        gateMatrix.CopyFrom(inputMatrix);
        ((DerivativeStep)Steps [0]).Go(inputMatrix, gateMatrix);

        // Errors collects failures from the step, such as a failed cubic spline.
        success = Errors.Count == 0;

        if (success)
        {
          outputZone = new ResultsZone();

          outputZone.Matrix.AddVariable(yVariableId);
          outputZone.Matrix.AddVariable(AnalysisVariableConstants.OriginalPointNumber);

          if (gateMatrix.RowCount > 0)
          {
            outputZone.Matrix.AddPoint(gateMatrix.RowCount);

            for (int indx = 0; indx < gateMatrix.RowCount; indx++)
            {
              outputZone.Matrix.SetValue(yVariableId, indx, gateMatrix [indx, 1],
                                                     FromExperiment.No);
              outputZone.Matrix.SetValue(AnalysisVariableConstants.OriginalPointNumber,
                                                     indx, gateMatrix [indx, 2],
                                                     FromExperiment.No);
            }
          }
        }
      }

      return success;
    }
  }
}

/*
 * Finds parameter values that minimise a client's standard error with a downhill simplex over the
 * client's non-fixed parameters. The simplex is a matrix with one column per vertex, and Sort
 * keeps those columns ordered by error so column 0 is the best vertex and the last column the
 * worst. Each MinimiseStep replaces the worst vertex by reflecting, expanding or contracting it,
 * or shrinks the whole simplex. Minimize repeats this until iterations run out, the vertices
 * converge, progress stalls, or the client reports acceptance or abort. It then writes the best
 * vertex back to the client.
 */
using System;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis
{ 
  //  Simplex Technique for Calculating function minimum solution
  //  Procedure taken from; "Numerical Recipes in C, 2nd Edition" page 408
  //  Extended to support variable column matrices (_dimensionCount)
  //  
  public class Simplex
  { 
    /// <summary>
    /// Reflection coefficient: the reflected point is as far past the centroid as the worst point
    /// lies before it.
    /// </summary>
    private const double Alpha = 1.0; 
    private const double Beta = 0.5; 
    /// <summary>
    /// Expansion uses Gamma with -Beta, giving 1.5r - 0.5c, which is 1.5 times the reflection's
    /// distance from the centroid.
    /// </summary>
    private const double Gamma = 1.5; 
    /// <summary>
    /// Largest summed absolute difference allowed between any vertex and the best one before the
    /// search counts as converged.
    /// </summary>
    private const double TerminalLimit = 1e-8; 
    private const int MaxIterations = 10000;

    private TAVector _centroid;
    private TAMatrix _vertices;
    private TAVector _lowPoint;
    private TAVector _vertexError;
    private int _dimensionCount;
 
    /// <summary>
    /// Two-slot ring of best-error samples taken every CheckForStuckEvery iterations; the newest
    /// and oldest indices advance together.
    /// </summary>
    private double[] _stuckQueue;
    private int _stuckNewest;
    private int _stuckOldest;   
    private const int StuckQueueLength = 2;
    private const int CheckForStuckEvery = 200;
    private const int StartCheckingForStuckAfter = 400;
   
    private readonly ISimplexClient _step;

    private TAVector HighPoint
    {
      get { return _vertices[_vertices.ColumnCount - 1]; }
      set { _vertices[_vertices.ColumnCount - 1] = value; }
    }

    private double HighPointError
    {
      get { return _vertexError[_vertexError.Count - 1]; }
      set { _vertexError[_vertexError.Count - 1] = value; }
    }

    /// <summary>
    /// Measures the largest L1 distance from vertex 0 to any other vertex. For example, vertices
    /// (1,1), (1,1.000000005) and (1.000000002,1) give a largest distance of 5e-9, which is within
    /// the limit.
    /// </summary>
    private bool TerminalLimitAchieved
    {
      get
      {
        double minError = 0;
        int rowCount = _vertices.RowCount;
        for (int i = 1, c = _vertices.ColumnCount; i < c; i++)
        {
          double error = 0;
          for (int j = 0; j < rowCount; j++)
          {
            double a1 = _vertices[j, i];
            double a2 = _vertices[j, 0];
            error += Math.Abs(a1 - a2);
          }
          if (error > minError)
          {
            minError = error;
          }
        }
        return minError <= TerminalLimit;
      }
    }

    private bool MaxIterationsExceeded
    {
      get { return _step.Iterations > MaxIterations; }
    }

    /// <summary>
    /// Reading this property advances the ring whenever Iterations is a multiple of 200, so each
    /// read has a side effect. Minimize reads it at most once per pass, and only when convergence
    /// was not reached. After iteration 400 it compares the current best error with the one from
    /// 200 iterations earlier. For example, 1.00005 against 1.0 is a ratio under 1.0001, so the
    /// search counts as stuck.
    /// </summary>
    private bool IsStuck
    {
      get
      {        
        bool stuck = false;
        int iter = _step.Iterations;
        if(iter % CheckForStuckEvery == 0)
        {
          _stuckNewest = (_stuckNewest + 1) % StuckQueueLength;
          _stuckOldest = (_stuckOldest + 1) % StuckQueueLength;
          _stuckQueue[_stuckNewest] = _vertexError[0];
          if (iter > StartCheckingForStuckAfter)
          {
            double oldestError = _stuckQueue[_stuckOldest];
            double newestError = _stuckQueue[_stuckNewest];                                                                        
            const double factor = 1.0001;
            if( ((oldestError/newestError) < factor) || (double.IsInfinity(oldestError) && double.IsInfinity(newestError)) )
            {
                stuck = true;
            }
          }          
        }
        return stuck;
      }
    }    
    
    public Simplex(ISimplexClient step)
    {
      _step = step;
    }

    /// <summary>
    /// Every trial vertex is scored by regenerating the client's curve with those constants and
    /// then asking for its standard error, so the client's curve always reflects the last vertex
    /// scored.
    /// </summary>
    private double GetStandardError(TAVector modelConstants)
    {
      _step.GenerateTheoreticalCurve(modelConstants);
      return _step.CalculateStandardError();
    }

    private void SetHighPoint(TAVector highPoint, double error)
    {
      HighPoint = highPoint;
      HighPointError = error;
    }

    /// <summary>
    /// Averages every vertex except the worst one, which sits in the last column. For example, with
    /// 2 parameters there are 3 columns, and the centroid is the mean of columns 0 and 1.
    /// </summary>
    private void CalculateCentroid()
    {
      for (int rows = _vertices.RowCount, columnMinusOne = _vertices.ColumnCount, row = 0; row < rows; row++)
      {
        _centroid[row] = 0.0;
        for (int column = 0; column < columnMinusOne - 1; column++)
        {
          _centroid[row] += _vertices[row, column];
        }
        _centroid[row] /= (columnMinusOne - 1);
      }
    }

    private TAVector Expand(TAVector reflection)
    {
      TAVector pointExpand = Gamma * reflection + (-Beta) * _centroid;
      CheckVertex(pointExpand);
      return pointExpand;
    }

    private TAVector Reflect(TAVector highPoint)
    {
      TAVector pointReflect = (2.0 * _centroid - Alpha * highPoint);
      CheckVertex(pointReflect);
      return pointReflect; 
    }

    /// <summary>
    /// Override point called on every trial vertex before it is scored, and on the starting
    /// parameters; the base class does nothing.
    /// </summary>
    protected virtual void CheckVertex(TAVector vertex)
    { 
    }

    private TAVector ContractPoint(TAVector highestPoint)
    { 
      TAVector pointContract = Beta * highestPoint + Beta * _centroid;
      CheckVertex(pointContract);
      return pointContract; 
    }

    /// <summary>
    /// Shrinks vertices 1 to count-2 halfway towards the best vertex; the best and the worst
    /// columns are left for the caller.
    /// </summary>
    private void Contract()
    { 
      for (int i = 1, c = _vertices.ColumnCount; i < (c - 1); i++)
      { 
        TAVector pointi = 0.5 * (_lowPoint + _vertices[i]); 
        _vertices[i] = pointi; 
      } 
    }

    private bool DoSmallestPoint(TAVector reflectedPoint)
    { 
      TAVector pointExpand = Expand(reflectedPoint); 
      double errorExpand = GetStandardError(pointExpand);
      // The expansion is kept only when it beats the current best error; otherwise the caller
      // keeps the reflection.
      if (errorExpand < _vertexError[0])
      { 
        SetHighPoint(pointExpand, errorExpand); 
        return true; 
      }
      return false;
    }

    /// <summary>
    /// The reflection is acceptable when it is no worse than the second-worst vertex, which is
    /// index Count-2 after sorting.
    /// </summary>
    private bool DoMediumPoint(double reflectedError)
    { 
      int mediumIndex = _vertexError.Count - 2; 
      return reflectedError <= _vertexError[mediumIndex];
    }
      
    private void DoHighestPoint(TAVector reflectedPoint, double reflectedError)
    { 
      // Contracts from whichever of the reflection and the worst point has the lower error.
      TAVector pointContract = ContractPoint(reflectedError < HighPointError ? reflectedPoint : HighPoint);
      double errorContract = GetStandardError(pointContract);
      if (errorContract < _vertexError[_vertexError.Count - 2])
      { 
        SetHighPoint(pointContract, errorContract); 
      }
      else
      { 
        // When contraction fails, the middle vertices are shrunk and rescored. The worst vertex is
        // then replaced by the midpoint between the best and the worst, and that replacement is
        // scored.
        Contract();
        for (int i = 1, c = _vertices.ColumnCount; i < (c - 1); i++)
        { 
          _vertexError[i] = GetStandardError(_vertices[i]); 
        }
        TAVector centroid = (_vertices[0] + _vertices[_vertices.ColumnCount - 1]) / 2.0; 
        SetHighPoint(centroid, GetStandardError(centroid)); 
        _vertices[_vertices.ColumnCount - 1] = centroid;
      } 
    }

    /// <summary>
    /// Reflects the worst vertex through the centroid. A reflection better than the best vertex
    /// leads to an expansion attempt; a reflection worse than the second-worst leads to
    /// contraction. In every other case the reflection replaces the worst vertex. Sort then
    /// restores the best-to-worst column order.
    /// </summary>
    private void MinimiseStep()
    { 
      CalculateCentroid();
      _lowPoint = _vertices[0];
      TAVector pointReflect = Reflect(HighPoint);
      double errorReflect = GetStandardError(pointReflect);
      if (errorReflect < _vertexError[0])
      { 
        if (DoSmallestPoint(pointReflect))
        {
          Sort();
          return; 
        } 
      }
      else
      { 
        if (!DoMediumPoint(errorReflect))
        { 
          DoHighestPoint(pointReflect, errorReflect);
          Sort(); 
          return; 
        } 
      }

  	  // Reached when the reflection lies between the best and second-worst errors, or when it beat
  	  // the best but the expansion did not.
  	  SetHighPoint(pointReflect, errorReflect); 
      Sort(); 
    }

    public void Minimize()
    {
      InitStuckQueue();
      InitialiseVectors();
      Sort();
      // The counter is reset here and advanced by the client in UpdateProgressIndicators, which
      // MaxIterationsExceeded and IsStuck both read.
      _step.Iterations = 0; 
      bool terminateSimplex = false; 

      do
      { 
        MinimiseStep();
		
        _step.UpdateProgressIndicators(_vertexError[0]);
        if (MaxIterationsExceeded)
        {
          _step.TerminationReason = AnalysisStepTerminationReason.MaxIterationsExceeded;         
          terminateSimplex = true;
        }
        else if (TerminalLimitAchieved || IsStuck)
        {
          _step.TerminationReason = AnalysisStepTerminationReason.FinishedNormally;
          terminateSimplex = true;
        }
      }
      while (!(terminateSimplex || _step.Accepted || _step.Aborted));
      // After the loop, the client is left holding the best vertex, its curve and a final error
      // report.
      _step.SetNonFixedParameters(_vertices[0]);
      _step.GenerateTheoreticalCurve();
      _step.UpdateProgressIndicators(_step.CalculateStandardError());
    }


    /// <summary>
    /// Builds dimensionCount+1 vertices around the client's current parameters. Vertex 0 is 0.9
    /// times the parameters, and each vertex j+1 scales parameter j by 1.1, or sets it to 0.1 when
    /// it is zero. For example, (2,0) gives (1.8,0), (2.2,0) and (2,0.1).
    /// </summary>
    private void InitialiseVectors() 
    {
      _dimensionCount = _step.NonFixedParameterCount;
      _centroid = new TAVector(_dimensionCount);
      _vertices = new TAMatrix(_dimensionCount, _dimensionCount + 1);
      _lowPoint = new TAVector(_dimensionCount);
      _vertexError = new TAVector(_dimensionCount+1);

      TAVector v1 = _step.GetNonFixedParameters();
      CheckVertex(v1);
      _vertices[0] = 0.9*v1;
      _vertexError[0] = GetStandardError(_vertices[0]);
      
      for (int j = 0; j < _dimensionCount; j++)
      {
        TAVector v2 = new TAVector(v1);
        if (v2[j] != 0.0)
        {
          v2[j] *= 1.1;
        }
        else
        {
          v2[j] = 0.1;
        }
        _vertices[j + 1] = v2; 
        _vertexError[j + 1] = GetStandardError(v2); 
      } 
    }

    /// <summary>
    /// Bubble-sorts the errors in ascending order while tracking where each original column goes,
    /// then rearranges the vertex columns to match. The buffers hold 50 entries, so this covers up
    /// to 49 non-fixed parameters.
    /// </summary>
    private void Sort()
    {
      TAMatrix v = _vertices;
      TAVector e = _vertexError;
      int c = _dimensionCount;
      
      double[,] t = new double[50, 50];
      int i, j, k, s;

      int[] ix = new int[50];
      i = 0;
      for (; i < c + 1; i++) ix[i] = i;        // create an index array

      j = 0;
      for (; j < c; j++)
      {
        i = 0;
        for (; i < c - j; i++)
        {
          if (e[i] > e[i + 1])
          {
            double ti = e[i];
            e[i] = e[i + 1];
            e[i + 1] = ti;

            int iTemp = ix[i];
            ix[i] = ix[i + 1];
            ix[i + 1] = iTemp;
          }
        }
      }

      // sort the columns according to error first
      k = 0;
      for (; k <= c; k++)
      {
        s = 0;
        while (s < c)
        {
          t[s, k] = v[s, k];
          s++;
        }
      }

      int win;
      k = 0;
      for (; k <= c; k++)
      {
        win = ix[k];
        s = 0;
        for (; s < c; s++)
        {
          v[s, k] = t[s, win];
        }
      }
    }

    private void InitStuckQueue()
    {
      _stuckQueue = new double[StuckQueueLength];
      // Starting newest at -1 makes the first sample land in slot 0, with oldest then pointing at
      // slot 1.
      _stuckNewest = -1;
      _stuckOldest = 0;
    }
    
    }
}

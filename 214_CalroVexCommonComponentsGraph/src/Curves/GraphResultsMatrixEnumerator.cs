using System;
using System.Collections;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
  /// <summary>
  /// A graph curve enumerator to take the leg work out of iterating through the graph curves.
  /// </summary>
  class GraphResultsMatrixEnumerator : IEnumerator<IGraphResultsMatrix>
  {
    private readonly GraphResultsMatrixCollection _results;
    private int _position = -1;

    //Construct from a reference to the results collection...
    public GraphResultsMatrixEnumerator(GraphResultsMatrixCollection results)
    {
      _results = results;
    }

    /// <summary>
    /// Pass back the current array item.
    /// </summary>
    public IGraphResultsMatrix Current
    {
      get
      {
        try
        {
          // Reads the live collection by position with no snapshot, so removing curves while
          // enumerating can skip items or end early.
          return _results[_position];
        }
        catch (IndexOutOfRangeException)
        {
          // An out-of-range position, such as before the first MoveNext, is reported as
          // InvalidOperationException.
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    /// Pass back the current array item.
    /// </summary>
    object IEnumerator.Current
    {
      get
      {
        try
        {
          return _results[_position];
        }
        catch (IndexOutOfRangeException)
        {
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    /// Advance to the next array item.
    /// </summary>
    /// <returns></returns>
    public bool MoveNext()
    {
      CheckParameter.ForNull(_results, "The results must not be null");

      // The position keeps increasing past the end; only Reset returns it to -1.
      _position++;
      return (_position < _results.Count);
    }

    /// <summary>
    /// Reset back to the initial position, prior to the first index.
    /// </summary>
    public void Reset()
    {
      _position = -1;
    }

    #region IDisposable Members

    /// <summary>
    /// Dispose this object.
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }

    #endregion

  }
}

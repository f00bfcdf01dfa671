/*
 * Keeps an ordered list of cursors for one graph and creates each one as a GraphCursor bound to
 * the shared MainGraph. Every AddCursor overload goes through the private AddCursor, which appends
 * the cursor, tells the graph and then raises CursorAdded. The removal paths keep the same order:
 * graph notification, then CursorRemoved. Activation methods toggle the cursors' Active flags and
 * refresh the parent control when one exists. Serialization writes only a header and footer, so no
 * cursor data is stored or restored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

#region Using

using CalroVex.CommonComponents.General;

using CalroVex.Common.General.EAVDataFormat;

using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General;

using CalroVex.CommonComponents.Graph.Cursor;

using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.Utils.PropertyHandling;
#endregion


namespace CalroVex.CommonComponents.Graph.Cursor
{
  public class GraphCursors : IGraphCursors, IEnumerable, IWritable, ILegacyFormatReadable, IVersionable
  {
    #region Constructor

    /// <summary>
    /// mainGraph must not be null for any add, remove or activate call, because each of those
    /// dereferences it.
    /// </summary>
    public GraphCursors(MainGraph mainGraph)
    {
      _cursors = new List<IGraphCursor>();
      _mainGraph = mainGraph;
    }


    #endregion Constructor

    #region ObjectTypeIdAndVersion

    private const int ObjectVersion = 1;
    /// <summary>
    /// Passed with Version to FastSerializationReadHelper2 when reading and written into the header
    /// by Write.
    /// </summary>
    public short ObjectTypeId
    {
      get
      {
        return 8730;
      }
    }

    public byte Version
    {
      get
      {
        return ObjectVersion;
      }
    }
    #endregion ObjectTypeIdAndVersion

    #region Events

    /// <summary>
    /// Both events pass the affected cursor as sender and EventArgs.Empty as arguments.
    /// </summary>
    public event EventHandler CursorAdded;
    public event EventHandler CursorRemoved;

    #endregion events

    #region Public Methods

    /// <summary>
    /// All AddCursor overloads append at the end, so a new cursor's index equals the Count before
    /// the call.
    /// </summary>
    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex);
      AddCursor(newCursor);
      return newCursor;
    }
    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, int lengthRatio)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, lengthRatio);
      AddCursor(newCursor);
      return newCursor;
    }
    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition);
      AddCursor(newCursor);
      return newCursor;
    }
    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, int lengthRatio)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition, lengthRatio);
      AddCursor(newCursor);
      return newCursor;
    }
    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, Color color)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, color);
      AddCursor(newCursor);
      return newCursor;
    }

    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, int lengthRatio, Color color)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, lengthRatio, color);
      AddCursor(newCursor);
      return newCursor;
    }
    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, Color color)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition, color);
      AddCursor(newCursor);
      return newCursor;
    }

    public IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, int lengthRatio, Color color)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, xAxisIndex, yAxisIndex, xPosition, yPosition, lengthRatio, color);
      AddCursor(newCursor);
      return newCursor;
    }
    /// <summary>
    /// Hands the results matrix to the cursor; RemoveAllCursors(IGraphResultsMatrix) later matches
    /// cursors by their ResultsMatrix.
    /// </summary>
    public IGraphCursor AddCursor(GraphCursorStyles style, ResultsMatrix results, int xAxisIndex, int yAxisIndex, IVariableDisplay yVariable, double xPosition, double yPosition, Color color)
    {
      IGraphCursor newCursor = new GraphCursor(_mainGraph, style, results, xAxisIndex, yAxisIndex, yVariable, xPosition, yPosition, color);
      AddCursor(newCursor);
      return newCursor;
    }

    #region Remove

    /// <summary>
    /// Null cursors and cursors not in the list are ignored without raising events, and no control
    /// update is made here.
    /// </summary>
    public void RemoveCursor(IGraphCursor cursor)
    {
      if (cursor != null)
      {
        if (_cursors.Contains(cursor))
        {
          _cursors.Remove(cursor);
          _mainGraph.OnCursorRemoved(cursor);
          OnCursorRemoved(cursor);
        }
      }
    }

    /// <summary>
    /// Handlers run inside the foreach, so a handler that adds or removes cursors makes the List
    /// enumerator throw; the list is cleared only after the control update.
    /// </summary>
    public void RemoveAllCursors()
    {
      foreach (IGraphCursor cursor in _cursors)
      {
        _mainGraph.OnCursorRemoved(cursor);
        OnCursorRemoved(cursor);
      }

      if (_mainGraph.ParentControl != null)
      {
        _mainGraph.ParentControl.Update();
      }

      _cursors.Clear();
    }

    /// <summary>
    /// Matching uses == on IGraphResultsMatrix, which is reference equality, and the control is
    /// updated only when at least one cursor was removed.
    /// </summary>
    public void RemoveAllCursors(IGraphResultsMatrix resultsMatrix)
    {
      bool anythingRemoved = false;

      // remove backwards!
      for (int i = (_cursors.Count - 1); i >= 0; i--)
      {
        // Walking backwards keeps RemoveAt from shifting unvisited entries: with [A,B,C] where A
        // and B match, i=2 keeps C, i=1 removes B, i=0 removes A.
        IGraphCursor cursor = _cursors[i];
        if (cursor.ResultsMatrix == resultsMatrix)
        {
          // Notifications fire before RemoveAt, so handlers still find the cursor in the list.
          _mainGraph.OnCursorRemoved(cursor);
          OnCursorRemoved(cursor);
          _cursors.RemoveAt(i);
          anythingRemoved = true;
        }
      }

      if (anythingRemoved && _mainGraph.ParentControl != null)
      {
        _mainGraph.ParentControl.Update();
      }
    }

    #endregion Remove

    public bool Contains(IGraphCursor cursor)
    {
      return _cursors.Contains(cursor);
    }

    public int Indexof(IGraphCursor cursor)
    {
      return _cursors.IndexOf(cursor);
    }

    /// <summary>
    /// Skips null entries; cursorToActivate is set active even if it is not in the list, and it
    /// must not be null.
    /// </summary>
    public void ActivateCursor(IGraphCursor cursorToActivate)
    {
      foreach (IGraphCursor cursor in _cursors)
      {
        if (cursor != null)
        {
          if (cursor != cursorToActivate)
          {
            cursor.Active = false;
          }
        }
      }
      cursorToActivate.Active = true;
      if (_mainGraph.ParentControl != null)
      {
        _mainGraph.ParentControl.Update();
      }
    }

    /// <summary>
    /// Searches for the next cursor with the same Id, wrapping around: first after the start index,
    /// then from zero up to it. Example: [A(1),B(2),C(1),D(1)] starting at C activates and selects
    /// D, deactivates A and B, then deactivates C. Every other cursor ends inactive; if the start
    /// cursor is not in the list, nothing changes and no update runs.
    /// </summary>
    public void ActivateRelatedCursor(IGraphCursor startCursor)
    {
      CheckParameter.ForNull(startCursor);

      int startCursorIndex = Indexof(startCursor);
      if (startCursorIndex >= 0)
      {
        bool foundRelatedCursor = false;

        for (int index = (startCursorIndex + 1); index < _cursors.Count; index++)
        {
          if ((_cursors[index].Id == startCursor.Id) && !foundRelatedCursor)
          {
            // found a sibling
            _cursors[index].Active = true;
            // SelectObject receives null when the cursor is not a GraphBaseObject.
            _mainGraph.SelectObject(_cursors[index] as GraphBaseObject);
            foundRelatedCursor = true;
          }
          else
          {
            // deactivate all other cursors
            _cursors[index].Active = false;
          }
        }

        for (int index = 0; index < startCursorIndex; index++)
        {
          if ((_cursors[index].Id == startCursor.Id) && !foundRelatedCursor)
          {
            // found a sibling
            _cursors[index].Active = true;
            _mainGraph.SelectObject(_cursors[index] as GraphBaseObject);
            foundRelatedCursor = true;
          }
          else
          {
            // deactivate all other cursors
            _cursors[index].Active = false;
          }
        }

        // When no sibling exists, the start cursor keeps its current Active state.
        if (foundRelatedCursor)
        {
          // deactivate old cursor
          startCursor.Active = false;
        }

        // update view
        if (_mainGraph.ParentControl != null)
        {
          _mainGraph.ParentControl.Update();
        }
      }
    }
    #endregion Public Methods

    #region Enumerator

    /// <summary>
    /// Hands the live list to the enumerator, which reads it by index.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return new CursorsEnumerator(_cursors);
    }

    private class CursorsEnumerator : IEnumerator
    {
      private readonly List<IGraphCursor> _cursorCollection;
      /// <summary>
      /// Starts before the first element; Current is only valid after a MoveNext that returned
      /// true.
      /// </summary>
      int _position = -1;

      public CursorsEnumerator(List<IGraphCursor> cursors)
      {
        _cursorCollection = cursors;
      }

      public Object Current
      {
        get
        {
          try
          {
            return _cursorCollection[_position];
          }
          catch (IndexOutOfRangeException)
          {
            throw new InvalidOperationException();
          }
        }
      }

      public void Reset()
      {
        _position = -1;
      }

      /// <summary>
      /// With two cursors, MoveNext yields true at positions 0 and 1 and false at 2.
      /// </summary>
      public bool MoveNext()
      {
        _position++;
        return (_position < _cursorCollection.Count);
      }
    }
    #endregion Enumerator

    #region Methods

    /// <summary>
    /// Forwards axis scale changes only to concrete GraphCursor instances; other IGraphCursor
    /// implementations are skipped.
    /// </summary>
    public void OnScaleCalculated(AxisDefinition axis)
    {
      foreach (IGraphCursor cursor in _cursors)
      {
        GraphCursor graphCursor = cursor as GraphCursor;
        if (graphCursor != null)
        {
          graphCursor.OnScaleCalculated(axis);
        }
      }
    }

    #endregion Methods

    #region IWritable & IReadable

    /// <summary>
    /// PreRead checks the header against ObjectTypeId and Version; PostRead then finishes with no
    /// content read, so the list is left as it was.
    /// </summary>
    public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

      byte readVersion;
      int length;
      bool success = helper.PreRead(out readVersion, out length);

      if (success)
      {
        // deliberately don't read any actual data
        helper.PostRead();
      }

      return success;
    }

    /// <summary>
    /// entityIdToUse and elementKeyword are not used; only the object header and footer are
    /// written.
    /// </summary>
    public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
      Immutable2.Keyword elementKeyword = null)
    {
      return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
    }

    #endregion IWritable & IReadable

    #region Private implementation

    protected void OnCursorAdded(IGraphCursor cursor)
    {
      // Copying the delegate first means a handler that unsubscribes between the null check and
      // the call cannot cause a null invocation.
      EventHandler tempEvent = CursorAdded;
      if (tempEvent != null)
      {
        tempEvent(cursor, EventArgs.Empty);
      }
    }
    private void OnCursorRemoved(IGraphCursor cursor)
    {
      EventHandler tempEvent = CursorRemoved;
      if (tempEvent != null)
      {
        tempEvent(cursor, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The cursor is in the list before the graph and event handlers are told, so they can find it
    /// with Contains or Indexof.
    /// </summary>
    private void AddCursor(IGraphCursor cursor)
    {
      _cursors.Add(cursor);
      _mainGraph.OnCursorAdded(cursor);
      OnCursorAdded(cursor);
    }

    #endregion
    #region Fields
    /// <summary>
    /// Insertion order here sets the search order used by ActivateRelatedCursor.
    /// </summary>
    private readonly List<IGraphCursor> _cursors;
    private readonly MainGraph _mainGraph;
    #endregion Fields


  }
}

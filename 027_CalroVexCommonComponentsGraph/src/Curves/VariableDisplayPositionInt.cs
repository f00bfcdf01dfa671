using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
  /// <summary>
  /// Graph rendering that uses integer values for positions.
  /// </summary>
  internal class VariableDisplayPositionInt : VariableDisplayPosition
  {
    /// <summary>
    /// Parallel lists that always have the same length. Positions are stored minus RoundedOffset,
    /// and int.MaxValue marks an undefined point. All access is under lock(Key).
    /// </summary>
    private List<int> _displayPositionsX;
    private List<int> _displayPositionsY;

    /// <summary>
    /// Constructor
    /// </summary>
    public VariableDisplayPositionInt(IAxis xAxis, IVariableDisplay xVariable, IAxis yAxis, IVariableDisplay yVariable, object key, int numberOfPoints)
        : base(xAxis, xVariable, yAxis, yVariable, key, numberOfPoints)
    {
      Initialize(numberOfPoints);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public VariableDisplayPositionInt(int numberOfPoints)
        : base(numberOfPoints)
    {
      Initialize(numberOfPoints);
    }

    /// <summary>
    /// Protected to allow for future extension in somewhat safe manner.
    /// </summary>
    protected VariableDisplayPositionInt()
    {
    }

    /// <summary>
    /// Controlled initialization.
    /// </summary>
    protected void Initialize(int numberOfPoints)
    {
      _displayPositionsX = new List<int>(numberOfPoints);
      _displayPositionsY = new List<int>(numberOfPoints);
    }

    /// <summary>
    /// Access to point count.
    /// </summary>
    public override int DisplayPointCount
    {
      get
      {
        lock (Key)
        {
          return _displayPositionsX.Count;
        }
      }
    }

    /// <summary>
    /// Access to position value for the index
    /// </summary>
    public override PositionWrapper this[int index]
    {
      get
      {
        lock (Key)
        {
          PositionWrapper retVal = new PositionWrapper();

          if (index >= 0 && index < _displayPositionsX.Count)
          {
            // An out-of-range index is traced and returns a default wrapper instead of throwing.
            retVal.Point = new Point(_displayPositionsX[index] + RoundedOffset.X, _displayPositionsY[index] + RoundedOffset.Y);
          }
          else
          {
            Trace.WriteLine("Invalid index in VDP " + index + " " + _displayPositionsX.Count);
          }

          return retVal;
        }
      }
    }

    public override bool UsesIntegers
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Attempt to set the specific position value.
    /// If the index is beyond the end, it will append to the end
    /// with no effort to duplicate points or break runs.
    /// </summary>
    public void Set(int index, int x, int y)
    {
      lock (Key)
      {
        // Only an index equal to Count appends. A larger index throws from the List indexer.
        if (index == _displayPositionsX.Count)
        {
          // The offset is removed on store and added back by the indexer. For example, x 105 with
          // offset 5 is stored as 100.
          _displayPositionsX.Add(x - RoundedOffset.X);
          _displayPositionsY.Add(y - RoundedOffset.Y);
        }
        else
        {
          _displayPositionsX[index] = x - RoundedOffset.X;
          _displayPositionsY[index] = y - RoundedOffset.Y;
        }
      }
    }

    /// <summary>
    /// Attempt to put a more unified approach to setting values...
    /// </summary>
    public override void Set(int startIndex, int countToStore, CacheHelper cachedArrays)
    {
      CacheHelperInt intArrays = cachedArrays as CacheHelperInt;
      if (intArrays != null)
      {
        lock (Key)
        {
          // A zero count only records break entries; no positions change.
          if (countToStore == 0)
          {
            AppendBreakEntries(intArrays.BreakCurveAfter);
          }
          else
          {
            // Changes the caller's arrays in place. Passing the same arrays again would subtract
            // the offset twice.
            AddOffsetToPositions(countToStore, intArrays.XPositions, intArrays.YPositions);

            if (startIndex == _displayPositionsX.Count)
            {
              Append(countToStore, intArrays);
            }
            else
            {
              /// Things are going to be messy here.
              /// First, see if we're trying to jump ahead with the startIndex.
              if (startIndex > _displayPositionsX.Count)
              {
                // The gap is filled with int.MaxValue, so IsDefinedPoint reports these
                // entries as undefined.
                int[] placeholders = new int[startIndex - _displayPositionsX.Count];
                for (int p = 0; p < placeholders.Length; p++)
                {
                  placeholders[p] = int.MaxValue;
                }
                _displayPositionsX.AddRange(placeholders);
                _displayPositionsY.AddRange(placeholders);
                /// Place the cache helper points in the right location.
                SetOriginalPointIndexes(intArrays);
                /// Adjust break points to account for this change as well.
                for (int i = 0; i < intArrays.BreakCurveAfter.Count; i++)
                {
                  // Break indexes move by the gap length. For example, a start of 10 with Count 7
                  // adds 3 entries, so a break after 2 becomes 5.
                  intArrays.BreakCurveAfter[i] += placeholders.Length;
                }

                /// Now it's just an append operation like normal (so call append)
                Append(countToStore, intArrays);
              }
              else /// Not increasing the number of points, so simply replace what is there.
              {
                int copyIndex;
                // Overwrites stop at the current end or at countToStore. copyIndex is left where
                // the remainder starts.
                for (copyIndex = 0; (copyIndex < _displayPositionsX.Count - startIndex) && (copyIndex < countToStore); copyIndex++)
                {
                  _displayPositionsX[startIndex + copyIndex] = intArrays.XPositions[copyIndex];
                  _displayPositionsY[startIndex + copyIndex] = intArrays.YPositions[copyIndex];
                  SetOriginalPointIndexes(startIndex, copyIndex, intArrays);
                }

                // If more points come than fit, the rest are appended. For example, with Count 10,
                // start 8 and 5 points, 2 are replaced and 3 appended.
                if (countToStore - (_displayPositionsX.Count - startIndex) > 0)
                {
                  /// Get rid of what we have that overlaps
                  AppendPositions(startIndex, countToStore, copyIndex, intArrays);
                  AppendPointIndexes(startIndex, countToStore, copyIndex, intArrays);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Whether the specified index is a valid (not MaxValue) point.
    /// </summary>
    public override bool IsDefinedPoint(int index)
    {
      lock (Key)
      {
        // Unlike the indexer, an out-of-range index throws here.
        return _displayPositionsX[index] != int.MaxValue;
      }
    }

    /// <summary>
    /// Insert the points specified, then return a list of where they were inserted so the 
    /// caller can add them to the Axis.
    /// </summary>
    public override List<PointRange> InsertPoints(List<PointRange> points, bool insertOnly)
    {
      // Ranges must be in ascending Start order. Each created Start shifts by the counts of the
      // ranges before it, so (2,1),(5,2) gives (2,1),(6,2). Everything is appended when no range
      // starts inside the current list.
      lock (Key)
      {
        bool doAppend = true;
        List<PointRange> createdPoints = new List<PointRange>();
        int sizeChange = 0;

        foreach (PointRange pt in points)
        {
          if (pt.Start < _displayPositionsX.Count)
          {
            doAppend = false;
          }
          createdPoints.Add(new PointRange(pt.Start + sizeChange, pt.Count));
          sizeChange += pt.Count;
        }

        if (doAppend)
        {
          int toAdd = 0;
          for (int i = 0; i < points.Count; i++)
          {
            toAdd += points[i].Count;
          }
          // In insert-only mode the lists stay unchanged and only KnownPointCount grows.
          if (!insertOnly)
          {
            AppendPoints(toAdd);
          }
          else
          {
            this.KnownPointCount += toAdd;
          }
        }
        else
        {
          /// Let's find the count, because I want to compare it to the end result
          int originalDisplayCount = this.DisplayPointCount;

          /// Now build new arrays for the displays.
          List<int> positionsX = new List<int>(_displayPositionsX.Count + sizeChange);
          List<int> positionsY = new List<int>(_displayPositionsX.Count + sizeChange);

          sizeChange = 0;
          int oldArrayIndex = 0;
          foreach (PointRange pt in points)
          {
            // Starts here are indexes into the old list. A range starting past the end gets its
            // placeholders at the end.
            while ((oldArrayIndex < pt.Start) && (oldArrayIndex < _displayPositionsX.Count))
            {
              positionsX.Add(_displayPositionsX[oldArrayIndex]);
              positionsY.Add(_displayPositionsY[oldArrayIndex]);
              oldArrayIndex++;
            }

            /// Now insert the placeholder
            for (int i = 0; i < pt.Count; i++)
            {
              positionsX.Add(int.MaxValue);
              positionsY.Add(int.MaxValue);
            }

            /// Now update the size change and move on.
            sizeChange += pt.Count;
          }

          /// Finish up with the rest of the points...
          while (oldArrayIndex < _displayPositionsX.Count)
          {
            positionsX.Add(_displayPositionsX[oldArrayIndex]);
            positionsY.Add(_displayPositionsY[oldArrayIndex]);
            oldArrayIndex++;
          }

          // Both lists are swapped together under the lock, so readers never see them with
          // different lengths.
          _displayPositionsX = positionsX;
          _displayPositionsY = positionsY;

          /// Update the KnowCount (this assumes we only ever insert points.)
          KnownPointCount += (this.DisplayPointCount - originalDisplayCount);
        }

        return createdPoints;
      }
    }

    public override void AppendPoints(int count)
    {
      lock (Key)
      {
        /// We want to use the faster AddRange method here, but point count is so
        /// rarely more than 1 on this method that we don't want to have the overhead
        /// of having to create a temp List just for the add.
        if (count == 1)
        {
          _displayPositionsX.Add(int.MaxValue);
          _displayPositionsY.Add(int.MaxValue);
        }
        else
        {
          List<int> dummyValues = new List<int>(count);
          for (int i = 0; i < count; i++)
          {
            dummyValues.Add(int.MaxValue);
          }
          _displayPositionsX.AddRange(dummyValues);
          _displayPositionsY.AddRange(dummyValues);
        }
        // This replaces KnownPointCount with the list length, dropping any insert-only increments.
        KnownPointCount = _displayPositionsX.Count;
      }
    }

    /// <summary>
    /// Access to all points in order between the points given.
    /// </summary>
    /// <param name="fromPoint1">First point (inclusive)</param>
    /// <param name="toPoint1">Last point (inclusive)</param>
    /// <returns>A list of points in order</returns>
    public override List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1)
    {
      List<PositionWrapper> retList;
      // Equal bounds take the reverse branch and return one point. Only consecutive repeats are
      // dropped; the first point is always kept. Each index is locked on its own, not the whole
      // scan.
      if (fromPoint1 < toPoint1)   /// Forward Order
      {
        int count = toPoint1 - fromPoint1 + 1;

        retList = new List<PositionWrapper>(count);
        Point compPoint = Point.Empty;

        for (int i = fromPoint1; i <= toPoint1; i++)
        {
          PositionWrapper pos = this[i];
          Point thisPoint = pos.Point;
          if (i == fromPoint1 || thisPoint != compPoint)
          {
            retList.Add(new PositionWrapper { Point = thisPoint });
            compPoint = thisPoint;
          }
        }
      }
      else /// Reverse Order (we don't currently use this, but don't want to leave it unimplemented.)
      {
        int count = fromPoint1 - toPoint1 + 1;

        retList = new List<PositionWrapper>(count);
        Point compPoint = Point.Empty;

        for (int i = fromPoint1; i >= toPoint1; i--)
        {
          PositionWrapper pos = this[i];
          Point thisPoint = pos.Point;
          if (i == fromPoint1 || thisPoint != compPoint)
          {
            retList.Add(new PositionWrapper { Point = thisPoint });
            compPoint = thisPoint;
          }
        }
      }


      return retList;
    }

    private void AppendPositions(int startIndex, int countToStore, int startCopyIndex, CacheHelperInt intArrays)
    {
      // startCopyIndex equals Count - startIndex here, so the loop fills exactly this many
      // entries. The array is reused for Y after AddRange has copied it.
      int[] addValues = new int[countToStore - (_displayPositionsX.Count - startIndex)];
      int addIndex = 0;

      for (int i = startCopyIndex; i < countToStore; i++, addIndex++)
      {
        addValues[addIndex] = intArrays.XPositions[i];
      }
      _displayPositionsX.AddRange(addValues);

      addIndex = 0;
      for (int i = startCopyIndex; i < countToStore; i++, addIndex++)
      {
        addValues[addIndex] = intArrays.YPositions[i];
      }
      _displayPositionsY.AddRange(addValues);
    }

    private void AddOffsetToPositions(int countToStore, int[] xPositions, int[] yPositions)
    {
      // Nothing changes when the offset is zero. Only X is tested: entries whose X is int.MaxValue
      // or int.MinValue keep both values.
      if (NonZeroOffset)
      {
        for (int i = 0; i < countToStore; i++)
        {
          /// Note, we check that they are not MaxValue, because those aren't offsettable
          if (xPositions[i] != int.MaxValue && !(xPositions[i] == int.MinValue))
          {
            xPositions[i] -= RoundedOffset.X;
            yPositions[i] -= RoundedOffset.Y;
          }
        }
      }
    }

    private void Append(int countToStore, CacheHelperInt cachedArrays)
    {
      AppendBreakEntries(cachedArrays.BreakCurveAfter);

      if (countToStore > 0)
      {
        // The cache arrays can be longer than countToStore, so only the first count entries are
        // copied.
        AddRange(_displayPositionsX, cachedArrays.XPositions, countToStore);
        AddRange(_displayPositionsY, cachedArrays.YPositions, countToStore);
        AppendToOriginalPointIndexes(countToStore, cachedArrays);
      }
    }

    private static void AddRange(List<int> data, int[] dataToAppend, int count)
    {
      for (int i = 0; i < count; i++)
      {
        data.Add(dataToAppend[i]);
      }
    }
  }
}

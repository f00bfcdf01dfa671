/*
 * Addresses a scalar bucket as an ordered path of levels, each a Guid plus an index, where
 * position 0 is the outermost level. Add appends a deeper level. ReverseAdd puts a new outermost
 * level in front, so a path can be built from the innermost bucket outward. CopyFrom replaces the
 * whole path with another location's entries, and the copy constructor goes through it.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.General {

  public class ScalarBucketLocation : IDeepCopyableFrom {

    private readonly List<ScalarBucketLevelLocation> _levelLocations = new List<ScalarBucketLevelLocation>();

    public int Count => _levelLocations.Count;

    public ScalarBucketLevelLocation this[int index] => _levelLocations[index];

    public ScalarBucketLocation() {
    }

    public ScalarBucketLocation(Guid mainBucketId) {
      Add(mainBucketId);
    }

    public ScalarBucketLocation(ScalarBucketLocation source) {
      CopyFrom(source);
    }

    public Guid GetId(int level) {
      // Valid levels are 0 to Count - 1, so an empty location has no valid level.
      CheckParameter.ForOutOfRange(level, 0, Count - 1);
      return this[level].Id;
    }

    public int GetIndex(int level) {
      CheckParameter.ForOutOfRange(level, 0, Count - 1);
      return this[level].Index;
    }

    public void Add(Guid id) {
      // A level added by Guid alone gets index 0.
      Add(id, 0);
    }

    public void Add(Guid id, int index) {
      var levelLocation = new ScalarBucketLevelLocation(id, index);
      Add(levelLocation);
    }

    public void Add(ScalarBucketLevelLocation levelLocation) {
      _levelLocations.Add(levelLocation);
    }

    public void ReverseAdd(Guid id) {
      ReverseAdd(id, 0);
    }

    public void ReverseAdd(Guid id, int index) {
      var levelLocation = new ScalarBucketLevelLocation(id, index);
      ReverseAdd(levelLocation);
    }

    public void ReverseAdd(ScalarBucketLevelLocation levelLocation) {
      // Inserting at 0 shifts every existing level one deeper. For example, [A, B] followed by
      // ReverseAdd(C) gives [C, A, B].
      _levelLocations.Insert(0, levelLocation);
    }


    public void Clear() {
      _levelLocations.Clear();
    }

    public void CopyFrom(object o) {
      CheckParameter.ForNull(o);
      var sourceLocation = o as ScalarBucketLocation;
      CheckParameter.ForAsFailure(sourceLocation);
      // When o is not a ScalarBucketLocation, the cast yields null and the current path is left
      // untouched.
      if (sourceLocation != null) {
        // Clearing first makes the result equal to the source instead of appending to the old
        // path.
        Clear();
        foreach (var levelLocation in sourceLocation._levelLocations) {
          Add(levelLocation);
        }
      }
    }

  }

}

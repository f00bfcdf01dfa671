/*
 * Event arguments reporting that an array of scalars grew or shrank, each passing its own fixed
 * ScalarPropertyKind to the SingleEventArgs base so handlers can tell the two apart. Both carry
 * the bucket location, the scalar's Guid and an index, and the shrink variant also records how
 * many elements went. Fields are readonly and set once, and the location is kept as the same
 * reference the caller passed.
 */
using System;

namespace CalroVex.CommonComponents.General {

  public class ScalarArrayAugmentedEventArgs : SingleEventArgs {

    private readonly ScalarBucketLocation _location;
    private readonly Guid _scalarId;
    private readonly int _scalarIndex;

    public ScalarBucketLocation Location => _location;

    public Guid ScalarId => _scalarId;

    public int Index => _scalarIndex;


    public ScalarArrayAugmentedEventArgs(ScalarBucketLocation location, Guid scalarId, int scalarIndex)
      : base(ScalarPropertyKind.ArrayAugmented) {
      // Only the location is checked; the Guid and index are value types stored as given.
      CheckParameter.ForNull(location);
      _location = location;
      _scalarId = scalarId;
      _scalarIndex = scalarIndex;
    }
  }

  public class ScalarArrayDiminishedEventArgs : SingleEventArgs {

    private readonly ScalarBucketLocation _location;
    private readonly Guid _scalarId;
    private readonly int _scalarIndex;
    private readonly int _numberRemoved;

    public ScalarBucketLocation Location => _location;

    public Guid ScalarId => _scalarId;

    public int Index => _scalarIndex;

    public int NumberRemoved => _numberRemoved;


    public ScalarArrayDiminishedEventArgs(ScalarBucketLocation location, Guid scalarId, int scalarIndex, int numberRemoved)
      : base(ScalarPropertyKind.ArrayDiminished) {
      CheckParameter.ForNull(location);
      _location = location;
      _scalarId = scalarId;
      _scalarIndex = scalarIndex;
      // No range check here, so zero or a negative count is stored unchanged.
      _numberRemoved = numberRemoved;
    }
  }
}

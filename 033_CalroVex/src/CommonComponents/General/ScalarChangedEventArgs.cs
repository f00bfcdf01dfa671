/*
 * Event arguments for a change to a scalar's value, tagged ScalarPropertyKind.Value, holding the
 * bucket location, the scalar's Guid and its index.
 */
using System;

namespace CalroVex.CommonComponents.General {

  public class ScalarChangedEventArgs : SingleEventArgs {

    private readonly ScalarBucketLocation _location;
    private readonly Guid _scalarId;
    private readonly int _scalarIndex;

    public ScalarBucketLocation Location => _location;

    public Guid ScalarId => _scalarId;

    public int ScalarIndex => _scalarIndex;


    public ScalarChangedEventArgs(ScalarBucketLocation location, Guid scalarId, int scalarIndex)
      : base(ScalarPropertyKind.Value) {
      CheckParameter.ForNull(location);
      _location = location;
      _scalarId = scalarId;
      _scalarIndex = scalarIndex;
    }

    public override string ToString() {
      // Only the Guid and index are printed, not the location. An index of 3, for example, ends
      // the text with " ScalarIndex=3".
      return "ScalarChangedEventArgs ScalarId=" + ScalarId.ToString() + " ScalarIndex=" + ScalarIndex.ToString();
    }

  }

}

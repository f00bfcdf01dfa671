/*
 * Event arguments for a bucket removal under the BucketRemoved kind, carrying a non-null location
 * and an integer index that is stored without range checking.
 */
using System;

namespace CalroVex.CommonComponents.General {

  public class ScalarBucketRemovedEventArgs : SingleEventArgs {

    private readonly ScalarBucketLocation _location;
    private readonly int _index;

    public ScalarBucketLocation Location => _location;

    public int Index => _index;


    public ScalarBucketRemovedEventArgs(ScalarBucketLocation location, int index)
      : base(ScalarPropertyKind.BucketRemoved) {
      CheckParameter.ForNull(location);
      _location = location;
      _index = index;
    }
  }
}

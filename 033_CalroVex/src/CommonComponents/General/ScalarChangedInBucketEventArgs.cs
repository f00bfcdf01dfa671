/*
 * Bucket-level form of a value change, tagged ValueInBucket, holding just a Guid and an index with
 * no location and no validation. ToString prints both.
 */
using System;

namespace CalroVex.CommonComponents.General {

  public class ScalarChangedInBucketEventArgs : SingleEventArgs {

    private readonly Guid _id;
    private readonly int _index;

    public Guid Id => _id;

    public int Index => _index;


    public ScalarChangedInBucketEventArgs(Guid id, int index)
      : base(ScalarPropertyKind.ValueInBucket) {
      _id = id;
      _index = index;
    }

    public override string ToString() {
      return "ScalarChangedInBucketEventArgs Id=" + Id.ToString() + " index=" + Index.ToString();
    }

  }

}

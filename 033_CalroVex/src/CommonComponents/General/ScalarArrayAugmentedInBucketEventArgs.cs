/*
 * Bucket-local counterparts of the array grow and shrink events, carrying only a Guid and an index
 * with no bucket location. They use the InBucket kinds. Neither constructor validates anything.
 */
using System;

namespace CalroVex.CommonComponents.General {

  public class ScalarArrayAugmentedInBucketEventArgs : SingleEventArgs {

    private readonly Guid _id;
    private readonly int _index;

    public Guid Id => _id;

    public int Index => _index;


    public ScalarArrayAugmentedInBucketEventArgs(Guid id, int index)
      : base(ScalarPropertyKind.ArrayAugmentedInBucket) {
      _id = id;
      _index = index;
    }
  }

  public class ScalarArrayDiminishedInBucketEventArgs : SingleEventArgs {

    private readonly Guid _id;
    private readonly int _index;
    private readonly int _numberRemoved;

    public Guid Id => _id;

    public int Index => _index;

    public int NumberRemoved => _numberRemoved;


    /// <summary>
    /// As with the other fields, numberRemoved is stored without any range check.
    /// </summary>
    public ScalarArrayDiminishedInBucketEventArgs(Guid id, int index, int numberRemoved)
      : base(ScalarPropertyKind.ArrayDiminishedInBucket) {
      _id = id;
      _index = index;
      _numberRemoved = numberRemoved;
    }
  }
}

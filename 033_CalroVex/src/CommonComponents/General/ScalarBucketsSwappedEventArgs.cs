/*
 * Reports that two buckets traded places, under the BucketsSwapped kind. Both locations are
 * null-checked in order and stored as the given references, so later Add or Clear calls on either
 * object show through.
 */
namespace CalroVex.CommonComponents.General {
  public class ScalarBucketsSwappedEventArgs : SingleEventArgs {

    private readonly ScalarBucketLocation _location1;
    private readonly ScalarBucketLocation _location2;

    public ScalarBucketLocation Location1 => _location1;

    public ScalarBucketLocation Location2 => _location2;


    public ScalarBucketsSwappedEventArgs(ScalarBucketLocation location1, ScalarBucketLocation location2)
      : base(ScalarPropertyKind.BucketsSwapped) {
      CheckParameter.ForNull(location1);
      CheckParameter.ForNull(location2);
      _location1 = location1;
      _location2 = location2;
    }
  }
}

/*
 * Announces a new bucket under the BucketAdded kind, holding the non-null location reference that
 * was passed in.
 */
namespace CalroVex.CommonComponents.General {
  public class ScalarBucketAddedEventArgs : SingleEventArgs {

    private readonly ScalarBucketLocation _location;

    public ScalarBucketLocation Location => _location;


    public ScalarBucketAddedEventArgs(ScalarBucketLocation location)
      : base(ScalarPropertyKind.BucketAdded) {
      CheckParameter.ForNull(location);
      _location = location;
    }
  }
}

/*
 * Reports that visibility or editability changed inside a bucket, under the VisibilityInBucket
 * kind. Each flag is carried with both its new and its old value, so a handler can tell which one
 * actually changed.
 */
using System;

namespace CalroVex.CommonComponents.General {
  public class ScalarVisibilityChangedInBucketEventArgs : SingleEventArgs {
    private readonly Guid _id;
    private readonly bool _visible;
    private readonly bool _oldVisible;
    private readonly bool _editable;
    private readonly bool _oldEditable;

    public Guid Id => _id;
    public bool Visible => _visible;
    public bool OldVisible => _oldVisible;
    public bool Editable => _editable;
    public bool OldEditable => _oldEditable;

    /// <summary>
    /// Unlike the readonly fields, this is not set by the constructor and keeps its default until a
    /// caller assigns it.
    /// </summary>
    public Guid ScalarId { get; set; }

    public ScalarVisibilityChangedInBucketEventArgs(Guid id, bool visible, bool oldVisible, bool editable, bool oldEditable)
      : base(ScalarPropertyKind.VisibilityInBucket) {
      _id = id;
      _visible = visible;
      _oldVisible = oldVisible;
      _editable = editable;
      _oldEditable = oldEditable;
    }

    public override string ToString() {
      // The text names only the Id and leaves out all four flags.
      return "ScalarVisibilityChangedInBucketEventArgs Id=" + Id.ToString();
    }
  }
}

/*
 * Pool-level visibility change event tagged VisibilityInPool, whose only data is a ScalarId
 * assigned after construction.
 */
using System;

namespace CalroVex.CommonComponents.General {
  public class ScalarVisibilityChangedInPoolEventArgs : SingleEventArgs {
    public Guid ScalarId { get; set; }
    public ScalarVisibilityChangedInPoolEventArgs() : base(ScalarPropertyKind.VisibilityInPool) { }
  }
}

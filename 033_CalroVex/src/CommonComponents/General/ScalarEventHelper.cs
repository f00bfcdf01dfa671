/*
 * Pulls the scalar id out of either scalar-change event type and returns Guid.Empty for any other
 * type or for null.
 */
using System;

namespace CalroVex.CommonComponents.General
{
  public static class ScalarEventHelper
  {
    public static Guid GetScalarIdFromEventArgs(SingleEventArgs args)
    {
      var scalarId = Guid.Empty;
      if (args is ScalarChangedEventArgs scalarArgs)
      {
        scalarId = scalarArgs.ScalarId;
      }
      else if (args is ScalarChangedInBucketEventArgs bucketArgs)
      {
        scalarId = bucketArgs.Id;
      }

      return scalarId;
    }
  }
}

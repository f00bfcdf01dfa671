/*
 * Pairs a scalar Guid, such as a ScalarIds field, with a ScalarBucketLocation; both stay settable
 * after construction.
 */
using System;

namespace CalroVex.CommonComponents.General;

public class ScalarLocation
{
    public ScalarBucketLocation BucketLocation { get; set; }
    public Guid ScalarId { get; set; }

    public ScalarLocation(ScalarBucketLocation bucketLocation, Guid scalarId)
    {
        BucketLocation = bucketLocation;
        ScalarId = scalarId;
    }
}

using System;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Interface to mark versionable mercury objects.
    /// </summary>
    public interface IMercuryVersionable
    {
        /// <summary>
        /// Get/Set version of this object.
        /// </summary>
        int Version { get; set; }

        /// <summary>
        /// Get a value determining whether or not this object is sensitive to History Version.
        /// </summary>
        Boolean IsVersioned { get; }
    }
}

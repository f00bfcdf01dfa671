using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Flags that can be set on points to provide some level of feedback to users.
    /// </summary>
    [Flags]
	public enum ResultsPointStoredFlags
	{
        /// <summary>
        /// Each member is a distinct bit, so members combine with bitwise OR; new flags must use
        /// the next free power of two, 64.
        /// </summary>
        None = 0,
        /// <summary>
        /// Is this point bookmarked (via gui or scripting, not read from HW)?  Used in scripting to clean up data.
        /// </summary>
        Bookmarked = 1,
        /// <summary>
        /// A point marked invalid is never shown in the graph, never interpolated, and never statistically analyzed for scripts.
        /// Intended for scripting user interface.
        /// </summary>
        MarkedInvalid = 2,
        /// <summary>
        /// A point marked hidden is not shown in the graph, but interpolation we still work to rewrite a value to its column.
        /// We had this feature for safety reasons.  If graphed points are missing from the curve,
        /// this is a likely point to check before using breakpoints to debug it (hopefully) more efficiently.
        /// </summary>
        MarkedHidden = 4,
        /// <summary>
        /// A point marked modified won't allow use to rewrite the row.
        /// </summary>
        ModifiedSinceCreation = 8,
        /// <summary>
        /// A point with comments.  Modified by SW only.
        /// </summary>
        HasComments = 16,
        /// <summary>
        /// A point with attachments.  Read from hardware usually for MTA correlations or UV-Vis with a camera.
        /// </summary>
        HasAttachments = 32,
    }

    /// <summary>
    /// No unstored point flags actuall exist yet.
    /// </summary>
    [Flags]
    public enum ResultsPointUnstoredFlags
    {
        /// <summary>
        /// Only None is defined.
        /// </summary>
        None = 0,
    }
}

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

/// <summary>
/// Represents the cursor state for streaming numeric peak/valley extrema search.
/// </summary>
internal sealed class SearchCursor
{
    /// <summary>
    /// Retrieves the location of the most extreme point found so far in the search.
    /// </summary>
    public CacheLocation Location { get; set; }

    /// <summary>
    /// Retrieves the value of the most extreme point found so far in the search.
    /// </summary>
    public double Value { get; set; }

    /// <summary>
    /// Whether or not the algorithm is searching for a peak (rather than a valley).
    /// </summary>
    public bool SearchingForPeak { get; set; }

    /// <summary>
    /// The identifier for the current bucket containing the most extreme point found
    /// so far in the search.
    /// </summary>
    public int BucketId => Location.BucketId;

    /// <summary>
    /// Flips the direction of the search, switching between peak and valley.
    /// </summary>
    public void FlipDirection() => SearchingForPeak = !SearchingForPeak;

    /// <summary>
    /// Updates the current search cursor location and value.
    /// </summary>
    /// <param name="result">The result containing the new values to be used for the next step of the search.</param>
    public void UpdateFrom(DirectionChangeResult result)
    {
        // Value and Location are replaced together, so BucketId always matches the stored extreme
        // value.
        Value = result.Value;
        Location = result.Location;
    }
}

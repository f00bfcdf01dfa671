namespace CalroVex.Common.PublicInterfaces.RestApi
{
    using System;

    /// <summary>
    /// A stable GUID identifying the instrument-wide (singleton) experiment, readable by a client
    /// without reading field headers, and unchanged by procedure or sample edits — unlike
    /// <c>GET /experiment</c>, whose <c>SampleName</c>/<c>IsUsed</c> etc. all mutate with each edit.
    /// </summary>
    /// <remarks>
    /// On HR the experiment is a singleton (one <c>Experiment_&lt;assetnum&gt;.json</c> per
    /// instrument asset number), so its identity is the constant <see cref="Guid.Empty"/> for
    /// now; "stable" is therefore trivially true. Kept as a first-class identity rather than an
    /// embedded <see cref="Guid.Empty"/> literal so callers can tell "stable on purpose" apart
    /// from "unknown", and so a future multi-experiment layout can supply a real GUID without
    /// changing callers.
    /// </remarks>
    public interface IRestStableExperimentId
    {
        /// <summary>
        /// The stable GUID of the active experiment. Currently <see cref="Guid.Empty"/> on every
        /// instrument, by design — the singleton experiment has no per-experiment GUID to preserve.
        /// </summary>
        Guid RestExperimentId { get; }
    }
}

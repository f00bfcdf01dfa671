namespace CalroVex.CommonComponents.Graph.Other
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Information used when loading graph presentation
    /// </summary>
    public class GraphPresentationLoadInformation
    {
        /// <summary>
        /// Create the information
        /// </summary>
        public GraphPresentationLoadInformation()
        {
            // A new instance loads every part unless the caller narrows this afterwards.
            PartsToLoad = GraphPartsToStore.All;
        }

        /// <summary>
        /// If true, indicates that the data should be treated as a default file, which will affect:
        ///   the main graph limits
        ///   the secondary graph limits
        ///   whether curve settings are stored in a custom name
        ///   whether the camera configuration is stored in a custom name
        /// </summary>
        public bool IsDefault
        {
            get;
            set;
        }

        /// <summary>
        /// If true, only load the positions
        /// </summary>
        public bool OnlyLoadPositions
        {
            get;
            set;
        }

        /// <summary>
        /// If true, we should defer the shading plugin's reinstating of shading regions until after loading the
        /// rest of the session file
        /// </summary>
        public bool DeferReinstateShading
        {
            get;
            set;
        }

        /// <summary>
        /// What parts of the presentation to load
        /// </summary>
        public GraphPartsToStore PartsToLoad
        {
            get;
            set;
        }

        /// <summary>
        /// The original model ids (relates to the new model ids by order)
        /// </summary>
        public List<Guid> OriginalModelIds
        {
            get;
            set;
        }

        /// <summary>
        /// The new models ids (relates to the original model ids by order)
        /// </summary>
        public List<Guid> NewModelIds
        {
            get;
            set;
        }

        /// <summary>
        /// a list of model ids that have been processed by something
        /// </summary>
        public List<Guid> ProcessedNewModelIds
        {
            get;
            set;
        }

        /// <summary>
        /// Return true if any models are present
        /// </summary>
        public bool AnyModels
        {
            get
            {
                // A null list and an empty list both count as no models, so callers need not
                // create the list first.
                return (OriginalModelIds != null) && (OriginalModelIds.Count > 0);
            }
        }

        /// <summary>
        /// Indicate that the given model has been processed (can be called more than once)
        /// </summary>
        /// <param name="newModelId"></param>
        public void SetModelProcessed(Guid newModelId)
        {
            // The list is created on first use, so a never-processed instance leaves
            // ProcessedNewModelIds null.
            if (this.ProcessedNewModelIds == null)
            {
                this.ProcessedNewModelIds = new List<Guid>();
            }

            // The Contains check keeps each id at most once, which is why repeated calls for the
            // same model do nothing extra.
            if (!this.ProcessedNewModelIds.Contains(newModelId))
            {
                this.ProcessedNewModelIds.Add(newModelId);
            }
        }
    }
}

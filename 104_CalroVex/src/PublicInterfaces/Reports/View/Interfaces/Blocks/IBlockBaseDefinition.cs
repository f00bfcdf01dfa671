using System;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    /// <summary>
    /// Block definition that tracks whether its view is stale or is being refreshed.
    /// </summary>
    public interface IBlockBaseDefinition<TEnum> : IBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Describes if a view of the contained content needs updating. This is set during a global update of the media and when the referenced 
        /// element has been updated. Once an update is completed, this flag remains after document save, because there would be color discrepancies 
        /// between the source and displayed object. Updating graphs after creating them is excessively slow for larger document, so maintaining state is a better option.
        /// </summary>
        bool NeedsUpdating { get; }

        /// <summary>
        /// Describes if the block is being updated. Updates to the media are ignored while this block is updating otherwise we would have a chain reaction of updates which can't stop.
        /// </summary>
        bool InUpdate { get; set; }

        /// <summary>
        /// Marks the end of an update.
        /// </summary>
        void UpdateComplete();
    }
}

using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// generic interface for a block, a location in the report that
    /// is defined by an enumeration and can be updated. Part of the
    /// public interface for data updating.
    /// </summary>
    public interface IBlockDefinition<TEnum> : IWritable, ILegacyFormatReadable where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// this represents a block of text that starts with this text part index, when not editing the report, the
        /// text part index is constant, and will therefore represent the text part index of each block when saving and
        /// reloading.
        /// </summary>
        int TextPartIndex { get; set; }

        /// <summary>
        /// id of the visual object to which this block is attached, the report can then
        /// find the view item with this id and update the block, if the block should be
        /// visible while the object is.
        /// </summary>
        Guid ViewId { get; set; }

        /// <summary>
        /// used to specify the correlation between this block and a specific piece of data.
        /// </summary>
        Guid AdditionalId { get; set; }

        /// <summary>
        /// optional index to distinguish between multiple pieces of data within the same
        /// type of element.
        /// </summary>
        int OptionalIndex { get; set; }

        /// <summary>
        /// element type of this block, used by impletementor to define how this block
        /// will be formatted.
        /// </summary>
        TEnum ElementType { get; set; }

        /// <summary>
        /// parent element type will be 0 unless a native parent is defined
        /// </summary>
        TEnum ParentElementType { get; set; }

        /// <summary>
        /// used to replace text within a block rather than the entire block.
        /// this is why the BlockDefinition and not the block is serializable,
        /// there will be more than one block with the same text part index.
        /// </summary>
        int SubTextStart { get; set; }

        /// <summary>
        /// length of subtest to replace, which will default to the full length
        /// </summary>
        int SubTextLength { get; set; }

        /// <summary>
        /// to be used for doing lookups of insert commands that replace the entire text
        /// part in which the block is defined.
        /// </summary>
        int Id { get; set; }

        // represents the object type id in the code using this block.
        short ObjectTypeId { get; }

        /// <summary>
        /// allows users to associate app type specific settings with a specific column or table block.
        /// </summary>
        object ViewSettings { get; set; }
    }
}

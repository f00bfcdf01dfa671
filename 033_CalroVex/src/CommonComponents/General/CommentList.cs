/*
 * A SuperList of Comment entries with its own type id and a factory for blank Comments. When
 * writing, it forces the Comment field keyword as the element keyword. Clone copies the contents
 * into a new CommentList.
 */
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public class CommentList : SuperList<Comment>
    {
        public CommentList()
            : base((short)8690, () => new Comment())
        {
        }

        protected override void FastWriteContent(IWriter writer, EntityId entityId, object context, Keyword elementKeyword = null)
        {
            // Any keyword the caller passes is ignored and replaced by the Comment field keyword.
            base.FastWriteContent(writer, entityId, context, (Keyword)Fields.Comment.KeyInstance);
        }

        public override object Clone()
        {
            CommentList result = new CommentList();
            result.CopyFrom(this);
            return result;
        }
    }
}

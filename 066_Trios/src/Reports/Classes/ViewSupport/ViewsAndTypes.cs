/*
 * Keeps a list of view type and view id pairs in insertion order and serializes it as object type
 * 9228, version 1. FastReadContent expects a count followed by, per entry, the type as Int32 and
 * the id as 16 bytes; the EAV form writes each entry as its own entity with its position. Read
 * replaces the whole list. GetViewTypeAndIndex and FindView convert between a view id and its
 * zero-based ordinal among the views of the same type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using Immutable2;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using AppViewType = CalroVex.Utils.AppViewType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.Reports.Classes.ViewSupport
{
    public class ViewTitleChangedEventArgs : EventArgs
    {
        public IAppViewSettings View { get; set; }
        public Guid ViewId { get; set; }
    }

    /// <summary>
    /// Keeps a stable sequence of views and the view id. This is independent on specific display sequence, so changes to view order does not affect this sequence.
    /// By adding views as they are added, and never adding or removing a view, this gives a sequence of Guid which identifies view uniquely within current existence of Report.
    /// </summary>
    public class ViewsAndTypes : List<ViewAndType>, IWritable, ILegacyFormatReadable
    {
        #region fastSerialization
        private const short ObjectTypeId = 9228;
        private const byte Version = 1;

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // write db elements
            int viewCount = Count;

            // The count goes only to the legacy stream; the EAV form links each entry to the
            // parent through ViewAndTypeEntity and keeps order through PositionInParent, which is
            // EAV-only.
            writer.WriteLegacyFormatOnly(viewCount);

            for(var i = 0; i < viewCount; i++)
            {
                // Each entry gets its own new entity id, so its type, id and position are stored
                // as a child entity of the list.
                var viewAndTypeInnerEntityId = writer.GetNextEntityId();

                var viewSource = this[i];
                // Both the Utils AppViewType and the legacy-format AppViewType are passed with the
                // integer value, so the numeric values of the two enums must stay in step.
                writer.WriteEnumField(viewAndTypeInnerEntityId, Fields.ViewType, typeof (AppViewType), typeof (CalroVex.Common.LegacyTriFileFormat.AppViewType), (int)viewSource.ViewType, TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
                writer.WriteField(viewAndTypeInnerEntityId, Fields.ViewId, viewSource.ViewId, TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
                writer.WriteField(viewAndTypeInnerEntityId, Fields.PositionInParent, i, TargetFormatFlags.EAVFormat);

                writer.WriteField<Field<long>>(entityId, Fields.ViewAndTypeEntity, viewAndTypeInnerEntityId);
            }
        }

        private bool FastReadContent(BinaryReader reader)
        {
            // Clearing first makes Read replace the list instead of appending; a count of 0 or
            // less leaves it empty.
            Clear();

            var viewCount = reader.ReadInt32();
            if(viewCount > 0)
            {
                for(var i = 0; i < viewCount; i++)
                {
                    var viewType = (AppViewType)reader.ReadInt32();
                    var viewId = new Guid(reader.ReadBytes(16));

                    Add(viewType, viewId);
                }
            }

            // Always succeeds once the header is read; type values are cast without range checks.
            return true;
        }


        #region ILegacyFormatReadable Members

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int id;
            var read = helper.PreRead(out version, out id);

            if(read)
            {
                read = FastReadContent(reader);
                // PostRead runs only after a successful PreRead, matching the report settings
                // classes.
                helper.PostRead();
            }

            return read;
        }

        #endregion

        #region IWritable Members

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            return entityId;
        }

        #endregion
        #endregion

        public void Add(AppViewType viewType, Guid viewId)
        {
            Add(new ViewAndType{ViewType = viewType, ViewId = viewId });
        }

        /// <summary>
        /// Returns the type of the view with this id, and in index the number of earlier entries
        /// with the same type. Example: entries [X a, Y b, X c]; id c gives type X, index 1, and id
        /// b gives type Y, index 0. An unknown id gives the default type and index -1.
        /// </summary>
        public AppViewType GetViewTypeAndIndex(Guid viewId, out int index)
        {
            var type = default(AppViewType);
            index = -1;

            var cache = new Dictionary<AppViewType, int>();

            foreach(var item in this)
            {
                if(item.ViewId == viewId)
                {
                    type = item.ViewType;
                    // A view with no earlier entry of its type gets 0, since the count is updated
                    // only after the match check.
                    index = cache.Keys.Contains(item.ViewType) ? cache[item.ViewType] : 0; //make sure it exists count if it was created after this.
                    break;
                }

                //update last index count
                if(!cache.Keys.Contains(item.ViewType))
                {
                    cache[item.ViewType] = 1;
                }
                else
                {
                    cache[item.ViewType] = cache[item.ViewType] + 1;
                }
            }

            return type;
        }

        /// <summary>
        /// Inverse of GetViewTypeAndIndex: counts entries per type including the current one and
        /// returns the id whose count minus one equals index. Example: [X a, Y b, X c] with (X, 1)
        /// returns c; no match, including any negative index, returns Guid.Empty.
        /// </summary>
        public Guid FindView(AppViewType viewType, int index)
        {
            var viewId = Guid.Empty;
            var cache = new Dictionary<AppViewType, int>();

            foreach(var item in this)
            {
                //update last index count
                if(!cache.Keys.Contains(item.ViewType))
                {
                    cache[item.ViewType] = 1;
                }
                else
                {
                    cache[item.ViewType] = cache[item.ViewType] + 1;
                }

                if(item.ViewType == viewType)
                {
                    if(index == (cache[item.ViewType] - 1))
                    {
                        viewId = item.ViewId;
                        break;
                    }
                }
            }

            return viewId;
        }
    }
}

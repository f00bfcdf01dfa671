/*
 * Wraps a named colour scheme so it can be written to and read back from a binary stream.
 * FastWrite and FastRead put a type id and version header around the content through the
 * fast-serialization helpers. FastReadContent must read the exact layout that FastWriteContent
 * writes: the scheme name, then a colour count, then each colour as a TAColor record, then the 16
 * bytes of the scheme id. A failed read leaves Scheme null.
 */
using System;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    internal class ColorSchemeWrapper : IVeryFastSerializable
    {
        private const int ObjectVersion = 1;

        public ColorSchemeWrapper()
        {
        }

        /// <summary>
        /// Use this constructor when writing, since FastWriteContent needs a non-null Scheme; the
        /// parameterless one suits reading, which replaces Scheme anyway.
        /// </summary>
        public ColorSchemeWrapper(StyleScheme<Color> scheme)
        {
            CheckParameter.ForNull(scheme, "scheme");
            Scheme = scheme;
        }

        public StyleScheme<Color> Scheme { get; set; }

        #region IVersionable Members

        public byte Version
        {
            get { return ObjectVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8749; }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");
            bool success = true;
            // Scheme is cleared first so that a read that fails partway leaves no stale scheme
            // behind.
            Scheme = null;
            string name = reader.ReadString();
            int count = reader.ReadInt32();
            Color[] colors = new Color[count];
            // The loop stops at the first colour that fails to read, and the scheme is then not
            // built at all.
            for (int i = 0; i < count && success; i++)
            {
                TAColor color = new TAColor();
                success = color.FastRead(reader, log, o);
                if (success)
                {
                    colors[i] = color.Color;
                }
            }
            if (success)
            {
                //To be backward consistent with reading of older files that use a guid in the styles for color that persist between upgrades of the application we'll need to keep this byte array around
                byte[] guidBytes = reader.ReadBytes(16);
                // The scheme id is always 16 bytes long, matching Guid.ToByteArray in
                // FastWriteContent.
                Guid id = new Guid(guidBytes);
                Scheme = new StyleScheme<Color>(name, colors, id);
            }
            return success;
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");
            // Writing without a scheme is rejected here rather than failing on Scheme.Name.
            CheckParameter.ForNull(Scheme, "Scheme");
            writer.Write(Scheme.Name);
            Color[] colors = Scheme.Values;
            writer.Write(colors.Length);
            foreach (Color style in colors)
            {
                TAColor color = new TAColor(style);
                color.FastWrite(writer, o);
            }
            //To be backward consistent with reading of older files that use a guid in the styles for color that persist between upgrades of the application we'll need to keep this byte array around
            byte[] guidBytes = Scheme.Id.ToByteArray();
            writer.Write(guidBytes);
        }
        #endregion

        #region IVeryFastSerializable Members

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int contentSize;
            // PostRead is called only when PreRead accepted the header, and it runs even if the
            // content itself failed to read.
            bool success = helper.PreRead(out version, out contentSize);
            if (success)
            {
                success = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return success;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId,
                                                                                     Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();
        }

        #endregion
    }
}

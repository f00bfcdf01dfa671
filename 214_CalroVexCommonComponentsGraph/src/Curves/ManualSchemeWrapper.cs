using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Wraps a scheme of curve settings so it can be written to and read back from the binary
    /// format as one versioned record.
    /// </summary>
    internal class ManualSchemeWrapper : IVeryFastSerializable
    {
        public ManualSchemeWrapper()
        {
        }

        public ManualSchemeWrapper(StyleScheme<CurveSettings> scheme)
        {
            Scheme = scheme;
        }

        public StyleScheme<CurveSettings> Scheme { get; set; }

        #region IVersionable Members

        private const int SerializationVersion = 1;
        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8752; }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            Scheme = null;
            string name = reader.ReadString();
            int count = reader.ReadInt32();
            CurveSettings[] curveSettings = new CurveSettings[count];
            for (int i = 0; i < count; i++)
            {
                CurveSettings settings = new CurveSettings();
                // The result of each read is not checked, and this method always reports success.
                // The 16 identifier bytes are read from wherever the stream then stands.
                settings.FastRead(reader, log, o);
                curveSettings[i] = settings;
            }
            //To be backward consistent with reading of older files that use a guid in the styles for color that persist between upgrades of the application we'll need to keep this byte array around
            byte[] guidBytes = reader.ReadBytes(16);
            Guid id = new Guid(guidBytes);
            Scheme = new StyleScheme<CurveSettings>(name, curveSettings, id);
            return true;
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // Unlike the colour scheme wrapper, Scheme is not checked for null here, so writing
            // without a scheme throws when Name is read.
            writer.Write(Scheme.Name);
            CurveSettings[] curveSettings = Scheme.Values;
            writer.Write(curveSettings.Length);
            for (int i = 0; i < curveSettings.Length; i++)
            {
                curveSettings[i].FastWrite(writer, o);
            }
            //To be backward consistent with reading of older files that use a guid in the styles for color that persist between upgrades of the application we'll need to keep this byte array around
            byte[] guidBytes = Scheme.Id.ToByteArray();
            writer.Write(guidBytes);
        }
        #endregion

        #region IVeryFastSerializable Members

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int contentSize;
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
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId,
                                                                                     Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();
        }
        #endregion
    }
}

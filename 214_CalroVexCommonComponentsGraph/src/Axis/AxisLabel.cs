using System;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Contains text to label an axis with
    /// </summary>
    internal class AxisLabel : IVeryFastSerializable, IVersionable
    {
        /// <summary>
        /// Raise this when the written layout changes so older streams can still be told apart on
        /// read.
        /// </summary>
        private const int SerializationVersion = 1;

        #region Constructor

        public AxisLabel()
        {
            this.ResetToDefaults();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        /// <value>The label text.</value>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the label font.
        /// </summary>
        /// <value>The label font.</value>
        public FontSettings Font
        {
            get;
            set;
        }

        #endregion


        #region IVeryFastSerializable Members

        public short ObjectTypeId
        {
            // This id tags the serialized block and must stay unique and unchanged, or streams
            // already saved will no longer match this type.
            get { return 8708; }
        }


        #endregion

        #region IVersionable Members

        /// <summary>
        /// Returns the version of the serialized graph object.
        /// </summary>
        public byte Version
        {
            get { return SerializationVersion; }
        }

        #endregion


        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // An empty or null text falls back to a fixed description so the label still shows
            // something in lists.
            if (!string.IsNullOrEmpty(this.Text))
            {
                return this.Text;
            }
            else
                return "Axis label - using variable settings";
        }

        public void ResetToDefaults()
        {
            this.Text = null;
            // The default font is size 12.
            Font = FontSettings.GetDefaultFontSettings(12);
        }

        #region Fast Serialization

        /// <summary>
        /// Text and Font are cleared first so a null written as a false flag reads back as null
        /// rather than keeping the defaults set by the constructor.
        /// </summary>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool retVal = true;
            this.Text = null;
            this.Font = null;

            // Each field is preceded by a boolean presence flag, so the read order must stay text
            // flag, text, font flag, font to mirror FastWriteContent.
            if (reader.ReadBoolean()) //text is null or not flag
            {
                this.Text = reader.ReadString();
            }


            if (reader.ReadBoolean()) //font null or not
            {
                this.Font = new FontSettings();
                // A failed font read is passed back to the caller, while a missing text or font
                // leaves that property null.
                retVal = this.Font.FastRead(reader, log, o);
            }
            return retVal;
        }

        private void FastWriteContent(System.IO.BinaryWriter writer, object o)
        {
            // Text is written only when not null; an empty string still counts as present and is
            // written.
            writer.Write(this.Text != null);
            if (this.Text != null)
            {
                writer.Write(this.Text);
            }
            writer.Write(Font != null);
            if (Font != null)
            {
                Font.FastWrite(writer, o);
            }
        }
        #endregion

        #region IVeryFastSerializable Members

        public virtual bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks this type id and version on read; both must match what FastWrite
            // emits or the stream cannot be read back.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int thisByteCount;
            bool retVal = helper.PreRead(out thisVersion, out thisByteCount);
            if (retVal)
            {
                retVal = FastReadContent(reader, log, o);

                helper.PostRead();
            }
            return retVal;
        }

        public virtual void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();

        }

        #endregion

    }
}

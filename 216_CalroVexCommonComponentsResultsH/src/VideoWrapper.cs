/*
 * Wraps one video attachment: its bytes plus format, frame index, recording time and an optional
 * list of id-tagged values. It is serialized through the fast serialization helpers under a fixed
 * type id and version. On read, the bytes are skipped; only their stream offset and length are
 * kept and DataNeedsLoading is set. ForceIntoMemory later reopens the file, seeks to that offset,
 * checks the stored length and then reads the bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class VideoWrapper : IVeryFastSerializable, IPartiallyLoadedAttachmentWrapper, IDataBlobAttachmentWrapper
    {
        public VideoWrapper(string fileName, AttachmentVideoFormat format, VideoWrapperValueList valueList)
        {
            CheckParameter.ForNullOrEmpty(fileName, null);

            Format = format;
            // A missing file gives empty data and leaves DataLength at 0.
            if (File.Exists(fileName))
            {
                // The stream is closed after the copy, whether or not the copy succeeds.
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                try
                {
                    using (MemoryStream mem = new MemoryStream())
                    {
                        // Presetting Capacity to the file length means GetBuffer returns an array
                        // of exactly the copied size, with no spare tail.
                        mem.Capacity = (int) fs.Length;
                        fs.CopyTo(mem);
                        _data = mem.GetBuffer();
                        DataLength = _data.Length;
                    }
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                _data = new byte[0];
            }
            ValueList = valueList;
        }

        public VideoWrapper()
        {
        }

        private byte[] _data;

        /// <summary>
        /// Offset of the Int64 length prefix, not of the bytes themselves, matching where
        /// ForceIntoMemory starts reading.
        /// </summary>
        private long DataPosition { get; set; }

        public AttachmentVideoFormat Format { get; set; }

        public VideoWrapperValueList ValueList { get; set; }

        public DateTime Recorded { get; set; }

        public int Index { get; set; }

        public int DataLength { get; private set; }

        public byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Set by a read that found a nonzero length. Cleared only by a successful ForceIntoMemory.
        /// </summary>
        public bool DataNeedsLoading { get; private set; }

        /// <summary>
        /// Returns true when nothing needs loading or the load succeeds. It returns false when the
        /// length at the stored offset differs, leaving Data empty and the flag set. fileName must
        /// be the file this object was read from. Open and read errors are rethrown to the caller.
        /// </summary>
        public bool ForceIntoMemory(string fileName)
        {
            bool retVal = true;
            if (this.DataNeedsLoading)
            {
                try
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader png = new BinaryReader(fs))
                        {
                            //go to position in file for the data
                            png.BaseStream.Seek(this.DataPosition, SeekOrigin.Begin);

                            // get the length to verify that we've gone to the right place in the file
                            int dataLengthCheck = (int)png.ReadInt64();

                            // verify we've gone to the right place and replace with raw and processed Data
                            if (dataLengthCheck == this.DataLength)
                            {
                                if (this.DataLength > 0)
                                {
                                    this._data = png.ReadBytes(this.DataLength);
                                }
                                this.DataNeedsLoading = false;
                            }
                            else
                            {
                                retVal = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                    throw;
                }
            }
            return retVal;
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            //verify input
            CheckParameter.ForNull(reader, null);

            FastSerializationReadHelper2 reHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte thisVersion;
            int objLength;
            // Content is read only when the header check succeeds, and that result is returned to
            // the caller.
            bool preReadResult = reHelper.PreRead(out thisVersion, out objLength);

            if (preReadResult)
            {
                this.FastReadContent(reader, thisVersion, log, 0);
                reHelper.PostRead();
            }
            return preReadResult;
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, null);
            FastSerializationWriteHelper2 wrHelper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

            // PreWrite and PostWrite frame the content that FastRead's PreRead and PostRead
            // expect.
            wrHelper.PreWrite();
            this.FastWriteContent(writer);
            wrHelper.PostWrite();
        }

        /// <summary>
        /// Must read fields in the order FastWriteContent writes them: format, index,
        /// length-prefixed bytes, ticks, a has-values flag with the optional list, and for version
        /// 2 onward a bool and a string.
        /// </summary>
        private void FastReadContent(BinaryReader reader, int thisVersion, IFastSerializationLog log, object o)
        {
            //read all properties
            Format = (AttachmentVideoFormat) reader.ReadInt32();

            //read frame
            Index = reader.ReadInt32();

            //get position in file
            this.DataPosition = reader.BaseStream.Seek(0, SeekOrigin.Current);
            this.DataLength = (int)reader.ReadInt64(); // length in bytes
            if (this.DataLength > 0)
            {
                // Skips the bytes rather than reading them, so loading a document does not pull
                // every video into memory.
                reader.BaseStream.Seek(this.DataLength, SeekOrigin.Current);
            }
            _data = new byte[0];
            this.DataNeedsLoading = (this.DataLength > 0);

            long ticks = reader.ReadInt64();
            Recorded = new DateTime(ticks);

            bool hasValues = reader.ReadBoolean();
            if (hasValues)
            {
                ValueList = new VideoWrapperValueList();
                ValueList.FastRead(reader, log, o);
            }

            // added in version 2
            if (thisVersion > 1)
            {
                // this is backwards compatible for the future just not back compatible with the old format code
                var dummy = reader.ReadBoolean(); // DataHashed
                var dummyText = reader.ReadString(); // DataHashAlgorithm
            }
        }

        private void FastWriteContent(BinaryWriter writer)
        {
            // write format
            writer.Write((Int32)Format);

            // write frame
            writer.Write(Index);

            // save position in file
            this.DataPosition = writer.BaseStream.Seek(0, SeekOrigin.Current);
            // Needs _data to be set, either by the file constructor or by a read. The
            // parameterless constructor leaves it null.
            writer.Write((Int64)Data.Length); // length in bytes
            writer.Write(Data);

            writer.Write(Recorded.Ticks);

            writer.Write(ValueList != null);
            if (ValueList != null)
            {
                ValueList.FastWrite(writer, null);
            }

            // this is backwards compatible for the future just not back compatible with the old format code
            // ... always write false for now (not setup to hash yet)
            writer.Write(false); //DataHashed
            // Both placeholders are always written so that version 2 readers find the fields they
            // expect.
            writer.Write(string.Empty); //DataHashAlgorithm
        }

        private Int16 ObjectTypeId
        {
            // Passed to both serialization helpers, so reader and writer must use the same value.
            get { return 8692; }
        }

        private Byte Version
        {
            // The version written now. Reads accept older streams through the thisVersion check.
            get { return 2; }
        }
    }
}

/*
 * Adds delimiter and custom-template-text settings to the rheology sample used for ARES G2
 * instruments. Both settings live in the scalar store registered by the constructor, and their
 * accessors lock Key. Reading and writing use type id 11009 and version 2. Read lets a helper
 * check the header before the content is read through the base class, and rescales the density for
 * version-1 data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAres
{
    public class SampleAresG2 : RheologySample
    {
        /// <summary>
        /// Allowed delimiters; the stored delimiter setting is an index into this list, so entry 0
        /// (space) is also the fallback.
        /// </summary>
        List<char> delimiterChars = new List<char>()
        {
            ' ',
            '-',
            '_'
        };

        public SampleAresG2()
            : base()
        {
            // Registers the two scalar ids that the CustomTemplateText and DelimiterIndex
            // accessors look up in Scalars.
            ScalarPool.MainBucket.Add(TartScalarIds.SampleDelimiter);
            ScalarPool.MainBucket.Add(TartScalarIds.SampleCustomTemplateText);
        }

        public string CustomTemplateText
        {
            set
            {
                lock (this.Key)
                {
                    ((SuperValue)(Scalars[TartScalarIds.SampleCustomTemplateText])).SetValue(value);
                }
            }
            get
            {
                lock (this.Key)
                {
                    return ((SuperValue)(Scalars[TartScalarIds.SampleCustomTemplateText])).GetString();
                }
            }
        }

        public int DelimiterIndex
        {
            set
            {
                lock (this.Key)
                {
                    ((SuperValue)(Scalars[TartScalarIds.SampleDelimiter])).SetValue(value);
                }
            }
            get
            {
                lock (this.Key)
                {
                    return ((SuperValue)(Scalars[TartScalarIds.SampleDelimiter])).GetInt();
                }
            }
        }

        /// <summary>
        /// Converts between a character and its stored index: setting '_' stores 2, and setting a
        /// character not in the list, such as '/', stores 0.
        /// </summary>
        public char DelimiterChar
        {
            set
            {
                if (delimiterChars.Contains(value))
                {
                    DelimiterIndex = delimiterChars.IndexOf(value);
                }
                else
                {
                    DelimiterIndex = 0;
                }
            }

            get
            {
                int delimiterIndex = DelimiterIndex;
                // A stored index outside the list, such as -1 or 3, reads back as a space instead
                // of throwing.
                if (delimiterIndex < 0 || delimiterIndex >= delimiterChars.Count)
                {
                    return delimiterChars[0];
                }
                return delimiterChars[delimiterIndex];
            }
        }

        public override object Clone()
        {
            lock (this.Key)
            {
                // Clone builds a fresh instance and lets CopyFrom carry over the state, so the two
                // share no setup code.
                SampleAresG2 retVal = new SampleAresG2();
                retVal.CopyFrom(this);
                return (retVal);
            }
        }

        public override bool Read(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            lock (this.Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte byteSwapFlags = 0;
                int objectByteCount = 0;
                // PreRead reports the byte-swap flags and the object's byte count, and the content
                // is read only if it succeeds.
                bool retVal = helper.PreRead(out byteSwapFlags, out objectByteCount);
                if (retVal == true)
                {
                    // The flags from PreRead are passed on as the version argument of
                    // FastReadContent.
                    retVal = FastReadContent(reader, log, byteSwapFlags, objectByteCount, o);
                    // PostRead runs only after a successful PreRead.
                    helper.PostRead();
                }
                return (retVal);
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Keyword elementKeyword = null)
        {
            lock (this.Key)
            {
                // FastWriteContent is passed as a callback, so the base content is written under
                // this class's type id and version.
                return Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, this.FastWriteContent);
            }
        }

        /// <summary>
        /// Fast read the object from disk / memory
        /// </summary>
        /// <param name="reader">Reader from which to read</param>
        /// <param name="log">Log from which to report errors</param>
        /// <param name="thisVersion">Version of this object read from entity attribute</param>
        /// <param name="thisByteCount">size of this object according to the entities</param>
        /// <returns>true if this object was read successfully</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool retVal = base.Read(reader, log, o);
            // Density from version-1 data is multiplied by 1000 so it matches the current scale,
            // for example 1.2 becomes 1200.
            if (thisVersion == 1)
            {
                base.SampleDensity *= 1000;
            }

            // Runs the completion step only after the base content and any density rescaling are
            // done.
            this.FastReadContentComplete();
            return (retVal);
        }

        /// <summary>
        /// Write to disk / memory
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="entityId"></param>
        /// <param name="context"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        private short ObjectTypeId
        {
            get { return 11009; }
        }

        private byte Version
        {
            get { return 2; }
        }

        public override void CopyFrom(object o)
        {
            lock (this.Key)
            {
                // Throws on a null source, then on a source that is not a SampleAresG2, before the
                // base copy runs.
                CheckParameter.ForNull(o, null);
                SampleAresG2 src = o as SampleAresG2;
                CheckParameter.ForAsFailure(src, null);
                base.CopyFrom(src);
            }
        }
    }
}

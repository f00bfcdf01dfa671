namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using Immutable2;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>
    /// This class encapsulates the SampleAresG2 information (extends the base sample diagnostic info)
    /// </summary>
    public class SampleAresG2 : RheologySample
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SampleAresG2()
        {
            // Registers the two scalars this sample type adds, so the accessors below find them in
            // Scalars.
            ScalarPool.MainBucket.Add(TartScalarIds.SampleDelimiter);
            ScalarPool.MainBucket.Add(TartScalarIds.SampleCustomTemplateText);
        }

        /// <summary>
        /// gets and sets CustomTemplateText
        /// </summary>
        public string CustomTemplateText
        {
            get
            {
                lock (Key)
                {
                    return Scalars[TartScalarIds.SampleCustomTemplateText].GetString();
                }
            }

            set
            {
                lock (Key)
                {
                    Scalars[TartScalarIds.SampleCustomTemplateText].SetValue(value);
                }
            }
        }

        /// <summary>
        /// gets and sets the separator index into the character list
        /// </summary>
        public int DelimiterIndex
        {
            get
            {
                lock (Key)
                {
                    return Scalars[TartScalarIds.SampleDelimiter].GetInt();
                }
            }

            set
            {
                lock (Key)
                {
                    Scalars[TartScalarIds.SampleDelimiter].SetValue(value);
                }
            }
        }

        /// <summary>
        /// return a char from the index
        /// </summary>
        public char DelimiterChar
        {
            get
            {
                int ind = DelimiterIndex;
                // An out-of-range stored index falls back to the first character, so reading never
                // throws.
                return (ind >= 0 && ind < delimiterChars.Count) ? delimiterChars[ind] : delimiterChars[0];
            }

            set
            {
                // A character not in the list stores index 0, for example a comma becomes a space.
                if (delimiterChars.Contains(value))
                {
                    DelimiterIndex = delimiterChars.IndexOf(value);
                }
                else
                {
                    DelimiterIndex = 0;
                }
            }
        }

        /// <summary>
        /// This method is used to perform a deep copy of the item
        /// </summary>
        /// <returns>object that contains a clone of this item</returns>
        public override object Clone()
        {
            lock (Key)
            {
                SampleAresG2 clone = new SampleAresG2();

                //copy this item to the clone.
                clone.CopyFrom(this);
                return clone;
            }
        }

        /// <summary>
        /// Performs a fast read of the data from a binary reader.
        /// </summary>
        /// <param name="reader">reader to read from</param>
        /// <param name="log">log to report to</param>
        /// <param name="o">optional object to add back reference</param>
        /// <returns>true if successful</returns>
        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                // The helper checks the type id and version around the content, and PreRead
                // reports the stored version and byte count.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool returnVal = helper.PreRead(out thisVersion, out thisByteCount);

                //check for old style data
                if (returnVal)
                {
                    returnVal = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    helper.PostRead();
                }

                return returnVal;
            }
        }

        /// <summary>
        /// Performs a fast write of the data from a binary writer.
        /// </summary>
        /// <param name="writer">writer to write to</param>
        /// <param name="o">optional object to add back reference</param>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// Performs a fast read of the data from a binary reader.
        /// </summary>
        /// <param name="reader">reader to read from</param>
        /// <param name="log">log to report to</param>
        /// <param name="thisVersion">version of this classes data</param>
        /// <param name="thisByteCount">number of bytes to read for this class</param>
        /// <param name="o">optional object to add back reference</param>
        /// <returns>true if successful</returns>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool returnVal = base.Read(reader, log, o);

            // upgrade scalar value from 1.0 to 1000 within FW
            if (thisVersion == 1)
            {
                SampleDensity *= 1000.0;
            }

            FastReadContentComplete();
            return returnVal;
        }

        /// <summary>
        /// Performs a fast write of the data from a binary writer.
        /// </summary>
        /// <param name="writer">writer to write to</param>
        /// <param name="o">optional object to add back reference</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        #region Private Fields

        /// <summary>
        /// Gets the type ID uniquely identifying this class for fast serialization.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                // Identifies this class in the binary stream; changing it stops existing saved
                // data from reading as this type.
                return 11009;
            }
        }

        /// <summary>
        /// changes delimter char back to an index
        /// </summary>
        private List<char> delimiterChars = new List<char> { ' ', '-', '_' };

        #endregion

        /// <summary>
        /// returns the current version of this object.
        /// </summary>
        private byte Version
        {
            // Raise this when the stored layout changes and add an upgrade step in FastReadContent
            // for the older number.
            get { return 2; }
        }

        /// <summary>
        /// Copies the source object into this instance of this emplacement object
        /// </summary>
        /// <param name="o">Source object to copy from</param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Null or a non-SampleAresG2 source fails the parameter checks before anything is
                // copied.
                CheckParameter.ForNull(o, null);
                SampleAresG2 ec = o as SampleAresG2;
                CheckParameter.ForAsFailure(ec);

                base.CopyFrom(ec);
            }
        }
    }
}

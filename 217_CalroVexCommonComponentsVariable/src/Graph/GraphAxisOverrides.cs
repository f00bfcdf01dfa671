/*
 * Stores the per-graph axis display overrides for a variable (number format, precision and
 * optional alternative units) and saves them in a versioned binary form. FastWrite places
 * FastWriteContent between the helper's PreWrite and PostWrite calls. FastRead reads the content
 * only when PreRead succeeds, and then calls PostRead. FastReadContent must read fields in exactly
 * the order FastWriteContent writes them: a presence flag, then units, preference, multiplier
 * count and multiplier values, then format and precision. Clone copies the plain values and clones
 * the units when they are present.
 */
using System;
using System.IO;
using System.Text;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables.Graph
{
    /// <summary>
    /// This class contains the set of Number overrides for a variable on a graph.
    /// </summary>
    public class GraphAxisOverrides : IVeryFastSerializable, IVersionable
    {
        /// <summary>
        /// A new instance starts with DefaultPrecision and DefaultNumberFormat; OverriddenUnits
        /// stays null until it is set or read.
        /// </summary>
        public GraphAxisOverrides()
        {
            Precision = DefaultPrecision;
            NumberFormat = DefaultNumberFormat;
        }
        public const int DefaultPrecision = -1;
        public const DoubleFormat DefaultNumberFormat = DoubleFormat.general;

        /// <summary>
        /// This property sets the format used to format a number to string on the graph axis.
        /// </summary>
        public DoubleFormat NumberFormat { get; set; }

        /// <summary>
        /// This property sets the digits of precision used to format a number to string on the graph axis.
        /// </summary>
        public int Precision { get; set; }

        /// <summary>
        /// This property sets the Units and display preference to use for converting the variable's Base Units when on this graph.
        /// </summary>
        public AlternativeUnit OverriddenUnits { get; set; }

        #region IVeryFastSerializable Members
        /// <summary>
        /// Passed as Version to both the write and read helpers, together with ObjectTypeId.
        /// </summary>
        private const int SerializationVersion = 1;

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public virtual short ObjectTypeId
        {
            get { return 10266; }
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 fsWriteHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            fsWriteHelper.PreWrite();
            FastWriteContent(writer);
            fsWriteHelper.PostWrite();
        }

        public virtual bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 fsReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte objVer;
            int entryPos;
            // The boolean from PreRead gates the content read; when it is false, no properties are
            // touched and false is returned.
            bool ret = fsReadHelper.PreRead(out objVer, out entryPos);
            if (ret)
            {
                ret = FastReadContent(reader);
                fsReadHelper.PostRead();
            }
            return ret;
        }
        
        private void FastWriteContent(BinaryWriter writer)
        {
            // The flag written first tells the reader whether a unit block follows; when units are
            // null, only false is written here.
            bool writeOverriddenUnits = OverriddenUnits != null;
            writer.Write(writeOverriddenUnits);
            if (writeOverriddenUnits)
            {
                writer.Write(OverriddenUnits.Units);
                writer.Write(OverriddenUnits.Preference);
                MultiplierType[] types = OverriddenUnits.UnitSettings.MultiplierTypes;
                // The count is written before the items so the reader can size its array; for
                // example, two multiplier types write 2 followed by two Int32 values.
                writer.Write(types.Length);
                foreach (MultiplierType mt in types)
                {
                    writer.Write((Int32)mt);
                }
            }
            // Enums are stored as Int32 and cast back on read, so the enum values must keep their
            // numbers.
            writer.Write((Int32)NumberFormat);
            writer.Write(Precision);
        }

        private bool FastReadContent(BinaryReader reader)
        {
            bool readOverriddenUnits = reader.ReadBoolean();
            if (readOverriddenUnits)
            {
                string units = reader.ReadString();
                int preference = reader.ReadInt32();
                int size = reader.ReadInt32();
                // The size comes from the stream; a count of zero gives an empty array.
                MultiplierType[] multiplierTypes = new MultiplierType[size];
                for (int i = 0; i < size; ++i)
                {
                    multiplierTypes[i] = (MultiplierType)reader.ReadInt32();
                }
                OverriddenUnits = new AlternativeUnit(preference, units, multiplierTypes);
            }
            else
            {
                // Units are set to null explicitly so that a false flag clears any units this
                // instance already had.
                OverriddenUnits = null;
            }
            NumberFormat = (DoubleFormat)reader.ReadInt32();
            Precision = reader.ReadInt32();
            // The content read always reports true; a short stream shows up as an exception from
            // the BinaryReader instead.
            return true;
        }

        #endregion

        /// <summary>
        /// Creates and returns a clone ov this
        /// </summary>
        /// <returns></returns>
        public GraphAxisOverrides Clone()
        {
            // The object initializer replaces the defaults set by the constructor with this
            // instance's values.
            GraphAxisOverrides clone = new GraphAxisOverrides()
            {
                NumberFormat = this.NumberFormat,
                Precision = this.Precision
            };
            // OverriddenUnits may be null
            if (this.OverriddenUnits != null)
            {
                // AlternativeUnit.Clone is used so the clone does not share this instance's units
                // reference.
                clone.OverriddenUnits = OverriddenUnits.Clone();
            }
            return clone;
        }

        public override string ToString()
        {
            // OverriddenUnits is not included in the text.
            StringBuilder b = new StringBuilder();
            b.Append("NumberFormat=");
            b.Append(NumberFormat);
            b.Append(",Precision=");
            b.Append(Precision);
            return b.ToString();
        }
    }

}

/*
 * Holds the display multiplier settings of a variable: a default multiplier, a power, and either
 * an explicit list of allowed multipliers or a flag allowing all of them. The same state is read
 * and written as XML child elements through Load and Save, read from a binary stream through Read,
 * and written to an entity writer through Write, which calls FastWriteContent. Checking multiplier
 * names and ranges is left to MultiplierSupport. Callers enumerate the allowed multipliers by
 * pairing NumberOfAvailableMultipliers with GetAvailableMultiplier, which hide whether the flag or
 * the list is in use.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.IO;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using WriteContentHandler = CalroVex.CommonComponents.General.FastSerialization.WriteContentHandler;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Describes how a variable should be displayed.
    /// </summary>
    public class MultiplierDefinition : IWritable, ILegacyFormatReadable, IVersionable
    {
        #region Constants

        /// <summary>
        /// Exposed as Version, which Read passes to the read helper and Write passes to
        /// WriteObject.
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion Constants

        #region Constructors

        public MultiplierDefinition()
        {
        }

        public MultiplierDefinition(MultiplierType defaultMultiplier)
        {
            // Goes through the DefaultMultiplier setter, so an out-of-range value throws
            // ArgumentOutOfRangeException.
            DefaultMultiplier = defaultMultiplier;
        }

        public MultiplierDefinition(XPathNavigator navigator)
        {
            // Fields are filled from the navigator's child elements; an unknown multiplier name
            // makes ConvertMultiplier throw, and that exception leaves the constructor.
            Load(navigator);
        }

        public MultiplierDefinition(MultiplierDefinition source)
        {
            _defaultMultiplier = source._defaultMultiplier;
            _allowAllMultipliers = source._allowAllMultipliers;
            _power = source._power;
            // Copy the list of available multipliers
            if (source._availableMultipliers != null)
            {
                // A new list is made so the copy and the source never share one; a null list stays
                // null in the copy.
                _availableMultipliers = new List<MultiplierType>();
                for (int i = 0; i < source._availableMultipliers.Count; i++)
                {
                    _availableMultipliers.Add(source._availableMultipliers[i]);
                }
            }
        }
        #endregion Constructors

        #region Fields
        private MultiplierType _defaultMultiplier;

        /// <summary>
        /// Zero means no power is set; Save omits the Power element in that case.
        /// </summary>
        private int _power;

        /// <summary>
        /// When true, every multiplier counts as available, and the count and index lookups ignore
        /// the list.
        /// </summary>
        private bool _allowAllMultipliers;

        private List<MultiplierType> _availableMultipliers;

        #endregion Fields

        #region Properties

        public MultiplierType DefaultMultiplier
        {
            get
            {
                return _defaultMultiplier;
            }
            set
            {
                if (!MultiplierSupport.IsValidMultiplierType(value))
                {
                    throw MultiplierSupport.NewInvalidMultiplierTypeException("value", value);
                }
                _defaultMultiplier = value;
            }
        }

        public int Power
        {
            get
            {
                return _power;
            }
            set
            {
                // The accepted range is 0 through MaxMultiplierPower, so 0 passes and 4 throws.
                if (value < 0 || value > MultiplierSupport.MaxMultiplierPower)
                {
                    throw new ArgumentOutOfRangeException("value", value,
	                    String.Format(VariablesResources.VariableFailure,"The power value must be in the range 1 to 3."));
                }
                _power = value;
            }
        }

        public int NumberOfAvailableMultipliers
        {
            get
            {
                // With the flag set this is the full table size from MultiplierSupport; otherwise
                // it is the list length, or 0 when there is no list.
                if (_allowAllMultipliers)
                {
                    return MultiplierSupport.NumberOfMultipliers;
                }
                if (_availableMultipliers != null)
                {
                    return _availableMultipliers.Count;
                }
                return 0;
            }
        }

        #endregion Properties

        #region IVersionable and IWritable
        public byte Version
        {
            get { return SerializationVersion; }
        }

        public Int16 ObjectTypeId
        {
            get { return 0x2812; }
        }
        #endregion IVersionable and IWritable

        #region Methods

        public MultiplierType GetAvailableMultiplier(int index)
        {
            // With the flag set, the index is cast straight to a multiplier, so index 2 returns
            // the type whose value is 2. Otherwise the index goes into the list, which throws past
            // its end. With neither, None is returned.
            if (_allowAllMultipliers)
            {
                return (MultiplierType)index;
            }
            if (_availableMultipliers != null)
            {
                return _availableMultipliers[index];
            }
            return MultiplierType.None;
        }
        #endregion Methods

        #region Serialization

        public void Load(XPathNavigator navigator)
        {
            // Each direct child element is matched by name, and other names are skipped. The
            // fields are written directly, not through the property setters.
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "DefaultMultiplier")
                        {
                            _defaultMultiplier = MultiplierSupport.ConvertMultiplier(navigator.Value);
                        }
                        if (navigator.Name == "Power")
                        {
                            // On text that is not an integer, TryParse stores 0 in the field.
                            int.TryParse(navigator.Value, out _power);
                        }
                        if (navigator.Name == "AvailableMultiplier")
                        {
                            // The word all in any letter case sets the flag instead of adding to
                            // the list.
                            if (String.Compare("all", navigator.Value, true, CultureInfo.InvariantCulture) == 0)
                            {
                                _allowAllMultipliers = true;
                            }
                            else
                            {
                                MultiplierType availableMultiplier = MultiplierSupport.ConvertMultiplier(navigator.Value);
                                if (_availableMultipliers == null)
                                {
                                    _availableMultipliers = new List<MultiplierType>();
                                }
                                // A repeated multiplier is added only once, so two Milli elements
                                // leave a single entry.
                                if (!_availableMultipliers.Contains(availableMultiplier))
                                {
                                    _availableMultipliers.Add(availableMultiplier);
                                }
                            }
                        }
                    } while (navigator.MoveToNext());

                    // Returns the navigator to the element it started on, so the caller's position
                    // is unchanged.
                    navigator.MoveToParent();
                }
            }
        }

        public void Save(XmlWriter writer)
        {
            // Writes only child elements, each preceded by two tabs and followed by a carriage
            // return; the caller writes the enclosing element.
            writer.WriteWhitespace("\t");
            writer.WriteWhitespace("\t");
            MultiplierSupport.SaveMultiplier(writer, "DefaultMultiplier", _defaultMultiplier);
            writer.WriteWhitespace("\r");
            // A power of 0 is not written, and Load leaves the field at 0 when the element is
            // absent, so zero survives a round trip.
            if (_power != 0)
            {
                writer.WriteWhitespace("\t");
                writer.WriteWhitespace("\t");
                writer.WriteStartElement("Power");
                writer.WriteString(_power.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
                writer.WriteWhitespace("\r");
            }
            // With the flag set, only the word All is written and any list entries are not saved.
            if (_allowAllMultipliers)
            {
                writer.WriteWhitespace("\t");
                writer.WriteWhitespace("\t");
                writer.WriteStartElement("AvailableMultiplier");
                writer.WriteString("All");
                writer.WriteEndElement();
                writer.WriteWhitespace("\r");
            }
            else if (_availableMultipliers != null)
            {
                foreach (MultiplierType availableMultiplier in _availableMultipliers)
                {
                    writer.WriteWhitespace("\t");
                    writer.WriteWhitespace("\t");
                    MultiplierSupport.SaveMultiplier(writer, "AvailableMultiplier", availableMultiplier);
                    writer.WriteWhitespace("\r");
                }
            }
        }

        /// <summary>
        /// Create a deep clone of this object
        /// </summary>
        /// <returns>Reference to a cloned instance of this object.</returns>
        public virtual MultiplierDefinition Clone()
        {
            return new MultiplierDefinition(this);
        }

        #endregion Serialization

        #region FastSerialization

        private void FastWriteContent(
            IWriter writer,
            EntityId entityId,
            object context)
        {
            // FastReadContent reads values back in this order: default, power, flag, count, then
            // one value per entry.
            writer.WriteEnumField(entityId, Fields.DefaultMultiplier, typeof(MultiplierType), typeof(CalroVex.Common.LegacyTriFileFormat.MultiplierType), (int)_defaultMultiplier, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.PowerInt32, _power, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.AllowAllMultipliers, _allowAllMultipliers, TargetFormatFlags.Any);
            List<MultiplierType> availableMultipliers = _availableMultipliers;
            if (availableMultipliers != null)
            {
                int availableMultipliersCount = availableMultipliers.Count;
                // The count is emitted only for the legacy format, where the reader needs it to
                // know how many entries follow; 0 is written when there is no list.
                writer.WriteLegacyFormatOnly(availableMultipliersCount);


                for (int i = 0; i < availableMultipliersCount; ++i)
                {
                    // Each entry becomes its own entity holding the multiplier and, outside the
                    // legacy format, its position, and the parent entity links to it.
                    EntityId availableMultiplierId = writer.GetNextEntityId();
                    writer.WriteEnumField(availableMultiplierId, Fields.MultiplierType, typeof(MultiplierType), typeof(CalroVex.Common.LegacyTriFileFormat.MultiplierType), (int)availableMultipliers[i], TargetFormatFlags.Any);
                    writer.WriteField(availableMultiplierId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(entityId, Fields.MultiplierTypeEntity, (EntityId?)availableMultiplierId);
                }
            }
            else
            {
                writer.WriteLegacyFormatOnly(0);
            }
        }

        private bool FastReadContent(BinaryReader reader)
        {
            _defaultMultiplier = (MultiplierType)reader.ReadInt32();
            _power = reader.ReadInt32();
            _allowAllMultipliers = reader.ReadBoolean();
            int numAvailableMultipliers = reader.ReadInt32();
            // A count of 0 or less leaves the list as it was, so a fresh object read this way
            // keeps a null list.
            if (numAvailableMultipliers > 0)
            {
                _availableMultipliers = new List<MultiplierType>();
                for (int i = 0; i < numAvailableMultipliers; ++i)
                {
                    _availableMultipliers.Add((MultiplierType)reader.ReadInt32());
                }
            }
            return true;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte versionFoundInStream;
            Int32 bytesRead;
            bool retVal = helper.PreRead(out versionFoundInStream, out bytesRead);
            // Content is read only when PreRead returns true, and PostRead runs after it; a false
            // result is returned unchanged.
            if (retVal)
            {
                retVal = FastReadContent(reader);
                helper.PostRead();
            }
            return retVal;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Hands the framing to WriteObject with this type's id and version, with
            // FastWriteContent supplying the fields.
            return Functions.WriteObject(writer, context,
                                entityIdToUse, ObjectTypeId, Version,
                                new WriteContentHandler(FastWriteContent));
        }
        #endregion FastSerialization
    }
}

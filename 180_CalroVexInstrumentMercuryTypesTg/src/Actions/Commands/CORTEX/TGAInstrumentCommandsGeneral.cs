/*
 * Defines the temperature-calibration and instrument-type messages exchanged with the instrument
 * over Mercury commands and responses. A get command requests the calibration, and the response
 * parses a GUID, a point count, that many (Correct, Measured) float pairs and, for format V1 or
 * newer, a timestamp. The response can be re-serialized through the IWriter entity format, and its
 * binary form is produced by that same Write path. A set command is built from a response by
 * InitWithCalibration, which shares the response's list, and writes it back in binary sorted by
 * Correct. Two further command classes and a response class set and read the instrument type as a
 * 4-byte value.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.LegacyTriFileFormat;

#endregion

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{


    /// <summary>
    /// Class TGACmdGetTemperatureCalibrationResponse.
    /// Inherits from the <see cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// Implements the <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationWritable" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    /// <seealso cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationWritable" />
    public class TGACmdGetTemperatureCalibrationResponse :
        MercuryResponse, IMercuryCalibrationWritable, ISupportTimeApplied
    {
        #region Constructor

        /// <summary>
        /// Starts with an empty list, so ToString, Write and the Clear in ReadFromBinary all work
        /// before any data has been read.
        /// </summary>
        public TGACmdGetTemperatureCalibrationResponse()
        {
            TemperatureTableList = new List<TGATemperatureOffsetTable>();
        }

        #endregion Constructor


        #region IMercuryCalibrationWritable Members

        /// <summary>
        /// Always Temperature, whatever was read.
        /// </summary>
        public CalibrationTypes CalibrationType
        {
            get
            {
                return CalibrationTypes.Temperature;
            }
        }

        /// <summary>
        /// Guid.Empty here means no calibration was parsed, either because the stream was empty or
        /// because the instrument itself sent an empty GUID.
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Only ReadFromBinary with a V1-or-newer version assigns this, and ReadFromBinary never
        /// resets it, so older formats keep whatever value was already held.
        /// </summary>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Write loops on this count rather than on the list's size, so the list must hold at least
        /// this many entries.
        /// </summary>
        public uint NumberOfPoints { get; set; }

        public List<TGATemperatureOffsetTable> TemperatureTableList { get; set; }

        /// <summary>
        /// Constant true: no read outcome marks the response invalid.
        /// </summary>
        public bool IsValid => true;

        #endregion

        #region IMercuryResponse

        /// <summary>
        /// Need to override these to deal with an empty stream for some reason
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reset first, so each early return below leaves zero points and an empty table rather
            // than data from an earlier read.
            TemperatureTableList.Clear();
            NumberOfPoints = 0;
            base.ReadFromBinary(reader, instrumentVersion);
            // Tests the whole stream length, not the bytes remaining, so only a completely empty
            // stream takes this path.
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }
            // The first 16 bytes of the payload are the calibration GUID.
            GUID = new Guid(reader.ReadBytes(16));

            // assuming that this will happen when the instrument has not finished first cal
            //
            if (GUID == Guid.Empty)
                return;

            // Payload layout after the GUID is a uint32 count and then 8 bytes per point, Correct
            // before Measured; for example, 3 points take 16 + 4 + 24 = 44 bytes, or 52 with the
            // V1 timestamp.
            NumberOfPoints = reader.ReadUInt32();

            for (uint i = 0; i < NumberOfPoints; i++)
            {
                TGATemperatureOffsetTable t = new TGATemperatureOffsetTable
                {
                    Correct  = reader.ReadSingle(),
                    Measured = reader.ReadSingle()
                };

                TemperatureTableList.Add(t);
            }

            // The timestamp is an Int64 in DateTime.ToBinary form, the same encoding the set
            // command writes.
            if (instrumentVersion >= (int)TriFileFormatVersion.V1)
            {
                long v = reader.ReadInt64();

                DateTime t = DateTime.FromBinary(v);

                TimeApplied = t;
            }
        }

        /// <summary>
        /// Serializes this item to the writer specified.
        /// </summary>
        /// <param name="writer">The writer that will receive the entity information.</param>
        /// <param name="context">The context value passed to this writer.</param>
        /// <param name="entityIdToUse">An optional entity id to use when serializing this object.</param>
        /// <param name="elementKeyword">An optional keyword that can be used as the element's type.</param>
        /// <returns>EntityId.</returns>
        public EntityId? Write(IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // Context must be a boxed int; any other object throws InvalidCastException, and null
            // throws NullReferenceException.
            int instrumentVersion = (int)context;

            EntityId localEntityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, localEntityId);

            // The GUID is stored under the MessageId field and only for V1-or-newer targets.
            writer.WriteField(localEntityId, Fields.MessageId,
                GUID, TargetFormatFlags.V1orNewer);

            uint numberOfPoints = NumberOfPoints;

            // The count appears only in the legacy layout, because the entity format instead links
            // each point entity to this one.
            writer.WriteLegacyFormatOnly(numberOfPoints);

            List<TGATemperatureOffsetTable> temperatureTableList = TemperatureTableList;
            // A list shorter than NumberOfPoints throws ArgumentOutOfRangeException at the indexer
            // below.
            for (int i = 0; i < numberOfPoints; i++)
            {
                // Each point is its own entity linked back to this one, with its index recorded
                // only in the entity/attribute/value format to keep the order.
                EntityId entityId = writer.GetNextEntityId();
                TGATemperatureOffsetTable entry = temperatureTableList[i];

                writer.WriteField(entityId, Fields.CorrectTemperature, entry.Correct, TargetFormatFlags.V1orNewer);
                writer.WriteField(entityId, Fields.MeasuredTemperature, entry.Measured, TargetFormatFlags.V1orNewer);
                writer.WriteField(entityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                // Links this response to the point entity, so a reader finds the points through
                // the parent.
                writer.WriteField(localEntityId, Fields.MeasuredTemperatureEntity, entityId);
            }

            // The timestamp needs both a V1-or-newer context version and a V1-or-newer target.
            if (instrumentVersion >= (int)TriFileFormatVersion.V1)
            {
                writer.WriteFieldAsBinary(localEntityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.V1orNewer);
            }

            return localEntityId;
        }


        /// <summary>
        /// The binary layout comes from Write through the IWriter adapter, so changes to Write also
        /// change this output.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Pass our self to the InstrumentItemBase's function to get that part of the
            // object serialized to the writer, using the new stream metaphor.
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }


        #endregion Public Methods

        #region object Overrides

        /// <summary>
        /// The F format gives the full date and long time in the current culture, so the text
        /// differs between machines.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            foreach (TGATemperatureOffsetTable t in TemperatureTableList)
            {
                sb.Append(" Measured: " + t.Measured.ToString() + " Known: " + t.Correct.ToString());
            }

            return "TGACmdGetTemperatureCalibrationResponse:" + sb?.ToString() + "TimeApplied: " + TimeApplied.ToString("F");
        }

        /// <summary>
        /// Copies field by field; if the list's Clone result is not a List of offset tables, the as
        /// cast leaves TemperatureTableList null.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGACmdGetTemperatureCalibrationResponse r = o as TGACmdGetTemperatureCalibrationResponse;
            CheckParameter.ForAsFailure(r);
            GUID = new Guid(r.GUID.ToByteArray());
            NumberOfPoints = r.NumberOfPoints;

            TemperatureTableList =
              ((IList<TGATemperatureOffsetTable>)r.TemperatureTableList).Clone() as List
                  <TGATemperatureOffsetTable>;
            TimeApplied
              = r.TimeApplied;
        }

        /// <summary>
        /// A fresh instance starts with an empty list that CopyFrom then replaces.
        /// </summary>
        public override object Clone()
        {
            var r = new TGACmdGetTemperatureCalibrationResponse();
            r.CopyFrom(this);
            return r;
        }
        #endregion

    }


    /// <summary>
    /// Class TgaTemperatureOffsetTable.
    /// </summary>
    public class TGATemperatureOffsetTable : ICloneable, IDeepCopyableFrom
    {
        #region object overrides

        /// <summary>
        /// Reference temperature; ToString labels it Known, and the set command sorts by it.
        /// </summary>
        public float Correct { get; set; }

        /// <summary>
        /// Temperature the instrument reported for the matching Correct value.
        /// </summary>
        public float Measured { get; set; }

        /// <summary>
        /// Both values are floats, so assigning them gives an independent copy.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            TGATemperatureOffsetTable r = o as TGATemperatureOffsetTable;
            CheckParameter.ForAsFailure(r);
            Correct = r.Correct;
            Measured = r.Measured;
        }

        public object Clone()
        {
            TGATemperatureOffsetTable r = new TGATemperatureOffsetTable();
            r.CopyFrom(this);
            return r;
        }

        #endregion

    }



    /// <summary>
    /// Class TGACmdSetTemperatureCalibrationCommand.
    /// </summary>
    public class TGACmdSetTemperatureCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TGACmdSetTemperatureCalibrationCommand" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        public TGACmdSetTemperatureCalibrationCommand(IMercuryCalibration response = null)
          : base(0x02010005, InstrumentCommandType.Action, "TGACmdSetTemperatureCalibrationCommand")
        {
            // The id 0x02010005 equals
            // TGACommsSubCommandId.TGACmdSetTemperatureCalibrationCommand.
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                // With no source calibration, the command starts with zero points, an empty table
                // and a freshly generated GUID.
                TemperatureTableList = new List<TGATemperatureOffsetTable>();
                GUID = Guid.NewGuid();
            }
        }


        #endregion Constructor


        #region IMercuryTemperatureCalibrationCommand

        /// <summary>
        /// Sets using calibration - this is used when loading and creating the active mcurve
        /// </summary>
        /// <param name="response">The response.</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a temperature-calibration get response is accepted; any other
            // IMercuryCalibration throws ArgumentException before any field changes.
            if (!(response is TGACmdGetTemperatureCalibrationResponse))
            {
                throw new ArgumentException(
                  "WRONG CALIBRATION PASSED TO DSCCMDSETTEMPERATURECALIBRATION COMMAND!");
            }
            TGACmdGetTemperatureCalibrationResponse dscRes = response as TGACmdGetTemperatureCalibrationResponse;
            // The list reference is shared, not copied, so the in-place sort in WriteToBinary also
            // reorders the response's list.
            TemperatureTableList = dscRes.TemperatureTableList;
            NumberOfPoints = dscRes.NumberOfPoints;
            GUID = response.GUID;
            // The cast cannot fail, because the type check above guarantees a response type that
            // implements ISupportTimeApplied.
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        #endregion IMercuryTemperatureCalibrationCommand

        #region IMercuryCalibrationWritable Members

        public Guid GUID { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        ///   Gets or sets the number of points.
        /// </summary>
        /// <value>The number of points.</value>
        public uint NumberOfPoints { get; set; }

        public List<TGATemperatureOffsetTable> TemperatureTableList { get; set; }


        #endregion IMercuryCalibrationWritable Members

        #region IDscMercuryCommandMultiPart

        /// <summary>
        /// Sets the empty GUID.
        /// </summary>
        public void SetEmptyGuid()
        {
            // An empty GUID is the same value the response reports when no calibration has been
            // parsed.
            GUID = Guid.Empty;
        }

        #endregion IDscMercuryCommandMultiPart

        #region object Overrides


        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base part goes first, then the GUID's 16 bytes and the uint32 count, matching
            // the order the response reads.
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(GUID.ToByteArray());
            // The count comes from NumberOfPoints while the loop writes every list entry, so the
            // two must agree for a reader that reads count pairs.
            writer.Write(NumberOfPoints);

            // sort so values are ascending.
            //
            TemperatureTableList.Sort((x, y) => x.Correct.CompareTo(y.Correct));

            if (TemperatureTableList.Count > 0)
            {
                foreach (TGATemperatureOffsetTable t in TemperatureTableList)
                {
                    writer.Write(t.Correct);
                    writer.Write(t.Measured);
                }
            }

            // The trailing Int64 timestamp is written only for V1 or newer, mirroring the read
            // condition in the response.
            if (instrumentVersion >= (int)TriFileFormatVersion.V1)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }


        public override string ToString()
        {
            return "TGACmdSetTemperatureCalibrationCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGACmdSetTemperatureCalibrationCommand r = o as TGACmdSetTemperatureCalibrationCommand;
            CheckParameter.ForAsFailure(r);
            // Rebuilding from the byte array gives a Guid equal to the source's.
            GUID = new Guid(r.GUID.ToByteArray());
            NumberOfPoints = r.NumberOfPoints;
            // The list is replaced with a copy; any list shared through InitWithCalibration is
            // left untouched.

            TemperatureTableList =
              ((IList<TGATemperatureOffsetTable>)r.TemperatureTableList).Clone() as List
                  <TGATemperatureOffsetTable>;
            TimeApplied
              = r.TimeApplied;
        }

        /// <summary>
        /// The parameterless constructor makes a new GUID and an empty list, and CopyFrom
        /// overwrites both with the source's values.
        /// </summary>
        public override object Clone()
        {
            var r = new TGACmdSetTemperatureCalibrationCommand();
            r.CopyFrom(this);
            return r;
        }

        #endregion
    }


  /// <summary>
  /// Carries only its id, 0x02000003, which matches the get-temperature-calibration constant; no
  /// WriteToBinary override adds a payload here.
  /// </summary>
  public class TGACmdGetTemperatureCalibrationCommand :
    MercuryCommand
  {
    #region Constructor

    public TGACmdGetTemperatureCalibrationCommand()
      : base(0x02000003, InstrumentCommandType.GetProperty, "TGACmdGetTemperatureCalibrationCommand")
    {
    }

    #endregion Constructor

    #region object Overrides



    public override string ToString()
    {
      return "TGACmdGetTemperatureCalibrationCommand";
    }

    public override object Clone()
    {
      TGACmdGetTemperatureCalibrationCommand r = new TGACmdGetTemperatureCalibrationCommand();
      // Checks the new instance against this one's type before copying.
      CheckParameter.ForMismatchedType(r, this);
      r.CopyFrom(this);
      return r;
    }

    #endregion
  }

  /// <summary>
  /// Command to set the instrument type.
  /// </summary>
  public class TGAGDMSetInstrumentType :
    MercuryCommand
  {
    #region Constructor

    public TGAGDMSetInstrumentType()
      : base(TGACommsSubCommandId.TGACmdGDMSetInstrumentType, InstrumentCommandType.Action, "TGACmdGDMSetInstrumentType")
    {
    }

    #endregion Constructor

    #region IInstrumentItemBinaryReadable Members

    public GdmInstrumentTypes InstrumentType { get; set; }

    #endregion IInstrumentItemBinaryReadable Members

    #region object Overrides

    /// <summary>
    /// Writes only the type as a uint32 and does not call the base WriteToBinary, unlike the
    /// set-temperature command.
    /// </summary>
    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
      writer.Write((uint)InstrumentType);
    }

    public override string ToString()
    {
      // Enum.GetName returns null for an undefined value, leaving the text as "Instrument Type =
      // ".
      return "Instrument Type = " + Enum.GetName(typeof(GdmInstrumentTypes), InstrumentType);
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);
      CheckParameter.ForNull(o);
      TGAGDMSetInstrumentType r = o as TGAGDMSetInstrumentType;
      CheckParameter.ForAsFailure(r);
      InstrumentType = r.InstrumentType;
    }
    #endregion

    #region ICloneable Members

    public override object Clone()
    {
      TGAGDMSetInstrumentType r = new TGAGDMSetInstrumentType();
      r.CopyFrom(this);
      return r;
    }
    #endregion
  }

  /// <summary>
  /// Command to get the instrument type.
  /// </summary>
  public class TGAGDMGetInstrumentType :
    MercuryCommand
  {
    #region Constructor

    public TGAGDMGetInstrumentType()
      : base(TGACommsSubCommandId.TGACmdGDMGetInstrumentType, InstrumentCommandType.GetProperty, "TGACmdGDMGetInstrumentType")
    {
    }

    #endregion Constructor
    #region object Overrides


    public override string ToString()
    {
      return "TGAGDMGetInstrumentType";
    }

    public override object Clone()
    {
      TGAGDMGetInstrumentType r = new TGAGDMGetInstrumentType();
      CheckParameter.ForMismatchedType(r, this);
      r.CopyFrom(this);
      return r;
    }
    #endregion
  }

  /// <summary>
  /// Response holding the instrument type.
  /// </summary>
  public class TGAGDMGetInstrumentTypeResponse :
    MercuryResponse
  {
    #region IInstrumentItemBinaryReadable Members

    public GdmInstrumentTypes InstrumentType { get; set; }

    #endregion IInstrumentItemBinaryReadable Members

    #region object Overrides

    /// <summary>
    /// Reads 4 bytes as Int32, the same width the set command writes as uint32, and does not call
    /// the base read.
    /// </summary>
    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      InstrumentType = (GdmInstrumentTypes)reader.ReadInt32();
    }

    public override string ToString()
    {
      return "Instrument Type = " + Enum.GetName(typeof(GdmInstrumentTypes), InstrumentType);
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);
      CheckParameter.ForNull(o);
      TGAGDMGetInstrumentTypeResponse r = o as TGAGDMGetInstrumentTypeResponse;
      CheckParameter.ForAsFailure(r);
      InstrumentType = r.InstrumentType;
    }
    #endregion

    #region ICloneable Members

    public override object Clone()
    {
      TGAGDMGetInstrumentTypeResponse r = new TGAGDMGetInstrumentTypeResponse();
      r.CopyFrom(this);
      return r;
    }
    #endregion
  }
}

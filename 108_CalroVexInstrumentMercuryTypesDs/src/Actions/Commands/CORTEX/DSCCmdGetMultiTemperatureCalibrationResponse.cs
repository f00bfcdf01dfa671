/*
 * Holds a temperature calibration as four lists of DSCTemperatureOffsetTable, for T0 and samples
 * A, B and C, with a GUID and the time it was applied. ReadFromBinary clears the lists, reads the
 * base response fields, then reads each list as a count followed by its tables. Write puts the
 * item on an IWriter entity and adds the tables as child entities, sorting each list first.
 * FromDisk, fixed at construction, decides whether reading skips unused fixed-size table slots,
 * and CopyFrom and Clone replace the lists with copies taken from the source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{

   public class DSCCmdGetMultiTemperatureCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
   {
      /// <summary>
      /// Set only by the bool constructor and not copied by CopyFrom; when false, ReadFromBinary
      /// expects each list padded to five table slots.
      /// </summary>
      bool FromDisk;
      public DSCCmdGetMultiTemperatureCalibrationResponse()
      {
         T0TemperatureTable = new List<DSCTemperatureOffsetTable>();
         SampleATemperatureTable = new List<DSCTemperatureOffsetTable>();
         SampleBTemperatureTable = new List<DSCTemperatureOffsetTable>();
         SampleCTemperatureTable = new List<DSCTemperatureOffsetTable>();
         Version = 8;
      }

      public DSCCmdGetMultiTemperatureCalibrationResponse( bool fromDisk ) : this()
      {
         FromDisk = fromDisk;
      }
      public CalibrationTypes CalibrationType { get { return CalibrationTypes.Temperature; } }
      public Guid GUID { get; set; }
      public DateTime TimeApplied { get; set; }

      public List<DSCTemperatureOffsetTable> T0TemperatureTable { get; set; }
      public List<DSCTemperatureOffsetTable> SampleATemperatureTable { get; set; }
      public List<DSCTemperatureOffsetTable> SampleBTemperatureTable { get; set; }
      public List<DSCTemperatureOffsetTable> SampleCTemperatureTable { get; set; }

      /// <summary>
      /// Only the three sample lists are checked: any table whose Measured value exceeds 20 in
      /// magnitude, such as -20.5, makes the calibration invalid, while exactly 20 passes. T0
      /// entries and empty lists never fail the check.
      /// </summary>
      public bool IsValid
      {
         get
         {
            foreach( DSCTemperatureOffsetTable table in SampleATemperatureTable )
            {
               if( Math.Abs( table.Measured ) > 20.0f )
                  return false;
            }
            foreach( DSCTemperatureOffsetTable table in SampleBTemperatureTable )
            {
               if( Math.Abs( table.Measured ) > 20.0f )
                  return false;
            }
            foreach( DSCTemperatureOffsetTable table in SampleCTemperatureTable )
            {
               if( Math.Abs( table.Measured ) > 20.0f )
                  return false;
            }
            return true;
         }
      }


      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // Clearing before anything is read means an empty stream or an empty GUID leaves all four
         // lists empty instead of holding entries from an earlier read.
         T0TemperatureTable.Clear();
         SampleATemperatureTable.Clear();
         SampleBTemperatureTable.Clear();
         SampleCTemperatureTable.Clear();

         base.ReadFromBinary(reader, instrumentVersion);
         if (reader.BaseStream.Length == 0)
            GUID = Guid.Empty;
         else
         {
            GUID = new Guid(reader.ReadBytes(16));
            // An empty GUID means no timestamp or tables follow, so reading stops here.
            if (GUID != Guid.Empty)
            {
               TimeApplied = DateTime.FromBinary(reader.ReadInt64());

               uint SetSize;
               // The count is unsigned, so it cannot be negative, but a count above 5 still makes
               // the skip length below negative, and ReadBytes rejects that with an exception.
               SetSize = reader.ReadUInt32();
               for (int i = 0; i < SetSize; i++)
                  T0TemperatureTable.Add(new DSCTemperatureOffsetTable(reader, instrumentVersion));
               // Non-disk data pads each list to five slots of 8 bytes, so the unused ones are
               // skipped to line up the next count: SetSize 2 skips (5-2)*8 = 24 bytes.
               if (!FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - (int)SetSize) * 8);
               }

               SetSize = reader.ReadUInt32();
               for (int i = 0; i < SetSize; i++)
                  SampleATemperatureTable.Add(new DSCTemperatureOffsetTable(reader, instrumentVersion));
               if (!FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - (int)SetSize) * 8);
               }

               SetSize = reader.ReadUInt32();
               for (int i = 0; i < SetSize; i++)
                  SampleBTemperatureTable.Add(new DSCTemperatureOffsetTable(reader, instrumentVersion));
               if (!FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - (int)SetSize) * 8);
               }

               SetSize = reader.ReadUInt32();
               for (int i = 0; i < SetSize; i++)
                  SampleCTemperatureTable.Add(new DSCTemperatureOffsetTable(reader, instrumentVersion));
               if (!FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - (int)SetSize) * 8);
               }
            }
         }
      }

      /// <summary>
      /// Writes the base item fields, GUID and timestamp on a new entity, then the four lists as
      /// child entities, and returns the id from GetNextEntityId.
      /// </summary>
      public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
      {
         var mainEntityId = writer.GetNextEntityId(entityIdToUse);

         InstrumentItemBase.Write(this, writer, mainEntityId);
         writer.WriteField( mainEntityId, Fields.MessageId, GUID);
         writer.WriteFieldAsBinary( mainEntityId, Fields.LocalTimestamp, TimeApplied );

         // Sorting is in place, ascending by Correct, so every Write reorders this object's own
         // lists, and the PositionInParent indices follow the sorted order. List.Sort is not
         // stable, so tables with equal Correct values may change places.
         T0TemperatureTable.Sort(delegate(DSCTemperatureOffsetTable x, DSCTemperatureOffsetTable y) { return x.Correct.CompareTo(y.Correct); });
         SampleATemperatureTable.Sort(delegate(DSCTemperatureOffsetTable x, DSCTemperatureOffsetTable y) { return x.Correct.CompareTo(y.Correct); });
         SampleBTemperatureTable.Sort(delegate(DSCTemperatureOffsetTable x, DSCTemperatureOffsetTable y) { return x.Correct.CompareTo(y.Correct); });
         SampleCTemperatureTable.Sort(delegate(DSCTemperatureOffsetTable x, DSCTemperatureOffsetTable y) { return x.Correct.CompareTo(y.Correct); });

         WriteTable( this.T0TemperatureTable, writer, mainEntityId, Fields.T0Temperatures);
         WriteTable( this.SampleATemperatureTable, writer, mainEntityId, Fields.SampleATemperatures);
         WriteTable( this.SampleBTemperatureTable, writer, mainEntityId, Fields.SampleBTemperatures);
         WriteTable( this.SampleCTemperatureTable, writer, mainEntityId, Fields.SampleCTemperatures);

         return mainEntityId;
      }

      /// <summary>
      /// The count is written only in the legacy format and the index only in the other formats as
      /// PositionInParent; every child id is also linked to the parent under tableField.
      /// </summary>
      private static void WriteTable( List<DSCTemperatureOffsetTable> tables, IWriter writer, EntityId entityId, Field<long> tableField )
      {
         int tableCount = tables.Count;
         writer.WriteLegacyFormatOnly( tableCount );
         for( int i = 0; i < tableCount; i++ )
         {
            // Value throws InvalidOperationException if a table's Write returns null.
            var childEntityId = tables[ i ].Write( writer, null );
            writer.WriteField( childEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly );
            writer.WriteField( entityId, tableField, childEntityId );
         }
      }

      public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
      }

      public override string ToString()
      {
         return "DSCCmdMultiTemperatureCalibrationCommand";
      }

      /// <summary>
      /// Base fields are copied first, and o must be non-null and of this type. Each current list
      /// is emptied before its property is pointed at a copy of the source list, so other code
      /// still holding an old list sees it empty. If a copy is not a
      /// List&lt;DSCTemperatureOffsetTable&gt;, the as cast leaves that property null.
      /// </summary>
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         CheckParameter.ForNull(o);
         DSCCmdGetMultiTemperatureCalibrationResponse cal = o as DSCCmdGetMultiTemperatureCalibrationResponse;
         CheckParameter.ForAsFailure(cal);
         GUID = new Guid(cal.GUID.ToByteArray());
         TimeApplied = cal.TimeApplied;
         T0TemperatureTable.Clear();
         T0TemperatureTable = cal.T0TemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;
         SampleATemperatureTable.Clear();
         SampleATemperatureTable = cal.SampleATemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;
         SampleBTemperatureTable.Clear();
         SampleBTemperatureTable = cal.SampleBTemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;
         SampleCTemperatureTable.Clear();
         SampleCTemperatureTable = cal.SampleCTemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;
      }

      public override object Clone()
      {
         // Made with the parameterless constructor, so the clone's FromDisk is false whatever the
         // source held.
         DSCCmdGetMultiTemperatureCalibrationResponse clone = new DSCCmdGetMultiTemperatureCalibrationResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}

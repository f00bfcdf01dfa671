/*
 * Holds a cell-constant calibration as three lists of KCellPointX, one per location A, B and C,
 * stamped with a GUID and the time it was applied. ReadFromBinary reads it from a stream after the
 * base response fields, and Write emits it as an IWriter entity with the points as child entities;
 * WriteToBinary hands off to a shared helper. The FromDisk flag, fixed at construction, decides
 * whether reading skips unused fixed-size point slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{

   public class DSCCmdGetMultiCellConstantCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
   {
      /// <summary>
      /// Set only by the bool constructor and not copied by CopyFrom; when false, ReadFromBinary
      /// expects each location padded to five point slots.
      /// </summary>
      bool FromDisk;
      public DSCCmdGetMultiCellConstantCalibrationResponse()
      {
         LocationAPoints = new List<KCellPointX>();
         LocationBPoints = new List<KCellPointX>();
         LocationCPoints = new List<KCellPointX>();
         Version = 10;
      }

      public DSCCmdGetMultiCellConstantCalibrationResponse(bool fromDisk) : this()
      {
         FromDisk = fromDisk;
      }
      public CalibrationTypes CalibrationType { get { return CalibrationTypes.CellConstant; } }
      public Guid GUID { get; set; }
      public DateTime TimeApplied { get; set; }

      public List<KCellPointX> LocationAPoints { get; set; }
      public List<KCellPointX> LocationBPoints { get; set; }
      public List<KCellPointX> LocationCPoints { get; set; }

      /// <summary>
      /// True when every point in all three lists passes IsValid(false); empty lists count as
      /// valid, and the first failing point ends the check.
      /// </summary>
      public bool IsValid
      {
         get
         {
            foreach( KCellPointX kpoint in LocationAPoints )
            {
               if( !kpoint.IsValid( false ) )
                  return false;
            }
            foreach( KCellPointX kpoint in LocationBPoints )
            {
               if( !kpoint.IsValid( false ) )
                  return false;
            }
            foreach( KCellPointX kpoint in LocationCPoints )
            {
               if( !kpoint.IsValid( false ) )
                  return false;
            }
            return true;
         }
      }

      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         base.ReadFromBinary(reader, instrumentVersion);
         // Length is that of the whole stream, so this only catches an empty stream; the point
         // lists then keep whatever they held.
         if (reader.BaseStream.Length == 0)
            this.GUID = Guid.Empty;
         else
         {
            this.GUID = new Guid(reader.ReadBytes(16));
            // An empty GUID means nothing more is read, again leaving the lists as they were.
            if (this.GUID != Guid.Empty)
            {
               this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());

               int SetSize;
               this.LocationAPoints = new List<KCellPointX>();
               this.LocationBPoints = new List<KCellPointX>();
               this.LocationCPoints = new List<KCellPointX>();
               SetSize = reader.ReadInt32();
               for (int i = 0; i < SetSize; i++)
                  this.LocationAPoints.Add(new KCellPointX(reader));
               // Non-disk data holds five point slots per location, and unused ones are skipped at
               // 36 bytes each: SetSize 3 skips (5-3)*36 = 72 bytes. A SetSize above 5 gives a
               // negative count, which ReadBytes rejects with an exception.
               if (!this.FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - SetSize) * 36);
               }

               SetSize = reader.ReadInt32();
               for (int i = 0; i < SetSize; i++)
                  this.LocationBPoints.Add(new KCellPointX(reader));
               if (!this.FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - SetSize) * 36);
               }

               SetSize = reader.ReadInt32();
               for (int i = 0; i < SetSize; i++)
                  this.LocationCPoints.Add(new KCellPointX(reader));
               if (!this.FromDisk && SetSize != 5)
               {
                  reader.ReadBytes((5 - SetSize) * 36);
               }
            }
         }
      }

      public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
      {
         var mainEntityId = writer.GetNextEntityId(entityIdToUse);

         InstrumentItemBase.Write(this, writer, mainEntityId);
         writer.WriteField( mainEntityId, Fields.MessageId, GUID);
         writer.WriteFieldAsBinary( mainEntityId, Fields.LocalTimestamp, TimeApplied );

         WriteLocationPoints( LocationAPoints, writer, mainEntityId, Fields.KCellLocationAPoints );
         WriteLocationPoints( LocationBPoints, writer, mainEntityId, Fields.KCellLocationBPoints );
         WriteLocationPoints( LocationCPoints, writer, mainEntityId, Fields.KCellLocationCPoints );
         return mainEntityId;
      }

      /// <summary>
      /// The count is written only in the legacy format and the index only in the other formats as
      /// PositionInParent, so each format keeps point order its own way; every child id is also
      /// linked to the parent under entityField.
      /// </summary>
      private static void WriteLocationPoints( List<KCellPointX> points, IWriter writer, EntityId entityId, Field<long> entityField )
      {
         int pointCount = points.Count;
         writer.WriteLegacyFormatOnly( pointCount );
         for( int i = 0; i < pointCount; i++ )
         {
            var childEntityId = points[ i ].Write( writer, null );
            writer.WriteField( childEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly );
            writer.WriteField( entityId, entityField, childEntityId );
         }
      }

      public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
      }

      public override string ToString()
      {
         return "DSCCmdGetMultiCellConstantCalibrationResponse";
      }

      /// <summary>
      /// Base fields are copied first, and o must be non-null and of this type. Each point is
      /// cloned, so the copy shares no point objects with the source.
      /// </summary>
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         CheckParameter.ForNull(o);
         DSCCmdGetMultiCellConstantCalibrationResponse cal = o as DSCCmdGetMultiCellConstantCalibrationResponse;
         CheckParameter.ForAsFailure(cal);
         GUID = new Guid(cal.GUID.ToByteArray());
         TimeApplied = cal.TimeApplied;
         LocationAPoints = cal.LocationAPoints.Select(item => (KCellPointX) item.Clone()).ToList();
         LocationBPoints = cal.LocationBPoints.Select(item => (KCellPointX) item.Clone()).ToList();
         LocationCPoints = cal.LocationCPoints.Select(item => (KCellPointX) item.Clone()).ToList();
      }

      public override object Clone()
      {
         // Made with the parameterless constructor, so the clone's FromDisk is false whatever the
         // source held.
         DSCCmdGetMultiCellConstantCalibrationResponse clone = new DSCCmdGetMultiCellConstantCalibrationResponse();
         clone.CopyFrom(this);

         return clone;
      }
   }
}

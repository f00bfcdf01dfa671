/*
 * Parses and re-serializes the instrument's isothermal cell constant calibration: a GUID, the time
 * applied and a list of temperature/KCell pairs held as IsoKcellFirmwareEntry objects.
 * ReadFromBinary fills the response from the reply stream after the base fields, WriteToBinary
 * emits the same layout without the base fields, and Write wraps that byte image for the
 * FastSerialization writer. CopyFrom and Clone deep-copy the entry list, so a copy never shares
 * entries with its source. IsValid depends only on there being at least one entry.
 */
using System;
using System.Linq;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using FastSerialization = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.Common.MercuryDeviceSupport;
using System.Collections.Generic;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>
	/// One calibration point, a temperature and the KCell at it, both single-precision; Clone
	/// returns an independent copy of both values.
	/// </summary>
	public class IsoKcellFirmwareEntry : ICloneable
	{
		public const float MinKCell = (float)0.5;
		public const float MaxKCell = 3;
		public const float MinTemperature = -180;
		public const float MaxTemperature = 725;


		public float Temperature { get; set; }
		public float KCell { get; set; }

		public object Clone()
		{
			return new IsoKcellFirmwareEntry
			{
				Temperature = Temperature,
				KCell = KCell
			};
		}
	}
	public class DSCCmdGetIsoKcellCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable, IMercuryCalibrationBinaryReadableWritable
	{
		public DSCCmdGetIsoKcellCalibrationResponse()
		{
			Entries = new List<IsoKcellFirmwareEntry>();
		}

		public CalibrationTypes CalibrationType
		{
			get { return CalibrationTypes.IsothermalKCell; }
		}

		public Guid GUID { get; set; }

		/// <summary>
		/// A fresh response read from an empty stream or with an empty GUID keeps the constructor's
		/// empty list, so it reports false.
		/// </summary>
		public bool IsValid => Entries.Count > 0;

		public DateTime TimeApplied { get; set; }

		public List<IsoKcellFirmwareEntry> Entries { get; set; }

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// A zero-length stream means no calibration is stored: the GUID is set empty and
			// nothing else is read.
			if(reader.BaseStream.Length == 0)
			{
				GUID = Guid.Empty;
				return;
			}

			GUID = new Guid(reader.ReadBytes(16));

			// An empty GUID ends the parse before the time and points, leaving them at their
			// current values.
			if(GUID == Guid.Empty)
				return;
				
			TimeApplied = DateTime.FromBinary(reader.ReadInt64());

			uint numberOfPoints = reader.ReadUInt32();
			// The count sizes the list; a count above int.MaxValue turns negative in the cast, and
			// the List constructor then throws.
			Entries = new List<IsoKcellFirmwareEntry>((int)numberOfPoints);

			// Each point takes 8 bytes, temperature then KCell, read in initializer order; 3
			// points consume 24 bytes.
			for(uint i = 0; i < numberOfPoints; i++)
			{
				Entries.Add(new IsoKcellFirmwareEntry
				{
					Temperature = reader.ReadSingle(),
					KCell = reader.ReadSingle()
				});
			}

			// Any bytes after the points are read and discarded, so the stream is left at its end.
			long remainingBytes = reader.BaseStream.Length - reader.BaseStream.Position;
			if(remainingBytes > 0)
			{
				reader.ReadBytes((int)remainingBytes);
			}
		}

		/// <summary>
		/// Layout: 16-byte GUID, 8-byte time, 4-byte count, then 8 bytes per point; 2 points give
		/// 44 bytes. The GUID and time are written even when the GUID is empty.
		/// </summary>
		public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			writer.Write(GUID.ToByteArray());
			writer.Write(TimeApplied.ToBinary());

			writer.Write((uint)Entries.Count);

			foreach(var entry in Entries)
			{
				writer.Write(entry.Temperature);
				writer.Write(entry.KCell);
			}
		}

		/// <summary>
		/// Serializes with instrument version 0 into a memory stream, hands the bytes to the writer
		/// in legacy format and returns the entity id obtained before writing.
		/// </summary>
		public FastSerialization.EntityId? Write(FastSerialization.IWriter writer, object context,
						FastSerialization.EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			var thisId = writer.GetNextEntityId(entityIdToUse);

			using(MemoryStream ms = new MemoryStream())
			{
				using(var binWriter = new BinaryWriter(ms))
				{
					WriteToBinary(binWriter, 0);
					writer.WriteLegacyFormatOnly(ms.ToArray());
				}
			}
			
			return thisId;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdGetIsoKcellCalibrationResponse compSrc = o as DSCCmdGetIsoKcellCalibrationResponse;
			CheckParameter.ForAsFailure(compSrc);

			GUID = compSrc.GUID;

			TimeApplied = compSrc.TimeApplied;

			// Entries are cloned one by one, so the copy and the source never share an entry.
			Entries = new List<IsoKcellFirmwareEntry>(compSrc.Entries.Count);
			foreach(var entry in compSrc.Entries)
			{
				Entries.Add((IsoKcellFirmwareEntry)entry.Clone());
			}
		}

		public override object Clone()
		{
			var copy = new DSCCmdGetIsoKcellCalibrationResponse();
			copy.CopyFrom(this);

			return copy;
		}
		public override string ToString()
		{
			return "DSCCmdGetIsoKcellCalibrationResponse";
		}
	}
}

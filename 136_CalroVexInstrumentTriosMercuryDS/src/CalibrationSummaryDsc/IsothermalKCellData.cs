/*
 * Holds an isothermal cell-constant calibration: a calibration response with its entries, plus a
 * list of input analyses, each carrying a list of pulse measurements. The main constructor builds
 * the response from the results file's metadata. CopyFrom makes deep copies down to each pulse,
 * and Clone calls it under a lock. Write and Read stream the base calibration data first and then
 * the inputs, so the read order of every field must match the write order exactly. Streams whose
 * stored version is below 2 are read back with an empty input list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using FSE = CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
	public class
		IsothermalKcellCalData : DscCalData
	{
		public List<IsothermalKCellInputAnalysis> InputAnalyses { get; set; } =
            new List<IsothermalKCellInputAnalysis>();
	    public IsothermalKcellCalData(IDSCInstrument instrumentService, ITestService testService,  IResultsFile analysisFile)
			: base(instrumentService, testService, analysisFile,CalibrationTypes.IsothermalKCell)
		{
			// A "procedureGUID" entry that parses becomes the response GUID. A missing key, an
			// unparsable value (TryParse leaves Guid.Empty) or a parsed empty GUID all fall back
			// to a new random GUID.
			var isothermalKcellResponse = new IsothermalKCellCalibrationResponse();
            Guid calibrationId = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out calibrationId);
            }
            isothermalKcellResponse.GUID =
                calibrationId != Guid.Empty ? calibrationId : Guid.NewGuid();
			// Local time, not UTC.
			isothermalKcellResponse.TimeApplied = DateTime.Now;
			InstrumentResponse = isothermalKcellResponse;
			// No other calibration types are recorded as prerequisites at creation.
			Dependencies = new Dictionary<CalibrationTypes, Guid>();
		}

		/// <summary>
		/// No response is created here, so Entries returns an empty list until InstrumentResponse
		/// is set elsewhere.
		/// </summary>
		public IsothermalKcellCalData(IDSCInstrument instrumentService, ITestService testService) : base(
			instrumentService, testService)
		{ }

        public IsothermalKcellCalData() { }

        /// <summary>
        /// When InstrumentResponse is null or of another type, a new empty list is returned on
        /// every call, so items added to it are lost.
        /// </summary>
        public List<IsothermalKcellEntry> Entries => (InstrumentResponse as IsothermalKCellCalibrationResponse)?.Entries ?? new List<IsothermalKcellEntry>();
	    public override string LocalizedType => ThermalResources.Properties.Resources.IsothermalCellConstantCalibration;

	    public override object Clone()
	    {
		    // The copy is taken while holding the lock on Key, so other code locking the same
		    // object cannot run during the copy.
		    lock( this.Key )
		    {
			    var newCalData = new IsothermalKcellCalData();
			    newCalData.CopyFrom( this );
			    return newCalData;
		    }
	    }

		public override void CopyFrom(Object o)
		{
			base.CopyFrom(o);
			// The base part is copied for any source, but the inputs only when the source is this
			// type; otherwise InputAnalyses keeps its current list.
			if (!(o is IsothermalKcellCalData source))
				return;
			// A null source list becomes an empty list here rather than null.
			InputAnalyses = new List<IsothermalKCellInputAnalysis>(source.InputAnalyses?.Count ?? 0);
			if (source.InputAnalyses == null)
				return;
			foreach (var input in source.InputAnalyses)
			{
				var input1 = new IsothermalKCellInputAnalysis();
				input1.CopyFrom(input);
				InputAnalyses.Add(input1);
			}
		}

		#region IFastSerialization

		/// <summary>
		/// The type id and version go into the record header, and Read checks them through the read
		/// helper.
		/// </summary>
		short ObjectTypeId => 13654;
		byte Version => 2;

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			var fsHelper = new FSE.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			// PreRead reports the stored version; if it fails, no content is read and false is
			// returned.
			bool succeed = fsHelper.PreRead(out byte thisVersion, out int w);
			if (succeed)
			{
				FastReadContent(reader,log,thisVersion,o);
				fsHelper.PostRead();
			}
			return succeed;
		}

		void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			// The base content sits inside this object's record, ahead of the inputs, matching the
			// base.Read call at the start of FastReadContent.
			base.Write(writer,context,entityId);
			var inputs = InputAnalyses ?? new List<IsothermalKCellInputAnalysis>();
			// The count precedes the inputs and is read back with ReadInt32.
			writer.WriteLegacyFormatOnly(inputs.Count);
			for (int i = 0; i < inputs.Count; i++)
				inputs[i].Write(writer, context);
		}

		void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion,object o)
		{
			base.Read(reader,log,o);
			// The list is reset first, so inputs from before the read never survive it.
			InputAnalyses = new List<IsothermalKCellInputAnalysis>();
			if (thisVersion < 2) return;

			int inputsCount = reader.ReadInt32();
			for (int i = 0; i < inputsCount; i++)
			{
				var input = new IsothermalKCellInputAnalysis();
				// An input whose Read fails is dropped, and the loop goes on to the next one.
				if (input.Read(reader, log, o))
					InputAnalyses.Add(input);
			}
		}

		#endregion
	}

	/// <summary>
	/// One pulse's limits, measurements and result. It has no serialization of its own; the parent
	/// input writes its nine fields inline in a fixed order.
	/// </summary>
	public class IsothermalKCellPulseInputAnalysis
	{
		public int PulseIndex { get; set; }
		public double LeftTimeLimit { get; set; }
		public double RightTimeLimit { get; set; }
		public double MeasuredCurrentMilliAmps { get; set; }
		public double PulseLengthSeconds { get; set; }
		public double MeasuredHeat { get; set; }
		public double ActualHeat { get; set; }
		public double KCell { get; set; }
		public bool IsApplied { get; set; }
	}

	/// <summary>
	/// Per-zone input data. Its CopyFrom and its serialization both cover the five scalar fields
	/// and the pulse list.
	/// </summary>
	public class  IsothermalKCellInputAnalysis
	{
		public int ZoneIndex { get; set; }
		public Guid ResultFileProcedureGuid { get; set; }
		public double HoldTemperature { get; set; }
		public Guid HeatFlowVariable { get; set; }
		public string PotentiostatFileName { get; set; } = string.Empty;

		public List<IsothermalKCellPulseInputAnalysis> Pulses { get; set; } =
			new List<IsothermalKCellPulseInputAnalysis>();

		#region IFastSerialization

		/// <summary>
		/// This type has its own id and version, separate from the outer calibration record.
		/// </summary>
		private short ObjectTypeId => 13655;
		private byte Version => 1;

		public EntityId? Write(IWriter writer, object context,
			EntityId? entityIdToUse = null,
			Immutable2.Keyword elementKeyword = null)
		{
			return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
		}

		public  bool Read(BinaryReader reader, IFastSerializationLog log,
			object o)
		{
			var fsHelper =
				new FSE.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			bool succeed = fsHelper.PreRead(out byte thisVersion, out int w);
			if (succeed)
			{
				FastReadContent(reader, log, thisVersion, o);
				fsHelper.PostRead();
			}

			return succeed;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteLegacyFormatOnly(ZoneIndex);
			// GUIDs are written as 16-byte arrays and rebuilt from ReadBytes(16).
			writer.WriteLegacyFormatOnly(ResultFileProcedureGuid.ToByteArray());
			writer.WriteLegacyFormatOnly(HoldTemperature);
			writer.WriteLegacyFormatOnly(HeatFlowVariable.ToByteArray());
			// A null file name is written as an empty string, so a round trip turns null into "".
			writer.WriteLegacyFormatOnly(PotentiostatFileName ?? string.Empty);
			var pulses = Pulses ?? new List<IsothermalKCellPulseInputAnalysis>();
			// Pulses have no record header; the count is followed by nine fields per pulse, in the
			// same order as the object initializer in FastReadContent.
			writer.WriteLegacyFormatOnly(pulses.Count);
			foreach (var pulseInput in pulses)
			{
				writer.WriteLegacyFormatOnly(pulseInput.PulseIndex);
				writer.WriteLegacyFormatOnly(pulseInput.LeftTimeLimit);
				writer.WriteLegacyFormatOnly(pulseInput.RightTimeLimit);
				writer.WriteLegacyFormatOnly(pulseInput.MeasuredCurrentMilliAmps);
				writer.WriteLegacyFormatOnly(pulseInput.PulseLengthSeconds);
				writer.WriteLegacyFormatOnly(pulseInput.MeasuredHeat);
				writer.WriteLegacyFormatOnly(pulseInput.ActualHeat);
				writer.WriteLegacyFormatOnly(pulseInput.KCell);
				writer.WriteLegacyFormatOnly(pulseInput.IsApplied);
			}
		}

		private void FastReadContent(BinaryReader reader, IFastSerializationLog log,
			byte thisVersion, object o)
		{
			// The reads mirror FastWriteContent field for field; thisVersion is not consulted
			// because only version 1 exists.
			ZoneIndex = reader.ReadInt32();
			ResultFileProcedureGuid = new Guid(reader.ReadBytes(16));
			HoldTemperature = reader.ReadDouble();
			HeatFlowVariable = new Guid(reader.ReadBytes(16));
			// This is read with BinaryReader.ReadString, so the writer must emit the same
			// length-prefixed string form.
			PotentiostatFileName = reader.ReadString();
			int size = reader.ReadInt32();
			Pulses = new List<IsothermalKCellPulseInputAnalysis>(size);
			for (int i = 0; i < size; i++)
			{
				var pulse = new IsothermalKCellPulseInputAnalysis()
				{
					PulseIndex = reader.ReadInt32(),
					LeftTimeLimit = reader.ReadDouble(),
					RightTimeLimit = reader.ReadDouble(),
					MeasuredCurrentMilliAmps = reader.ReadDouble(),
					PulseLengthSeconds = reader.ReadDouble(),
					MeasuredHeat = reader.ReadDouble(),
					ActualHeat = reader.ReadDouble(),
					KCell = reader.ReadDouble(),
					IsApplied = reader.ReadBoolean()
				};
				Pulses.Add(pulse);
			}
		}

		#endregion

		public void CopyFrom(IsothermalKCellInputAnalysis source)
		{
			// A null source leaves this instance unchanged.
			if (source == null)
				return;
			ZoneIndex = source.ZoneIndex;
			ResultFileProcedureGuid = source.ResultFileProcedureGuid;
			HoldTemperature = source.HoldTemperature;
			HeatFlowVariable = source.HeatFlowVariable;
			PotentiostatFileName = source.PotentiostatFileName;
			// New pulse objects are created, so later edits to the copy never reach the source's
			// pulses.
			Pulses = new List<IsothermalKCellPulseInputAnalysis>(source.Pulses?.Count ?? 0);
			if (source.Pulses == null)
				return;
			foreach (var pulse in source.Pulses)
			{
				Pulses.Add(new IsothermalKCellPulseInputAnalysis()
				{
					PulseIndex = pulse.PulseIndex,
					LeftTimeLimit = pulse.LeftTimeLimit,
					RightTimeLimit = pulse.RightTimeLimit,
					MeasuredCurrentMilliAmps = pulse.MeasuredCurrentMilliAmps,
					PulseLengthSeconds = pulse.PulseLengthSeconds,
					MeasuredHeat = pulse.MeasuredHeat,
					ActualHeat = pulse.ActualHeat,
					KCell = pulse.KCell,
					IsApplied = pulse.IsApplied
				});
			}
		}
	}
}

/*
 * Holds a K-cell calibration result: an identifier, a list of cell-constant and temperature pairs,
 * and the time it was applied. Reading parses a raw binary stream directly, while writing goes
 * through the IWriter entity model; WriteToBinary sends the binary form through that same Write.
 * In Write the context object carries the instrument version as an int and, like instrumentVersion
 * in ReadFromBinary, decides whether the timestamp is present. An empty GUID on read means no
 * calibration is stored and ends the read early.
 */
using System;
using System.IO;
using CalroVex.InstrumentMercuryTypesSdt.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using ICloneable = System.ICloneable;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdGetKCellCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable, ISupportTimeApplied, ICloneable
    {
        public SDTCmdGetKCellCalibrationResponse() : base()
        {
            // Starts as an empty list, so ReadFromBinary can clear it and ToString can test Count
            // without a null check.
            TemperatureTableList = new List<SdtEnthalpyTable>();
        }

        #region IMercuryCalibration

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.KCell; }
        }

        public Guid GUID
        {
            get;
            set;
        }

        public List<SdtEnthalpyTable> TemperatureTableList { get; set; }

        #endregion

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Cleared first so that any of the early returns below leaves no entries from an
            // earlier read.
            TemperatureTableList.Clear();

            base.ReadFromBinary(reader, instrumentVersion);

            // Checks the whole stream length, not what remains after the base read. An empty
            // stream counts as no calibration: GUID becomes Guid.Empty and nothing else is read.
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }

            GUID = new Guid(reader.ReadBytes(16));
            // An empty identifier marks a stored "no calibration"; the count, the table and the
            // timestamp are not read in that case.
            if (GUID == Guid.Empty)
            {
                return;
            }

            // The uint count is followed by that many pairs of singles, cell constant first. For
            // example, a count of 3 reads 24 bytes of table data.
            uint size = reader.ReadUInt32();
            for (int i = 0; i < size; i++)
            {
                SdtEnthalpyTable table = new SdtEnthalpyTable ();
                table.CellConstant = reader.ReadSingle();
                table.Temperature = reader.ReadSingle();
                TemperatureTableList.Add(table);
            }

            // The timestamp is present only for version 2 or higher, which matches the test on the
            // context in Write.
            if (instrumentVersion >= 2)
            {
                DateTime timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the instrument version; any other type makes
            // this cast throw.
            var int_context = (int)context;

            EntityId sdtCmdGetKCellCalibrationResponseId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, sdtCmdGetKCellCalibrationResponseId);

            writer.WriteField(sdtCmdGetKCellCalibrationResponseId, Fields.MessageId, GUID, TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            var list = TemperatureTableList;
            var listCount = list.Count;

            // The count prefix exists only in the legacy format; the modern format records each
            // row's PositionInParent instead.
            writer.WriteLegacyFormatOnly(listCount);
            for (int i = 0; i < listCount; i++)
            {
                // Each table row becomes its own entity and is linked back to the response through
                // an EnthalpyEntity field.
                var sdtEnthalpyTableId = writer.GetNextEntityId();
                var sdtEnthalpyTable = list[i];
                writer.WriteField(sdtEnthalpyTableId, Fields.CellConstant, sdtEnthalpyTable.CellConstant);
                writer.WriteField(sdtEnthalpyTableId, Fields.TemperatureSingle, sdtEnthalpyTable.Temperature);
                writer.WriteField(sdtEnthalpyTableId, Fields.PositionInParent, i, TargetFormatFlags.Modern);
                writer.WriteField(sdtCmdGetKCellCalibrationResponseId, Fields.EnthalpyEntity, sdtEnthalpyTableId);
            }

            if (int_context >= 2)
            {
                writer.WriteFieldAsBinary(sdtCmdGetKCellCalibrationResponseId, Fields.LocalTimestamp, TimeApplied);
            }

            return sdtCmdGetKCellCalibrationResponseId;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The binary layout is defined entirely by Write, so both forms stay in step.
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            // Shows only the first entry, or says that there is none.
            if (TemperatureTableList.Count == 0)
            {
                return "SDTCmdGetKCellCalibrationResponse: no entries";
            }
            return "SDTCmdGetKCellCalibrationResponse: " +
            "Cell Constant = " + TemperatureTableList[0].CellConstant.ToString() +
            " Temperature = " + TemperatureTableList[0].Temperature.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, "GetKCellCalibrationResponse");
            SDTCmdGetKCellCalibrationResponse other = o as SDTCmdGetKCellCalibrationResponse;
            CheckParameter.ForAsFailure(other, "SDTCmdGetKCellCalibrationResponse");

            GUID = new Guid(other.GUID.ToByteArray());

            TemperatureTableList = other.TemperatureTableList.Clone() as List<SdtEnthalpyTable>;

            TimeApplied = other.TimeApplied;
        }

        public override object Clone()
        {
            // A new instance starts with an empty list that CopyFrom then replaces.
            SDTCmdGetKCellCalibrationResponse clone = new SDTCmdGetKCellCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #region ISupportTimeApplied

        public DateTime TimeApplied { get; set; }

        #endregion

        #region IMercuryCalibration

        public bool IsValid
        {
            get { return true; }
        }

        #endregion
    }
}

/*
 * Request and response messages for reading and changing instrument settings and calibrations.
 * Each command passes an id, a command type and a name to the MercuryCommand base, and most
 * commands that carry data write their fields after the base part in WriteToBinary. Most responses
 * read their fields after the base part in ReadFromBinary. The calibration set commands can be
 * filled from a matching get response through InitWithCalibration. Every Clone builds a fresh
 * instance with the parameterless constructor and then calls CopyFrom(this), so CopyFrom must copy
 * every field a class adds, and the calibration payloads grow with instrumentVersion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{

    /// <summary>
    /// Response holding one flag read from the instrument. Its payload is a single 4-byte value
    /// that follows the base response data.
    /// </summary>
    public class DSCCmdGetWaitForCoolerReadinessResponse : MercuryResponse
    {
        public DSCCmdGetWaitForCoolerReadinessResponse() : base() { }
        public bool WaitForCooler { get; set; }

        /// <summary>
        /// The base part is read first so the reader is positioned at the flag. The flag is read as
        /// an unsigned 32-bit value and only an exact 1 becomes true, so 0, 2 or 0xFFFFFFFF all
        /// give false.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            WaitForCooler = reader.ReadUInt32() == 1;
        }

        /// <summary>
        /// Prints the flag with the .NET bool text, for example "WaitForCoolResponse: True".
        /// </summary>
        public override string ToString()
        {
            return "WaitForCoolResponse: " + WaitForCooler.ToString();
        }
        /// <summary>
        /// The base state is copied before the checks run. The as cast yields null when o is
        /// another type, and that null is what ForAsFailure receives. Only WaitForCooler is added
        /// on top of the base copy.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdGetWaitForCoolerReadinessResponse DSCCmdGetWaitForCoolerReadinessResponseComparee = o as DSCCmdGetWaitForCoolerReadinessResponse;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdGetWaitForCoolerReadinessResponseComparee);

            WaitForCooler = DSCCmdGetWaitForCoolerReadinessResponseComparee.WaitForCooler;
        }

        /// <summary>
        /// A new instance from the parameterless constructor is filled by CopyFrom, so the clone
        /// shares nothing mutable with this object; the only added field is a bool.
        /// </summary>
        public override Object Clone()
        {
            DSCCmdGetWaitForCoolerReadinessResponse DSCCmdGetWaitForCoolerReadinessResponseObj = new DSCCmdGetWaitForCoolerReadinessResponse();
            DSCCmdGetWaitForCoolerReadinessResponseObj.CopyFrom(this);
            return DSCCmdGetWaitForCoolerReadinessResponseObj;
        }
    }

    /// <summary>
    /// Action command that sends a T1CorrectionModeEnum value to the instrument; its payload is the
    /// mode alone.
    /// </summary>
    public class DSCCmdSetT1CorrectionMethod : MercuryCommand
    {
        public DSCCmdSetT1CorrectionMethod() : base(0x01010012u, InstrumentCommandType.Action, "DSCCmdSetT1CorrectionMethod") { }
        public T1CorrectionModeEnum Mode { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The mode goes out as a 4-byte signed integer. The matching response reads the same 4
            // bytes back as unsigned, so values up to int.MaxValue round-trip unchanged.
            writer.Write((Int32)Mode);
        }

        public override string ToString()
        {
            return "DSCCmdSetT1CorrectionMethod";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetT1CorrectionMethod DSCCmdSetT1CorrectionMethodComparee = o as DSCCmdSetT1CorrectionMethod;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetT1CorrectionMethodComparee);

            // Mode is a value type, so assigning it gives the target its own copy.
            Mode = DSCCmdSetT1CorrectionMethodComparee.Mode;
        }

        public override object Clone()
        {
            DSCCmdSetT1CorrectionMethod DSCCmdSetT1CorrectionMethodObj = new DSCCmdSetT1CorrectionMethod();
            DSCCmdSetT1CorrectionMethodObj.CopyFrom(this);
            return DSCCmdSetT1CorrectionMethodObj;
        }
    }

    /// <summary>
    /// GetProperty request with no payload. It overrides neither WriteToBinary nor CopyFrom, so
    /// only the base part is written and cloned.
    /// </summary>
    public class DSCCmdGetT1CorrectionMethod : MercuryCommand
    {
        public DSCCmdGetT1CorrectionMethod() : base(0x01000012u, InstrumentCommandType.GetProperty, "DSCCmdGetT1CorrectionMethod") { }

        public override string ToString()
        {
            return "DSCCmdGetT1CorrectionMethod";
        }

        public override object Clone()
        {
            DSCCmdGetT1CorrectionMethod DSCCmdGetT1CorrectionMethodObj = new DSCCmdGetT1CorrectionMethod();
            // This check runs on the new instance and this before CopyFrom, so the type check
            // happens before any state is copied.
            CommonComponents.General.CheckParameter.ForMismatchedType(DSCCmdGetT1CorrectionMethodObj, this);
            DSCCmdGetT1CorrectionMethodObj.CopyFrom(this);
            return DSCCmdGetT1CorrectionMethodObj;
        }
    }

    /// <summary>
    /// Reply to the T1 correction mode request, carrying the mode as a 4-byte value after the base
    /// response data.
    /// </summary>
    public class DSCCmdGetT1CorrectionMethodResponse : MercuryResponse
    {
        public DSCCmdGetT1CorrectionMethodResponse() : base() { }
        public T1CorrectionModeEnum Mode { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The raw unsigned value is cast with no range check, so a number the enum does not
            // define is kept as is. ToString then prints the number instead of a name, for example
            // "T1 Correction Mode: 7".
            Mode = (T1CorrectionModeEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return "T1 Correction Mode: " + Mode.ToString();
        }

        /// <summary>
        /// Copies the base state, then checks that o is the same response type before copying Mode.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdGetT1CorrectionMethodResponse DSCCmdGetT1CorrectionMethodResponseComparee = o as DSCCmdGetT1CorrectionMethodResponse;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdGetT1CorrectionMethodResponseComparee);

            Mode = DSCCmdGetT1CorrectionMethodResponseComparee.Mode;
        }

        public override object Clone()
        {
            DSCCmdGetT1CorrectionMethodResponse DSCCmdGetT1CorrectionMethodResponseObj = new DSCCmdGetT1CorrectionMethodResponse();
            DSCCmdGetT1CorrectionMethodResponseObj.CopyFrom(this);
            return DSCCmdGetT1CorrectionMethodResponseObj;
        }
    }

    /// <summary>
    /// Action command that sets one on/off flag. Its WriteToBinary writes only the flag.
    /// </summary>
    public class DSCCmdSetTurnCoolerOffIfEndInError : MercuryCommand
    {
        /// <summary>
        /// Defaults to false when the command is built, so the command sends 0 unless the flag is
        /// set.
        /// </summary>
        public bool TurnCoolerOff { get; set; }

        public DSCCmdSetTurnCoolerOffIfEndInError() : base(0x01010010u, InstrumentCommandType.Action, "DSCCmdSetTurnCoolerOffIfEndInError") { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The ternary yields an int, so four bytes are written: 1 for true, 0 for false. This
            // matches the response, which reads an Int32 and treats exactly 1 as true.
            writer.Write(TurnCoolerOff ? 1 : 0);
        }

        public override string ToString()
        {
            // Unlike most ToString overrides here, this one includes the value, for example
            // "Cooler Off on Test End in Error = False".
            return "Cooler Off on Test End in Error = " + TurnCoolerOff.ToString();
        }

        /// <summary>
        /// Copies the base state, checks the source type, then copies the one flag.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetTurnCoolerOffIfEndInError DSCCmdSetTurnCoolerOffIfEndInErrorComparee = o as DSCCmdSetTurnCoolerOffIfEndInError;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetTurnCoolerOffIfEndInErrorComparee);

            TurnCoolerOff = DSCCmdSetTurnCoolerOffIfEndInErrorComparee.TurnCoolerOff;
        }

        public override object Clone()
        {
            DSCCmdSetTurnCoolerOffIfEndInError DSCCmdSetTurnCoolerOffIfEndInErrorObj = new DSCCmdSetTurnCoolerOffIfEndInError();
            DSCCmdSetTurnCoolerOffIfEndInErrorObj.CopyFrom(this);
            return DSCCmdSetTurnCoolerOffIfEndInErrorObj;
        }
    }

    /// <summary>
    /// GetProperty request for the flag above. It carries no data of its own, and its id is passed
    /// unchanged to the base.
    /// </summary>
    public class DSCCmdGetTurnCoolerOffIfEndInError : MercuryCommand
    {
        public DSCCmdGetTurnCoolerOffIfEndInError() : base(0x01000001u, InstrumentCommandType.GetProperty, "DSCCmdGetTurnCoolerOffIfEndInError") { }

        public override string ToString()
        {
            return "DSCCmdGetTurnCoolerOffIfEndInError";
        }

        public override object Clone()
        {
            DSCCmdGetTurnCoolerOffIfEndInError DSCCmdGetTurnCoolerOffIfEndInErrorObj = new DSCCmdGetTurnCoolerOffIfEndInError();
            CommonComponents.General.CheckParameter.ForMismatchedType(DSCCmdGetTurnCoolerOffIfEndInErrorObj, this);
            DSCCmdGetTurnCoolerOffIfEndInErrorObj.CopyFrom(this);
            return DSCCmdGetTurnCoolerOffIfEndInErrorObj;
        }
    }

    /// <summary>
    /// Reply carrying the cooler-off flag as one 4-byte integer.
    /// </summary>
    public class DSCCmdGetTurnCoolerOffIfEndInErrorResponse : MercuryResponse
    {
        public DSCCmdGetTurnCoolerOffIfEndInErrorResponse() : base() { }

        public bool TurnCoolerOff { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The value is read as a signed Int32 and compared with 1, so 0, -1 or 2 all give
            // false. This override does not call the base reader, so the flag is read from the
            // reader's current position.
            TurnCoolerOff = (1 == reader.ReadInt32()) ? true : false;
        }

        public override string ToString()
        {
            // Returns a fixed name only; the flag value is not part of the text.
            return "DSCCmdGetTurnCoolerOffIfEndInErrorResponse";
        }

        /// <summary>
        /// Same copy order as the other responses: base state first, then the null and type checks,
        /// then the flag.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdGetTurnCoolerOffIfEndInErrorResponse DSCCmdGetTurnCoolerOffIfEndInErrorResponseSource = o as DSCCmdGetTurnCoolerOffIfEndInErrorResponse;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdGetTurnCoolerOffIfEndInErrorResponseSource);

            TurnCoolerOff = DSCCmdGetTurnCoolerOffIfEndInErrorResponseSource.TurnCoolerOff;
        }

        public override object Clone()
        {
            DSCCmdGetTurnCoolerOffIfEndInErrorResponse DSCCmdGetTurnCoolerOffIfEndInErrorResponseObj = new DSCCmdGetTurnCoolerOffIfEndInErrorResponse();
            DSCCmdGetTurnCoolerOffIfEndInErrorResponseObj.CopyFrom(this);
            return DSCCmdGetTurnCoolerOffIfEndInErrorResponseObj;
        }
    }

    /// <summary>
    /// GetProperty request for the reversing heat capacity table. It has no payload and relies on
    /// the inherited CopyFrom when cloned.
    /// </summary>
    public class DSCCmdGetRevHeatCapacityCalibrationCommand : MercuryCommand
    {
        public DSCCmdGetRevHeatCapacityCalibrationCommand() : base(0x01000006u, InstrumentCommandType.GetProperty, "DSCCmdGetRevHeatCapacityCalibrationCommand") { }

        public override string ToString()
        {
            return "DSCCmdGetRevHeatCapacityCalibrationCommand";
        }

        public override object Clone()
        {
            DSCCmdGetRevHeatCapacityCalibrationCommand DSCCmdGetRevHeatCapacityCalibrationCommandObj = new DSCCmdGetRevHeatCapacityCalibrationCommand();
            DSCCmdGetRevHeatCapacityCalibrationCommandObj.CopyFrom(this);
            return DSCCmdGetRevHeatCapacityCalibrationCommandObj;
        }
    }

    /// <summary>
    /// Action command that uploads a heat capacity calibration as a GUID, a row count and a flat
    /// byte table, plus TimeApplied for newer instruments.
    /// </summary>
    public class DSCCmdSetRevHeatCapacityCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        #region Construction/Destruction

        /// <summary>
        /// With a calibration, the command takes its GUID, time and table from it. Without one, it
        /// starts with an empty table and a newly generated GUID, and that default path is the one
        /// Clone uses before CopyFrom overwrites the values.
        /// </summary>
        public DSCCmdSetRevHeatCapacityCalibrationCommand(IMercuryCalibration response = null)
                : base(0x01010005u, InstrumentCommandType.Action, "DSCCmdSetRevHeatCapacityCalibrationCommand")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                // The table must be non-null because CopyFrom clears and refills it and
                // WriteToBinary calls ToArray on it.
                HeatCapacityTable = new List<byte>();
                GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Accepts only the matching get-response type. Any other type, including null, fails the
        /// is test and throws ArgumentException before any field is changed.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is DSCCmdGetRevHeatCapacityCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetRevHeatCapacityCalibrationCommand COMMAND!");
            }

            DSCCmdGetRevHeatCapacityCalibrationResponse R = response as DSCCmdGetRevHeatCapacityCalibrationResponse;
            // The row count is taken from the response as reported, not computed from the table,
            // so it and the byte table are only consistent if the response's values are.
            RevHeatCapacityTableRows = R.RevHeatCapacityTableRows;

            // A new list replaces any earlier one, so calling this twice does not append a second
            // copy of the rows.
            HeatCapacityTable = new List<byte>();
            // Each row is flattened as the bytes of Temp followed by the bytes of Cp, in list
            // order. For two rows the result is Temp0, Cp0, Temp1, Cp1. BitConverter uses the
            // machine's byte order.
            foreach (HeatCapacityValues entry in R.HeatCapacityTable)
            {
                HeatCapacityTable.AddRange(BitConverter.GetBytes(entry.Temp));
                HeatCapacityTable.AddRange(BitConverter.GetBytes(entry.Cp));
            }

            GUID = response.GUID;
            // TimeApplied is read through the ISupportTimeApplied interface, so the response
            // object must implement it for this cast to succeed.
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }
        #endregion

        #region Properties

        public Guid GUID { get; set; }
        /// <summary>
        /// Holds the rows already converted to raw bytes; WriteToBinary sends it as is.
        /// </summary>
        public List<byte> HeatCapacityTable { get; set; }
        /// <summary>
        /// Sent to the instrument ahead of the table bytes. Nothing here checks it against the
        /// table length.
        /// </summary>
        public Int32 RevHeatCapacityTableRows { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Layout after the base part: 16 GUID bytes, a 4-byte row count, then the table bytes,
        /// then 8 bytes of TimeApplied on versions above 6.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write(RevHeatCapacityTableRows);

            // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so the row
            // count written before it is the only size information in the message.
            writer.Write(HeatCapacityTable.ToArray());

            // The time stamp is gated on version, so version 6 ends after the table, while version
            // 7 adds DateTime.ToBinary's 8-byte value, which also encodes the DateTime kind.
            if (instrumentVersion > 6)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "DSCCmdSetRevHeatCapacityCalibrationCommand";
        }

        /// <summary>
        /// Copies the base state, checks the source type, then copies the GUID, table, row count
        /// and time from the source.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetRevHeatCapacityCalibrationCommand DSCCmdSetRevHeatCapacityCalibrationCommandObj = o as DSCCmdSetRevHeatCapacityCalibrationCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetRevHeatCapacityCalibrationCommandObj);

            // Round-tripping through the byte array produces a Guid equal to the source's.
            GUID = new Guid(DSCCmdSetRevHeatCapacityCalibrationCommandObj.GUID.ToByteArray());
            // The target's existing list is cleared and refilled, so the target keeps its own list
            // instance and later edits to one table do not affect the other.
            HeatCapacityTable.Clear();
            HeatCapacityTable.AddRange(DSCCmdSetRevHeatCapacityCalibrationCommandObj.HeatCapacityTable);
            RevHeatCapacityTableRows = DSCCmdSetRevHeatCapacityCalibrationCommandObj.RevHeatCapacityTableRows;
            TimeApplied = DSCCmdSetRevHeatCapacityCalibrationCommandObj.TimeApplied;
        }

        public override object Clone()
        {
            // The parameterless constructor gives the new object an empty list and a throwaway
            // GUID. CopyFrom then replaces both with the source's values.
            DSCCmdSetRevHeatCapacityCalibrationCommand DSCCmdSetRevHeatCapacityCalibrationCommandObj = new DSCCmdSetRevHeatCapacityCalibrationCommand();
            DSCCmdSetRevHeatCapacityCalibrationCommandObj.CopyFrom(this);
            return DSCCmdSetRevHeatCapacityCalibrationCommandObj;
        }

        #endregion

        #region ISupportTimeApplied support

        public DateTime TimeApplied { get; set; }

        #endregion
    }

    /// <summary>
    /// GetProperty request for the heat capacity table. It has no payload of its own.
    /// </summary>
    public class DSCCmdGetHeatCapacityCalibrationCommand : MercuryCommand
    {
        public DSCCmdGetHeatCapacityCalibrationCommand() : base(0x01000005u, InstrumentCommandType.GetProperty, "DSCCmdGetHeatCapacityCalibrationCommand") { }

        public override string ToString()
        {
            return "DSCCmdGetHeatCapacityCalibrationCommand";
        }

        public override object Clone()
        {
            DSCCmdGetHeatCapacityCalibrationCommand DSCCmdGetHeatCapacityCalibrationCommandObj = new DSCCmdGetHeatCapacityCalibrationCommand();
            CommonComponents.General.CheckParameter.ForMismatchedType(DSCCmdGetHeatCapacityCalibrationCommandObj, this);
            DSCCmdGetHeatCapacityCalibrationCommandObj.CopyFrom(this);
            return DSCCmdGetHeatCapacityCalibrationCommandObj;
        }
    }

    /// <summary>
    /// Action command that uploads a heat capacity table. It has the same layout and version rule
    /// as the reversing variant above, with its own id and row property.
    /// </summary>
    public class DSCCmdSetHeatCapacityCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        #region Construction/Destruction

        /// <summary>
        /// Same two construction paths as the reversing variant: fill from a calibration, or start
        /// with an empty table and a new GUID.
        /// </summary>
        public DSCCmdSetHeatCapacityCalibrationCommand(IMercuryCalibration response = null)
                : base(0x01010004u, InstrumentCommandType.Action, "DSCCmdSetHeatCapacityCalibrationCommand")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                HeatCapacityTable = new List<byte>();
                GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Only the matching get-response type is accepted. Any other type or null throws
        /// ArgumentException before any field is set.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is DSCCmdGetHeatCapacityCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetT1CalibrationCommand COMMAND!");
            }

            DSCCmdGetHeatCapacityCalibrationResponse R = response as DSCCmdGetHeatCapacityCalibrationResponse;
            HeatCapacityTableRows = R.HeatCapacityTableRows;

            // Starting from a fresh list means re-initialising does not keep rows from an earlier
            // calibration.
            HeatCapacityTable = new List<byte>();
            // Each row contributes the bytes of Temp followed by those of Cp, so the byte count is
            // the row count times the combined size of the two fields.
            foreach (HeatCapacityValues entry in R.HeatCapacityTable)
            {
                HeatCapacityTable.AddRange(BitConverter.GetBytes(entry.Temp));
                HeatCapacityTable.AddRange(BitConverter.GetBytes(entry.Cp));
            }

            GUID = response.GUID;
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }
        #endregion

        #region Properties

        public Guid GUID { get; set; }
        public List<byte> HeatCapacityTable { get; set; }
        public Int32 HeatCapacityTableRows { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Writes 16 GUID bytes, the 4-byte row count and the raw table bytes after the base part.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write(HeatCapacityTableRows);

            writer.Write(HeatCapacityTable.ToArray());
            // Version 7 and above append DateTime.ToBinary's 8 bytes. Version 6 and below end at
            // the table.
            if (instrumentVersion > 6)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "DSCCmdSetHeatCapacityCalibrationCommand";
        }

        /// <summary>
        /// Copies the base state, checks the type, then takes the source's GUID, table bytes, row
        /// count and time.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetHeatCapacityCalibrationCommand DSCCmdSetHeatCapacityCalibrationCommandObj = o as DSCCmdSetHeatCapacityCalibrationCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetHeatCapacityCalibrationCommandObj);

            // Guid is a value type, so this direct assignment already gives the target its own
            // copy.
            GUID = DSCCmdSetHeatCapacityCalibrationCommandObj.GUID;
            // Clearing before AddRange leaves the target with exactly the source's bytes rather
            // than an appended mix.
            HeatCapacityTable.Clear();
            HeatCapacityTable.AddRange(DSCCmdSetHeatCapacityCalibrationCommandObj.HeatCapacityTable);
            HeatCapacityTableRows = DSCCmdSetHeatCapacityCalibrationCommandObj.HeatCapacityTableRows;
            TimeApplied = DSCCmdSetHeatCapacityCalibrationCommandObj.TimeApplied;
        }

        public override object Clone()
        {
            DSCCmdSetHeatCapacityCalibrationCommand DSCCmdSetHeatCapacityCalibrationCommandObj = new DSCCmdSetHeatCapacityCalibrationCommand();
            DSCCmdSetHeatCapacityCalibrationCommandObj.CopyFrom(this);
            return DSCCmdSetHeatCapacityCalibrationCommandObj;
        }

        #endregion

        #region ISupportTimeApplied support

        public DateTime TimeApplied { get; set; }

        #endregion
    }

    /// <summary>
    /// Action command that sends the leave-cooler-on-between-runs setting as a 4-byte enum value.
    /// </summary>
    public class DSCCmdSetLeaveCoolerOnBetweenRunsCommand : MercuryCommand
    {
        public DSCCmdSetLeaveCoolerOnBetweenRunsCommand() : base(0x0101000Fu, InstrumentCommandType.Action, "DSCCmdSetLeaveCoolerOnBetweenRunsCommand") { }
        public MercuryLeaveCoolerOnBetweenRunsEnum LeaveCoolerOnBetweenRuns { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The enum goes out as a signed 4-byte integer, and the response reads it back as
            // unsigned.
            writer.Write((int)LeaveCoolerOnBetweenRuns);
        }

        public override string ToString()
        {
            return "DSCCmdSetLeaveCoolerOnBetweenRunsCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetLeaveCoolerOnBetweenRunsCommand DSCCmdSetLeaveCoolerOnBetweenRunsCommandObj = o as DSCCmdSetLeaveCoolerOnBetweenRunsCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetLeaveCoolerOnBetweenRunsCommandObj);

            LeaveCoolerOnBetweenRuns = DSCCmdSetLeaveCoolerOnBetweenRunsCommandObj.LeaveCoolerOnBetweenRuns;
        }

        public override object Clone()
        {
            DSCCmdSetLeaveCoolerOnBetweenRunsCommand DSCCmdSetLeaveCoolerOnBetweenRunsObj = new DSCCmdSetLeaveCoolerOnBetweenRunsCommand();
            DSCCmdSetLeaveCoolerOnBetweenRunsObj.CopyFrom(this);
            return DSCCmdSetLeaveCoolerOnBetweenRunsObj;
        }
    }

    /// <summary>
    /// GetProperty request for the leave-cooler-on setting. It carries no data of its own.
    /// </summary>
    public class DSCCmdGetLeaveCoolerOnBetweenRunsCommand : MercuryCommand
    {
        public DSCCmdGetLeaveCoolerOnBetweenRunsCommand() : base(0x01000010u, InstrumentCommandType.GetProperty, "DSCCmdGetLeaveCoolerOnBetweenRunsCommand") { }

        public override string ToString()
        {
            return "DSCCmdGetLeaveCoolerOnBetweenRunsCommand";
        }

        public override object Clone()
        {
            DSCCmdGetLeaveCoolerOnBetweenRunsCommand DSCCmdGetLeaveCoolerOnBetweenRunsObj = new DSCCmdGetLeaveCoolerOnBetweenRunsCommand();
            CommonComponents.General.CheckParameter.ForMismatchedType(DSCCmdGetLeaveCoolerOnBetweenRunsObj, this);
            DSCCmdGetLeaveCoolerOnBetweenRunsObj.CopyFrom(this);
            return DSCCmdGetLeaveCoolerOnBetweenRunsObj;
        }
    }

    /// <summary>
    /// Reply carrying the leave-cooler-on setting after the base response data.
    /// </summary>
    public class DSCCmdGetLeaveCoolerOnBetweenRunsResponse : MercuryResponse
    {
        public DSCCmdGetLeaveCoolerOnBetweenRunsResponse() : base() { }

        public MercuryLeaveCoolerOnBetweenRunsEnum LeaveCoolerOnBetweenRuns { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The cast does not check the value, so an undefined number is stored as is.
            LeaveCoolerOnBetweenRuns = (MercuryLeaveCoolerOnBetweenRunsEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            // Returns a fixed label; the setting's value is not shown.
            return "LeaveCoolerOnBetweenRunsEnum";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdGetLeaveCoolerOnBetweenRunsResponse DSCCmdGetLeaveCoolerOnBetweenRunsResponseComparee = o as DSCCmdGetLeaveCoolerOnBetweenRunsResponse;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdGetLeaveCoolerOnBetweenRunsResponseComparee);

            LeaveCoolerOnBetweenRuns = DSCCmdGetLeaveCoolerOnBetweenRunsResponseComparee.LeaveCoolerOnBetweenRuns;
        }

        public override object Clone()
        {
            DSCCmdGetLeaveCoolerOnBetweenRunsResponse DSCCmdGetLeaveCoolerOnBetweenRunsRequestObj = new DSCCmdGetLeaveCoolerOnBetweenRunsResponse();
            DSCCmdGetLeaveCoolerOnBetweenRunsRequestObj.CopyFrom(this);
            return DSCCmdGetLeaveCoolerOnBetweenRunsRequestObj;
        }
    }

    /// <summary>
    /// Action command that sends the secondary-purge-when-lid-open setting.
    /// </summary>
    public class DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand : MercuryCommand
    {
        public DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand() : base(0x0101000Eu, InstrumentCommandType.Action, "DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand")
        {
        }

        public MercurySecondaryPurgeWhenLidOpenEnum SecondaryPurgeWhenLidOpen { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Written as an unsigned 4-byte value, the same width and sign the response uses when
            // reading it.
            writer.Write((UInt32)SecondaryPurgeWhenLidOpen);
        }

        public override string ToString()
        {
            return "DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommandObj = o as DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommandObj);

            SecondaryPurgeWhenLidOpen = DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommandObj.SecondaryPurgeWhenLidOpen;

        }

        public override object Clone()
        {
            DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand dscCmdSetSecondaryPurgeOnWhenLidIsOpenCommandObj = new DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand();
            dscCmdSetSecondaryPurgeOnWhenLidIsOpenCommandObj.CopyFrom(this);
            return dscCmdSetSecondaryPurgeOnWhenLidIsOpenCommandObj;
        }
    }

    /// <summary>
    /// GetProperty request for the secondary purge setting, with no payload of its own.
    /// </summary>
    public class DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand : MercuryCommand
    {
        public DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand() : base(0x0100000Fu, InstrumentCommandType.GetProperty, "DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand")
        {
        }

        public override string ToString()
        {
            return "DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand";
        }

        public override object Clone()
        {
            DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommandObj = new DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand();
            CommonComponents.General.CheckParameter.ForMismatchedType(DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommandObj, this);
            DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommandObj.CopyFrom(this);
            return DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommandObj;
        }
    }

    /// <summary>
    /// Reply carrying the secondary purge setting after the base response data.
    /// </summary>
    public class DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse : MercuryResponse
    {
        public DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse() : base() { }

        public MercurySecondaryPurgeWhenLidOpenEnum SecondaryPurgeWhenLidOpen { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Any 32-bit value is accepted and cast without a range check.
            SecondaryPurgeWhenLidOpen = (MercurySecondaryPurgeWhenLidOpenEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return "DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponseComparee = o as DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponseComparee);

            SecondaryPurgeWhenLidOpen = DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponseComparee.SecondaryPurgeWhenLidOpen;
        }

        public override object Clone()
        {
            DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponseObj = new DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse();
            DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponseObj.CopyFrom(this);
            return DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponseObj;
        }
    }

    /// <summary>
    /// Action command that uploads a T1 calibration: a GUID, linear and initial-temperature terms,
    /// quadratic terms from version 5, and TimeApplied above version 6.
    /// </summary>
    public class DSCCmdSetT1CalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        #region Properties

        public Guid GUID { get; set; }
        /// <summary>
        /// When the command is built without a calibration, Slope and the other float terms keep
        /// their default of 0 until set.
        /// </summary>
        public float Slope { get; set; }
        public float Offset { get; set; }
        public float InitTemp { get; set; }
        public float QuadraticA { get; set; }
        public float QuadraticB { get; set; }
        public float QuadraticC { get; set; }
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// The calibration path copies all values, the GUID and the time from the response. The
        /// empty path only generates a new GUID and leaves the floats at zero and TimeApplied at
        /// its default.
        /// </summary>
        public DSCCmdSetT1CalibrationCommand(IMercuryCalibration response = null) : base(0x0101000Cu, InstrumentCommandType.Action, "DSCCmdSetT1CalibrationCommand")
        {
            //
            // If we have a calibration object use it to initialize ourself.
            //
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                GUID = Guid.NewGuid();
            }

        }

        #endregion
        /// <summary>
        /// Accepts only the T1 get-response type. Any other object or null throws before any
        /// property changes, so a rejected call leaves the command as it was.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is DSCCmdGetT1CalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetT1CalibrationCommand COMMAND!");
            }
            DSCCmdGetT1CalibrationResponse R = response as DSCCmdGetT1CalibrationResponse;

            Slope = R.Slope;
            Offset = R.Offset;
            InitTemp = R.InitTemp;
            QuadraticA = R.QuadraticA;
            QuadraticB = R.QuadraticB;
            QuadraticC = R.QuadraticC;
            GUID = response.GUID;
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }
        #region Methods

        /// <summary>
        /// Payload size after the base part depends on version: 16 GUID bytes plus three 4-byte
        /// floats give 28 bytes for version 4, 40 for versions 5 and 6, and 48 for version 7 and
        /// above.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            byte[] buffer = GUID.ToByteArray();
            writer.Write(buffer);

            writer.Write(Slope);
            writer.Write(Offset);
            writer.Write(InitTemp);

            // The quadratic terms come after InitTemp, so older instruments get the first 28 bytes
            // and newer ones the full set in the same order.
            if (instrumentVersion >= 5)
            {
                writer.Write(QuadraticA); // Added in instrument version 5
                writer.Write(QuadraticB); // Added in instrument version 5
                writer.Write(QuadraticC); // Added in instrument version 5
            }
            // This gate is strict, so version 6 still omits the time stamp even though it includes
            // the quadratic terms.
            if (instrumentVersion > 6)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "DSCCmdSetT1CalibrationCommand";
        }

        /// <summary>
        /// Copies the base state, checks the type, then copies the GUID, all six floats and
        /// TimeApplied, so a clone writes the same bytes as the source for any version.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);

            DSCCmdSetT1CalibrationCommand DSCCmdSetT1CalibrationCommandObj = o as DSCCmdSetT1CalibrationCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(DSCCmdSetT1CalibrationCommandObj);

            GUID = new Guid(DSCCmdSetT1CalibrationCommandObj.GUID.ToByteArray());
            Slope = DSCCmdSetT1CalibrationCommandObj.Slope;
            Offset = DSCCmdSetT1CalibrationCommandObj.Offset;
            InitTemp = DSCCmdSetT1CalibrationCommandObj.InitTemp;
            QuadraticA = DSCCmdSetT1CalibrationCommandObj.QuadraticA;
            QuadraticB = DSCCmdSetT1CalibrationCommandObj.QuadraticB;
            QuadraticC = DSCCmdSetT1CalibrationCommandObj.QuadraticC;
            TimeApplied = DSCCmdSetT1CalibrationCommandObj.TimeApplied;
        }

        public override object Clone()
        {
            // The constructor's new GUID is replaced by the source's GUID inside CopyFrom, so the
            // clone keeps the source's identity.
            DSCCmdSetT1CalibrationCommand DSCCmdSetT1CalibrationCommandObj = new DSCCmdSetT1CalibrationCommand();
            DSCCmdSetT1CalibrationCommandObj.CopyFrom(this);
            return DSCCmdSetT1CalibrationCommandObj;
        }

        #endregion
        #region ISupportTimeApplied support

        public DateTime TimeApplied { get; set; }

        #endregion
    }

    /// <summary>
    /// GetProperty request for the T1 calibration. It has no payload of its own and clones only
    /// base state.
    /// </summary>
    public class DSCCmdGetT1CalibrationCommand : MercuryCommand
    {
        public DSCCmdGetT1CalibrationCommand() : base(0x0100000Du, InstrumentCommandType.GetProperty, "DSCCmdGetT1CalibrationCommand") { }

        public override string ToString()
        {
            return "DSCCmdGetT1CalibrationCommand";
        }

        public override object Clone()
        {
            DSCCmdGetT1CalibrationCommand DSCCmdGetT1CalibrationCommandObj = new DSCCmdGetT1CalibrationCommand();
            CommonComponents.General.CheckParameter.ForMismatchedType(DSCCmdGetT1CalibrationCommandObj, this);
            DSCCmdGetT1CalibrationCommandObj.CopyFrom(this);
            return DSCCmdGetT1CalibrationCommandObj;
        }
    }
}

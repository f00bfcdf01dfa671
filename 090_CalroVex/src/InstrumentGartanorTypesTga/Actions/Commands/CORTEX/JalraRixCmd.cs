/*
 * Defines commands for a TGA instrument: an initial-weight request and its response, a procedure
 * request, room-temperature set and get commands, a temperature offset table, and a set/get pair
 * for the temperature calibration. The procedure request reads and writes its setup and signal
 * sections ahead of the base segments. The set commands can be seeded through InitWithCalibration,
 * which throws ArgumentException for any other response type, or built empty with a new GUID.
 * Their WriteToBinary methods put the GUID first after the base fields and TimeApplied last. Every
 * Clone builds a new instance and calls CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using GartanorCmdGetTemperatureCalibrationResponse = CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationResponse;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// A command designed to get the initial weight.
    /// </summary>
    public class TGACmdGetInitialWeightCommand : MercuryCommand
    {
        /// <summary>
        /// The id is given as a sum of two constants, and only their total reaches the base class.
        /// </summary>
        public TGACmdGetInitialWeightCommand() : base(0x02000000+0x0000A, InstrumentCommandType.GetProperty,
                                                "TGACmdGetInitialWeightCommand") { }

        public override string ToString() => "TGACmdGetInitialWeightCommand";

        public override Object Clone()
        {
            TGACmdGetInitialWeightCommand toRet = new TGACmdGetInitialWeightCommand();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class TGACmdGetInitialWeightResponse : MercuryResponse
    {
        public TGACmdGetInitialWeightResponse() { }
        
        public double Weight_mg { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // A single double follows the base fields. ToString does not show it.
            Weight_mg = reader.ReadDouble();
        }

        public override string ToString() => "TGACmdGetInitialWeightResponse";

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var rsp = o as TGACmdGetInitialWeightResponse;
            CheckParameter.ForAsFailure(rsp);
            this.Weight_mg = rsp.Weight_mg;
        }

        public override Object Clone()
        {
            TGACmdGetInitialWeightResponse toRet = new TGACmdGetInitialWeightResponse();
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    public class TGACmdGetProcedureAction : MercuryProcedure
    {
        #region constructor
        /// <summary>
        /// Both constructors allocate the setup and signal sections, so the casts in ProcedureGuid,
        /// ReadFromBinary and Write find a TGASetupSectionData. The two differ only in whether an
        /// instrument is passed to the base.
        /// </summary>
        public TGACmdGetProcedureAction(IMercuryInstrument instrument)
            : base(instrument, 0x02000000 + 0x0001, InstrumentCommandType.GetProperty,
                  "TGACmdGetProcedureAction", JalraRixInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new TGASetupSectionData();
            SignalSection = new SignalSectionData();
        }

        public TGACmdGetProcedureAction() : 
            base(0x02000000 + 0x0001, InstrumentCommandType.GetProperty,
                "TGACmdGetProcedureAction", JalraRixInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new TGASetupSectionData();
            SignalSection = new SignalSectionData();
        }
        #endregion constructor

        /// <summary>
        /// The procedure id is stored in the setup section. SetupSection must stay a
        /// TGASetupSectionData, or the as-cast gives null and both accessors throw
        /// NullReferenceException.
        /// </summary>
        public override Guid ProcedureGuid
        {
            get => (SetupSection as TGASetupSectionData).ProcedureID;
            set => (SetupSection as TGASetupSectionData).ProcedureID = new Guid(value.ToByteArray());
        }

        public override bool IsValid
        {
            get
            {
                // An empty procedure counts as invalid. Otherwise a single invalid item makes the
                // whole procedure invalid: items valid, invalid, valid return false at the second
                // item.
                if (Count == 0) return false;

                foreach (var item in this)
                    if (item.IsValid == false) return false;
                return true;
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Read the individual sections.
            (SetupSection as TGASetupSectionData).ReadFromBinary(reader, instrumentVersion);
            // The order matters: setup section, signal section, then the base segments and events.
            // Each read consumes the bytes the next one starts from.
            SignalSection.ReadFromBinary(reader, instrumentVersion);

            // Read the Segments and Events that follow (via the base class).
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id is reserved first, so the section links below can be attached to it
            // before the base writes under the same id.
            EntityId toReturn = writer.GetNextEntityId(entityIdToUse);

            // Each section becomes its own entity, and its id is stored as a long field on the
            // procedure entity.
            var setupSectionId = ((TGASetupSectionData)SetupSection).Write(writer, context);
            writer.WriteField<Field<long>>(toReturn, Fields.TGASetupSectionData, setupSectionId);

            var signalSectionId = SignalSection.Write(writer, context);
            writer.WriteField<Field<long>>(toReturn, Fields.SignalSectionData, signalSectionId);

            // Passing toReturn makes the base write into the entity already reserved instead of
            // taking a new id.
            base.Write(writer, context, toReturn);
            return toReturn;
        }

        public override string ToString() => "";

        public bool FromString(string text) => false;

        public override Object Clone()
        {
            // The parameterless constructor is used, so the copy passes no instrument to its base
            // and starts with new sections before CopyFrom runs.
            TGACmdGetProcedureAction toRet = new TGACmdGetProcedureAction();
            toRet.CopyFrom(this);
            return toRet;
        }
    }
    /// <summary>
    /// Holds one room-temperature calibration pair, Correct and Measured, together with a GUID and
    /// TimeApplied.
    /// </summary>
    public class TGACmdSetRoomTemperatureCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        public Guid GUID { get; set; }
        public float Correct { get; set; }
        public float Measured { get; set; }
        #region ISupportTimeApplied Members
        public DateTime TimeApplied { get; set; }
        #endregion
        /// <summary>
        /// Initializes the command with the data from the calibration 
        /// </summary>
        /// <param name="response">Cannot be null</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // A null response also fails this test, so null throws ArgumentException too.
            if (response as TGACmdGetRoomTemperatureResponse == null)
            {
                throw new System.ArgumentException("WRONG CALIBRATION PASSED TO TGACmdSetRoomTemperatureCommand!");
            }

            var fileReader = response as TGACmdGetRoomTemperatureResponse;
            this.Correct = fileReader.Correct;
            this.Measured = fileReader.Measured;
            this.GUID = response.GUID;
            // The response must also implement ISupportTimeApplied, or this cast throws
            // InvalidCastException.
            this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        /// <summary>
        /// Without a response, Correct, Measured and TimeApplied keep their default values and only
        /// a new GUID is set.
        /// </summary>
        public TGACmdSetRoomTemperatureCommand(IMercuryCalibration response = null)
            : base(0x02000000 + 0x1000D, InstrumentCommandType.Action, "TGACmdSetRoomTemperatureCommand")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                GUID = Guid.NewGuid();
            }
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Layout after the base fields: 16 GUID bytes, Correct and Measured as 4-byte floats
            // in that order, then TimeApplied in its 8-byte ToBinary form.
            base.WriteToBinary(writer, instrumentVersion);
            // The GUID sent is the one the command was initialized with.
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.Correct);
            writer.Write(this.Measured);
            writer.Write(this.TimeApplied.ToBinary());
        }

        public override string ToString()
        {
            // Measured and TimeApplied are left out of this text.
            return string.Format("Room Temperature Set: GUID: {0} Correct: {1} ", GUID, Correct);
        }

        /// <summary>
        /// TimeApplied is copied along with the calibration values.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var rhs = o as TGACmdSetRoomTemperatureCommand;
            CheckParameter.ForAsFailure(rhs);

            this.GUID = rhs.GUID;
            this.Correct = rhs.Correct;
            this.Measured = rhs.Measured;
            this.TimeApplied = rhs.TimeApplied;
        }

        public override Object Clone()
        {
            TGACmdSetRoomTemperatureCommand toRet = new TGACmdSetRoomTemperatureCommand();
            toRet.CopyFrom(this);  // Can't pass this reference to ctor as its not stored as member.  
            return toRet;
        }
    }
    public class TGACmdGetRoomTemperatureCommand : MercuryCommand
    {
        /// <summary>
        /// A request with no data of its own, so Clone copies base state only.
        /// </summary>
        public TGACmdGetRoomTemperatureCommand() : base(0x02000000 + 0x0004, InstrumentCommandType.GetProperty,
                                                "TGACmdGetRoomTemperatureCommand") { }

        public override string ToString() => "TGACmdGetRoomTemperatureCommand";

        public override Object Clone()
        {
            TGACmdGetRoomTemperatureCommand toRet = new TGACmdGetRoomTemperatureCommand();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }

    /// <summary>
    /// Holds one Correct value and a float-to-float map. CopyFrom and Clone give each copy its own
    /// map.
    /// </summary>
    public class JalraRixTemperatureOffsetTable : ICloneable, IDeepCopyableFrom
    {
        public float Correct { get; set; }
        /// <summary>
        /// May be null, and CopyFrom keeps a null map as null.
        /// </summary>
        public Dictionary<float, float> MeasuredAtPressure { get; set; }

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var rhs = o as JalraRixTemperatureOffsetTable;
            CheckParameter.ForAsFailure(rhs);

            this.Correct = rhs.Correct;
            // The dictionary is copied, so a copy and its source hold separate entries.
            this.MeasuredAtPressure = rhs.MeasuredAtPressure == null ? null : new Dictionary<float, float>(rhs.MeasuredAtPressure);
        }

        public object Clone()
        {
            JalraRixTemperatureOffsetTable toRet = new JalraRixTemperatureOffsetTable();
            toRet.CopyFrom(this); // Can't pass this reference to ctor as its not stored as member. 
            return toRet;
        }
    }
    /// <summary>
    /// Writes the calibration to the instrument
    /// </summary>
    public class GartanorCmdSetTemperatureCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {       
        /// <summary>
        /// With a response, the table list is taken from it; with null, an empty list and a new
        /// GUID are set. TimeApplied stays at its default either way.
        /// </summary>
        public GartanorCmdSetTemperatureCalibrationCommand(IMercuryCalibration response = null)
            : base(33619973, InstrumentCommandType.Action, "GartanorCmdSetTemperatureCalibrationCommand")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                this.TemperatureTableList = new List<JalraRixTemperatureOffsetTable>();
                GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Initializes the command with the data from the calibration
        /// </summary>
        /// <param name="response">Cannot be null</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // GartanorCmdGetTemperatureCalibrationResponse is a using alias for
            // RuboCmdGetTemperatureCalibrationResponse, so that is the only type accepted. A null
            // response fails the test as well.
            if (response as GartanorCmdGetTemperatureCalibrationResponse == null)
            {
                throw new System.ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTEMPERATURECALIBRATION COMMAND!");
            }

            var fileReader = response as GartanorCmdGetTemperatureCalibrationResponse;

            // The list is assigned, not copied, so the command and the response hold the same list
            // object. The sort in WriteToBinary therefore also reorders the response's list.
            this.TemperatureTableList = fileReader.TemperatureTableList;
            this.GUID = response.GUID;
        }

        public Guid GUID { get; set; }
        public List<JalraRixTemperatureOffsetTable> TemperatureTableList { get; set; }

        public void SetEmptyGuid()
        {
            GUID = Guid.Empty;
        }

        #region ISupportTimeApplied Members
        public DateTime TimeApplied { get; set; }
        #endregion

        /// <summary>
        /// Layout after the base fields: the GUID and the table count, then for each table its
        /// Correct float, its entry count and its float key/value pairs, then TimeApplied.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.TemperatureTableList.Count);
            // The in-place sort orders the tables by ascending Correct before they are written:
            // 300, 25, 150 go out as 25, 150, 300. The list stays sorted afterward.
            this.TemperatureTableList.Sort((x, y) => x.Correct.CompareTo(y.Correct));
            // With no tables, nothing lies between the count and TimeApplied. Each table's
            // MeasuredAtPressure must be non-null here, because its Count is read.
            if (this.TemperatureTableList.Count > 0)
            {
                foreach (var tempTable in TemperatureTableList)
                {
                    writer.Write(tempTable.Correct);
                    writer.Write(tempTable.MeasuredAtPressure.Count);
                    // Entries are written in the dictionary's enumeration order, not sorted by
                    // key.
                    foreach (var temps in tempTable.MeasuredAtPressure)
                    {
                        writer.Write(temps.Key);
                        writer.Write(temps.Value);
                    }
                }
            }
            writer.Write(this.TimeApplied.ToBinary());
        }

        public override string ToString()
        {
            return "GartanorCmdSetTemperatureCalibrationCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var rhs = o as GartanorCmdSetTemperatureCalibrationCommand;
            CheckParameter.ForAsFailure(rhs);

            this.GUID = new Guid(rhs.GUID.ToByteArray());
            this.TemperatureTableList = rhs.TemperatureTableList.Clone() as List<JalraRixTemperatureOffsetTable>;
            // TimeApplied is copied along with the GUID and the tables, so a clone writes the same
            // trailing time.
            this.TimeApplied = rhs.TimeApplied;
        }

        public override Object Clone()
        {
            GartanorCmdSetTemperatureCalibrationCommand toRet = new GartanorCmdSetTemperatureCalibrationCommand();
            toRet.CopyFrom(this);  // Can't pass this reference to ctor as its not stored as member.  
            return toRet;
        }
    }

    /// <summary>
    /// Gets the TemperatureCalibration
    /// </summary>
    public class GartanorCmdGetTemperatureCalibrationCommand : MercuryCommand
    {
        /// <summary>
        /// A request with no data of its own beyond the id and name passed to the base.
        /// </summary>
        public GartanorCmdGetTemperatureCalibrationCommand()
            : base(33554435, InstrumentCommandType.GetProperty, "GartanorCmdGetTemperatureCalibrationCommand")
        {
                     
        }

        public override string ToString()
        {
            return "GartanorCmdGetTemperatureCalibrationCommand";
        }

        public override Object Clone()
        {
            GartanorCmdGetTemperatureCalibrationCommand toRet = new GartanorCmdGetTemperatureCalibrationCommand();
            CheckParameter.ForMismatchedType(toRet, this);
            toRet.CopyFrom(this);
            return toRet;
        }
    }
}

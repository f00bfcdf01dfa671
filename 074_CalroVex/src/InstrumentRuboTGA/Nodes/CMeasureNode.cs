/*
 * Defines the CMeasure node, its binary status message and its get-state command and response.
 * CMeasureStatus decodes six consecutive floats and exposes them both as properties and by name
 * through Parms and the string indexer. CMeasureGetStateResponse decodes three fixed-width ASCII
 * text fields, then interval settings, then two blocks of controller settings. CMeasureNode's
 * constructor sets the node's message identifiers and adds the status definition and the
 * command/response pair to the instrument, so the instrument can decode those messages as soon as
 * the node exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentRuboTga.Nodes
{
    /// <summary>
    /// Six-float status payload; the parameterless constructor passes its fixed identifier and name
    /// to the base class.
    /// </summary>
    public class CMeasureStatus : MercuryStatus
    {
        public float Current { get; set; }
        public float StdDev { get; set; }
        public float TPCB1 { get; set; }
        public float TPCB2 { get; set; }
        public float Tec1 { get; set; }
        public float Tec2 { get; set; }

        public CMeasureStatus()
            : base(0x8022000, "CMeasureStatus") { }

        /// <summary>
        /// Chains to this() so the copy keeps the same identifier and name, then copies all six
        /// values; Clone depends on it.
        /// </summary>
        public CMeasureStatus(CMeasureStatus status): this ()
        {
            Current = status.Current;
            StdDev = status.StdDev;
            TPCB1 = status.TPCB1;
            TPCB2 = status.TPCB2;
            Tec1 = status.Tec1;
            Tec2 = status.Tec2;
        }

        /// <summary>
        /// Reads 24 bytes (six 4-byte little-endian floats) in declaration order. instrumentVersion
        /// is ignored, so every version uses this layout, and a stream shorter than 24 bytes throws
        /// EndOfStreamException.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            Current = reader.ReadSingle();
            StdDev = reader.ReadSingle();
            TPCB1 = reader.ReadSingle();
            TPCB2 = reader.ReadSingle();
            Tec1 = reader.ReadSingle();
            Tec2 = reader.ReadSingle();
        }

        public override object Clone()
        {
            return new CMeasureStatus(this);
        }

        public override string ToString()
        {
            return string.Format("Current:{0} StdDev:{1} TPCB1:{2} TPCB2:{3} Tec1:{4} Tec2:{5}", Current, StdDev, TPCB1, TPCB2, Tec1, Tec2);
        }

        /// <summary>
        /// A new list is built on each access; every name here must match a case in the indexer
        /// below, or lookups by these names throw.
        /// </summary>
        public override List<string> Parms => new List<string>
        {
            "Current", "StdDev", "TPCB1", "TPCB2", "Tec1", "Tec2"
        };

        /// <summary>
        /// Read-only access by name: an unknown name throws ArgumentException, and any assignment
        /// throws as well, even for a known name.
        /// </summary>
        public override float this [string index]
        {
            get
            {
                switch (index)
                {
                    case "Current":
                        return this.Current;
                    case "StdDev":
                        return this.StdDev;
                    case "TPCB1":
                        return this.TPCB1;
                    case "TPCB2":
                        return this.TPCB2;
                    case "Tec1":
                        return this.Tec1;
                    case "Tec2":
                        return this.Tec2;
                    default:
                        throw new ArgumentException(string.Format("CMeasureStatus unknown parm:{0}", index));
                }
            }
            set => throw new ArgumentException(string.Format("CMeasureStatus unknown parm:{0}", index));
        }
    }


    /// <summary>
    /// Get-type command with no payload of its own; CMeasureNode registers it paired with
    /// CMeasureGetStateResponse.
    /// </summary>
    public class CMeasureGetStateCommand : MercuryCommand
    {
        public CMeasureGetStateCommand() : base(0x1006003, InstrumentCommandType.Get, "CMeasureGetStateCommand")
        {
        }

        public override object Clone()
        {
            return new CMeasureGetStateCommand();
        }

        public override string ToString()
        {
            return "CMeasureGetStateCommand";
        }
    }

    public class CMeasureGetStateResponse : MercuryResponse
    {
        public string CMeasureVersion { get; set; }
        public string GitHash { get; set; }
        public string BuildTime { get; set; }
        public bool Active { get; set; }
        public uint DataInterval { get; set; }
        public uint HeartbeatInterval { get; set; }
        public uint CurrentFilterTimespan { get; set; }
        public bool Ctrl1Active { get; set; }
        public float Ctrl1SetPoint { get; set; }
        public float Ctrl1P { get; set; }
        public float Ctrl1I { get; set; }
        public float Ctrl1D { get; set; }
        public float Ctrl1Min { get; set; }
        public float Ctrl1Max { get; set; }
        public float Ctrl1SafetyMax { get; set; }
        public float Ctrl1SafetyMin { get; set; }
        public bool Ctrl2Active { get; set; }
        public float Ctrl2SetPoint { get; set; }
        public float Ctrl2P { get; set; }
        public float Ctrl2I { get; set; }
        public float Ctrl2D { get; set; }
        public float Ctrl2Min { get; set; }
        public float Ctrl2Max { get; set; }
        public float Ctrl2SafetyMax { get; set; }
        public float Ctrl2SafetyMin { get; set; }

        /// <summary>
        /// Expected layout is 229 bytes: three 50-byte text fields (150), one flag byte and three
        /// uints (13), then two controller blocks of 33 bytes each (66).
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            byte[] versionBytes = reader.ReadBytes(50);
            string versionString = new string(Encoding.ASCII.GetChars(versionBytes));
            // Splitting on NUL and dropping empty entries strips the padding, so "1.2" followed by
            // 47 NULs yields "1.2", and leading NULs are skipped. If the field holds only NULs the
            // array is empty and taking element 0 throws IndexOutOfRangeException.
            var versionStrings = versionString.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            CMeasureVersion = versionStrings[0];

            byte[] gitHashBytes = reader.ReadBytes(50);
            string gitHashString = new string(Encoding.ASCII.GetChars(gitHashBytes));
            var gitHashStrings = gitHashString.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            GitHash = gitHashStrings[0];

            byte[] timeBytes = reader.ReadBytes(50);
            string timeString = new string(Encoding.ASCII.GetChars(timeBytes));
            var timeStrings = timeString.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            BuildTime = timeStrings[0];

            // ReadBoolean consumes one byte; any nonzero value reads as true.
            Active = reader.ReadBoolean();
            DataInterval = reader.ReadUInt32();
            HeartbeatInterval = reader.ReadUInt32();
            CurrentFilterTimespan = reader.ReadUInt32();

            // Controller block: one flag byte followed by eight floats, with SafetyMax read before
            // SafetyMin. The second block below uses the same order.
            Ctrl1Active = reader.ReadBoolean();
            Ctrl1SetPoint = reader.ReadSingle();
            Ctrl1P = reader.ReadSingle();
            Ctrl1I = reader.ReadSingle();
            Ctrl1D = reader.ReadSingle();
            Ctrl1Min = reader.ReadSingle();
            Ctrl1Max = reader.ReadSingle();
            Ctrl1SafetyMax = reader.ReadSingle();
            Ctrl1SafetyMin = reader.ReadSingle();

            Ctrl2Active = reader.ReadBoolean();
            Ctrl2SetPoint = reader.ReadSingle();
            Ctrl2P = reader.ReadSingle();
            Ctrl2I = reader.ReadSingle();
            Ctrl2D = reader.ReadSingle();
            Ctrl2Min = reader.ReadSingle();
            Ctrl2Max = reader.ReadSingle();
            Ctrl2SafetyMax = reader.ReadSingle();
            Ctrl2SafetyMin = reader.ReadSingle();
        }

        public override object Clone()
        {
            return new CMeasureGetStateResponse();
        }

        public override string ToString()
        {
            return "CMeasureGetStatusResponse";
        }
    }

    /// <summary>
    /// Node at position 2 with role CMeasure and the only node in this group that registers its own
    /// status and command definitions.
    /// </summary>
    public class CMeasureNode : MercuryNode, ICMeasureNode
    {
        public CMeasureNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.CMeasure, 2)
        {
            _versionId = 0x1002004;
            _heartbeatStatusId = 0x1022004;
            _getHeartbeatStatusId = 0x1002005;
            _activeErrorsId = 0x1002006;

            LocalizedName = "CMeasure";


            // The command pair is registered with the value 10000, the same value TPVMFCNode
            // passes for its furnace commands.
            Instrument.AddStatusDefinition(this, new CMeasureStatus());
            Instrument.AddCommandDefinition(new CMeasureGetStateCommand(), new CMeasureGetStateResponse(), 10000);
        }

        public override bool RequiredForExperiment => true;
    }
}

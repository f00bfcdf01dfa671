/*
 * Holds the length and open state of the instrument's data file, filled from a binary status
 * payload and copied field by field. ReadFromBinary reads both properties straight from the
 * reader, and CopyFrom and Clone carry them between instances.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

using BinaryReader = System.IO.BinaryReader;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    #region Status classes -------------------------------------------

    /// <summary>
    /// Size and open state of the instrument's data file.
    /// </summary>
    public class MercuryDataFileStatus
       : MercuryStatus
    {
        public enum StateType { Closed = 0, Open = 1, DoesNotExist = 2 };
        public uint FileLength { get; set; }
        public StateType State { get; set; }

        public MercuryDataFileStatus()
           : base(131073u, "MercuryDataFileStatus")
        {
        }

        #region Public Methods
        /// <summary>
        /// The payload is two uint32 values, length then state. A state outside 0–2 is kept as an
        /// unnamed enum value.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            FileLength = reader.ReadUInt32();
            State = (StateType)reader.ReadUInt32();
        }
        #region ToString
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            // The leading newline puts the status on its own line, e.g. "\nMercury Data File
            // Status: FileLength:1024 State:Open".
            builder.AppendLine();
            builder.AppendFormat("Mercury Data File Status: FileLength:{0} State:{1}",
                FileLength, State);
            return builder.ToString();
        }
        #endregion

        #endregion

        #region Object Overrides
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // The base copies its own part first; the checks then reject a null source or one that
            // is not a MercuryDataFileStatus before its fields are read.
            CheckParameter.ForNull(o);
            MercuryDataFileStatus other = o as MercuryDataFileStatus;
            CheckParameter.ForAsFailure(other);
            FileLength = other.FileLength;
            State = other.State;
        }

        public override object Clone()
        {
            MercuryDataFileStatus clone = new MercuryDataFileStatus();
            // Cloning goes through CopyFrom, so any field CopyFrom copies is also cloned.
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

    }
    #endregion Status classes ---------------------------------------
}

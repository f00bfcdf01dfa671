/*
 * Decodes a procedure status record from the instrument's binary stream and turns its end status
 * into two yes/no summaries. ReadFromBinary fills the four fields in stream order, and the derived
 * properties read only ProcedureEndStatus. CopyFrom and Clone carry all four fields over, so a
 * copy answers the same questions as its source.
 */
using System;
using System.Text;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

using BinaryReader = System.IO.BinaryReader;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    #region Status classes -------------------------------------------

    public class MercuryProcedureStatus
       : MercuryStatus
    {
        public MercuryProcedureRunStatus ProcedureRunStatus { get; set; }
        public MercuryProcedureEndStatus ProcedureEndStatus { get; set; }
        public UInt32 CurrentSegmentIndex { get; set; }
        public Guid ProcedureID { get; set; }

        /// <summary>
        /// True when the end status falls in either the error group or the user-stop group below;
        /// for example, both Terminated and UserStopped make it true.
        /// </summary>
        public bool ErrorEndStatus
        {
            get { return EndedInError || UserStopped; }
        }
        
        public bool EndedInError
        {
            get
            {
                return ProcedureEndStatus == MercuryProcedureEndStatus.Terminated
                    || ProcedureEndStatus == MercuryProcedureEndStatus.EndedInError
                    || ProcedureEndStatus == MercuryProcedureEndStatus.NotSuspended;
            }
        }

        public bool UserStopped
        {
            get
            {
                return ProcedureEndStatus == MercuryProcedureEndStatus.UserTerminated
                    || ProcedureEndStatus == MercuryProcedureEndStatus.UserStopped
                    || ProcedureEndStatus == MercuryProcedureEndStatus.Stopped;
            }
        }

        public MercuryProcedureStatus()
        : base(131075u, "MercuryProcedureStatus")
        {
        }

        /// <summary>
        /// Reads 28 bytes in all: three 4-byte unsigned values, cast to the two enums and the
        /// segment index, then a 16-byte GUID. The enum casts do not check that the value is
        /// defined.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ProcedureRunStatus = (MercuryProcedureRunStatus)reader.ReadUInt32();
            ProcedureEndStatus = (MercuryProcedureEndStatus)reader.ReadUInt32();
            CurrentSegmentIndex = reader.ReadUInt32();
            ProcedureID = new Guid(reader.ReadBytes(16));
        }
        #region ToString
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            // The output begins with a line break, so the fields start on a new line.
            builder.AppendLine();
            builder.AppendFormat("Run:{0} End: {1} Segment:{2} GUID:{3}",
                ProcedureRunStatus,
                ProcedureEndStatus,
                CurrentSegmentIndex, ProcedureID.ToString());
            return builder.ToString();
        }
        #endregion

        #region Object Overrides
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryProcedureStatus other = o as MercuryProcedureStatus;
            CheckParameter.ForAsFailure(other);
            this.ProcedureRunStatus = other.ProcedureRunStatus;
            this.ProcedureEndStatus = other.ProcedureEndStatus;
            this.CurrentSegmentIndex = other.CurrentSegmentIndex;
            this.ProcedureID = other.ProcedureID;
        }

        public override object Clone()
        {
            // Clone relies on the parameterless constructor for the fixed id and on CopyFrom for
            // every field that was read.
            MercuryProcedureStatus clone = new MercuryProcedureStatus();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

    }
    #endregion Status classes ---------------------------------------

}

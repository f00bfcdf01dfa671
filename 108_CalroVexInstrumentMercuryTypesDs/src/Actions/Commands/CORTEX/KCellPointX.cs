namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using Immutable2;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>
    /// Object to contain the DSC Kcell's calibrated Resistive Heat Flow, for a single Cell.
    /// provides IWritable interface to write to binary
    /// </summary>
    public class KCellPointX : IWritable
    {
        /// <summary>
        /// Takes every calibrated value directly; no range check is made here, so IsValid must be
        /// called separately if plausibility matters.
        /// </summary>
        public KCellPointX(
            float kCT4PX,
            float slopeT4PX,
            float kCT4P, 
            float slopeT4P, 
            float kCT4, 
            float slopeT4, 
            float kCT1, 
            float slopeT1,
            float knownMeltTemp)
        {
            KcellT4PX       = kCT4PX;
            OnsetSlopeT4PX  = slopeT4PX;

            KcellT4P        = kCT4P;
            OnsetSlopeT4P   = slopeT4P;

            KcellT4         = kCT4;
            OnsetSlopeT4    = slopeT4;

            KcellT1         = kCT1;
            OnsetSlopeT1    = slopeT1;
            
            KnownMeltTemp   = knownMeltTemp;
        }

        /// <summary>
        /// Reads the nine floats in the same order FromBinary expects, so the stream must be
        /// positioned at the start of a KCellPointX record.
        /// </summary>
        public KCellPointX(BinaryReader reader)
        {
            FromBinary(reader);
        }

        public KCellPointX()
        {
            // A KCell of 1 means no correction, which always passes CheckForValidKCell, and a zero
            // slope adds no untempering.
            KcellT4PX       = 1f; 
            KcellT4P        = 1f; 
            KcellT4         = 1f; 
            KcellT1         = 1f;
            OnsetSlopeT4PX  = 0f;
            OnsetSlopeT4P   = 0f;
            OnsetSlopeT4    = 0f;
            OnsetSlopeT1    = 0f;
            // NaN marks "not defined"; any comparison against NaN is false, so callers must test
            // with float.IsNaN rather than equality.
            KnownMeltTemp   = float.NaN;    // Do not give default value, NaN when not defined, value from user when defined.
        }

        public float KcellT4PX { get; set; } //KCell for T4P on pediastal device replacement
        public float OnsetSlopeT4PX { get; set; } // Untempering slope for kPx
        public float KcellT4P { get; set; } // KCell for T4P
        public float OnsetSlopeT4P { get; set; }  // Untempering slope for kTP
        public float KcellT4 { get; set; }  // KCell for T4
        public float OnsetSlopeT4 { get; set; }  // Untempering slope for kT4
        public float KcellT1 { get; set; }   // KCell for T5 = T1 
        public float OnsetSlopeT1 { get; set; }  // Untempering slope for kT1
        public float KnownMeltTemp { get; set; } // Known Melt Temp for KCell calib (set to NaN when not defined)

        /// <summary>
        /// Assume that KCellNew was obtained from a call to instrument.GetKCell() and thus
        /// could not be out of range as set by the instrument.  So just verify that it exists
        /// and compare within a 2% or 5% range of 1.0
        /// </summary>
        /// <param name="isCoinCell"></param>
        /// <returns></returns>
        public bool IsValid(bool isCoinCell = false)
        {
            // Coin cells get a 5 allowance and others 2, measured as the absolute difference from
            // 1; for example 1.03 fails at 2 only if the gap exceeds 2, so both limits accept any
            // value between -1 and 3 or -4 and 6.
            float limit4 = isCoinCell ? 5f : 2f;
            // T1 uses the same limits as the T4 family today but is kept separate so it can
            // diverge without touching the others.
            float limit1 = isCoinCell ? 5f : 2f;

            // Special values (NaN, infinity, zero, 1.01e+37) count as valid, so a point with unset
            // KCells still passes.
            return KCellPoint.CheckForValidKCell(KcellT4PX, limit4)
                && KCellPoint.CheckForValidKCell(KcellT1, limit1)
                && KCellPoint.CheckForValidKCell(KcellT4P, limit4)
                && KCellPoint.CheckForValidKCell(KcellT4, limit4);
        }


        /// <summary>
        /// To support features not anticipated in the Wirter interface
        /// (as the "formatter of last resort") Writers have an optional
        /// facility to allow the IWritable object to be cast and
        /// * write directly to the writer.
        /// * use the writer to write other custom IWritable's.
        /// 
        /// It is recommended to not use this technique as it trades off
        /// flexability and reusability.
        /// It is recommended first to define new APIs that conform to the Writer interface
        /// and has all the implementions operational.
        /// However, considerable flexability remains in the IWritable implmentations
        /// beyond being cast. As long as it implements the IWritable interface
        /// it can be used with the writer. The implementations member variables and methods
        /// are all visible to writer. The Writer is responsible for it's own
        /// functioning. IWritable written using the Writer will always be
        /// valid, and for that reason retaining a public constructor
        /// (and any other functions needed for user access to the member variables)
        /// is avisable even if not planned for use.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns></returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // All fields of this point share one entity id so readers can regroup them into a
            // single record.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);           

            // write KcellT4PX, OnsetSlopeT4PX, 
            writer.WriteField(entityId, Fields.KCellT4PX,       KCellPoint.IsSpecialValue(this.KcellT4PX) ? 1.01e+37f : this.KcellT4PX,     TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.OnsetSlopeT4PX,  this.OnsetSlopeT4PX,    TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);

            // write KcellT4P, OnsetSlopeT4P, 
            writer.WriteField(entityId, Fields.KCellT4P,        KCellPoint.IsSpecialValue(this.KcellT4P) ? 1.01e+37f : this.KcellT4P,       TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.OnsetSlopeT4P,   this.OnsetSlopeT4P,     TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);

            // write KcellT4, OnsetSlopeT4, 
            writer.WriteField(entityId, Fields.KCellT4,         KCellPoint.IsSpecialValue(this.KcellT4) ? 1.01e+37f : this.KcellT4,         TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.OnsetSlopeT4,    this.OnsetSlopeT4,      TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            
            // write KcellT1, OnsetSlopeT1
            writer.WriteField(entityId, Fields.KCellT1,         KCellPoint.IsSpecialValue(this.KcellT1) ? 1.01e+37f : this.KcellT1,         TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.OnsetSlopeT1,    this.OnsetSlopeT1,      TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);

            // write KnownMeltTemp
            writer.WriteField(entityId, Fields.KnownMeltTemp,   this.KnownMeltTemp,     TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);

            return entityId;
        }

        /// <summary> 
        /// Custom Implementation of ReadFromBinary.
        /// Retain binary format as of mainline firmware 2.30, (DSC) version 8 for backwards compatibility.
        ///
        /// *start* new format - not supported by cortex.exe BuildDataFile "DSC ... Cal" commands, but stored as legacy .tri files.
        ///         Legacy format also written to (default.cal & std.cal files) 
        ///         cortex.exe has function to upgrade (default.cal & std.cal files) 
        /// 
        /// *end* new format
        /// 9 requires 2 more floats for DSC on GC host which split out the Kcell high and low entries
        /// 10 requires the full array of KCell points
        /// </summary>
        /// <param name="reader"></param>
        public void FromBinary(BinaryReader reader)
        {
            // The read order and count of nine four-byte floats (36 bytes) define the record
            // layout; changing either shifts every following field in the stream.
            KcellT4PX          = reader.ReadSingle();
            OnsetSlopeT4PX     = reader.ReadSingle();
            KcellT4P          = reader.ReadSingle();
            OnsetSlopeT4P     = reader.ReadSingle();
            KcellT4           = reader.ReadSingle();
            OnsetSlopeT4      = reader.ReadSingle();
            KcellT1           = reader.ReadSingle();
            OnsetSlopeT1      = reader.ReadSingle();
            KnownMeltTemp     = reader.ReadSingle();
        }
        
        /// <summary>
        /// Optional common Copy method - but not strongly established practice yet for Mercury/TriOS
        /// Use to provide deep copies of objects
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool CopyFrom(object o)
        {
            // Returns false instead of throwing when the source is null or of another type,
            // leaving this object untouched.
            KCellPointX r = o as KCellPointX;
            if (r == null)
            {
                return false;
            }

            this.KcellT4PX         = r.KcellT4PX;
            this.OnsetSlopeT4PX    = r.OnsetSlopeT4PX;
            this.KcellT4P          = r.KcellT4P;
            this.OnsetSlopeT4P     = r.OnsetSlopeT4P;
            this.KcellT4           = r.KcellT4;
            this.OnsetSlopeT4      = r.OnsetSlopeT4;
            this.KcellT1           = r.KcellT1;
            this.OnsetSlopeT1      = r.OnsetSlopeT1;
            this.KnownMeltTemp     = r.KnownMeltTemp;

            return true;
        }

        /// <summary>
        /// Optional common Clone method - but not strongly established practice yet for Mercury/TriOS
        /// Uses CopyFrom to provide deep copies of objects
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Starts from the default instance; every property is then overwritten by CopyFrom, so
            // the defaults never survive into the clone.
            KCellPointX r = new KCellPointX();
            r.CopyFrom(this);
            return r;
        }
    }
}

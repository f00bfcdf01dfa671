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
    public class KCellPoint : IWritable
    {
        /// <summary>
        /// Same as KCellPointX without the T4PX pair; values are stored without any range check.
        /// </summary>
        public KCellPoint(
            float kCT4P, 
            float slopeT4P, 
            float kCT4, 
            float slopeT4, 
            float kCT1, 
            float slopeT1,
            float knownMeltTemp)
        {
            KcellT4P        = kCT4P;
            OnsetSlopeT4P   = slopeT4P;

            KcellT4         = kCT4;
            OnsetSlopeT4    = slopeT4;

            KcellT1         = kCT1;
            OnsetSlopeT1    = slopeT1;
            
            KnownMeltTemp   = knownMeltTemp;
        }

        /// <summary>
        /// Consumes exactly seven floats, the 28-byte record length that the calibration response
        /// assumes when skipping unused slots.
        /// </summary>
        public KCellPoint(BinaryReader reader)
        {
            FromBinary(reader);
        }

        public KCellPoint()
        {
            // 1 is a neutral KCell and passes validation; the slopes start at zero so no
            // untempering is applied.
            KcellT4P       = 1f; 
            KcellT4        = 1f; 
            KcellT1        = 1f;
            OnsetSlopeT4P  = 0f;
            OnsetSlopeT4   = 0f;
            OnsetSlopeT1   = 0f;
            // NaN marks "not defined"; it also counts as a special value only for KCells, since
            // KnownMeltTemp is never checked by IsSpecialValue here.
            KnownMeltTemp  = float.NaN;    // Do not give default value, NaN when NOT defined, value from user when defined.
        }

        public float KcellT4P { get; set; } // KCell for T4P
        public float OnsetSlopeT4P { get; set; }  // Untempering slope for kTP
        public float KcellT4 { get; set; }  // KCell for T4
        public float OnsetSlopeT4 { get; set; }  // Untempering slope for kT4
        public float KcellT1 { get; set; }   // KCell for T5 = T1 
        public float OnsetSlopeT1 { get; set; }  // Untempering slope for kT1
        public float KnownMeltTemp { get; set; } // Known Melt Temp for KCell calib (set to NaN when not defined)

        /// <summary>
        /// Specify that this value is a special value or deviates from 1.0 by no more than limit
        /// </summary>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static bool CheckForValidKCell(float kcellMeasured, float limit)
        {
            // Special values short-circuit to valid; otherwise the distance from 1 must not exceed
            // limit, e.g. 0.99 with limit 2 gives 0.01 and passes, while 3.5 gives 2.5 and fails.
            return IsSpecialValue(kcellMeasured) 
                || Math.Abs(1 - kcellMeasured) <= limit;
        }


        /// <summary>
        /// Check for NaN, Infinity, Zero, and the 1.01e+37f possible values will not be returned to the software.
        /// MMx units inernally use 1.01e+37f to represent unknown values.  User entries are specificially restricted using this value
        /// </summary>
        /// <param name="value">value to check</param>
        /// <returns>True if specialvalue, false otherwise</returns>
        public static bool IsSpecialValue(float value)
        {
            // Zero is treated as special as well as NaN, infinity and 1.01e+37, so a KCell of 0 is
            // never range-checked.
            if (float.IsInfinity(value) || float.IsNaN(value) || value == 0 || value == 1.01e+37f)
            {
                return true;
            }
            return false;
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
            // The per-point fields share one entity id so that the parent response can link to
            // them by it.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);           

            // write KcellT4P, OnsetSlopeT4P, 
            writer.WriteField(entityId, Fields.KCellT4P,        IsSpecialValue(this.KcellT4P) ? 1.01e+37f : this.KcellT4P,     TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.OnsetSlopeT4P,   this.OnsetSlopeT4P,     TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);

            // write KcellT4, OnsetSlopeT4, 
            writer.WriteField(entityId, Fields.KCellT4,         IsSpecialValue(this.KcellT4) ? 1.01e+37f : this.KcellT4,       TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.OnsetSlopeT4,    this.OnsetSlopeT4,      TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            
            // write KcellT1, OnsetSlopeT1
            writer.WriteField(entityId, Fields.KCellT1,         IsSpecialValue(this.KcellT1) ? 1.01e+37f : this.KcellT1,       TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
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
            // Reads seven consecutive floats, 28 bytes; this order must match the writer and the
            // 28-byte skip in the calibration response.
            KcellT4P            = reader.ReadSingle();
            OnsetSlopeT4P       = reader.ReadSingle();
            KcellT4             = reader.ReadSingle();
            OnsetSlopeT4        = reader.ReadSingle();
            KcellT1             = reader.ReadSingle();
            OnsetSlopeT1        = reader.ReadSingle();
            KnownMeltTemp       = reader.ReadSingle();
        }
        
        /// <summary>
        /// Optional common Copy method - but not strongly established practice yet for Mercury/TriOS
        /// Use to provide deep copies of objects
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool CopyFrom(object o)
        {
            KCellPoint r = o as KCellPoint;
            if (r == null)
            {
                return false;
            }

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
            KCellPoint r = new KCellPoint();
            r.CopyFrom(this);
            return r;
        }
    }
}

/*
 * Groups the DSC auto analysis flags and thresholds into one object with value equality, hashing,
 * deep copy and versioned binary persistence. Write gives the type id, version 4 and
 * FastWriteContent to a shared helper. Read lets a helper check the stored header and only then
 * calls FastReadContent with the stored version. That method reads values in the order
 * FastWriteContent lists them, gated by version, so data from older versions leaves later fields
 * at their current values. Equals, GetHashCode and CopyFrom each cover all eleven properties.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// This class is a wrapper for all the options that apply to the
    /// DSC auto analysis, so you do not need to supply each option individually
    /// </summary>
    public class DSCAutoOptions : IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// These initial values hold for a new instance and remain for any field an older stored
        /// version does not contain.
        /// </summary>
        public bool PermitRisingEnthalpies { get; set; } = false;

        public bool SearchForTg { get; set; } = true;
        public bool SearchForEnthalpy { get; set; } = true;
        public bool CheckForDecomposition { get; set; } = true;
        /// <summary>
        /// Held as an int and read back as Int32.
        /// </summary>
        public int MinimumEnthalpyHeightPercentageRelativeToWidth { get; set; } = 10;

        public bool PermitRisingBaselineRegions { get; set; } = false;

        public bool ShowTips { get; set; } = true;

        public bool AddDrops { get; set; } = false;

        public bool DontAnalyzeZeroMass { get; set; } = true;

        /// <summary>
        /// Read back only from data of version 4 or later; older data leaves it at its current
        /// value, which is 5 on a new instance.
        /// </summary>
        public double MinimumTgDisplacementPercentage { get; set; } = 5;

        public bool RulerTestBeforeNotPreferred { get; set; } = false;
        public DSCAutoOptions()
        {
        }

        /// <summary>
        /// Value equality over all eleven properties; a null argument or one of another type gives
        /// false. Any property added here must also be added to GetHashCode, or equal instances
        /// could hash differently.
        /// </summary>
        public override bool Equals(object obj)
        {
            DSCAutoOptions Other = obj as DSCAutoOptions;
            return
                (Other != null) &&
                    (this.PermitRisingEnthalpies == Other.PermitRisingEnthalpies) &&
                    (this.SearchForTg == Other.SearchForTg) &&
                    (this.SearchForEnthalpy == Other.SearchForEnthalpy) &&
                    (this.CheckForDecomposition == Other.CheckForDecomposition) &&
                    (this.MinimumEnthalpyHeightPercentageRelativeToWidth == Other.MinimumEnthalpyHeightPercentageRelativeToWidth) &&
                    (this.PermitRisingBaselineRegions == Other.PermitRisingBaselineRegions) && 
                    (this.RulerTestBeforeNotPreferred == Other.RulerTestBeforeNotPreferred) && 
                    (this.ShowTips == Other.ShowTips) &&
                    (this.AddDrops == Other.AddDrops) &&
                    (this.DontAnalyzeZeroMass == Other.DontAnalyzeZeroMass) && 
                    (this.MinimumTgDisplacementPercentage == Other.MinimumTgDisplacementPercentage);
        }

        public override int GetHashCode()
        {
            // Folds each property's hash in with multiply-then-add, so the result depends on the
            // order. In C#'s default unchecked context the multiplications wrap instead of
            // throwing.
            int RetVal = 125836231;
            RetVal = RetVal * -1521134295 + this.PermitRisingEnthalpies.GetHashCode();
            RetVal = RetVal * -1521134295 + this.SearchForTg.GetHashCode();
            RetVal = RetVal * -1521134295 + this.SearchForEnthalpy.GetHashCode();
            RetVal = RetVal * -1521134295 + this.CheckForDecomposition.GetHashCode();
            RetVal = RetVal * -1521134295 + this.MinimumEnthalpyHeightPercentageRelativeToWidth.GetHashCode();
            RetVal = RetVal * -1521134295 + this.RulerTestBeforeNotPreferred.GetHashCode();
            RetVal = RetVal * -1521134295 + this.PermitRisingBaselineRegions.GetHashCode();
            RetVal = RetVal * -1521134295 + this.ShowTips.GetHashCode();
            RetVal = RetVal * -1521134295 + this.AddDrops.GetHashCode();
            RetVal = RetVal * -1521134295 + this.DontAnalyzeZeroMass.GetHashCode();
            RetVal = RetVal * -1521134295 + this.MinimumTgDisplacementPercentage.GetHashCode();
            return RetVal;
        }

        #region FastSerialization Implementation

        #region IWritable Members
        /// <summary>
        /// Entry point for serialization.
        /// </summary>
        public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The writer is given entityIdToUse when choosing the id. The same id is used for
            // every field and returned to the caller.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            // The helper receives the type id, Version and FastWriteContent, which writes the
            // fields against entityId.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        #endregion

        #region ILegacyFormatReadable Members
        /// <summary>
        /// Entry point for deserialization
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            //new format
            var helper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            // PreRead gives the stored version and whether to go on. When it returns false nothing
            // is read, PostRead is skipped and false is returned.
            byte thisVersion;
            int consumed;
            var r = helper.PreRead(out thisVersion, out consumed);
            if (r)
            {
                FastReadContent(reader, log, o, thisVersion);
                helper.PostRead();
            }
            return r;

        }
        #endregion

        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            // Each field is tagged for both target formats. The order here matches the positional
            // reads in FastReadContent.
            writer.WriteField(entityId, Fields.PermitRisingEnthalpies, PermitRisingEnthalpies, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.SearchForTg, SearchForTg, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.SearchForEnthalpy, SearchForEnthalpy, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.CheckForDecomposition, CheckForDecomposition, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.PermitRisingBaselineRegions, PermitRisingBaselineRegions, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.MinimumEnthalpyHeightPercentageRelativeToWidth, MinimumEnthalpyHeightPercentageRelativeToWidth, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.ShowTips, ShowTips, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.AddDrops, AddDrops, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);            
            writer.WriteField(entityId, Fields.DontAnalyzeZeroMass, DontAnalyzeZeroMass, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
            writer.WriteField(entityId, Fields.MinimumTgDisplacementPercentage, MinimumTgDisplacementPercentage, TargetFormatFlags.Pyris | TargetFormatFlags.Tri);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, Object o, byte thisVersion)
        {
            // Version 1 data holds only this flag. Version 2 adds six more values, making seven,
            // version 3 adds AddDrops and DontAnalyzeZeroMass, and version 4 adds the double.
            // Reading is positional, so the gates must match what each version stored.
            PermitRisingEnthalpies = reader.ReadBoolean();
            if (thisVersion > 1)
            {
                SearchForTg = reader.ReadBoolean();
                SearchForEnthalpy = reader.ReadBoolean();
                CheckForDecomposition = reader.ReadBoolean();
                PermitRisingBaselineRegions = reader.ReadBoolean();
                MinimumEnthalpyHeightPercentageRelativeToWidth = reader.ReadInt32();
                ShowTips = reader.ReadBoolean();
            }
            if (thisVersion > 2)
            {
                AddDrops = reader.ReadBoolean();
                DontAnalyzeZeroMass = reader.ReadBoolean();
            }
            if(thisVersion > 3)
            {
                MinimumTgDisplacementPercentage = reader.ReadDouble();
            }
        }

        // Remember to bump this version number if you change the 
        // persistence fields...
        private byte Version
        {
            get
            {
                // The version stamped on written data and the bound that FastReadContent's gates
                // are checked against.
                return 4;
            }
        }

        private Int16 ObjectTypeId //totally unique number for this class...
        {
            get
            {
                // Passed to both the write helper and the read helper.
                return 12085;
            }
        }
        #endregion

        #region IDeepCopyableFrom Implementation

        public void CopyFrom(Object o)
        {
            // Rejects a null argument and one that is not a DSCAutoOptions through CheckParameter
            // before copying. Every property is a bool, int or double, so the copy shares no state
            // with the source.
            CheckParameter.ForNull(o);
            var Other = o as DSCAutoOptions;
            CheckParameter.ForAsFailure(Other);

            PermitRisingEnthalpies = Other.PermitRisingEnthalpies;
            SearchForTg = Other.SearchForTg;
            SearchForEnthalpy = Other.SearchForEnthalpy;
            CheckForDecomposition = Other.CheckForDecomposition;
            PermitRisingBaselineRegions = Other.PermitRisingBaselineRegions;
            MinimumEnthalpyHeightPercentageRelativeToWidth = Other.MinimumEnthalpyHeightPercentageRelativeToWidth;
            ShowTips = Other.ShowTips;
            RulerTestBeforeNotPreferred = Other.RulerTestBeforeNotPreferred;
            AddDrops = Other.AddDrops;
            DontAnalyzeZeroMass = Other.DontAnalyzeZeroMass;
            MinimumTgDisplacementPercentage = Other.MinimumTgDisplacementPercentage;

        }

        #endregion

    }
}

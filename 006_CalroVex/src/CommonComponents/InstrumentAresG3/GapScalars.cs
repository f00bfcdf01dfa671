/*
 * Exposes gap-handling settings as a scalar bucket. The four ids in scalarIds are added to the
 * bucket during construction and then made visible. The same list is returned as the set to save.
 * The typed properties read those bucket entries, and the warning flag can also be written.
 */
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    public sealed class GapScalars : InstrControlBase, IGapScalars
    {
        /// <summary>
        /// Identifies the bucket that the base class creates for these scalars.
        /// </summary>
        public static Guid BucketGuid = new Guid("{A6C551B2-9DC5-45aa-A5A2-497CFEB46D02}");

        readonly List<Guid> scalarIds = new List<Guid>()
        {
            TartScalarIds.AresGapHandling,
            RheologyScalarIds.GapTolerance,
            RheologyScalarIds.ShowGapWarning,
            TartScalarIds.GapMaxForceGoToPos,
        };

        public GapScalars(IInstrument instr)
            : base(instr, BucketGuid)
        {
            // The scalars must be added before SetAllScalarsVisible runs, so that visibility
            // reaches all four of them.
            this.initScalars();

            this.Bucket.SetAllScalarsVisible(true);
        }
        protected override void initScalars()
        {
            base.initScalars();

            foreach (var id in this.scalarIds)
            {
                this.AddBucket(id);
            }
        }

        /// <summary>
        /// Returns the same list instance that initScalars iterated, not a copy.
        /// </summary>
        public override List<Guid> SaveScalarSet
        {
            get
            {
                return this.scalarIds;
            }
        }

        public bool ShowWarningWhenTaringGap
        {
            get
            {
                return this.Bucket[RheologyScalarIds.ShowGapWarning].GetBool();
            }

            set
            {
                this.Bucket[RheologyScalarIds.ShowGapWarning].SetValue(value);
            }
        }

        public GapSettingType GapCheckingRequired
        {
            get
            {
                // The stored integer is cast straight to GapSettingType with no range check, so an
                // unlisted number becomes an unnamed enum value.
                return (GapSettingType)this.Bucket[TartScalarIds.AresGapHandling].GetInt();
            }
        }

        public double GapTolerance
        {
            get
            {
                return this.Bucket[RheologyScalarIds.GapTolerance].GetDouble();
            }
        }
    }
}

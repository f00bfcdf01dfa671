/*
 * Exposes three gap-handling settings kept in one scalar bucket identified by BucketGuid. The
 * constructor registers each listed id into the bucket and makes all of them visible. The
 * properties then read from the bucket and cast the stored values. SaveScalarSet returns the same
 * id list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public sealed class GapScalars : InstrControlBase, IGapScalars
	{
		private readonly List<Guid> scalarIds = new List<Guid>()
		{
			TartScalarIds.AresGapHandling,
			RheologyScalarIds.GapTolerance,
			RheologyScalarIds.ShowGapWarning
		};

		/// <summary>
		/// Static and writable; passed to the base constructor to select the bucket.
		/// </summary>
		public static Guid BucketGuid = new Guid("{A6C551B2-9DC5-45aa-A5A2-497CFEB46D02}");

		public GapScalars(IInstrument instr): base(instr, BucketGuid)
		{
			initScalars();
			Bucket.SetAllScalarsVisible(true);
		}

		protected override void initScalars()
		{
			base.initScalars();

			foreach(var id in scalarIds)
			{
				AddBucket(id);
			}
		}

		public override List<Guid>  SaveScalarSet { get { return scalarIds; } }

        public bool ShowWarningWhenTaringGap
        {
            get { return ((SuperValue)Bucket[RheologyScalarIds.ShowGapWarning]).GetBool(); }
            set { ((SuperValue)Bucket[RheologyScalarIds.ShowGapWarning]).SetValue(value); }
        }

		public GapSettingType GapCheckingRequired
		{
			// The stored integer is cast directly to GapSettingType.
			get { return (GapSettingType)((SuperValue)Bucket[TartScalarIds.AresGapHandling]).GetInt(); }
		}

		public double GapTolerance
		{
			get { return ((SuperValue)Bucket[RheologyScalarIds.GapTolerance]).GetDouble(); }
		}
	}
}

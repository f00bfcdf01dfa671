/*
 * Maps tart list entries to list-valued scalars in an instrument control's bucket and keeps those
 * scalars current. AddTartListScalar registers each entry with the tart dictionary, records its
 * scalar id, creates the scalar when the bucket lacks it and subscribes to value changes. The
 * change handler then copies every element of the entry into the scalar.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	class TartValueScalarList :	Dictionary<TocDef, Guid>
	{
		private readonly ScalarBucket scalarBucket;
		private readonly ITartDictionary tartDic;
		private readonly ITartInstrControlBase instrCntrl;
        private readonly object tartLock = new object();
		
		public TartValueScalarList(ITartInstrControlBase instrCntrl) : base()
		{
			this.instrCntrl = instrCntrl;
			scalarBucket = instrCntrl.Bucket;
			tartDic = ((ITartWrap)instrCntrl.Tart).TartDic;
		}

		/// <summary>
		/// Returns true only when a scalar was created here and AddBucket succeeded. The change
		/// handler is attached on every call, whether or not the scalar already existed.
		/// </summary>
		public bool AddTartListScalar(TocDef td)
		{
			bool added = false;
			TartCast tc = (instrCntrl.Tart as ITartWrap).GetObjType(td);
			Guid sid = TartScalar.toGuid(td);

			if (!tartDic.HasKey(td))
				tartDic.Add(td, true);
			if (!base.ContainsKey(td))
				base.Add(td, sid);

			if (!instrCntrl.Bucket.Contains(sid)) // Signal preferences may have the same id and name
			{
                ValueStorageType vst = TartScalar.GetValueStorageType(td, instrCntrl.Tart as ITartWrap);
				instrCntrl.AppendScalar(TartScalar.GetName(td), sid, vst);
				// build the tart->scalar dic entry
				added = instrCntrl.AddBucket(sid);
				Scalar s = scalarBucket[sid];
				s.IsList = true;
				// The scalar is sized to the tart entry's element count when it is created.
				s.Count = tartDic[td].Count;
			}
			tartDic[td].OnValueChanged += TartValueScalarDictionary_OnValueChanged;
			return added;
		}

		/// <summary>
		/// Changes to entries not in this map are ignored. The lock keeps copies from overlapping,
		/// and each element is written as a double to the same index in the scalar.
		/// </summary>
		void TartValueScalarDictionary_OnValueChanged(ITartWrap tw, TocDef tdChng)
		{
            if (ContainsKey(tdChng))
            {
                lock (tartLock)
                {
                    ITartValue tv = tartDic[tdChng];
                    Scalar s = scalarBucket[base[tdChng]];
                    int cnt = tv.Count;
                    for (int i = 0; i < tv.Count; i++)
                        scalarsUpdate(tv, s, i);
                }
            }
		}

		private void scalarsUpdate(ITartValue tv, Scalar s, int ind)
		{
			double val = tv.GetDouble(ind);
			s.SetValue(ind, val);
		}
	}
}

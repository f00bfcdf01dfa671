using System.Collections.Generic;
using CommonComponentsDef = CalroVex.AresLink.Toc09Def.TocDef;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// TartValueScalarList: Dictionary to TocDef, lists of TocDef Id, each Id associated with a list of doubles
	/// Sample Use: a TartValueScalarList containing TVO, TVL, TVP, and TVS with each key having 2000 doubles
	/// </summary>
	internal class TartValueScalarList : Dictionary<CommonComponentsDef, System.Guid>
	{
		private readonly ScalarBucket scalarBucket;
		private readonly ITartDictionary tartDic;
		private readonly ITartInstrControlBase instrCntrl;

		private readonly object tartLock = new object();

		/// <summary>
		/// Constructs a list of scalars from a list of Tart values
		/// </summary>
		public TartValueScalarList(ITartInstrControlBase instrCntrl)
		{
			this.instrCntrl = instrCntrl;
			scalarBucket = instrCntrl.Bucket;
			tartDic = instrCntrl.Tart.TartDic;
		}

		/// <summary>
		/// Adds Values from Tart points arrays to Ares Scalars and returns a bool to determine changes made 
		/// </summary>
		/// <param name="td"></param>
		/// <returns></returns>
		public bool AddTartListScalar(CommonComponentsDef td)
		{
			bool changed = false;
			TartCast tc = instrCntrl.Tart.GetObjType(td);
			var Id = TartScalar.toGuid(td);

			// The Tart key is added first, so that tartDic[td] below can be used.
			if (!tartDic.HasKey(td))
				tartDic.Add(td, true);
			if (!this.ContainsKey(td))
				Add(td, Id);

			// The scalar is created and sized only once; a later call only adds another handler.
			if (!instrCntrl.Bucket.Contains(Id))
			{
				ValueStorageType st = TartScalar.GetValueStorageType(td, instrCntrl.Tart);
				instrCntrl.AppendScalar(TartScalar.GetName(td), Id, st);
				changed = instrCntrl.AddBucket(Id);

				Scalar s = scalarBucket[Id];
				s.IsList = true;
				s.Count = tartDic[td].Count;
			}
			// Each call adds one more handler, so calling again for the same td copies every value
			// more than once per change.
			tartDic[td].OnValueChanged += TartValueScalarDictionary_OnValueChanged;
			return changed;
		}

		#region Event Handler
		private void TartValueScalarDictionary_OnValueChanged(ITartWrap tw, CommonComponentsDef tdChng)
		{
			if (ContainsKey(tdChng))
			{
				lock (tartLock)
				{
					ITartValue tv = tartDic[tdChng];
					Scalar s = scalarBucket[this[tdChng]];
					int size = tv.Count;
					// The whole list is copied on each change, element by element, under tartLock.
					for (int i = 0; i < tv.Count; i++)
						scalarsUpdate(tv, s, i);
				}
			}
		}
		#endregion

		private void scalarsUpdate(ITartValue tv, Scalar s, int ind)
		{
				double tempVal = tv.GetDouble(ind);
				s.SetValue(ind, tempVal);
		}
	}
}

/*
 * Maps controller keys to scalar ids in the instrument's scalar bucket and keeps the two in sync.
 * A controller change is copied into its scalar, scaled with `TweakScaling`. For entries added
 * with the synch flag, a scalar change is written back unscaled. `tdInit` and `tdTartChng` hold
 * the key being appended or copied, so that key's echo is not written back. `AppendScalar` creates
 * the scalar, wires both directions, then loads the current value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TartScalar;

namespace CalroVex.CommonComponents.InstrumentAresG3
{

	public class TartValueScalarDictionary : Dictionary<TocDef, Guid>
	{
		readonly ScalarBucket scalarBucket;
		readonly ITartDictionary tartDic;
		readonly ITartInstrControlBase instrCntrl;
		readonly object tartLock = new object();
		/// <summary>
		/// Zero means no key is in progress for either guard.
		/// </summary>
		private TocDef tdInit = (TocDef)0;
		private TocDef tdTartChng = (TocDef)0;

		public TartValueScalarDictionary(ITartInstrControlBase instrCntrl)
		{
			this.instrCntrl = instrCntrl;
			this.scalarBucket = instrCntrl.Bucket;
			this.tartDic = instrCntrl.Tart.TartDic;
		}

		/// <summary>
		/// Registers the key and mapping but subscribes no handlers; an existing mapping is never
		/// replaced.
		/// </summary>
		public bool AddTartArrayScalar(TocDef td, Guid scalarId)
		{
			if (!tartDic.HasKey(td)) tartDic.Add(td, true);
			if (!ContainsKey(td)) Add(td, scalarId);
			return true;
		}

		public bool AddTartScalar(TocDef td, Guid scalarId)
		{
			return AddTartScalar(td, scalarId, null);
		}

		public bool AddTartScalar(TocDef td, bool bSynchFlag)
		{
			return AddTartScalar(td, TartScalar.toGuid(td), null, bSynchFlag);
		}

		public bool AddTartScalar(TocDef td, Guid scalarId, bool bSynchFlag)
		{
			return AddTartScalar(td, scalarId, null, bSynchFlag);
		}

		public bool AddTartScalar(TocDef td, Guid scalarId, TartValue.ValueChanged onChange)
		{
			return AddTartScalar(td, scalarId, onChange, false);
		}

		public bool AddTartScalar(TocDef td, Guid scalarId, TartValue.ValueChanged onChange, bool bSynchFlag)
		{
			if (!tartDic.HasKey(td)) tartDic.Add(td, true);
			if (!ContainsKey(td)) Add(td, scalarId);
			// Each call subscribes again, so calling twice for one key runs the handler twice per
			// change.
			tartDic[td].OnValueChanged += TartValueScalarDictionary_OnValueChanged;
			if (onChange != null) tartDic[td].OnValueChanged += onChange;
			if (bSynchFlag)
			{
				// Only synched entries write scalar changes back to the controller.
				scalarBucket[scalarId].SuperValueChanged += TartValueScalarDictionary_SuperValueChanged;
			}
			return true;
		}

		private void TartValueScalarDictionary_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
		{
			if (sender is Scalar)
			{
				lock (tartLock)
				{
					Scalar scl = sender as Scalar;
					if (ContainsValue(scl.Id))
					{
						// Every key mapped to this id is written, not just the first.
						foreach (TocDef key in Keys)
						{
							if (scl.Id == this[key])
							{
								TartValue tvObj = tartDic.GetTV(key);
								// Skips the key being appended or being copied from the
								// controller, which breaks the loop between the two handlers.
								if (tvObj.TD != tdInit && tvObj.TD != this.tdTartChng)
								{
									if (scl.StorageType == ValueStorageType.Double)
										tvObj.SetValue(AresScaling.UnTweakScaling(key, scl.GetNumericValue()));
									else if (scl.StorageType == ValueStorageType.Float)
										tvObj.SetValue(AresScaling.UnTweakScaling(key, (float)scl.GetNumericValue()));
									else if (scl.StorageType == ValueStorageType.Int)
										tvObj.SetValue(scl.GetInt());
									else
										throw new NotImplementedException("ScalarToTart invalid type:" + scl.StorageType);
								}
							}
						}
					}
				}
			}
		}

		public void TartValueScalarDictionary_OnValueChanged(ITartWrap tw, TocDef tdChng)
		{
			// Keys with no mapping are ignored.
			if (ContainsKey(tdChng))
			{
				lock (tartLock)
				{
					// The scalar setters below can raise `SuperValueChanged` on this thread. The
					// lock is reentrant, and this guard makes that handler skip the key.
					tdTartChng = tdChng;
					Scalar s = scalarBucket[this[tdChng]];
					if (s.StorageType == ValueStorageType.Double)
					{
						double dVal = tartDic.GetTV(tdChng).GetDouble();
						s.SetNumericValue(AresScaling.TweakScaling(tdChng, dVal, instrCntrl.InstrType));
					}
					else if (s.StorageType == ValueStorageType.Float)
					{
						//
						//	Problems starring here because of differences between 32 and 64 bit
						//	versions of tart.
						//
						float dVal = (float)tartDic.GetTV(tdChng).GetFloat();
						s.SetNumericValue(AresScaling.TweakScaling(tdChng, dVal, instrCntrl.InstrType));
					}
					else if (s.StorageType == ValueStorageType.Int)
					{
						int valTart = tartDic.GetTV(tdChng).GetInt();
						int valCurrent = s.GetInt();
						// Integer types are set only when different, avoiding change events;
						// double, float and string are always set.
						if (valTart != valCurrent) s.SetValue(valTart);
					}
					else if (s.StorageType == ValueStorageType.UInt)
					{
						uint valTart = tartDic.GetTV(tdChng).GetUInt();
						uint valCurrent = s.GetUInt();
						if (valTart != valCurrent) s.SetValue(valTart);
					}
					else if (s.StorageType == ValueStorageType.String)
					{
						string valTart = tartDic.GetTV(tdChng).GetString();
						s.SetValue(valTart);
					}
					else if (s.StorageType == ValueStorageType.ULong)
					{
						ulong valTart = tartDic.GetTV(tdChng).GetULong();
						ulong valCurrent = s.GetULong();
						if (valTart != valCurrent) s.SetValue(valTart);
					}
					tdTartChng = (TocDef)0;
				}
			}
		}

		public bool AppendScalar(TocDef td)
		{
			return AppendScalar(td, Guid.Empty, null, false);
		}
		public bool AppendScalar(TocDef td, Guid triosId)
		{
			return AppendScalar(td, triosId, null, false);
		}

		public bool AppendScalar(TocDef td, TartValue.ValueChanged onChange)
		{
			return AppendScalar(td, Guid.Empty, onChange, false);
		}

		public bool AppendScalar(TocDef td, Guid triosId, TartValue.ValueChanged onChange, bool bSynchFlag)
		{
			// While set, the value loaded by `FromTart` is not written back to the controller.
			this.tdInit = td;
			bool ret = false;
			// An empty id means the id derived from the key is used.
			var id = (triosId == Guid.Empty) ? TartScalar.toGuid(td) : triosId;
			// An already known scalar is wired only for a key not yet mapped, but its value is still
			// reloaded from the controller, and false is returned.
			if (!instrCntrl.Bucket.Contains(id))
			{
				ValueStorageType vType = TartScalar.GetValueStorageType(td, instrCntrl.Tart);
				instrCntrl.AppendScalar(TartScalar.GetName(td), id, vType);
				if (onChange != null) AddTartScalar(td, id, onChange, bSynchFlag);
				else AddTartScalar(td, id, bSynchFlag);
				// True only when a new scalar was created, and then it is the bucket add result.
				ret = instrCntrl.AddBucket(id);
			}
			else if (!ContainsKey(td))
			{
				if (onChange != null) AddTartScalar(td, id, onChange, bSynchFlag);
				else AddTartScalar(td, id, bSynchFlag);
			}
			// Every path reloads the current controller value, firing the change handlers.
			tartDic[td].FromTart();
			tdInit = (TocDef)0;
			return ret;
		}

		/// <summary>
		/// Returns the first key mapped to the id, or false with `tdOut` zero.
		/// </summary>
		private bool findTD(Guid idFind, out TocDef tdOut)
		{
			tdOut = (TocDef)0;
			foreach (TocDef key in Keys)
			{
				if (this[key] == idFind)
				{
					tdOut = key;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Traces each scalar's index, value and storage type, plus its key name and number when
		/// mapped.
		/// </summary>
		public void Dump()
		{
			System.Diagnostics.Trace.WriteLine("\n\n =================== " + (this.instrCntrl.GetType()?.ToString() ?? "") + " ==========================\n\n");
			int i = 0;
			foreach (Scalar scalar1 in scalarBucket)
			{
				TocDef td;
				System.Diagnostics.Trace.Write(i++ + " " + scalar1 + " " + scalar1.StorageType);
				if (findTD(scalar1.Id, out td)) System.Diagnostics.Trace.Write(" " + td.ToString() + "[" + (int)td + "]");
				System.Diagnostics.Trace.WriteLine(" ");
			}

		}


	}
}

/*
 * Links tart values, keyed by TOC, to scalars in the instrument's scalar bucket by mapping each
 * TocDef to a scalar Guid. AppendScalar creates the scalar when the bucket lacks it, registers the
 * pair through AddTartScalar, then calls FromTart on the tart value. Tart changes reach the scalar
 * through TartValueScalarDictionary_OnValueChanged, which applies TweakScaling. When the sync flag
 * is set, scalar changes flow back to tart through the SuperValueChanged handler, which applies
 * UnTweakScaling. The fields tdInit and tdTartChng mark the TOC being appended or copied from
 * tart, so that the handler does not write that TOC's scalar change back to tart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    // TOC09 keyed dictionary
    public class TartValueScalarDictionary : Dictionary<TocDef, Guid>
    {
        readonly ScalarBucket scalarBucket;
        readonly ITartDictionary tartDic;
        readonly ITartInstrControlBase instrCntrl;
        readonly object tartLock = new object();
        /// <summary>
        /// TOC currently being appended; TOC_UNDEF when no append is running.
        /// </summary>
        TocDef tdInit = TocDef.TOC_UNDEF;
        /// <summary>
        /// TOC currently being copied from tart into its scalar; set and cleared under tartLock.
        /// </summary>
        TocDef tdTartChng = TocDef.TOC_UNDEF;

        /// <summary>
        /// Caches the bucket and tart dictionary from instrCntrl, so a null instrCntrl throws
        /// NullReferenceException here.
        /// </summary>
        public TartValueScalarDictionary(ITartInstrControlBase instrCntrl)
        {
            this.instrCntrl = instrCntrl;
            scalarBucket = instrCntrl.Bucket;
            tartDic = instrCntrl.Tart.TartDic;
        }

        /// <summary>
        /// Registers the pair without subscribing to any change event, so neither direction syncs;
        /// an existing key keeps its old Guid, and the result is always true.
        /// </summary>
        public bool AddTartArrayScalar(TocDef td, Guid scalarId)
        {
            // Adds assuming this is an array scalar already added to scalar bucket
            if (!tartDic.HasKey(td)) tartDic.Add(td, true);
            if (!ContainsKey(td)) Add(td, scalarId);
            return true;
        }
        public bool AddTartScalar(TocDef td, Guid scalarId)
        {
            // This adds scalar to dictionary only, but assumes scalarId scalar is in scalarBucket
            return AddTartScalar(td, scalarId, null, false);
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

        /// <summary>
        /// The HasKey and ContainsKey checks keep an existing entry, so an already mapped td keeps
        /// its first Guid.
        /// </summary>
        public bool AddTartScalar(TocDef td, Guid scalarId, TartValue.ValueChanged onChange, bool bSynchFlag)
        {
            if (!tartDic.HasKey(td)) tartDic.Add(td, true);
            if (!ContainsKey(td)) Add(td, scalarId);
            // Every call adds another subscription; the handler copies tart changes into the
            // mapped scalar.
            tartDic[td].OnValueChanged += TartValueScalarDictionary_OnValueChanged; // the big switch
            if (onChange != null) tartDic[td].OnValueChanged += onChange; // subscribe for more
            if (bSynchFlag)
            {
                // Only with the sync flag do scalar changes go back to tart; the bucket must
                // already hold scalarId.
                scalarBucket[scalarId].SuperValueChanged += TartValueScalarDictionary_SuperValueChanged;
            }
            return true;
        }

        void TartValueScalarDictionary_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            if (sender is Scalar)
            {
                lock (tartLock)
                {
                    Scalar s = sender as Scalar;
                    // Matching is by Guid with a linear scan, so a scalar mapped under several
                    // TOCs updates each of them.
                    if (ContainsValue(s.Id))
                    {
                        foreach (KeyValuePair<TocDef, Guid> kv in this)
                        {
                            // find the td
                            if (s.Id == kv.Value)
                            {
                                TartValue v = tartDic.GetTV(kv.Key);
                                // Skips a TOC that is mid-append or mid-copy from tart; without
                                // this, the tart-to-scalar copy would be written straight back.
                                // Double and Float are unscaled by TOC before SetValue; Int is
                                // copied as is; any other storage type throws
                                // NotImplementedException.
                                if (v.TD != tdInit && v.TD != tdTartChng)
                                {
                                    // domain specific operation for setting tart for each value type
                                    if (s.StorageType == ValueStorageType.Double)
                                        v.SetValue(AresScaling.UnTweakScaling(kv.Key, s.GetNumericValue()));
                                    else if (s.StorageType == ValueStorageType.Float)
                                        v.SetValue(AresScaling.UnTweakScaling(kv.Key, (float)s.GetNumericValue()));
                                    else if (s.StorageType == ValueStorageType.Int)
                                        v.SetValue(s.GetInt());
                                    else
                                        throw new NotImplementedException("ScalarToTart invalid type:" + s.StorageType.ToString());
                                }
                            }

                        }

                    }
                }

            }
        }

        public void TartValueScalarDictionary_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            // TOCs not in this map are ignored; the check runs before taking the lock.
            if (ContainsKey(tdChng))
            {
                lock (tartLock)
                {
                    // Set before the scalar is written; lock is reentrant on the same thread, so a
                    // SuperValueChanged raised synchronously by the write still sees this TOC and
                    // is skipped.
                    tdTartChng = tdChng;
                    Scalar s = scalarBucket[this[tdChng]];
                    if (s.StorageType == ValueStorageType.Double)
                    {
                        double value = tartDic.GetTV(tdChng).GetDouble();
                        // Doubles are scaled by TOC and instrument type before they are stored.
                        s.SetNumericValue(AresScaling.TweakScaling(tdChng, value, instrCntrl.InstrType));
                    }
                    else if (s.StorageType == ValueStorageType.Float)
                    {
                        float value = tartDic.GetTV(tdChng).GetFloat();
                        // The float is widened to double for scaling and stored through the
                        // numeric setter.
                        s.SetNumericValue(AresScaling.TweakScaling(tdChng, (double)value, instrCntrl.InstrType));
                    }
                    else if (s.StorageType == ValueStorageType.Int)
                    {
                        int value = tartDic.GetTV(tdChng).GetInt();
                        int scVal = s.GetInt();
                        // Int, UInt and ULong are written only when they differ from the scalar;
                        // Double, Float and String are always written.
                        if (value != scVal) s.SetValue(value);
                    }
                    else if (s.StorageType == ValueStorageType.UInt)
                    {
                        uint value = tartDic.GetTV(tdChng).GetUInt();
                        uint scVal = s.GetUInt();
                        if (value != scVal) s.SetValue(value);
                    }
                    else if (s.StorageType == ValueStorageType.String)
                    {
                        string value = tartDic.GetTV(tdChng).GetString();
                        s.SetValue(value);
                    }
                    else if (s.StorageType == ValueStorageType.ULong)
                    {
                        ulong value = tartDic.GetTV(tdChng).GetULong();
                        ulong scVal = s.GetULong();
                        if (value != scVal) s.SetValue(value);
                    }
                    // Cleared so later scalar changes to this TOC sync back again.
                    tdTartChng = TocDef.TOC_UNDEF;
                }

            }
        }

        public bool AppendScalar(TocDef td)
        {
            // Guid.Empty tells the full overload to derive the scalar id from the TOC.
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
            // Set first so that changes raised while creating and initialising the scalar are not
            // written back to tart.
            tdInit = td;
            bool rc = false;
            // For example, triosId == Guid.Empty gives TartScalar.toGuid(td); any other id is used
            // as given.
            Guid scalarId = triosId == Guid.Empty ? TartScalar.toGuid(td) : triosId;
            // A new scalar is created with a name and storage type derived from td, and rc comes
            // only from AddBucket; if the scalar exists but td is unmapped, only the mapping is
            // added; if both exist, nothing is added and rc stays false.
            if(!instrCntrl.Bucket.Contains(scalarId))
            {
                ValueStorageType vt = TartScalar.GetValueStorageType(td, instrCntrl.Tart);
                instrCntrl.AppendScalar(TartScalar.GetName( td),scalarId, vt);
                if (onChange != null)
                    AddTartScalar(td, scalarId, onChange, bSynchFlag);
                else
                    AddTartScalar(td, scalarId, bSynchFlag);
                rc = instrCntrl.AddBucket(scalarId);
            }
            else if (!ContainsKey(td))
            {
                if (onChange != null)
                    AddTartScalar(td, scalarId, onChange, bSynchFlag);
                else
                    AddTartScalar(td, scalarId, bSynchFlag);
            }
            // ensure toc06 data is first...
            tartDic[td].FromTart();
            tdInit = TocDef.TOC_UNDEF;
            return rc;
        }

        /// <summary>
        /// Reverse lookup by linear scan; returns the first matching key, or TOC_UNDEF and false.
        /// </summary>
        private bool findTD(Guid idFind, out TocDef tdOut)
        {
            tdOut = TocDef.TOC_UNDEF;
            foreach (TocDef td in this.Keys) if (this[td] == idFind)
            {
                tdOut = td;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Traces every bucket scalar with a running index and its storage type, adding the TOC
        /// name and integer value when the scalar is mapped.
        /// </summary>
        public void Dump()
        {
            Trace.WriteLine("\n\n =================== " + this.instrCntrl.GetType()?.ToString() + " ==========================\n\n");
            int cc = 0;
            foreach (Scalar s in scalarBucket)
            {
                Trace.Write(cc++.ToString() + " " + s + " " + s.StorageType.ToString());
                TocDef td;
                if (findTD(s.Id, out td))
                    Trace.Write(" " + td.ToString() + "[" + ((int)td).ToString() + "]");
                Trace.WriteLine(" ");
            }

        }
    }
}

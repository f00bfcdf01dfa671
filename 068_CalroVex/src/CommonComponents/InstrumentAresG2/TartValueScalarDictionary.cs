/*
 * Maps instrument value keys (TocDef entries in the tart dictionary) to Scalar ids in the
 * controller's ScalarBucket and copies values between them. In the instrument-to-scalar direction,
 * each registered key's OnValueChanged calls TartValueScalarDictionary_OnValueChanged, which
 * converts by the scalar's storage type and applies AresScaling.TweakScaling to floating values.
 * In the scalar-to-instrument direction, a scalar registered with bSynchFlag pushes its value back
 * through SuperValueChanged using UnTweakScaling. tdInit and tdTartChng mark the key currently
 * being loaded or copied from the instrument, so the scalar change this causes is not written
 * back. AppendScalar is the usual entry point, creating the scalar when needed and reading the
 * current value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Utils;
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// for handling the Tart<=>Scalar synching.
    /// </summary>
    public class TartValueScalarDictionary : Dictionary<TocDef, Guid>
    {
        /// <summary>
        /// Both collections are taken from the controller once, in the constructor.
        /// </summary>
        readonly ScalarBucket scalarBucket;
        readonly ITartDictionary tartDic;
        readonly ITartInstrControlBase instrCntrl;
        /// <summary>
        /// Guards both copy directions, so one direction does not run alongside the other.
        /// </summary>
        readonly private object tartLock = new object();
        /// <summary>
        /// td0 serves as the "no key" marker for both echo guards.
        /// </summary>
        private TocDef tdInit = TocDef.td0;
        private TocDef tdTartChng = TocDef.td0;
        public TartValueScalarDictionary(ITartInstrControlBase instrCntrl)
        {
            this.instrCntrl = instrCntrl;
            scalarBucket = instrCntrl.Bucket;
            tartDic = instrCntrl.Tart.TartDic;
        }
        /// <summary>
        /// Registers the key with the tart dictionary if it is missing and maps it unless it is
        /// already mapped (the first mapping wins). No handlers are attached, so values are not
        /// copied. Always returns true.
        /// </summary>
        public bool AddTartArrayScalar(TocDef td, Guid scalarId)
        {
            if (!tartDic.HasKey(td)) tartDic.Add(td, true);

            if (!ContainsKey(td)) Add(td, scalarId);

            return true;
        }

        public bool AddTartScalar(TocDef td, Guid scalarId)
        {
            return AddTartScalar(td, scalarId, null, false);
        }
        /// <summary>
        /// The scalar id is derived from the key through TartScalar.toGuid.
        /// </summary>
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
        /// The key is added only once, but handlers are attached on every call, so a second call
        /// for the same key adds a second subscription that runs again per change. With bSynchFlag
        /// the scalar subscribed is scalarId, even when the key was already mapped to another id.
        /// </summary>
        public bool AddTartScalar(TocDef td, Guid scalarId, TartValue.ValueChanged onChange, bool bSynchFlag)
        {
            if (!tartDic.HasKey(td)) tartDic.Add(td, true);

            if (!ContainsKey(td)) Add(td, scalarId);

            tartDic[td].OnValueChanged += TartValueScalarDictionary_OnValueChanged;
            if (onChange != null) tartDic[td].OnValueChanged += onChange;
            if (bSynchFlag)
            {
                scalarBucket[scalarId].SuperValueChanged += TartValueScalarDictionary_SuperValueChanged;
            }
            return true;
        }

        /// <summary>
        /// Every pair is scanned because several keys may share one scalar id. Keys equal to tdInit
        /// or tdTartChng are skipped so a value that just came from the instrument is not sent
        /// back, and an unsupported storage type throws NotImplementedException.
        /// </summary>
        private void TartValueScalarDictionary_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            if (sender is Scalar)
            {
                lock (tartLock)
                {
                    Scalar s = sender as Scalar;
                    if (ContainsValue(s.Id))
                    {
                        foreach (KeyValuePair<TocDef, Guid> kvp in this)
                        {
                            if (s.Id == kvp.Value)
                            {
                                TartValue tv = tartDic.GetTV(kvp.Key);
                                if (tv.TD != tdInit && tv.TD != tdTartChng)
                                {
                                    // Floating values are unscaled before storing; the Float path
                                    // narrows the numeric value to float before unscaling.
                                    if (s.StorageType == ValueStorageType.Double) tv.SetValue(AresScaling.UnTweakScaling(kvp.Key, s.GetNumericValue()));
                                    else if (s.StorageType == ValueStorageType.Float) tv.SetValue(AresScaling.UnTweakScaling(kvp.Key, (float)s.GetNumericValue()));
                                    else if (s.StorageType == ValueStorageType.Int) tv.SetValue(s.GetInt());
                                    else if (s.StorageType == ValueStorageType.UInt) tv.SetValue(s.GetUInt());
                                    else if (s.StorageType == ValueStorageType.String) tv.SetValue(s.GetString());
                                    else if (s.StorageType == ValueStorageType.ULong) tv.SetValue(s.GetULong());
                                    else throw new NotImplementedException("ScalarToTart invalid type:" + s.StorageType.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// tdTartChng holds the key while the scalar is set. If the scalar raises SuperValueChanged
        /// synchronously on this thread, the nested handler can re-enter tartLock, since C# lock is
        /// reentrant for the same thread, and then skips this key.
        /// </summary>
        public void TartValueScalarDictionary_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            if (ContainsKey(tdChng))
            {
                lock (tartLock)
                {
                    tdTartChng = tdChng;
                    // convert from TOC value to required Scalar type here...
                    Scalar scalar = scalarBucket[this[tdChng]];
                    if (scalar.StorageType == ValueStorageType.Double)
                    {
                        double val = tartDic.GetTV(tdChng).GetDouble();
                        scalar.SetNumericValue(AresScaling.TweakScaling(tdChng, val, instrCntrl.InstrType));
                    }
                    else if (scalar.StorageType == ValueStorageType.Float)
                    {
                        float val = tartDic.GetTV(tdChng).GetFloat();
                        scalar.SetNumericValue(AresScaling.TweakScaling(tdChng, val, instrCntrl.InstrType));
                    }
                    else if (scalar.StorageType == ValueStorageType.Int)
                    {
                        // Integer types are set only when the value differs, which avoids needless
                        // change events; Double, Float and String values are set every time.
                        int newVal = tartDic.GetTV(tdChng).GetInt();
                        int oldVal = scalar.GetInt();
                        if (newVal != oldVal) scalar.SetValue(newVal);
                    }
                    else if (scalar.StorageType == ValueStorageType.UInt)
                    {
                        uint newVal = tartDic.GetTV(tdChng).GetUInt();
                        uint oldVal = scalar.GetUInt();
                        if (newVal != oldVal) scalar.SetValue(newVal);
                    }
                    else if (scalar.StorageType == ValueStorageType.String)
                    {
                        string val = tartDic.GetTV(tdChng).GetString();
                        scalar.SetValue(val);
                    }
                    else if (scalar.StorageType == ValueStorageType.ULong)
                    {
                        ulong newVal = tartDic.GetTV(tdChng).GetULong();
                        ulong oldVal = scalar.GetULong();
                        if (newVal != oldVal) scalar.SetValue(newVal);
                    }
                    tdTartChng = TocDef.td0;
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

        /// <summary>
        /// tdInit blocks write-back during the initial read. Guid.Empty means the id is derived
        /// from the key. For a new scalar the storage type comes from the tart and the result is
        /// AddBucket's return value; otherwise the result is false.
        /// </summary>
        public bool AppendScalar(TocDef td, Guid triosId, TartValue.ValueChanged onChange, bool bSynchFlag)
        {
            tdInit = td;
            bool r = false;
            Guid id = triosId == Guid.Empty ? TartScalar.toGuid(td) : triosId;

            // When the scalar already exists only a key not yet mapped is wired and the method
            // returns false, but the value is still re-read below.
            if (!instrCntrl.Bucket.Contains(id))
            {
                ValueStorageType vstype = TartScalar.GetValueStorageType(td, instrCntrl.Tart);
                instrCntrl.AppendScalar(TartScalar.GetName(td), id, vstype);
                if (onChange != null) AddTartScalar(td, id, onChange, bSynchFlag);
                else AddTartScalar(td, id, bSynchFlag);

                r = instrCntrl.AddBucket(id);
            }
            else if (!ContainsKey(td))
            {
                if (onChange != null) AddTartScalar(td, id, onChange, bSynchFlag);
                else AddTartScalar(td, id, bSynchFlag);
            }

            // Loads the current instrument value while tdInit is still set, so a scalar update it
            // causes is not pushed back to the instrument.
            tartDic[td].FromTart();
            tdInit = TocDef.td0;
            return r;
        }
        /// <summary>
        /// Linear search returning the first key mapped to the id; tdOut is td0 when none matches.
        /// </summary>
        bool findTD(Guid idFind, out TocDef tdOut)
        {
            tdOut = TocDef.td0;
            foreach (TocDef td in this.Keys)
            {
                if (this[td] == idFind)
                {
                    tdOut = td;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Traces every scalar in the bucket with a running index and storage type, adding the
        /// mapped key's name and numeric value when findTD finds one.
        /// </summary>
        public void Dump()
        {
            Trace.WriteLine("\n\n =================== " + instrCntrl.GetType() + " ==========================\n\n");
            int i = 0;
            foreach (Scalar s in scalarBucket)
            {
                Trace.Write(i++ + " " + s.ToString() + " " + s.StorageType.ToString());
                TocDef td;
                if (findTD(s.Id, out td)) Trace.Write(" " + td.ToString() + "[" + ((int)td).ToString() + "]");
                Trace.WriteLine(" ");
            }
        }
    }
}

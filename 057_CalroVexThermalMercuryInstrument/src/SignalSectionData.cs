/*
 * Instrument item that holds an ordered list of signed 32-bit signal values, exposed as an
 * IList<int>. ReadFromBinary reads a byte count followed by the values and adds each through Add,
 * which drops duplicates. Write emits the base item fields, the byte length and the values as an
 * external data block, and WriteToBinary hands this item to the inherited binary helper. Length is
 * always four bytes per value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class SignalSectionData : InstrumentItemBase,
                                     IList<int>,
                                     IInstrumentItemWritableAndBinaryWritable
    {
        #region Fields (2) 

        private const int _length = 0;

        private readonly List<int> _signalList = new List<int>();

        #endregion Fields 

        #region Constructors (1) 

        public SignalSectionData()
        {
        }

        #endregion Constructors 

        #region Properties (5) 

        public override int Length
        {
            get
            {
                // Four bytes per entry: three signals give a Length of 12.
                return _signalList.Count * sizeof(int);
            }
        }

        #region IList<int> Members 

        public int Count
        {
            get
            {
                return _signalList.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public int this[int index]
        {
            get
            {
                return _signalList[index];
            }
            set
            {
                _signalList[index] = value;
            }
        }

        #endregion IList<int> 

        #endregion Properties 

        #region Methods (29) 

        #region BinaryReadable Members 

        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The leading value is a byte count, so 12 means three signals. Integer division
            // truncates, so a count of 14 also reads three values.
            int numberOfSignals = (int)reader.ReadUInt32() / sizeof(int);

            // Values go through Add, so a duplicate is consumed from the stream but not stored:
            // reading 5, 5, 7 leaves two entries.
            for (int i = 0; i < numberOfSignals; ++i)
            {
                // Explicit cast to ensure that we load signed values correctly.
                Add((Int32)reader.ReadUInt32());
            }
        }

        #endregion BinaryReadable Members 

        #region IList<int> Members 

        /// <summary>
        /// Add and AddList skip a value already present, using a linear Contains. Insert and the
        /// indexer setter do no such check, so duplicates can enter through them.
        /// </summary>
        public void Add(int item)
        {
            if (!_signalList.Contains(item))
            {
                _signalList.Add(item);
            }
        }

        public void AddList(List<int> items)
        {
            foreach (var item in items)
            {
                if (!_signalList.Contains(item))
                {
                    _signalList.Add(item);
                }
            }
        }

        public void Clear()
        {
            _signalList.Clear();
        }

        public bool Contains(int item)
        {
            return _signalList.Contains(item);
        }

        public void CopyTo(int[] array, int arrayIndex)
        {
            _signalList.CopyTo(array, arrayIndex);
        }

        public IEnumerator<int> GetEnumerator()
        {
            // This is the List enumerator, so changing the list during a foreach throws
            // InvalidOperationException.
            return _signalList.GetEnumerator();
        }

        public int IndexOf(int item)
        {
            return _signalList.IndexOf(item);
        }

        public void Insert(int index, int item)
        {
            _signalList.Insert(index, item);
        }

        public bool Remove(int item)
        {
            return _signalList.Remove(item);
        }

        public void RemoveAt(int index)
        {
            _signalList.RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IList<int> Members 

        #region IWritable Members 

        public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // All fields below are written under the entity id the writer returns for
            // entityIdToUse.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);
            writer.WriteField(entityId, Fields.LengthInBytes, Length);

            // Each call names the external block with a new GUID in "n" format, 32 hex digits
            // without hyphens; the callback writes the values in list order.
            writer.WriteExternalDataField(
                entityId,
                Fields.Signals,
                externalDataName: Guid.NewGuid().ToString("n"),
                state: _signalList,
                writeData: (s, w) =>
                        {
                            for (var i = 0; i < s.Count; ++i)
                            {
                                w.Write(s[i]);
                            }
                        });

            return entityId;
        }

        #endregion IWritable Members 

        #region BinaryWritable Members 

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Delegates to the inherited helper, passing this item and the protocol version.
            WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        #endregion BinaryWritable Members 

        #region ICloneable Members 

        public override Object Clone()
        {
            // Clone relies on CopyFrom for both the base fields and the signal list.
            var clone = new SignalSectionData();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion ICloneable Members 

        #region IDeepCopyableFrom Members 

        public override void CopyFrom(Object o)
        {
            // The base copy runs before the null and type checks. The list is then cleared and
            // refilled straight into _signalList, bypassing Add, so the source order and any
            // duplicates are kept.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as SignalSectionData);

            var srcAsSignalSectionData = o as SignalSectionData;
            Clear();

            foreach (var item in srcAsSignalSectionData)
            {
                _signalList.Add(item);
            }
        }

        #endregion IDeepCopyableFrom Members 

        #endregion Methods 
    }
}

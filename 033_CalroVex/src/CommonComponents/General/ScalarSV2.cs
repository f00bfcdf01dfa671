/*
 * SuperValue wraps the inherited value list so that it acts either as a single value read and
 * written at index 0 or as a growable list, chosen by the private _isList flag. Every setter,
 * adder, inserter and remover takes the lock on Key, calls the base operation, then raises
 * SuperValueChanged, SuperValueArrayAugmented or SuperValueArrayDiminished with the affected
 * index, so handlers run while that lock is held. Removals throw while the object is in
 * single-value mode, whereas Add first switches it into list mode. Copying, cloning and fast
 * serialization carry the flag along with the base content, writing it before the base data and
 * reading it back in that same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Carries the index of the value that was set; CopyFrom also raises it, always with index 0,
	/// to signal that the whole content was replaced.
	/// </summary>
	public class SuperValueChangedEventArgs : EventArgs
	{
		private readonly int _index;
		public int Index { get { return _index; } }

		public SuperValueChangedEventArgs(int index)
		{
			_index = index;
		}
	}

	/// <summary>
	/// For Insert and InsertDefaultValue the index is the one passed in; for Add and
	/// AddDefaultValue it is Count - 1 read after the append, so appending to a list of three
	/// entries reports index 3.
	/// </summary>
	public class SuperValueArrayAugmentedEventArgs : EventArgs
	{
		private readonly int _index;
		public int Index { get { return _index; } }

		public SuperValueArrayAugmentedEventArgs(int index)
		{
			_index = index;
		}
	}

	/// <summary>
	/// Clear reports index 0 with the count held before clearing, RemoveAt reports a count of 1,
	/// and RemoveRange reports the numberToRemove it was given rather than recounting what the base
	/// removed.
	/// </summary>
	public class SuperValueArrayDiminishedEventArgs : EventArgs
	{
		private readonly int _index;
		private readonly int _numberRemoved;

		public int Index { get { return _index; } }
		public int NumberRemoved { get { return _numberRemoved; } }

		public SuperValueArrayDiminishedEventArgs(int index, int numberRemoved)
		{
			_index = index;
			_numberRemoved = numberRemoved;
		}
	}

	/// <summary>
	/// Every member locks on the inherited Key; because a C# lock is reentrant, nested calls on the
	/// same thread, such as Add calling the IsList setter, do not block each other.
	/// </summary>
	public class SuperValue : ValueList, ICloneable, IDeepCopyableFrom
	{
		public event EventHandler<SuperValueChangedEventArgs> SuperValueChanged;
		public event EventHandler<SuperValueArrayAugmentedEventArgs> SuperValueArrayAugmented;
		public event EventHandler<SuperValueArrayDiminishedEventArgs> SuperValueArrayDiminished;

		/// <summary>
		/// True means list mode, false means single-value mode; the removal and insertion guards
		/// and the serialized IsList field are both driven by this flag.
		/// </summary>
		private bool _isList;

		#region Accessors and Moderators

		public bool IsList
		{
			get { lock (Key) return _isList; }
			// Only an actual change of mode does anything: setting the current value leaves Count
			// untouched, while switching either way resets Count to 1.
			set
			{
				lock (Key)
				{
					if (value != _isList)
					{
						_isList = value;
						// The reset goes through the inherited Count, so none of this class's
						// events is raised for it.
						Count = 1;
					}
				}
			}
		}

		public bool IsValue
		{
			get { lock (Key) return !_isList; }
		}

		public SuperValueType Type
		{
			get { lock (Key) return _isList ? SuperValueType.List : SuperValueType.Value; }
		}

		#endregion

		public SuperValue() : this(ValueStorageType.Double, SuperValueType.Value) { }
		public SuperValue(ValueStorageType storageType) : this(storageType, SuperValueType.Value) { }
		public SuperValue(SuperValueType type) : this(ValueStorageType.Double, type) { }

		/// <summary>
		/// The enum's numeric value is checked against the Value and List bounds before use. In
		/// single-value mode one default entry is added so that index 0 exists; calling
		/// base.AddDefaultValue rather than the override means no Augmented event is raised while
		/// constructing.
		/// </summary>
		public SuperValue(ValueStorageType storageType, SuperValueType type) : base(storageType)
		{
			CheckParameter.ForOutOfRange((int)type, (int)SuperValueType.Value, (int)SuperValueType.List, null);
			_isList = type == SuperValueType.List;
			if (!_isList)
				base.AddDefaultValue();
		}

		/// <summary>
		/// Uses the base parameterless constructor, then CopyFrom replaces both the flag and the
		/// content; a null or non-SuperValue source is passed to the CheckParameter checks in
		/// CopyFrom.
		/// </summary>
		public SuperValue(SuperValue source)
		{
			CopyFrom(source);
		}

		#region Conveniece methods
		/// <summary>
		/// Reads index 0 as a double, the same as GetDouble, so in list mode it returns the first
		/// element.
		/// </summary>
		public double GetNumericValue()
		{
			return GetDouble();
		}

		public bool SetNumericValue(double newValue)
		{
			return SetValue(newValue);
		}
		#endregion

		#region Setters

		/// <summary>
		/// The index-free setters all write index 0, so in list mode they overwrite the first
		/// element; they go through the overridden indexed SetValue, so SuperValueChanged is raised
		/// on success.
		/// </summary>
		public bool SetValue(double newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(float newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(long newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(bool newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(DateTime newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(string newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(Guid newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(int newValue)
		{
            return SetValue(0, newValue);
		}

		public bool SetValue(short newValue)
		{
            return SetValue(0, newValue);
		}

		public bool SetValue(byte newValue)
		{
            return SetValue(0, newValue);
		}

		public bool SetValue(ushort newValue)
		{
            return SetValue(0, newValue);
		}

		public bool SetValue(uint newValue)
		{
			return SetValue(0, newValue);
		}

		public bool SetValue(ulong newValue)
		{
			return SetValue(0, newValue);
		}

		#endregion

		#region SetArrayValues

		/// <summary>
		/// Each indexed setter below follows this pattern: the event is raised only when the base
		/// call reports success, and its boolean result is returned unchanged.
		/// </summary>
		public override bool SetValue(int index, double newValue)
		{
			lock (Key)
			{
				var result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, float newValue)
		{
			lock (Key)
			{
				var result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, long newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, bool newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, DateTime newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, string newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, Guid newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, int newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, short newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, byte newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, ushort newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, uint newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		public override bool SetValue(int index, ulong newValue)
		{
			lock (Key)
			{
				bool result = base.SetValue(index, newValue);
				if (result && SuperValueChanged != null)
					SuperValueChanged(this, new SuperValueChangedEventArgs(index));

				return result;
			}
		}

		#endregion

		#region Getters

		/// <summary>
		/// The index-free getters lock and read index 0, matching the index-free setters above.
		/// </summary>
		public double GetDouble()
		{
			lock (Key)
				return base.GetDouble(0);
		}

		public float GetFloat()
		{
			lock (Key)
				return base.GetFloat(0);
		}

		public long GetLong()
		{
			lock (Key)
				return base.GetLong(0);
		}

		public bool GetBool()
		{
			lock (Key)
				return base.GetBool(0);
		}

		public DateTime GetDateTime()
		{
			lock (Key)
				return base.GetDateTime(0);
		}

		public string GetString()
		{
			lock (Key)
				return base.GetString(0);
		}

		public Guid GetGuid()
		{
			lock (Key)
				return base.GetGuid(0);
		}

		public int GetInt()
		{
			lock (Key)
				return base.GetInt(0);
		}

		public short GetShort()
		{
			lock (Key)
				return base.GetShort(0);
		}

		public byte GetByte()
		{
			lock (Key)
				return base.GetByte(0);
		}

		public ushort GetUShort()
		{
			lock (Key)
				return base.GetUShort(0);
		}

		public uint GetUInt()
		{
			lock (Key)
				return base.GetUInt(0);
		}

		public ulong GetULong()
		{
			lock (Key)
				return base.GetULong(0);
		}
		#endregion

		#region Array manipulators

		/// <summary>
		/// The mode check comes first, so a single-value object throws and keeps its entry. No
		/// event is raised when the object was already empty; otherwise one event covers the whole
		/// range from index 0.
		/// </summary>
		public override void Clear()
		{
			lock (Key)
			{
				// it's important to check that we can remove values before changing the count
				// otherwise, the ValueList could get into bad state.  For example, if we set Count = 0 first
				// we're saying the array is NOT LIST type, which would be false if Get/Set is called after Clear()
				// and before the check
				CheckNotSingleValue();

				// Count must be captured before base.Clear, because the event reports how many
				// entries were present.
				var oldCount = Count;

				base.Clear();

				if (oldCount > 0 && SuperValueArrayDiminished != null)
					SuperValueArrayDiminished(this, new SuperValueArrayDiminishedEventArgs(0, oldCount));
			}
		}

		/// <summary>
		/// The event is raised only when the count actually changed across the base call, so a call
		/// that removes nothing stays silent.
		/// </summary>
		public override void RemoveAt(int index)
		{
			lock (Key)
			{
				// it's important to check that we can remove values before changing the count
				// otherwise, the ValueList could get into bad state.  For example, if we set Count = 0 first
				// we're saying the array is NOT LIST type, which would be false if Get/Set is called after Clear()
				// and before the check
				CheckNotSingleValue();

				var oldCount = Count;
				base.RemoveAt(index);
			
				if (oldCount != Count && SuperValueArrayDiminished != null)
					SuperValueArrayDiminished(this, new SuperValueArrayDiminishedEventArgs(index, 1));
			}
		}

		/// <summary>
		/// As in RemoveAt, the event depends on the count changing, but the reported number is the
		/// requested numberToRemove.
		/// </summary>
		public override void RemoveRange(int index, int numberToRemove)
		{
			lock (Key)
			{
				// it's important to check that we can remove values before changing the count
				// otherwise, the ValueList could get into bad state.  For example, if we set Count = 0 first
				// we're saying the array is NOT LIST type, which would be false if Get/Set is called after Clear()
				// and before the check
				CheckNotSingleValue();

				var oldCount = Count;
				base.RemoveRange(index, numberToRemove);
				
				if (oldCount != Count && SuperValueArrayDiminished != null)
					SuperValueArrayDiminished(this, new SuperValueArrayDiminishedEventArgs(index, numberToRemove));
			}
		}

		/// <summary>
		/// Add never throws for single-value mode: it switches to list mode first, through the
		/// IsList setter and its Count reset, then appends. The same sequence is repeated in every
		/// Add overload below.
		/// </summary>
		public override void Add(double newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(float newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(long newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(bool newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(DateTime newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(string newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(Guid newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(int newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(short newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(byte newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(ushort newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(uint newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		public override void Add(ulong newValue)
		{
			lock (Key)
			{
				if (!IsList)
					IsList = true;		// will set Count = 1, which is greater than what's present.

				base.Add(newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}

		/// <summary>
		/// The mode check runs only when entries exist: an empty object accepts an insert in either
		/// mode, while a single-value object holding its entry throws InvalidOperationException.
		/// The same guard appears in every Insert overload below.
		/// </summary>
		public override void Insert(int index, double newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, float newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, long newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, bool newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, DateTime newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, string newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, Guid newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, int newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, short newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, byte newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, ushort newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, uint newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		public override void Insert(int index, ulong newValue)
		{
			lock (Key)
			{
				if (Count > 0)
					CheckNotSingleValue();

				base.Insert(index, newValue);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		/// <summary>
		/// Unlike the typed Insert overloads, this inserts without checking the mode, then reports
		/// the given index.
		/// </summary>
		public override void InsertDefaultValue(int index)
		{
			lock (Key)
			{
				base.InsertDefaultValue(index);
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(index));
			}
		}

		/// <summary>
		/// Sealed so derived classes cannot change it. It appends without any mode check and
		/// reports index Count - 1; the constructor and ChangeType call the base version directly,
		/// so neither of them raises this event.
		/// </summary>
		public sealed override void AddDefaultValue()
		{
			lock (Key)
			{
				base.AddDefaultValue();
				if (SuperValueArrayAugmented != null)
					SuperValueArrayAugmented(this, new SuperValueArrayAugmentedEventArgs(Count - 1));
			}
		}
	
		#endregion

		/// <summary>
		/// The type is validated by hand here, throwing ArgumentOutOfRangeException. The flag is
		/// written directly instead of through IsList, so Count is not reset to 1. In value mode a
		/// default entry is appended after the storage type changes, and no event is raised for any
		/// of these steps.
		/// </summary>
		public virtual void ChangeType(ValueStorageType storageType, SuperValueType type)
		{
			lock (Key)
			{
				if (type != SuperValueType.List && type != SuperValueType.Value)
					throw new ArgumentOutOfRangeException("type", type, ExceptionResources.OutOfRangeParameterError);

				_isList = type == SuperValueType.List;
				ChangeType(storageType);
				if (!_isList)
					base.AddDefaultValue();
			}
		}

		/// <summary>
		/// Guard used before removals and before inserts into a non-empty object; it throws
		/// InvalidOperationException whenever the object is in single-value mode.
		/// </summary>
		private void CheckNotSingleValue()
		{
			lock (Key)
			{
				if (!_isList)
					throw new InvalidOperationException(CalroVex.CommonComponents.General.Properties.Resources.SuperValue_CheckNotSingleValue_Expecting_list_in_SuperValue_);
			}
		}

		#region IDeepCopyableFrom Members

		/// <summary>
		/// Only this object's Key is locked, not the source's. The flag is copied before the base
		/// content so that both describe the same mode, and a single SuperValueChanged at index 0
		/// stands for the whole copy; no Augmented or Diminished event is raised even if the count
		/// changes.
		/// </summary>
		public void CopyFrom(object o)
		{
            lock (Key)
            {
                CheckParameter.ForNull(o, null);

                var sv = o as SuperValue;
                CheckParameter.ForAsFailure(sv, null);
                // The null test guards the copy if ForAsFailure returns without throwing, so a
                // non-SuperValue argument then changes nothing.
                if (sv != null)
                {
                    _isList = sv._isList;

                    base.CopyFrom(sv);

                    if (SuperValueChanged != null)
                        SuperValueChanged(this, new SuperValueChangedEventArgs(0));
                }
            }
		}

		#endregion

        #region IFastSerializationDataObject Members

        /// <summary>
        /// The type identifier and the version are handed to both the write helper and the read
        /// helper, so changing either one alters what Write stores and what FastRead expects.
        /// </summary>
        private const short ObjectIdentifier = 0x2007;
        private const byte CurrentObjectVersion = 1;

        private short ObjectTypeId
        {
            get { return ObjectIdentifier; }
        }

        private byte Version
        {
            get { return CurrentObjectVersion; }
        }

        /// <summary>
        /// Obtains the entity id from the writer, passing entityIdToUse along, and hands
        /// FastWriteContent to the helper as the callback that writes the body; the same id is
        /// returned to the caller.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                var entityId = writer.GetNextEntityId(entityIdToUse);
                FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
                return entityId;
            }
        }

        /// <summary>
        /// A null reader is rejected first; the helper is built with the same type identifier and
        /// version as Write, and FastReadContent is its callback for the body.
        /// </summary>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(reader, null);
                var helper = new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent);
                return helper.Read(reader, log, this);
            }
        }

        /// <summary>
        /// The flag is written first and the base content after it; FastReadContent depends on this
        /// order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            writer.WriteField(entityId, Fields.IsList, _isList, TargetFormatFlags.All);
            base.Write(writer, o, entityId, null);
        }
        /// <summary>
        /// The flag is read with ReadBoolean before the base content, in the same order
        /// FastWriteContent wrote it.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // The mode is read back without a check against the stored count, and the base read
            // result is returned to the caller.
            _isList = reader.ReadBoolean();
            var result = base.FastRead(reader, log, o);

            return result;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Builds a default SuperValue (Double storage, value mode, one default entry) and lets
        /// CopyFrom replace its flag and content, so the result is always a plain SuperValue, even
        /// when this object is a derived type.
        /// </summary>
        public object Clone()
        {
            lock (Key)
            {
                // While the clone's CopyFrom runs, this object's Key stays locked and the clone
                // locks its own Key.
                var result = new SuperValue();
                result.CopyFrom(this);
                return result;
            }
        }

        #endregion
	}
}

/*
 * Wraps one TocDef entry of a Tart database as a typed value that can be read from and written
 * back to the database through the parent dictionary's TartWrap. Some constructors take the cast
 * and value directly; others look up the cast and fill the value from the database. A STRUCT entry
 * builds a tree of child values instead, and its array members are wrapped in TartList. FromTart
 * and ToTart move data in either direction under a per-instance lock, then notify the dictionary
 * through PostUpdate and raise OnValueChanged. IX and ViewFlag pass down the child tree, and
 * static helpers map between TartCast, storage types and value shapes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
	public class TartValue: VSuperValue, ITartValue
	{
		#region Members
		private readonly Toc09Def.TocDef td;
		private string name;
		private readonly TartCast tc;
		/// <summary>
		/// Guards the read or write of the stored value against the database in FromTart and both
		/// ToTart overloads; the PostUpdate and event calls run after it is released.
		/// </summary>
		private readonly object lockObj;
		/// <summary>
		/// Filled only for STRUCT entries, by initStruct, or by the copy constructor; it holds
		/// TartValue or TartList members.
		/// </summary>
		private readonly List<ITartValue> childList = new List<ITartValue>();
		private int ix;
		private bool viewFlag;
		private ITartValue parentValue;
		private readonly ITartDictionary parentDic;
		#endregion
		#region construction
		/// <summary>
		/// Takes the cast as given and never calls fill, so no database read happens and Name stays
		/// null.
		/// </summary>
		public TartValue(TocDef td, ITartDictionary parentDic, ValueStorageType vst, SuperValueType svt, TartCast tc)
			: base(vst, svt)
		{
			lockObj = new object();
			ix = 0;
			ViewFlag = false;
			parentValue = null;
			this.parentDic = parentDic;
			this.td = td;
			this.tc = tc;
		}

		/// <summary>
		/// Top-level entry: the cast comes from the wrapper's type lookup, and fill then reads the
		/// value or builds the struct children.
		/// </summary>
		public TartValue(TocDef td, ITartDictionary parentDic, ValueStorageType vst, SuperValueType svt)
			: base(vst, svt)
		{
			lockObj = new object();
			ix = 0;
			ViewFlag = false;
			parentValue = null;
			this.parentDic = parentDic;

			this.td = td;
			tc = parentDic.TartWrap.GetObjType(td);
			fill();
		}



		/// <summary>
		/// Struct member: the dictionary is inherited from the parent value, and fill may recurse
		/// when the member is itself a STRUCT.
		/// </summary>
		public TartValue(TocDef td, ITartValue parent, ValueStorageType vst, SuperValueType svt)
			: base(vst, svt)
		{
			lockObj = new object();
			ix = 0;
			ViewFlag = false;
			parentValue = parent;
			parentDic = parentValue.ParentDic;
			this.td = td;

			tc = parentDic.TartWrap.GetObjType(td);
			fill();
		}

		/// <summary>
		/// Builds a value from text, with the storage type chosen from the cast, for example INT32
		/// gives Int, and the given index; nothing is read from the database.
		/// </summary>
		public TartValue(TocDef td, int ix, TartCast tc, ITartDictionary parentDic, string valStr)
			: base(GetValueStorageType(tc))
		{
			lockObj = new object();
			this.ix = ix;
			ViewFlag = false;
			parentValue = null;
			this.parentDic = parentDic;
			this.td = td;
			this.tc = tc;
			base.SetValue(valStr);
		}

		/// <summary>
		/// Deep copy: each child TartValue or TartList is copied recursively and re-parented to the
		/// new object, while ParentValue still points at the source's parent.
		/// </summary>
		public TartValue(TartValue tv): base(tv)
		{
			lockObj = new object();
			td = tv.TD;
			tc = tv.TC;
			ix = tv.ix;
			name = tv.Name;
			ParentValue = tv.ParentValue;
			parentDic = tv.ParentDic;
			foreach (ITartValue itv in tv.ChildList)
			{
				ITartValue itvNew;
				// Only the two known implementations can be copied; any other ITartValue type
				// makes the copy throw.
				if (itv is TartValue) itvNew = new TartValue(itv as TartValue);
				else if (itv is TartList) itvNew = new TartList(itv as TartList);
				else
					throw new NotSupportedException("Unknown ITartValue");

				itvNew.ParentValue = this;
				this.ChildList.Add(itvNew);
			}
		}

		/// <summary>
		/// Database and not-implemented errors are only traced, so the object survives but Valid is
		/// not set to true by init or initStruct.
		/// </summary>
		private void fill()
		{
			try
			{
				if (tc == TartCast.STRUCT)
					initStruct();
				else
					init();
			}
			catch (TartDBExeception dbEx)
			{
				Trace.WriteLine("TartDBExeception thrown: " + dbEx.Message);
			}
			catch (NotImplementedException nsEx)
			{
				Trace.WriteLine("NotImplementedException thrown: " + nsEx.Message);
			}
		}

		private void init()
		{
			name = TartWrap.GetName(td);

			// An entry with cast NONE gets a name but reads no data.
			if (tc != TartCast.NONE)
			{
				Object dataObj = parentDic.TartWrap.GetObject(td);
				// List-shaped values append the database object, while single values replace the
				// stored value.
				if (IsList)
					AddValue(dataObj);
				else
					base.SetValue(dataObj);
			}

			Valid = true;
		}

		private void initStruct()
		{
			name = TartWrap.GetName(td);
			Object vals = parentDic.TartWrap.GetObject(td);

			// The struct's database object is read as an int array whose elements are the TocDef
			// codes of its members.
			int[] valArr = (int[])vals;
			foreach (int i in valArr)
			{
				TocDef tdNext = (TocDef)i;
				// DATA_CONT entries in the member table are skipped and get no child.
				if (tdNext == TocDef.DATA_CONT) continue;

				TartCast tc = parentDic.TartWrap.GetObjType(tdNext);
				ValueStorageType vst = GetValueStorageType(tc);
				int qty = ParentDic.TartWrap.GetObjQty((TocDef)i);

				// Every member is first built as a list-shaped TartValue with this object as
				// parent, which reads its data from the database straight away.
				TartValue tv = new TartValue((TocDef)i, this, vst, SuperValueType.List);
				// Member placement by quantity: a STRING, or any member with quantity 1 or less,
				// is added directly; quantities 2 to 63 are wrapped in a TartList of that size; 64
				// or more add no child. For example, an INT32 member with quantity 10 becomes a
				// TartList of 10.
				if (qty > 1 && tc != TartCast.STRING)
				{
					if (qty < 64)
					{
						TartList tl = new TartList(tv, qty, ParentDic);
						tl.ParentValue = this;
						childList.Add(tl);
					}
				}

				else
					childList.Add(tv);
			}

			Valid = true;
		}
		#endregion

		#region ITartValue Members

		public int IX
		{
			get { return ix; }
			// The new index is written into every descendant, so a whole struct tree shares one
			// IX.
			set
			{
				ix = value;
				foreach (ITartValue itv in ChildList)
					itv.IX = ix;
			}
		}
		public bool LockFlag { get; set; }

		public bool ViewFlag
		{
			get { return viewFlag; }
			// Like IX, the flag is pushed down through all children recursively.
			set
			{
				viewFlag = value;
				foreach (ITartValue itv in ChildList)
					itv.ViewFlag = viewFlag;
			}
		}



		public List<ITartValue> ChildList { get { return childList; } }

		public Toc09Def.TocDef TD
		{
			get { return td; }
		}

		public TartCast TC
		{
			get { return tc; }
		}


		public string Name { get { return name; } }

		public int DisplayInd { get; set; }

		public bool DisplayChildren { get; set; }
		public bool HasChildren { get { return ChildList.Count > 0; } }

		public ITartValue ParentValue { get { return parentValue; }
			set { parentValue = value; }
		}

		public ITartDictionary ParentDic { get { return parentDic; } }

		public override string GetString(int i)
		{
			// STRUCT entries have no scalar text of their own, so the fixed word "Struct" is
			// returned.
			if (TC == TartCast.STRUCT) return "Struct";
			return base.GetString(i);
		}

		public override string ToString()
		{
			string inner;
			// For a STRUCT the value part lists the members' TocDef names separated by spaces
			// instead of a stored value.
			if (TC == TartCast.STRUCT)
			{
				StringBuilder sb = new StringBuilder();
				foreach (ITartValue itv in childList)
					sb.Append(itv.TD + " ");
				inner = sb.ToString();
			}
			else
				inner = base.ToString();

			return string.Format("{0} ix: {1} [{2}]({3}) = {4}", this.Name, this.IX, this.TD, this.TC, inner);
		}

		public override int GetHashCode()
		{
			// The TocDef code fills the upper 16 bits and the index fills the lower bits, so td 5
			// with ix 3 gives 0x50003.
			return (((int)td) << 16) | ix;
		}

		/// <summary>
		/// Number of ancestors reached through ParentValue: a top-level value is 0 and a direct
		/// struct member is 1.
		/// </summary>
		public int Level
		{
			get
			{
				int level = 0;
				ITartValue itv = parentValue;
				while (itv != null)
				{
					itv = itv.ParentValue;
					level++;
				}

				return level;
			}
		}

		/// <summary>
		/// Stores the value locally and then writes it straight back to the database through
		/// ToTart.
		/// </summary>
		public void SetValue(object objVal)
		{
			base.SetValue(objVal);
			ToTart();
		}

		/// <summary>
		/// Reads the current database object into this value, then tells the dictionary and any
		/// listener that the change came from the database.
		/// </summary>
		public virtual void FromTart()
		{
			lock (lockObj)
			{
				Object dataObj = parentDic.TartWrap.GetObject(td);
				base.SetValue(dataObj);
			}

			parentDic.PostUpdate(TD, TartDictionaryChngEventArgs.Direction.FromTart);
			if (OnValueChanged != null)
				OnValueChanged(parentDic.TartWrap, TD);
		}

		/// <summary>
		/// Writes element 0 in the type chosen by getObject; on a client the entry is also pushed
		/// to the server before the lock is released.
		/// </summary>
		public virtual void ToTart()
		{
			lock (lockObj)
			{
				Object dataObj = getObject();
				parentDic.TartWrap.SetObject(td, dataObj);
				if (!parentDic.TartWrap.IsServer)
					parentDic.TartWrap.PushObjectToServer(TD);
			}

			parentDic.PostUpdate(TD, TartDictionaryChngEventArgs.Direction.ToTart);
			if (OnValueChanged != null)
				OnValueChanged(parentDic.TartWrap, TD);
		}

		/// <summary>
		/// Writes only element i locally, but the server push is made for the whole TocDef.
		/// </summary>
		public virtual void ToTart(int i)
		{
			lock (lockObj)
			{
				Object dataObj = getObject(i);
				parentDic.TartWrap.SetObject(td, i, dataObj);
				if (!parentDic.TartWrap.IsServer)
					parentDic.TartWrap.PushObjectToServer(TD);
			}

			parentDic.PostUpdate(TD, TartDictionaryChngEventArgs.Direction.ToTart);
			if (OnValueChanged != null)
				OnValueChanged(parentDic.TartWrap, TD);
		}

		#region helper members

		/// <summary>
		/// Single-value writes always use element 0.
		/// </summary>
		private object getObject()
		{
			return getObject(0);
		}

		/// <summary>
		/// INT8 is read as a byte and then cast to sbyte, so 200 becomes -56. Casts not listed
		/// here throw.
		/// </summary>
		private object getObject(int i)
		{
			switch (TC)
			{
				case TartCast.DOUBLE : 
					return GetDouble(i);
				case TartCast.FLOAT :
					return GetFloat(i);
				case TartCast.INT16:
					return GetShort(i);
				case TartCast.INT32:
					return GetInt(i);
				case TartCast.INT64:
					return GetLong(i);
				case TartCast.UINT8:
					return GetByte(i);
				case TartCast.STRING:
					return GetString(i);
				case TartCast.UINT32:
					return GetUInt(i);
				case TartCast.UINT16:
					// UINT16 reuses the unsigned 32-bit getter and keeps only the low 16 bits, so
					// 70000 would become 4464.
					return (ushort)GetUInt(i);
				case TartCast.UINT64:
					return GetULong(i);
				case TartCast.INT8:
					return (sbyte)GetByte(i);
				default:
					throw new NotImplementedException();

			}
		}

		/// <summary>
		/// STRUCT and every cast not listed, such as INT8, UINT8 and NONE, are stored as Int.
		/// </summary>
		static public ValueStorageType GetValueStorageType(TartCast tc)
		{
			switch (tc)
			{
				case TartCast.DOUBLE:
					return ValueStorageType.Double;
				case TartCast.FLOAT:
					return ValueStorageType.Float;
				case TartCast.INT16:
					return ValueStorageType.Short;
				case TartCast.INT32:
					return ValueStorageType.Int;
				case TartCast.INT64:
					return ValueStorageType.Long;
				case TartCast.UINT16:
					return ValueStorageType.UShort;
				case TartCast.UINT32:
					return ValueStorageType.UInt;
				case TartCast.UINT64:
					return ValueStorageType.ULong;
				case TartCast.STRUCT:
					return ValueStorageType.Int;
				case TartCast.STRING:
					return ValueStorageType.String;

				default:
					return ValueStorageType.Int;
			}

		}

		/// <summary>
		/// Not an exact inverse: Int always maps back to INT32, so a STRUCT or INT8 cast does not
		/// round-trip, and any other storage type gives NONE.
		/// </summary>
		static public TartCast GetTartCast(ValueStorageType vst)
		{
			switch (vst)
			{
				case ValueStorageType.Double:
					return TartCast.DOUBLE;
				case ValueStorageType.Float:
					return TartCast.FLOAT;
				case ValueStorageType.Short:
					return TartCast.INT16;
				case ValueStorageType.Int:
					return TartCast.INT32;
				case ValueStorageType.Long:
					return TartCast.INT64;
				case ValueStorageType.UShort:
					return TartCast.UINT16;
				case ValueStorageType.UInt:
					return TartCast.UINT32;
				case ValueStorageType.ULong:
					return TartCast.UINT64;

				case ValueStorageType.String:
					return TartCast.STRING;

				default:
					return TartCast.NONE;
			}
		}

		/// <summary>
		/// A string counts as one value whatever its quantity, while any other entry with a
		/// quantity above 1 is a list.
		/// </summary>
		static public SuperValueType GetSuperValueType(TartCast tc, TocDef td, ITartWrap st)
		{
			if (tc == TartCast.STRUCT)
				return SuperValueType.List;

			if (tc == TartCast.STRING)
				return SuperValueType.Value;

			if (st.GetObjQty(td) > 1)
				return SuperValueType.List;

			return SuperValueType.Value;
		}

		public string SaveString
		{
			get
			{
				string s;
				switch (TC)
				{
					case TartCast.FLOAT:
					case TartCast.DOUBLE:
						// Float and double are both read as double and written with five
						// significant digits, so 3.14159265 gives "3.1416".
						s = GetDouble().ToString("G5");
						break;
					case TartCast.INT8:
					case TartCast.UINT8:
					case TartCast.INT16:
					case TartCast.INT32:
						s = GetInt().ToString();
						break;

					case TartCast.INT64:
						s = GetLong().ToString();
						break;
					
					case TartCast.STRING:
						s = GetString();
						break;

					case TartCast.UINT16:
					case TartCast.UINT32:
						s = GetUInt().ToString();
						break;

					case TartCast.UINT64:
						s = GetULong().ToString();
						break;
					default:
						s = "Opps";
						break;

				}

				// Gives "TD[IX] TC value", for example an INT32 entry at index 2 holding 7 gives
				// its TocDef name followed by "[2] INT32 7"; casts with no case here, such as
				// STRUCT, give "Opps" as the value.
				return string.Format("{0}[{1}] {2} {3}", TD, IX, TC, s);
			}

		}

		public event ValueChanged OnValueChanged;
		public bool HasChangeEvent { get { return OnValueChanged != null; } }
		/// <summary>
		/// Explicit interface method that returns the base class's string.
		/// </summary>
		string ITartValue.GetString()
		{
			return this.GetString();
		}

		/// <summary>
		/// Handlers get the wrapper that owns the entry and the TocDef that changed.
		/// </summary>
		public delegate void ValueChanged(ITartWrap tw, TocDef tdChng);

		#endregion

		#endregion
	}
}

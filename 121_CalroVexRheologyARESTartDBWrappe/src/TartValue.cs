/*
 * TartValue keeps a local copy of one Tart database entry, identified by a TocDef, on top of
 * VSuperValue storage. Most constructors ask the parent dictionary's wrapper for the entry's
 * TartCast and then fill from the database. A STRUCT entry becomes a tree of child TartValue and
 * TartList nodes. FromTart pulls the database value into local storage, while SetValue and ToTart
 * write local storage back, pushing to the server when the wrapper is not the server. Both
 * directions then post an update to the parent dictionary and raise OnValueChanged. Static helpers
 * translate between TartCast, ValueStorageType and SuperValueType.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Handles the storage and retrieval of deserialized object that represent a Tart entity.
    /// </summary>
    public class TartValue : VSuperValue, ITartValue
    {
        private readonly TocDef td;
        private string name;
        private readonly TartCast tc;	// derived from td
        /// <summary>
        /// Per-instance lock around reading or writing the database value in FromTart and ToTart,
        /// so it only serializes calls on this one entry.
        /// </summary>
        private readonly object lockObj;
        private int ix;

        /// <summary>
        /// Populated only by initStruct for STRUCT entries, or by the copy constructor; otherwise
        /// it stays empty and HasChildren is false.
        /// </summary>
        readonly List<ITartValue> childList = new List<ITartValue>();
        private bool viewFlag;
        private ITartValue parentValue;
        /// <summary>
        /// Supplies the TartWrap used for every database read, write and type lookup, so it must be
        /// non-null for all constructors except the copy.
        /// </summary>
        private readonly ITartDictionary parentDic;

        #region Constructors

        /// <summary>
        /// This constructor should be called by a client who is interested in maintain a copy of the TartValue
        /// contents in the local process.
        /// </summary>
        /// <param name="td"></param>
        /// <param name="parentDic"></param>
        /// <param name="vst"></param>
        /// <param name="svt"></param>
        /// <param name="tc"></param>
        public TartValue(TocDef td, ITartDictionary parentDic, ValueStorageType vst, SuperValueType svt,
            TartCast tc) : base(vst, svt)
        {
            // No fill call here, so the name stays unset and nothing is read from the database;
            // the caller's tc is trusted as given.
            lockObj = new object();
            ix = 0;
            ViewFlag = false;
            parentValue = null;
            this.parentDic = parentDic;
            this.td = td;
            this.tc = tc;
        }

        public TartValue(TocDef td, ITartDictionary parentDic, ValueStorageType vst, SuperValueType svt)
            : base(vst, svt)
        {
            lockObj = new object();
            ix = 0;
            ViewFlag = false;
            parentValue = null;
            this.parentDic = parentDic;
            this.td = td;
            // The cast comes from the wrapper, and fill then reads the name and value, recursing
            // into children for a STRUCT.
            tc = parentDic.TartWrap.GetObjType(td);
            fill();
        }

        public TartValue(TocDef td, ITartValue parent, ValueStorageType vst, SuperValueType svt)
            : base(vst, svt)
        {
            lockObj = new object();
            ix = 0;
            ViewFlag = false;
            parentValue = parent;
            // The dictionary is inherited from the parent, so parent must be non-null; the
            // constructor is used by initStruct for child entries.
            parentDic = parentValue.ParentDic;
            this.td = td;
            tc = parentDic.TartWrap.GetObjType(td);
            fill();
        }


        // Used to fill TartList
        public TartValue(TocDef td, int ix, TartCast tc, ITartDictionary parentDic,
            string valStr) : base(GetValueStorageType(tc))
        {
            lockObj = new object();
            this.ix = ix;
            ViewFlag = false;
            parentValue = null;
            this.parentDic = parentDic;
            this.td = td;
            this.tc = tc;
            // The base SetValue is called rather than this class's, so the value is stored locally
            // without ToTart writing it back to the database.
            base.SetValue(valStr);
        }

        public TartValue(TartValue tv) : base(tv)
        {
            lockObj = new object();
            td = tv.TD;
            tc = tv.TC;
            ix = tv.ix;
            name = tv.Name;
            ParentValue = tv.ParentValue;
            parentDic = tv.ParentDic;
            // Children are deep-copied and re-parented to the copy, while the copy itself keeps
            // the original's ParentValue; any child that is neither TartValue nor TartList throws
            // NotSupportedException.
            foreach (var tsv in tv.ChildList)
            {
	            ITartValue newTV;
	            if (tsv is TartValue) newTV = new TartValue(tsv as TartValue);
	            else if (tsv is TartList) newTV = new TartList(tsv as TartList);
	            else throw new NotSupportedException("Unknown ITartValue");
                newTV.ParentValue = this;
                ChildList.Add(newTV);
            }
        }

		#endregion

		#region Serialization methods
		/// <summary>
		/// Both caught exception types are only traced, so construction still succeeds, but the
		/// Valid = true line at the end of init or initStruct is skipped.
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
            catch (TartDBExeception tde)
            {
                Trace.WriteLine("TartDBExeception thrown: " + tde.Message);
            }
            catch (NotImplementedException ni)
            {
                Trace.WriteLine("NotImplementedException thrown: " + ni.Message);
            }
        }

        private void init()
        {
            name = TartWrap.GetName(td);

            // A NONE cast reads no value, yet the entry is still marked Valid.
            if (tc != TartCast.NONE)
            {
                var value = parentDic.TartWrap.GetObject(td);
                // List storage appends the read value; the other branch goes through this class's
                // SetValue, which also runs ToTart and writes the value back to the database.
                if (IsList) AddValue(value);
                else SetValue(value);
            }

            Valid = true;
        }

        private void initStruct()
        {
            name = TartWrap.GetName(td);

            var value = parentDic.TartWrap.GetObject(td);
            // For a struct, the database object is an int array whose elements are the child
            // TocDef ids.
            var iArray = (int[]) value;

            foreach (int t in iArray)
            {
                var childTD = (TocDef) t;
                if (childTD == TocDef.DATA_CONT) continue;	// skip DATA_CONT because object pointers are not handled in updates

                var childTC = parentDic.TartWrap.GetObjType(childTD);
                var childVST = GetValueStorageType(childTC);

                var qty = ParentDic.TartWrap.GetObjQty((TocDef) t);

                // Creating the child with this as parent makes it fill itself immediately,
                // recursing for nested structs.
                var tSV = new TartValue((TocDef) t, this, childVST, SuperValueType.List);

                // Multi-element non-string children are wrapped in a TartList only when qty < 64;
                // e.g. qty 10 gives a TartList, and qty 1 or any STRING gives the plain child. For
                // qty 100, neither is added to childList.
                if (qty > 1 && childTC != TartCast.STRING)
                {
                    if (qty < 64)
                    {
                        var tl = new TartList(tSV, qty, ParentDic) {ParentValue = this};
                        childList.Add(tl);
                    }
                }
                else
                    childList.Add(tSV);
            }

            Valid = true;
        }

        #endregion

        #region Properties

        public int IX
        {
            get => ix;
            // Setting the index pushes it to every child, so a whole subtree always shares one IX.
            set
            {
                ix = value;
                foreach (ITartValue t in ChildList)
                    t.IX = ix;
            }
        }

        public bool LockFlag { get; set; }

        public bool ViewFlag
        {
            get => viewFlag;
            // Propagates to all children; constructors set it before children exist, so there it
            // affects only this node.
            set
            {
                viewFlag = value;
                foreach (ITartValue t in ChildList)
                    t.ViewFlag = viewFlag;
            }
        }

        public List<ITartValue> ChildList => childList;

        public TocDef TD => td;

		// used by TartParser
		public TartCast TC => tc;

		public string Name => name;

		/// <summary>Used to insure proper display order</summary>
		public int DisplayInd { get; set; }

        /// <summary>Used to enhance display</summary>
        public bool DisplayChildren { get; set; }

        public bool HasChildren => ChildList.Count > 0;

		public ITartValue ParentValue
        {
            get => parentValue;
            set => parentValue = value;
        }

		public ITartDictionary ParentDic => parentDic;
	    #endregion

        public override string GetString(int i)
        {
			// STRUCT entries have no scalar value and report the literal "Struct" for any index.
			if (TC == TartCast.STRUCT) return "Struct";
            return base.GetString(i);
        }

        /// <summary>
        /// The explicit interface version calls the base directly, skipping the STRUCT override
        /// above.
        /// </summary>
        string ITartValue.GetString() => base.GetString();

        public override string ToString()
        {
            string val;
            if (TC == TartCast.STRUCT)
            {
                var sb = new StringBuilder();
                // For a struct, the value part of the text is the space-separated TocDef names of
                // its children.
                foreach (var tsu in childList)
                    sb.Append(tsu.TD + " ");
                val = sb.ToString();
            }
            else
                val = base.ToString();

            return $"{Name} ix: {IX} [{TD}]({TC}) = {val}";
        }

        public override int GetHashCode()
        {
            // TD fills the upper 16 bits and IX the lower; e.g. TD value 3 with IX 2 gives
            // 0x30002. An IX of 65536 or more, or a negative IX, spills into the TD bits.
            return ((int) TD << 16) | IX;
        }

        /// <summary>Get the Depth of parent nesting for this element.</summary>
        public int Level
        {
            // Counts ancestors through ParentValue: a top-level entry returns 0, and a direct
            // struct child returns 1.
            get
            {
                var nest = 0;

                var cur = parentValue;
                while (cur != null)
                {
                    cur = cur.ParentValue;
                    nest++;
                }

                return nest;
            }
        }

		public void SetValue(object objVal)
        {
            // Stores locally first, because ToTart reads the value to send back from local
            // storage.
            base.SetValue(objVal);
            ToTart();
        }

        /// <summary>
        /// Set the value of this entity in the local dictionary set from the Tart data base.
        /// </summary>
        public virtual void FromTart()
        {
            // Only the database read and local store are locked; PostUpdate and the event run
            // outside the lock.
            lock (lockObj)
            {
                var value = parentDic.TartWrap.GetObject(td);
                base.SetValue(value);
			}
            parentDic.PostUpdate(TD, TartDictionaryChngEventArgs.Direction.FromTart);
            OnValueChanged?.Invoke(parentDic.TartWrap, TD);
        }

        /// <summary>
        /// Set the value of this entity in the Tart db, from the local Dictionary entry 0.
        /// </summary>
        public virtual void ToTart()
        {
            // Writes local element 0; a wrapper that is not the server must push the entry
            // explicitly for it to reach the server.
            lock (lockObj)		// Can trip if two commands are trying to set a variable at the same time.
			{
                var value = getObject();
                parentDic.TartWrap.SetObject(td, value);
                if (!parentDic.TartWrap.IsServer) parentDic.TartWrap.PushObjectToServer(TD);
            }

            parentDic.PostUpdate(TD, TartDictionaryChngEventArgs.Direction.ToTart);
            OnValueChanged?.Invoke(parentDic.TartWrap, TD);
        }

        /// <summary>
        /// Set the object in Tart server from an indexed item in a list of this object in local memory.
        /// </summary>
        /// <param name="i"> index to value in list.</param>
        public virtual void ToTart(int i)
        {
            // Only element i is written locally into the database, but the push to the server is
            // for the whole TD.
            lock (lockObj)
            {
                var value = getObject(i);
                parentDic.TartWrap.SetObject(td, i, value);
                if (!parentDic.TartWrap.IsServer) parentDic.TartWrap.PushObjectToServer(TD);
            }

            parentDic.PostUpdate(TD, TartDictionaryChngEventArgs.Direction.ToTart);
            OnValueChanged?.Invoke(parentDic.TartWrap, TD);
        }

        /// <summary>Translate the TartCast type to the calamari value type</summary>
        private object getObject() { return getObject(0); }

        /// <summary>
        /// Types not listed here throw NotImplementedException.
        /// </summary>
        private object getObject(int i)
        {
            // Reads local element i in the CLR type matching the Tart cast. UINT16 is read via
            // GetUInt and narrowed, and INT8 via GetByte and reinterpreted, e.g. a byte 200
            // becomes -56. STRUCT and NONE throw NotImplementedException out of ToTart.
            switch (TC)
            {
                case TartCast.DOUBLE:
                    return GetDouble(i);
                case TartCast.FLOAT:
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
                    return (ushort) GetUInt(i);
                case TartCast.UINT64:
                    return GetULong(i);
                case TartCast.INT8:
                    return (sbyte) GetByte(i);
                default:
                    throw new NotImplementedException();
            }
        }

        public static ValueStorageType GetValueStorageType(TartCast tc)
        {
            // INT8, UINT8, NONE and any unlisted cast fall through to Int storage.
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
				case TartCast.STRUCT:	// STAC2
		            return ValueStorageType.Int; // this value is not used.
				case TartCast.STRING:
		            return ValueStorageType.String;
	            default:
		            return ValueStorageType.Int;
            }
        }

        public static TartCast GetTartCast(ValueStorageType vst)
        {
            // Not an exact inverse of GetValueStorageType: Int always maps back to INT32, so INT8,
            // UINT8 and STRUCT do not round-trip.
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

        public static SuperValueType GetSuperValueType(TartCast tc, TocDef td, ITartWrap st)
        {
            // A STRUCT is always a list and a STRING always a single value; other casts are a list
            // only when the wrapper reports more than one element.
            if (tc == TartCast.STRUCT) return SuperValueType.List;
            if (tc == TartCast.STRING) return SuperValueType.Value;
            return st.GetObjQty(td) > 1 ? SuperValueType.List : SuperValueType.Value;
        }

        public string SaveString
        {
            get
            {
                string val;

                // Produces "TD[IX] TC value" from element 0; unlisted casts get a literal
                // placeholder as the value.
                switch (TC)
                {
                    // G5 keeps five significant digits, e.g. 3.14159265 is saved as "3.1416".
                    case TartCast.FLOAT:
                    case TartCast.DOUBLE:
                        // smoothy Turntable opt position has lot of digits past decimal and is not saved to data base accurately
                            val = GetDouble().ToString("G5");
                        break;
                    case TartCast.INT8:
                    case TartCast.UINT8:
                    case TartCast.INT16:
                    case TartCast.INT32:
                        val = GetInt().ToString();
                        break;
                    case TartCast.INT64:
                        val = GetLong().ToString();
                        break;
                    case TartCast.STRING:
                        val = base.GetString();
                        break;
                    case TartCast.UINT16:
                    case TartCast.UINT32:
                        val = GetUInt().ToString();
                        break;
                    case TartCast.UINT64:
                        val = GetULong().ToString();
                        break;
                    default:
                        val = "Opps";
                        break;
                }

                return $"{TD}[{IX}] {TC} {val}";
            }
        }

        #region value changed call back.
        /// <summary>
        /// Raised after every FromTart and ToTart, with the wrapper and this entry's TocDef.
        /// </summary>
        public delegate void ValueChanged(ITartWrap tw, TocDef tdChng);
        public event ValueChanged OnValueChanged;

        public bool HasChangeEvent => OnValueChanged != null;
		#endregion
    }
}

/*
 * Holds the elements of one multi-element tart object as a list that itself acts as a tart value.
 * A list is keyed at index -1. It usually starts from a scalar value plus clones with indexes 1 up
 * to the element count minus one, capped at MaxListSize, and the original value's ParentValue is
 * set to the list. Level walks the ParentValue chain to find the nesting depth. The numeric
 * getters read from individual members by position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartList : List<ITartValue>, ITartValue
    {
        /// <summary>
        /// Upper bound on the elements built by the cloning constructor; a larger count is cut to
        /// 64.
        /// </summary>
        public const int MaxListSize = 64; 
        private int ix;
        private readonly Toc09Def.TocDef td;
        private readonly TartCast tc;
        private readonly string name;
        private ITartValue parentValue;
        private readonly ITartDictionary parentDic;

        public TartList()
        {
            // An index of -1 marks the list itself, so its dictionary key differs from member keys
            // at 0 and above.
            this.ix = -1;
            this.parentDic = null;
            this.ViewFlag = false;
            this.name = "";
        }

        /// <summary>
        /// Construct empty list.
        /// </summary>
        /// <param name="td"></param>
        /// <param name="parent"></param>
        public TartList(Toc09Def.TocDef td, ITartDictionary parent)
        {
            this.ix = -1;
            this.parentDic = parent;
            this.td = td;
            this.ViewFlag = false;
            this.name = TartWrap.GetName(td);
        }

        /// <summary>
        /// Build list with scalar tv and clone tv bases on count.
        /// </summary>
        /// <param name="tv">base tv</param>
        /// <param name="cnt">qty of clones</param>
        public TartList(TartValue tv, int cnt, ITartDictionary parent)
        {
            // With cnt 100 the list gets 64 members: the original and clones with IX and
            // DisplayInd 1 to 63; a cnt of 0 or 1 gives only the original.
            if (cnt > TartList.MaxListSize) cnt = TartList.MaxListSize;
            this.ix = -1;
            this.parentDic = parent;
            this.td = tv.TD;
            this.tc = tv.TC;
            this.name = tv.Name;
            this.ViewFlag = false;
            // Only the original is linked to the list here, before the clones are created from it.
            tv.ParentValue = this;
            this.Add(tv);
            for (int i = 1; i < cnt; i++)
            {
                TartValue tvX = new TartValue(tv);
                tvX.IX = i;
                tvX.DisplayInd = i;
                this.Add(tvX);
            }
        }
        /// <summary>
        /// Deep copies nested values and lists, and takes the cast.
        /// </summary>
        public TartList(TartList tl)
        {
            this.ix = tl.ix;
            this.tc = tl.TC;
            this.parentDic = tl.ParentDic;
            this.td = tl.TD;
            this.name = tl.name;
            // Members that are neither TartValue nor TartList are left out of the copy.
            foreach (ITartValue tv in tl)
            {
                if (tv is TartValue) this.Add(new TartValue(tv as TartValue));
                else if (tv is TartList) this.Add(new TartList(tv as TartList));
            }
        }

        public override string ToString()
        {
            return string.Format("TartList: {0}  TC: {1}  Cnt: {2}", this.TD, this.TC, this.Count);
        }

        public override int GetHashCode()
        {
            // Uses the same packing as TartDicKey.GetHashCode, so a list and the key built from it
            // hash alike.
            return (int)this.TD << 16 | this.IX;
        }

        #region Display Interface

        public bool LockFlag { get;set; }

        public bool ViewFlag { get;set; }

        public int IX
        {
            get
            {
                return ix;
            }

            set
            {
                ix = value;
            }
        }

        public Toc09Def.TocDef TD
        {
            get
            {
                return td;
            }
        }

        public TartCast TC
        {
            get
            {
                return tc;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public int DisplayInd { get; set; }

        public bool DisplayChildren { get; set; }

        public ITartValue ParentValue
        {
            get
            {
                return parentValue;
            }

            set
            {
                parentValue = value;
            }
        }

        public ITartDictionary ParentDic
        {
            get
            {
                return parentDic;
            }
        }

        public bool HasChildren
        {
            get
            {
                return this.Count > 0;
            }
        }
        #endregion

        #region ITartValueGet&Set
        public void ToTart()
        {
        }

        public void ToTart(int i)
        {
        }

        public void FromTart()
        {
        }

        public void SetValue(int ind, object objVal)
        {
        }

        public void SetValue(object objVal)
        {
        }

        /// <summary>
        /// Returns the fixed text TartList whatever the index, and GetString() passes index 0.
        /// </summary>
        public string GetString(int i)
        {
            return "TartList";
        }

        public string GetString()
        {
            return this.GetString(0);
        }

        public double GetDouble()
        {
            return this.GetDouble(0);
        }

        /// <summary>
        /// Delegates to member i; an index outside the list throws ArgumentOutOfRangeException from
        /// the List indexer.
        /// </summary>
        public double GetDouble(int i)
        {
            return this[i].GetDouble();
        }

        public int GetInt()
        {
            return this.GetInt(0);
        }

        public int GetInt(int i)
        {
            return this[i].GetInt();
        }
        #endregion

        #region Search from ParentValue

        /// <summary>
        /// Counts ancestors through ParentValue: a list whose parent has no parent reports 1, and a
        /// list with no parent reports 0.
        /// </summary>
        public int Level
        {
            get
            {
                int LevelInd = 0;
                ITartValue parVal = this.parentValue;
                while (parVal != null)
                {
                    parVal = parVal.ParentValue;
                    LevelInd++;
                }
                return LevelInd;
            }
        }

        /// <summary>
        /// Always false, so only LockFlag can stop TartDictionary.Remove from dropping this list.
        /// </summary>
        public bool HasChangeEvent
        {
            get
            {
            return false;
            }
        }

        #region onvaluechanged
        public event TartValue.ValueChanged OnValueChanged;
        private void foo()
        {
            if (OnValueChanged != null) OnValueChanged(null, Toc09Def.TocDef.NULL);
        }
        #endregion
        #endregion
    }
}

/*
 * Keeps a map from TocDef and index pairs to tart values, mirrors those values from the tart
 * database, and stores scalar values in a text file. Adding a TocDef builds a single value or, for
 * a non-string object with several elements, a list whose members are added under their own keys.
 * Each added entry gets a timed subscription, update and receive triggers, and an initial pull. A
 * change arriving through OnTartChanged or through the update trigger installed at construction
 * refreshes the index-0 entry for that TocDef. Load rebuilds entries from the file written by Save
 * without registering triggers, and PostUpdate lets values report changes to OnValueChanged
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CalroVex.AresLink;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// Dictionary key pairing a TocDef with an element index; equality is the default struct field
    /// comparison, so both parts must match.
    /// </summary>
    public struct TartDicKey
    {
        private Toc09Def.TocDef td;
        private int ix;

        public TartDicKey(Toc09Def.TocDef td, int ix)
        {
            this.td = td;
            this.ix = ix;
        }

        /// <summary>
        /// Index 0 is the key that the TocDef-only indexer and HasKey overloads of TartDictionary
        /// look up.
        /// </summary>
        public TartDicKey(Toc09Def.TocDef td)
        {
            this.td = td;
            this.ix = 0;
        }

        public Toc09Def.TocDef TD
        {
            get { return td; }
            set { td = value; }
        }

        public int IX
        {
            get { return ix; }
            set { ix = value; }
        }

        public override string ToString()
        {
            return String.Format("{0}[{1}]", this.TD, this.IX);
        }

        /// <summary>
        /// Builds the key under which a value is stored, taken from the value's own TD and IX.
        /// </summary>
        public static TartDicKey Key(ITartValue tv)
        {
            return new TartDicKey(tv.TD, tv.IX);
        }

        /// <summary>
        /// Puts the TocDef in the upper bits and ORs the index into the lower ones; TD 5 with IX 3
        /// gives 5 &lt;&lt; 16 | 3 = 327683.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.TD << 16 | this.IX;
        }
    }
    /// <summary>
    /// Event data naming the TocDefs that changed and whether the change went to tart or came from
    /// it.
    /// </summary>
    public class TartDictionaryChngEventArgs : EventArgs
    {
        public enum Direction { ToTart, FromTart };
        private readonly List<Toc09Def.TocDef> tdChngList;
        private readonly Direction dir;

        public List<Toc09Def.TocDef> TDChngList => tdChngList;
        public Direction Dir => dir;
        public TartDictionaryChngEventArgs(Toc09Def.TocDef td, Direction d)
        {
            this.tdChngList = new List<Toc09Def.TocDef> { td };
            this.dir = d;
        }

        public TartDictionaryChngEventArgs(IEnumerable<Toc09Def.TocDef> tdList, Direction d)
        {
            // Copies the sequence, so later changes to the caller's collection do not show in
            // TDChngList.
            this.tdChngList = new List<Toc09Def.TocDef>(tdList);
            this.dir = d;
        }
    }

    /// <summary>
    /// Dictionary of tart values indexed by TartDicKey and bound to one ITartWrap, which supplies
    /// types, counts, triggers and transfers.
    /// </summary>
    public class TartDictionary : Dictionary<TartDicKey, ITartValue>,  ITartDictionary
    {
        public delegate void ValueChanged(ITartWrap tw, TartDictionaryChngEventArgs args);

        public event ValueChanged OnValueChanged;
        /// <summary>
        /// Bracket characters that ParseAdd uses to split a saved TD[IX] field into name and index.
        /// </summary>
        private readonly char[] valueSeparators = { '[', ']' };
        private readonly ITartWrap tartDB;
        /// <summary>
        /// Keeps a reference to the update-trigger delegate handed to SetUpdTrig for as long as the
        /// dictionary exists.
        /// </summary>
        private TartWrap.UpdTrig chngTrig;

        ValueCollection ITartDictionary.Values => base.Values;

        public TartDictionary(ITartWrap tart)
        {
            this.tartDB = tart;
            // Change handling is wired in the constructor, before any entry can be added.
            this.initChangeTrigger();
        }

        public TartDictionary(ITartWrap tart, string userPath): this(tart)
        {
            this.UserPath = userPath;
        }

        public string UserPath { get; set; }

        public ITartWrap TartWrap { get { return this.tartDB; } }

        /// <summary>
        /// Adds a value and, recursively, its children or list members, each under its own key;
        /// when the key is already present nothing is done, and its subtree is not visited either.
        /// After the children, the value's TocDef gets a timed subscription with argument 4, the
        /// TartValue update and receive triggers, and a pull: strings are pulled with -1, -1, other
        /// types only at the value's own index.
        /// </summary>
        private void Add(ITartValue tv)
        {
            if (this.HasKey(TartDicKey.Key(tv)) == false)
            {
                base.Add(TartDicKey.Key(tv), tv);
                if (tv is TartValue)
                {
                    TartValue tvx = tv as TartValue;
                    foreach (ITartValue x in tvx.ChildList) this.Add(x);
                }
                else if (tv is TartList)
                {
                    TartList tl = tv as TartList;
                    foreach (ITartValue x in tl) this.Add(x);
                }
                this.tartDB.SetTimedSubscribe(tv.TD, 4);
                this.tartDB.RegisterUpdTrig(tv.TD, (int)TartTrigEnum.ChngTrig.TartValue);
                this.tartDB.RegisterRxTrig(tv.TD, (int)TartTrigEnum.RxTrig.TartValue);
                if (tv.TC == TartCast.STRING) tartDB.PullObjectFromServer(tv.TD, -1, -1);
                else tartDB.PullObjectFromServer(tv.TD, tv.IX);
            }
            return;
        }

        public bool Add(Toc09Def.TocDef td)
        {
            return this.Add(td, false);
        }

        public bool Add(Toc09Def.TocDef td, bool lockFlag)
        {
             if (td != 0)
            {
                // Cast, super type, storage type and element count are all read from the database
                // to build the value.
                TartCast tc = this.tartDB.GetObjType(td);
                SuperValueType svt = TartValue.GetSuperValueType(tc, td, this.tartDB);
                ValueStorageType st = TartValue.GetValueStorageType(tc);
                int c = tartDB.GetObjQty(td);
                TartValue tv = new TartValue(td, this, st, svt);
                tv.LockFlag = lockFlag;
                // With more than one element and a non-string cast, the value becomes the first
                // member of a list and the list is added instead; a count of 3 gives the original
                // plus clones with IX 1 and 2. A string with several elements stays one value.
                if ((c > 1) && (tc != TartCast.STRING))
                {
                    TartList tl = new TartList(tv, c, this);
                    tl.LockFlag = lockFlag;
                    Add(tl);
                }
                else Add(tv);
            }
            return false;
        }

        /// <summary>
        /// Walks indexes from -1, where a list is keyed, up to the element count minus one. The -1
        /// key is dropped directly with base.Remove, without the lock and change-event check; every
        /// other index goes through Remove(TartDicKey), which may keep it.
        /// </summary>
        public void Remove(Toc09Def.TocDef td)
        {
            int c = tartDB.GetObjQty(td);
            for (int ix = -1; ix < c; ix++)
            {
                TartDicKey tdk = new TartDicKey(td, ix);
                if (this.ContainsKey(tdk))
                {
                    if (ix == -1) base.Remove(tdk);
                    else this.Remove(tdk);
                }
            }
        }

        /// <summary>
        /// Removes an entry together with its members or children, depth first. An entry with a
        /// change event or LockFlag set is kept along with everything under it; a locked member is
        /// kept while its siblings and the root are removed.
        /// </summary>
        public void Remove(TartDicKey rootKey)
        {
            if (this.ContainsKey(rootKey))
            {
                ITartValue tvOld = this[rootKey];
                if (tvOld.HasChangeEvent || tvOld.LockFlag)
                {
                    return;
                }
                if (tvOld is TartList)
                {
                    TartList tlOld = tvOld as TartList;
                    foreach (ITartValue tv in tlOld)
                    {
                        // A member sharing the root key is removed with the root below.
                        TartDicKey mk = TartDicKey.Key(tv);
                        if (!mk.Equals(rootKey))
                            Remove(mk);
                    }
                }
                else if (tvOld is TartValue)
                {
                    TartValue tvVOld = tvOld as TartValue;
                    foreach (ITartValue tv in tvVOld.ChildList)
                    {
                        Remove(new TartDicKey(tv.TD, tv.IX));
                    }
                }
                base.Remove(rootKey);
            }
        }

        public TartValue GetTV(Toc09Def.TocDef td)
        {
            // Looks up the index-0 entry; a missing key throws from the base Dictionary indexer,
            // and a list entry becomes null before reaching CheckParameter.ForNull.
            TartValue tv = this[td] as TartValue;
            CheckParameter.ForNull(tv);
            return tv;
        }
        public ITartValue this[Toc09Def.TocDef td] { get { return base[new TartDicKey(td)]; } }

        /// <summary>
        /// Re-registers both triggers for every entry and then refreshes each entry from tart.
        /// </summary>
        public void ReSynch()
        {
            foreach (ITartValue tv in this.Values)
            {
                this.tartDB.RegisterUpdTrig(tv.TD, (int)TartTrigEnum.ChngTrig.TartValue);
                this.tartDB.RegisterRxTrig(tv.TD, (int)TartTrigEnum.RxTrig.TartValue);
                tv.FromTart();
            }
        }

        /// <summary>
        /// Refreshes only the index-0 entry of the TocDef with the given id and reports whether
        /// such an entry existed.
        /// </summary>
        public bool FromTart(int id)
        {
            Toc09Def.TocDef td = (Toc09Def.TocDef)id;
            if (this.HasKey(td))
            {
                this[td].FromTart();
                return true;
            }
            else return false;
        }

        public bool HasKey(TartDicKey tdk)
        {
            return this.ContainsKey(tdk);
        }

        public bool HasKey(Toc09Def.TocDef td)
        {
            return this.HasKey(new TartDicKey(td));
        }

        public bool HasKey(Toc09Def.TocDef td, int ix)
        {
            return this.HasKey(new TartDicKey(td, ix));
        }

        public void Dump()
        {
            Trace.WriteLine("TartDictionary Values Cnt: " + this.Count.ToString());
            foreach (ITartValue tv in this.Values)
            {
                // Only single-count, non-struct TartValue entries are traced, the same filter Save
                // applies.
                if ((tv.Count == 1) && (tv.TC != TartCast.STRUCT) && (tv is TartValue))
                    Trace.WriteLine(tv);
            }
        }

        /// <summary>
        /// UserPath takes precedence; when it is null the database's TartDir is used, and the file
        /// name is always tartDB.dic.
        /// </summary>
        private string tartDicFile { get { return Path.Combine(this.UserPath ?? this.tartDB.TartDir, "tartDB.dic"); } }

        /// <summary>
        /// Overwrites the file with one SaveString line per single-count, non-struct TartValue;
        /// lists and struct values are not written.
        /// </summary>
        public void Save()
        {
            using (StreamWriter sw = File.CreateText(this.tartDicFile))
            {
                foreach (ITartValue tv in this.Values)
                {
                    if ((tv.Count == 1) && (tv.TC != TartCast.STRUCT) && (tv is TartValue))
                    {
                        TartValue tvv = tv as TartValue;
                        sw.WriteLine(tvv.SaveString);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the file does not exist. Lines are parsed one by one, and a line that
        /// does not parse is skipped rather than ending the load.
        /// </summary>
        public bool Load()
        {
            string filePath = this.tartDicFile;
            if (File.Exists(filePath))
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null) this.ParseAdd(line);
                }
                return true;
            }
            return false;
        }

        public void DumpKeys()
        {
            List<Toc09Def.TocDef> tdList = new List<Toc09Def.TocDef>();
            Trace.WriteLine("TartDictionary Keys Cnt: " + this.Count.ToString());
            // Lists and their members share a TocDef, so each TocDef is printed once however many
            // keys carry it.
            foreach (TartDicKey tdk in this.Keys)
            {
                Toc09Def.TocDef td = tdk.TD;
                if (!tdList.Contains(td))
                {
                    tdList.Add(td);
                    Trace.WriteLine("   TD: " + td.ToString());
                }
            }
            Trace.WriteLine("TartDictionary TD Cnt: " + tdList.Count.ToString());
        }

        /// <summary>
        /// Expects exactly three space-separated fields: TD[IX], a TartCast name and the value
        /// text. For a line such as X[2] DOUBLE 1.5, the first field splits on the brackets into X
        /// and 2, and X must be a defined TocDef name. An index that fails to parse leaves ix at 0,
        /// a cast of value 0 is skipped, and value text containing spaces yields more than three
        /// fields, so the line is dropped.
        /// </summary>
        private void ParseAdd(string lineStr)
        {
            string[] line = lineStr.Split(' ');
            if (line.Length == 3)
            {
                string[] first = line[0].Split(this.valueSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (first.Length == 2)
                {
                    if (Enum.IsDefined(typeof(Toc09Def.TocDef), first[0]))
                    {
                        Toc09Def.TocDef td = (Toc09Def.TocDef)Enum.Parse(typeof(Toc09Def.TocDef), first[0]);
                        int ix;
                        Int32.TryParse(first[1], out ix);

                        if (Enum.IsDefined(typeof(TartCast), line[1]))
                        {
                            TartCast tc = (TartCast)Enum.Parse(typeof(TartCast), line[1]);
                            if (tc != 0)
                            {
                                TartDicKey tdk = new TartDicKey(td, ix);
                                // A VSuperValueException from the TartValue constructor drops only
                                // this line.
                                try
                                {
                                    TartValue tvOld = new TartValue(td, ix, tc, this, line[2]);
                                    // Uses base.Add, so no triggers are registered. A key already
                                    // present is kept and the line is skipped.
                                    if (!this.ContainsKey(tdk))
                                        base.Add(tdk, tvOld);
                                }
                                catch (VSuperValueException) { }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes to OnTartChanged and installs TartDicUpdate for the TartValue change-trigger
        /// id; Add later registers that id for each TocDef.
        /// </summary>
        private void initChangeTrigger()
        {
            this.TartWrap.OnTartChanged += new TartWrap.TartChange(this.TartWrap_OnTartChanged);
            this.chngTrig = this.TartDicUpdate;
            this.tartDB.SetUpdTrig((int)TartTrigEnum.ChngTrig.TartValue, this.chngTrig);
        }

        /// <summary>
        /// Follows the same path as FromTart(int): only the index-0 entry of a known TocDef is
        /// refreshed.
        /// </summary>
        private void TartWrap_OnTartChanged(int id)
        {
            Toc09Def.TocDef td = (Toc09Def.TocDef)id;
            if (this.HasKey(td))
            {
                ITartValue tv = this[td];
                tv.FromTart();
            }
        }

        /// <summary>
        /// The reaction to a change from tart in the tart dictionary .
        /// </summary>
        /// <param name="objId">Id of the change</param>
        /// <param name="iStart">Start index of the change.</param>
        /// <param name="iEnd">End index of the change.</param>
        /// <returns>1 when handled, -10 to requeue</returns>
        private int TartDicUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            Toc09Def.TocDef td = (Toc09Def.TocDef)objId;
            try
            {
                if (this.HasKey(td))
                {
                    ITartValue tv = this[td];
                    tv.FromTart();
                }
            }
            catch (TartDBExeception t)
            {
                // Only a requeue result returns -10; any other TartDBExeception result falls
                // through and is reported as handled with 1.
                if (t.DBResult == TartDBResult.ReQueue) return -10;
            }
            catch (Exception t)
            {
                // Other exceptions are reported without a dialog, and the trigger still returns 1.
                string msg = "Tart Dictionary upadate exception: " + td.ToString();
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Bug, 29500, msg, t, false);
            }
            return 1;
        }

        /// <summary>
        /// Raises OnValueChanged with this dictionary's TartWrap as sender and a one-TocDef
        /// argument; nothing happens when no handler is attached.
        /// </summary>
        public void PostUpdate(Toc09Def.TocDef td, TartDictionaryChngEventArgs.Direction d)
        {
            if (this.OnValueChanged != null)
            {
                TartDictionaryChngEventArgs args = new TartDictionaryChngEventArgs(td, d);
                this.OnValueChanged(this.TartWrap, args);
            }
        }
    }
}

using System;

using System.Collections.Generic;

using System.Linq;


using CalroVex.CommonComponents.General;

using System.IO;


using System.Threading.Tasks;

using Bearing = CalroVex.Common.General.EmptyType;



namespace CalroVex.Rheology.ARES.TartDBWrapperG3

{
	/// <summary>

	/// The TartDictionary key struct is used to identify values where the index of list values

	/// can be used in conjunction with the TocDef to uniquely identify an element.

	/// </summary>

	public struct TartDicKey

	{

		#region Declarations

		TocDef td;

		int ix;



		/// <summary>
		/// The index tells list members apart that share the TocDef of their root.
		/// </summary>
		public TartDicKey(TocDef td, int ix) { this.td = td; this.ix = ix; }



		/// <summary>
		/// Root and single-value key; the indexer and HasKey(TocDef) look up entries with this zero
		/// index.
		/// </summary>
		public TartDicKey(TocDef td) { this.td = td; ix = 0; }

		#endregion



		#region Accessors

		public TocDef TD { get { return td; } set { td = value; } }



		public int IX { get { return ix; } set { ix = value; } }

		#endregion



		#region Public Methods

		public override string ToString()

		{

			return string.Format("{0}[{1}]", TD, IX);

		}



		public static TartDicKey Key(ITartValue tv) { return new TartDicKey(tv.TD, tv.IX); }

		#endregion



		#region Protected Methods

		/// <summary>
		/// Packs the TocDef into the high 16 bits and the index into the low 16 bits, for example
		/// TocDef 5 with index 3 gives 5 &lt;&lt; 16 | 3 = 327683. An index of 65536 or more, or a
		/// negative index such as -1, overlaps the TocDef bits and only raises collisions; Equals
		/// is not overridden, so keys still compare field by field.
		/// </summary>
		public override int GetHashCode() { return (int)TD << 16 | IX; }

		#endregion

	};



	/// <summary>

	/// Class reprsents a Tart Dictionary change event.

	/// </summary>

	public class TartDictionaryChngEventArgs : EventArgs

	{

		#region Declarations

		readonly List<TocDef> tdChngList;

		readonly Direction dir;

		#endregion



		#region Public Accessors

		/// <summary>

		/// The TocDef List of changed values

		/// </summary>

		public List<TocDef> TDChngList { get { return tdChngList; } }



		/// <summary>

		/// The Direction of the changed values

		/// </summary>

		public Direction Dir { get { return dir; } }

		#endregion



		#region Constructors

		/// <summary>

		/// Constructor for single change event

		/// </summary>

		/// <param name="td">The object whose value changed</param>

		/// <param name="d">The direction the change occured: FromTart or ToTart</param>

		public TartDictionaryChngEventArgs(TocDef td, Direction d)

		{

			tdChngList = new List<TocDef>() { td };

			dir = d;

		}



		/// <summary>

		/// Constructor for complex change events

		/// </summary>

		/// <param name="tdList">The list of TartDictionary values changed</param>

		/// <param name="d">The direction of the dictionary value change</param>

		public TartDictionaryChngEventArgs(IEnumerable<TocDef> tdList, Direction d)

		{

			// The list is copied, so later changes to the caller's sequence do not reach the
			// event.
			tdChngList = new List<TocDef>(tdList);

			dir = d;

		}

		#endregion



		#region Enums

		/// <summary>

		/// The direction of change in the TartDictionary

		/// </summary>

		public enum Direction { ToTart, FromTart }

		#endregion

	};



	/// <summary>
	/// Local cache of instrument values keyed by TocDef and index. A list is stored under its root
	/// key and each member under its own index, and a TartValue's children get their own entries
	/// too.
	/// </summary>
	public class TartDictionary : Dictionary<TartDicKey, ITartValue>, ITartDictionary

	{

		#region Declarations

		readonly char[] valueSeparators = { '[', ']' };

		readonly ITartWrap _tartDB;  // The entry API for the Tart DB

		readonly object _lock;

		/// <summary>
		/// Callers waiting for the next update of a TocDef; only touched under _lock because
		/// updates arrive on the callback thread.
		/// </summary>
		readonly Dictionary<TocDef, List<TaskCompletionSource<Bearing>>> _pendingUpdateTasks;

		#endregion



		#region Constructors

		/// <summary>

		/// General constructor for TartDictionary Wrapper class.

		/// </summary>

		/// <param name="tart"></param>

		public TartDictionary(ITartWrap tart)
		{

			// The fields must be set before initChangeTrigger, because the update hook can call
			// back into this instance.
			_tartDB = tart;
			_lock = new object();
			_pendingUpdateTasks = new Dictionary<TocDef, List<TaskCompletionSource<Bearing>>>();
			initChangeTrigger();

		}



		/// <summary>

		/// This constructor can be used for persist methods. It allows the dictionary to write files out in a controlled

		/// location via an ini file

		/// </summary>

		/// <param name="tart">The ITartWrap interface to the ATS API</param>

		/// <param name="userPath">The location where the files will be written by the ...Save methods</param>

		public TartDictionary(ITartWrap tart, string userPath) : this(tart) { UserPath = userPath; }
		#endregion



		#region Public Accessors

		/// <summary>

		/// Get the user path, which is where persistent dictionary data will be stored

		/// </summary>

		public string UserPath { get; set; }



		/// <summary>

		/// The reference to the TartWrap object that is associated with this dictionary

		/// </summary>

		public ITartWrap TartWrap { get { return _tartDB; } }

		#endregion



		#region Public Methods

		/// <summary>

		/// Add ITartValue to TartDictionary. This wires up everything needed for this TartValue.

		/// Client should never attempt to add a TartValue without using these mechanisms to do so...

		/// </summary>

		/// <param name="tv">TartValue to add to dictionary</param>

		void Add(ITartValue tv)

		{

			// Nothing to do if the value is already in the dictionary

			if (HasKey(TartDicKey.Key(tv)))	return;



			//Add the object to the Dictionary.

			Add(TartDicKey.Key(tv), tv);



			// Children are added before subscribing, so each child subscribes and pulls its own
			// data before its parent does.
			if (tv is TartValue)

			{

				TartValue ttv = tv as TartValue;

				foreach (ITartValue cv in ttv.ChildList)

					Add(cv);

			}

			else if (tv is TartList)

			{

				TartList tl = tv as TartList;

				foreach (ITartValue cv in tl)

					Add(cv);

			}

			// The value is subscribed, registered for both trigger kinds and pulled at once, so
			// the cache is filled without waiting for the first push.
			_tartDB.SetTimedSubscribe(tv.TD, (int)TrigSub.Period0300);	// Subscribe to hardware updates.



			//Register our internal updater with the ATS API

			_tartDB.RegisterUpdTrig(tv.TD, (int)TartTrigEnum.RxTrig.TartValue);

			_tartDB.RegisterRxTrig(tv.TD, (int)TartTrigEnum.RxTrig.TartValue);



			// Strings second value int identifies text length, not the size of array, do not query!

			if (tv.TC == TartCast.STRING)

				_tartDB.PullObjectFromServer(tv.TD, -1, -1, false);

			else

				_tartDB.PullObjectFromServer(tv.TD, tv.IX, false); //Pull the object from Tart initially to complete the triad.

		}



		/// <summary>

		/// Add a new object of a definition to the dictionary. Creates the entry if it does not exist by converting it

		/// from TartScalar attributes.

		/// </summary>

		/// <param name="td">The TocDef of the adding object</param>

		public bool Add(TocDef td) { return Add(td, false); }



		/// <summary>
		/// The result is always false, whether or not anything was added. TocDef.NULL adds nothing.
		/// </summary>
		public bool Add(TocDef td, bool lockFlag)

		{

			if (td != TocDef.NULL)

			{

				TartCast tc = _tartDB.GetObjType(td);

				SuperValueType svt = TartValue.GetSuperValueType(tc, td, _tartDB);

				ValueStorageType vst = TartValue.GetValueStorageType(tc);



				//The TartValue represents the object to which this key refers to for the current index which will always be zero.

				//this will be the last TartValue but possibly the only TartValue that represents this TartObject.

				int qty = _tartDB.GetObjQty(td);



				TartValue tv = new TartValue(td, this, vst, svt);

				tv.LockFlag = lockFlag;



				// A string reports its text length as quantity, so only a non-string with more
				// than one element becomes a list.
				if (qty > 1 && tc != TartCast.STRING)

				{

					TartList tl = new TartList(tv, qty, this);

					tl.LockFlag = lockFlag;

					Add(tl);

				}

				else

					Add(tv);
			}



			return false;

		}



		/// <summary>

		/// Removes all list entries for a given TocDef

		/// </summary>

		/// <param name="td">The TocDef single value or root for a list</param>

		public void Remove(TocDef td)

		{
			// Starts at -1 so that an entry keyed at index -1 is removed too; that entry goes
			// straight to base.Remove and skips the lock and event checks.
			for (int cnt = _tartDB.GetObjQty(td), ix = -1; ix < cnt; ix++)

			{

				TartDicKey tdk = new TartDicKey(td, ix);

				if (ContainsKey(tdk))

				{

					if (ix == -1)

						base.Remove(tdk);

					else

						Remove(tdk);

				}

			}

		}



		/// <summary>

		/// Remove the TartDicKey from the TartDictionary. Recursive in nature and if the TK

		/// references a TartValue or TartList it will remove all children within the collection.

		/// Bad news if the TartDicKey references a TartValue or TartList that has had events bound to it,

		/// including a ValueChngTrigger that is probably bound in most cases.

		/// </summary>

		/// <param name="rootKey">The TartDicKey to remove.</param>

		public void Remove(TartDicKey rootKey)

		{
			if (ContainsKey(rootKey))

			{

				// Get the root node below which all children are removed

				ITartValue ttv = this[rootKey];



				// Values with a bound change event or a lock flag are kept, together with all
				// their children.
				if (ttv.HasChangeEvent || ttv.LockFlag) // Also return if the TartValue has a binary event bound

				{

					return;

				}



				if (ttv is TartList)

				{

					TartList ttl = ttv as TartList;

					foreach (ITartValue tv in ttl)

					{

						// Each member is removed by its own key; a member sharing the root key is
						// removed with the root below.
						TartDicKey mk = TartDicKey.Key(tv);
						if (!mk.Equals(rootKey))
							Remove(mk);   // Removes all List members

					}

				}

				else if (ttv is TartValue)

				{

					TartValue tv = ttv as TartValue;



					//The special case of Struct threading - contains it's sub values

					foreach (ITartValue ltv in tv.ChildList)

					{

						Remove(new TartDicKey(ltv.TD, ltv.IX));

					}

				}



				//This is the root entry or a single value (struct value or basic value)

				base.Remove(rootKey);

			}

		}



		/// <summary>

		/// Return the TartValue or null.

		/// </summary>

		/// <param name="td"></param>

		/// <returns></returns>

		public TartValue GetTV(TocDef td)

		{
			// Throws KeyNotFoundException when the root key is missing; a list root gives null
			// here, not a TartValue.
			TartValue tv = this[td] as TartValue;

			CalroVex.CommonComponents.General.CheckParameter.ForNull(tv, null);

			return tv;

		}



		/// <summary>

		/// Retrieve an interface for the value.

		/// </summary>

		/// <param name="td">The TocDef for the value to retrieve. It should be 0 based.</param>

		/// <returns>The interface for the value, can be referenced as TartValue or TartList to get the underlying concrete implementation.</returns>

		public new ITartValue this[TocDef td]

		{

			get
			{

				// Always reads index zero; members of a list must be looked up with an explicit
				// TartDicKey.
				return base[new TartDicKey(td)];   // Only retrieves the value for the root value, you will need to search for the indices or can't distinguish children from siblings.

			}

		}



		/// <summary>

		/// A cache refresh

		/// </summary>

		public void ReSynch()

		{

			// Values is enumerated directly, so FromTart must not add or remove dictionary
			// entries, or the enumeration fails.
			foreach (ITartValue tv in Values)

			{

				_tartDB.RegisterUpdTrig(tv.TD, (int)TartTrigEnum.RxTrig.TartValue);

				_tartDB.RegisterRxTrig(tv.TD, (int)TartTrigEnum.RxTrig.TartValue);

				tv.FromTart();

			}

		}



		/// <summary>

		/// Called when notification of tart updates has occurred. This is to allow client to avoid using delegates directly

		/// if they are managing the entire notification process, such as a GUI that is implementing the tart dic Updated binding method.

		/// </summary>

		/// <param name="id">The DB Controls object id.</param>

		/// <returns>True if the tartDic recognized the object</returns>

		public bool FromTart(int id)

		{

			TocDef td = (TocDef)id;



			// Case specified in this method is up to the client, this method is optional

			if (HasKey(td))

			{

				this[td].FromTart();

				return true;

			}

			else

				return false;

		}

		#endregion



		#region Query Methods

		/// <summary>

		/// Check for the existence of the TartDicKey within this dictionary.

		/// </summary>

		/// <param name="tdk">The TartDicKey for the item of interest.</param>

		/// <returns>True if it exists.</returns>

		public bool HasKey(TartDicKey tdk)

		{
			return ContainsKey(tdk);

		}



		/// <summary>

		/// Check for the existence of zeroth index of the TocDef in this dictionary directly.

		/// This method creates a TartDicKey internally, at a slight performance penalty, but it saves

		/// client code for having to do this on it's own.

		/// </summary>

		/// <param name="td">The TocDef identifier for the object.</param>

		/// <returns>True if it exists.</returns>

		public bool HasKey(TocDef td) { return HasKey(new TartDicKey(td)); }



		/// <summary>

		/// Check for the existence of the TartDicKey, built using the td and ix argument, in this dictionary directly

		/// This method creates a TartDicKey internally, at a slight performance penalty, but it saves

		/// client code for having to do this on it's own.

		/// </summary>

		/// <param name="td">TocDef identifier for the object.</param>

		/// <param name="ix">The index for the TocDef identifier for the object.</param>

		/// <returns>True if it exists.</returns>

		public bool HasKey(TocDef td, int ix) { return HasKey(new TartDicKey(td, ix)); }

		#endregion



		#region Persistence

		string tartDicFile
		{
			// With no UserPath the file goes into the database directory.
			get { return Path.Combine(UserPath ?? _tartDB.TartDir, "tartDB.dic"); }

		}



		/// <summary>

		/// Save the TartDictionary in the the default file to the server

		/// </summary>

		public void Save()

		{

			using (StreamWriter sw = File.CreateText(tartDicFile))

			{

				foreach (ITartValue tv in Values)

				{

					// Only single, non-struct TartValues are written; lists and structs are
					// rebuilt from the instrument, not from the file.
					if (tv.Count == 1 && tv.TC != TartCast.STRUCT && tv is TartValue)

					{

						TartValue ttv = tv as TartValue;

						sw.WriteLine(ttv.SaveString);

					}

				}

			}

		}



		/// <summary>

		/// Load the TartDictoanry from the the default file on the server (LOCALUSER) or (PRODUCTION)/DB/tartDB.dic file.

		/// </summary>

		/// <returns>True if the TartDictionary file is available to be loaded</returns>

		public bool Load()

		{

			string readFName = tartDicFile;



			// A missing file returns false and leaves the dictionary unchanged.
			if (File.Exists(readFName))

			{

				using (StreamReader sr = new StreamReader(readFName))

				{

					String lineStr;



					// Invalid data will simply be ignored

					while ((lineStr = sr.ReadLine()) != null)

						ParseAdd(lineStr);

				}



				return true;

			}

			else

				return false;

		}
		#endregion



		#region Debug Support
		public void DumpKeys()

		{
			List<TocDef> lsttd = new List<TocDef>();



			System.Diagnostics.Trace.WriteLine("TartDictionary Keys Cnt: " + Count.ToString());



			// List members share the TocDef of their root, each TocDef is reported once

			foreach (TartDicKey tk in Keys)

			{

				TocDef td = tk.TD;



				if (!lsttd.Contains(td))

				{

					lsttd.Add(td);

					System.Diagnostics.Trace.WriteLine("   TD: " + td.ToString());

				}

			}



			System.Diagnostics.Trace.WriteLine("TartDictionary TD Cnt: " + lsttd.Count.ToString());

		}
		#endregion



		/// <summary>
		/// Completes at the next update callback for the TocDef, whatever its value; nothing times
		/// it out and nothing cancels it.
		/// </summary>
		public Task WaitForNextUpdateFromInstrumentAsync(TocDef td)
	{
		if (!HasKey(td))
		{
			// Adding subscribes the value, so an update will come for it.
			Add(td);
		}
		var tcs = new TaskCompletionSource < Bearing > ();
		lock (_lock)
		{
			if (!_pendingUpdateTasks.TryGetValue(td, out var list))
			{
				list = new List < TaskCompletionSource < Bearing >> ();
				_pendingUpdateTasks.Add(td, list);
			}
			list.Add(tcs);
		}
		return tcs.Task;
	}
	



		#region PrivateMethods
		/// <summary>
		/// Expects "Name[ix] Cast value" separated by single spaces; any other line is skipped
		/// without a message.
		/// </summary>
		private void ParseAdd(string lineStr)

		{

			string[] fields = lineStr.Split(' ');

			if (fields.Length == 3)

			{

				string[] tdix = fields[0].Split(valueSeparators, StringSplitOptions.RemoveEmptyEntries);

				if (tdix.Length == 2)

				{

					if (Enum.IsDefined(typeof(TocDef), tdix[0]))

					{

						TocDef td = (TocDef)Enum.Parse(typeof(TocDef), tdix[0]); // validaed above

						int ix;



						// A bad index parses to 0, so the entry falls back to the root key.
						Int32.TryParse(tdix[1], out ix);



						if (Enum.IsDefined(typeof(TartCast), fields[1]))

						{

							TartCast tc = (TartCast)Enum.Parse(typeof(TartCast), fields[1]);



							// The default cast value means unknown here and is skipped.
							if (tc != default(TartCast))

							{

								TartDicKey tk = new TartDicKey(td, ix);



								try

								{

									TartValue tv = new TartValue(td, ix, tc, this, fields[2]);



									// A key already present is kept and the line is skipped.
									if (!ContainsKey(tk))
										Add(tk, tv);

								}

								catch (CommonComponents.General.VSuperValueException)

								{

									// Continue

								}

							}

						}

					}

				}

			}

		}



		/// <summary>

		/// The TartDictionary needs to be bound to the TartWrap hooks because the RxTrigger can only

		/// have one instance and thus it will be overwritten if another client also uses it. We hook the

		/// TartDictionary rxtrigger and from there the individual or list TartValue objects are updated.

		/// </summary>

		private void initChangeTrigger()
		{
			TartWrap.OnTartChanged += TartWrap_OnTartChanged;
			// Only one handler can sit on this update trigger, so every value is routed through
			// this dictionary.
			_tartDB.SetUpdTrig((int)TartTrigEnum.RxTrig.TartValue, TartDicUpdate);

		}



		//Event triggered when Tart notifies a change.

		void TartWrap_OnTartChanged(int id)
		{
			TocDef td = (TocDef)id;



			if (HasKey(td))
			{
				//Tell the object to update itself.

				ITartValue btv = this[td];

				btv.FromTart();

			}

		}



		/// <summary>
		/// Callback from the database. Return -10 asks for the update to be queued again, and 1
		/// marks it as handled.
		/// </summary>
		int TartDicUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
		{
			TocDef td = (TocDef)objId;

			try

			{
				if (HasKey(td))

				{

					// This to force possible reentrancy from a server push

					ITartValue ttv = this[td];

					ttv.FromTart();

				}

				// Waiters are released even for TocDefs this cache does not hold.
				InformWaitingThreadsIfNecessary(td);

			}

			catch (TartDBExeception ex)
			{

				// Only a ReQueue result sends -10 back; any other database error still returns 1.
				if (ex.DBResult == TartDBResult.ReQueue)
					return -10;

			}

			catch (Exception ex)
			{

				string ss = "Tart Dictionary update exception: " + td.ToString();

				CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Module, (ushort)MSCode.Error, ss, ex, false);

			}

			return 1;

		}

		private void InformWaitingThreadsIfNecessary(TocDef td)
	{
		List<TaskCompletionSource<Bearing>> tasks;
		lock (_lock)
		{
			if (_pendingUpdateTasks.TryGetValue(td, out tasks))
			{
				// The list is taken out under the lock and completed outside it, so continuations
				// cannot run while the lock is held.
				_pendingUpdateTasks.Remove(td);
			}
			else
			{
				tasks = null;
			}
		}
		if (tasks != null)
		{
			foreach(var task in tasks)
			{
				// TrySetResult is used so that a task already completed does not throw.
				task.TrySetResult(new Bearing());
			}
		}
	}
	



		#endregion



		#region Misc

		/// <summary>

		/// The IEnumerable interface to the Dictionary values

		/// </summary>

		Dictionary<TartDicKey, ITartValue>.ValueCollection ITartDictionary.Values { get => Values; }



		/// <summary>

		/// Delegate for TartDictionary value change notifications.

		/// </summary>

		/// <param name="tw">The TartWrap associated with the dictionary</param>

		/// <param name="args">The changed values and the direction of the change</param>

		public delegate void ValueChanged(ITartWrap tw, TartDictionaryChngEventArgs args);



		/// <summary>

		/// Raised by PostUpdate when a value of the dictionary changed.

		/// </summary>

		public event ValueChanged OnValueChanged;



		/// <summary>
		/// Reports one TocDef at a time; nothing is raised when no handler is attached.
		/// </summary>
		public void PostUpdate(TocDef td, TartDictionaryChngEventArgs.Direction d)
		{
			if (OnValueChanged != null)
			{
				TartDictionaryChngEventArgs tdcea = new TartDictionaryChngEventArgs(td, d);

				OnValueChanged(TartWrap, tdcea);

			}

		}
		#endregion
	}
}

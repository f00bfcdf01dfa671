using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
	/// <summary>
	/// Helper class to manage which Keyed Options each instrument has.
	/// </summary>
	public class KeyedOptionsManager
	{
		/// <summary>
		/// Key under which the union of all valid options from every instrument is kept; it must
		/// always be present, since several lookups index it directly.
		/// </summary>
		public static readonly string GenericInst = "Offline";
		public static readonly string DemoKey = "DEMOAPACCESS";
		public static readonly string MfgKey = "MFG-G3DMA_OSP";

		public event EventHandler KeyedOptionsChanged;

		public static event EventHandler InstrumentOnlineKeysRefreshed;
		public static void RaiseInstrumentOnlineKeysRefreshed()
		{
			InstrumentOnlineKeysRefreshed?.Invoke(null, EventArgs.Empty);
		}

		private readonly List<TAKey> _keys = new List<TAKey>();
		/// <summary>
		/// Maps an instrument serial, or a special key name, to a bit mask of licensed options.
		/// </summary>
		private readonly Dictionary<string, long> _keyedOptions = new Dictionary<string, long>();

		private string _localKeyPath;

		private IOnlineKeysProvider _onlineKeysProvider;
		public IOnlineKeysProvider OnlineKeysProvider
		{
			set
			{
				_onlineKeysProvider = value;
				// Setting the provider reloads all keys and may raise KeyedOptionsChanged.
				ReloadKeys(handleKeyedOptionsChanged: true);
			}
		}

		public KeyedOptionsManager(string keyPath)
		{
			_localKeyPath = keyPath;

			// Seed the generic entry before loading so GetKeyedOptions never throws.
			_keyedOptions[GenericInst] = 0;

			ReloadKeys(handleKeyedOptionsChanged: false);
		}

        public long GetKeyedOptions()
        {
            return _keyedOptions[GenericInst];
        }
		/// <summary>
		/// Adds a list of keys.
		/// </summary>
		/// <param name="keys">List of keys to add.</param>
		public void AddLocalKeys(List<TAKey> keys, bool handleKeyedOptionsChanged)
		{
			var keyedOptionsChanged = false;

			// Check to see if the key already exists, if not add it
			var newOnlineKeys = new List<TAKey>();
			foreach (var key in keys)
			{
				bool keyedOptionsChangedHelper;
				if(AddKey(key, out keyedOptionsChangedHelper))
				{
					newOnlineKeys.Add(key);
				}
				keyedOptionsChanged |= keyedOptionsChangedHelper;
			}

			// Only keys that were new or extended a date are pushed to the online store.
			if (newOnlineKeys.Count > 0 && _onlineKeysProvider != null)
			{
				_onlineKeysProvider.StoreKeysOnline(newOnlineKeys);
			}

			if (keyedOptionsChanged && handleKeyedOptionsChanged)
			{
				// Raised with null event args, so handlers must not depend on them.
				KeyedOptionsChanged?.Invoke(this, null);
			}
		}

		/// <summary>
		/// Adds a list of keys.
		/// </summary>
		/// <param name="keys">List of keys to add.</param>
		public void AddOnlineKeys(List<TAKey> keys, bool handleKeyedOptionsChanged)
		{
			var keyedOptionsChanged = false;

			// Check to see if the key already exists, if not add it
			foreach (var key in keys)
			{
				bool keyedOptionsChangedHelper;
				AddKey(key, out keyedOptionsChangedHelper);
				keyedOptionsChanged |= keyedOptionsChangedHelper;
			}

			if (keyedOptionsChanged && handleKeyedOptionsChanged)
			{
				KeyedOptionsChanged?.Invoke(this, null);
			}
		}

		/// <summary>
		/// Gets all the keys belonging to a specific instrument.
		/// </summary>
		/// <param name="instSn">Instrument serial number to look up keys for.</param>
		/// <returns>A list of keys belonging to the instrument.</returns>
		public List<TAKey> GetKeys(string instSn)
		{
			// Exact, case-sensitive match on the serial number.
			var instKeys = from x in _keys where x.InstSn == instSn select x;
			return new List<TAKey>(instKeys);
		}

		/// <summary>
		/// Load all the keys found in the key directory.
		/// </summary>
		public void ReloadKeys(bool handleKeyedOptionsChanged)
		{
			_keyedOptions.Clear();
			// The generic entry is removed by Clear and must be put back before any key is added.
			_keyedOptions[GenericInst] = 0;

			_keys.Clear();

			// Load local keys
			var localKeys = GetLocalKeysFromFile();
			AddLocalKeys(localKeys, handleKeyedOptionsChanged);

			// Load online keys
			if (_onlineKeysProvider != null)
			{
				AddOnlineKeys(_onlineKeysProvider.GetOnlineKeys(), handleKeyedOptionsChanged);
				// Every local key is pushed again, not just new ones, so each reload syncs the
				// local files to the online store.
				_onlineKeysProvider.StoreKeysOnline(localKeys);
			}
		}

		/// <summary>
		/// Determines if a specific instrument can run a set of keyed options.
		/// </summary>
		/// <param name="instSn">Instrument serial number.</param>
		/// <param name="options">Keyed options to query.</param>
		/// <returns>True if the instrument can run the options.</returns>
		public bool CanRunKeyedOptions(string instSn, long options)
		{
			// Options pass only if every requested bit is set, for example a mask of 0b101 against
			// a request of 0b100 passes. A demo or manufacturing key grants options to any serial.
			var instCanRun = _keyedOptions.ContainsKey(instSn) && ((_keyedOptions[instSn] & options) == options);
			var demoCanRun = _keyedOptions.ContainsKey(DemoKey) && ((_keyedOptions[DemoKey] & options) == options);
			var mfgCanRun = _keyedOptions.ContainsKey(MfgKey) && ((_keyedOptions[MfgKey] & options) == options);

			return instCanRun || demoCanRun || mfgCanRun;
		}

		/// <summary>
		/// Determines if a specific instrument can run a set of keyed options from MFG
		/// </summary>
		/// <param name="options">Keyed options to query.</param>
		/// <returns>True if the instrument can run the options.</returns>
		public bool CanRunKeyedOptionsFromMfg(long options)
		{
			return _keyedOptions.ContainsKey(MfgKey) && ((_keyedOptions[MfgKey] & options) == options);
		}

		/// <summary>
		/// Check if the option keys are enabled.
		/// </summary>
		/// <param name="options">Options on the instring to check.</param>
		/// <returns>True if the options are enabled others false.</returns>
		public bool IsOptionKeysEnabled(long options)
		{
			// Checks the union over all instruments, not a single serial.
			return ((_keyedOptions[KeyedOptionsManager.GenericInst] & options) == options);
		}

		/// <summary>
		/// Adds a key if it is valid.
		/// </summary>
		/// <param name="key">Key to add.</param>
		/// <param name="keyedOptionsChanged">[out] True if the keyed options changed, false otherwize.</param>
		/// <returns>True if the key was added or updated.</returns>
		private bool AddKey(TAKey key, out bool keyedOptionsChanged)
		{
			var keyAdded = false;
			keyedOptionsChanged = false;

			// Special case 90 day Demo Access invalid expire date
			if (string.Compare(key.InstSn, DemoKey, StringComparison.OrdinalIgnoreCase) == 0)
			{
				// Expired or Invalid key
				if (DateTime.Now > key.ExpirationDate || key.ExpirationDate - DateTime.UtcNow > (new TimeSpan(396, 0, 0, 0))) //90 days + leap year
				{
					return keyAdded;
				}
			}

			// Idiot-proof, Expired or Invalid key
			if (DateTime.Now > key.ExpirationDate)
			{
				return keyAdded;
			}

			// Is the key added
			var findkey = _keys.Find(delegate (TAKey x)
			{
				// Keys are matched on serial and exact option mask, so a key with overlapping but
				// different options is kept as a separate key.
				return (x.InstSn == key.InstSn && x.Options == key.Options);
			}
			);

			if (findkey == null)
			{
				_keys.Add(key);
				keyAdded = true;
			}
			else
			{
				// Update the key to the lastest date
				if (findkey.ExpirationDate < key.ExpirationDate)
				{
					// This mutates the stored instance, which other holders of that object will
					// also see.
					findkey.ExpirationDate = key.ExpirationDate;

					keyAdded = true;
				}
			}

			// Update that the key was added
			if (keyAdded)
			{
				// The result reports only whether the generic union gained bits, not changes to a
				// single serial.
				keyedOptionsChanged = AddKeyedOptions(key);
			}

			return keyAdded;
		}

		/// <summary>
		/// Adds the Keyed Options from a TAKey.
		/// </summary>
		/// <param name="key">TAKey that contains the Keyed Options.</param>
		private bool AddKeyedOptions(TAKey key)
		{
			var keyedOptionsChanged = false;

			// Expired or invalid
			if (DateTime.Now > key.ExpirationDate)
			{
				return keyedOptionsChanged;
			}

			// Process the key and options per instrument
			if (!_keyedOptions.ContainsKey(key.InstSn))
			{
				_keyedOptions[key.InstSn] = key.Options;
			}
			else
			{
				// Add options if not already
				if ((_keyedOptions[key.InstSn] & key.Options) != key.Options)
				{
					_keyedOptions[key.InstSn] |= key.Options;
				}
			}

			// Process the generic key and options
			if ((_keyedOptions[GenericInst] & key.Options) != key.Options)
			{
				keyedOptionsChanged = true;
			}
			// Bits are only ever added; losing an option needs a full ReloadKeys.
			_keyedOptions[GenericInst] |= key.Options;

			return keyedOptionsChanged;
		}
		#region Methods Related to Local Options
		/// <summary>
		/// Gets a list of "local" TAKeys by loading them from files.
		/// </summary>
		/// <returns>A list of valid local TAKeys.</returns>
		public List<TAKey> GetLocalKeysFromFile()
		{
			// Get all of the keys
			var keys = new List<TAKey>();
			// Throws if the directory is missing; files that fail to parse are skipped.
			foreach (var file in Directory.GetFiles(_localKeyPath))
			{
				TAKey key = null;
				if (TAKey.GetKey(file, out key))
				{
					keys.Add(key);
				}
			}

			return keys;
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Caches the licensed option keys of one instrument and keeps the instrument's two parallel
    /// key lists in step with that cache. The cache is filled only by OnlineKeyProviderSetup, so it
    /// stays empty while the instrument is offline or in results mode.
    /// </summary>
    public class OnlineKeysProvider
    {
        #region Private Data

        /// <summary>
        /// Captures the instrument run state
        /// </summary>
        private RunState runState;

        /// <summary>
        /// Corresponding AresG3Instrument object
        /// </summary>
        private readonly AresG3Instrument instr = null;

        /// <summary>
        /// Keys Installed on the instrument initially.
        /// Get the fetched keys by getting the InstKeysProps
        /// </summary>
        private List<TAKey> _instKeys = new List<TAKey>();

        /// <summary>
        /// List of options which can be stored on the instrument
        /// </summary>
        private IReadOnlyCollection<long> _instStoredKeyedOptions =
            new List<long>
            {
                67108864L,
                536870912L,
                1073741824L,
                2147483648L,
                4294967296L
            };
        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instr">Instrument Instance</param>
        public OnlineKeysProvider(AresG3Instrument instr)
        {
            // The instrument is held for the provider's lifetime; its RunState is read later, in
            // OnlineKeyProviderSetup, not here.
            this.instr = instr;
        }
        #endregion

        #region Private properties

        /// <summary>
        /// The keys to fetch from the Instrument
        /// </summary>
        private List<TAKey> InstKeys => _instKeys;

        #endregion

        #region Public Methods

        /// <summary>
        /// Get the list of the online keys
        /// </summary>
        /// <returns>List of TAKeys installed on the instrument</returns>
        public List<TAKey> GetOnlineKeys()
        {
            // Returns the live cache rather than a copy, so changes made by the caller affect what
            // is later uploaded.
            return InstKeys;
        }

        /// <summary>
        /// Stores the keys which are valid for the instrument
        /// </summary>
        /// <param name="keys"></param>
        public void StoreKeysOnline(List<TAKey> keys)
        {
            // Uploading happens only when a key is new or its expiry moves later. A key with an
            // earlier or equal expiry leaves the instrument untouched.
            bool areKeysUpdated = false;

            // The incoming keys are first split into one key per storable option bit, so matching
            // below compares single-bit Options values.
            List<TAKey> validStoredKeys = ExtractInstKeys(keys);

            foreach (TAKey instKey in validStoredKeys)
            {
                // Matching is on exact Options equality. A cached key holding combined bits would
                // not match a single-bit key, and the single-bit key would be added next to it.
                TAKey key = InstKeys.Find(x => x.Options == instKey.Options);
                if (key != null && key.ExpirationDate < instKey.ExpirationDate)
                {
                    // This mutates the cached TAKey in place, so any caller holding it from
                    // GetOnlineKeys sees the new date.
                    key.ExpirationDate = instKey.ExpirationDate;
                    areKeysUpdated = true;
                }
                else if (key == null)
                {
                    InstKeys.Add(instKey);
                    areKeysUpdated = true;
                }
            }

            if (areKeysUpdated)
            {
                // One upload rewrites every slot, not only the changed ones.
                SendKeysToInstrument();
            }
        }

        /// <summary>
        /// Deletes all the online keys
        /// </summary>
        public void DeleteAllKeysOnline()
        {
            // Clears every slot on the instrument but leaves the local cache as it is.
            DeleteKeysOnInstrument();
        }

        /// <summary>
        /// Deletes a particular online key
        /// </summary>
        /// <param name="keyToDelete"></param>
        public void DeleteKeyOnline(TAKey keyToDelete)
        {
            // Removes the key from the cache and then clears the first slot whose option equals
            // its Options.
            DeleteKeyOnInstrument(keyToDelete);
        }

        /// <summary>
        /// Check if the options specified are valid for storing 
        /// to the instrument based on the allowed online options
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public bool CheckOptionsAllowedToStoreOnline(long options)
        {
            // ORs the storable bits into one mask. The result is true if any bit overlaps, even
            // when other bits in options are not storable.
            var allowedOptions = _instStoredKeyedOptions.Aggregate(0L, (cummulate, x) => cummulate | x);
            return (allowedOptions & options) != 0;
        }

        /// <summary>
        /// Setup the instrument keys online provider
        /// </summary>
        public void OnlineKeyProviderSetup()
        {
            // The run state is captured here at setup time and is not refreshed afterwards.
            this.runState = this.instr.RunState;
            if (this.runState == RunState.Offline || this.runState == RunState.ResultsMode)
            {
                //No instrument in these states
                return;
            }
            //1. Connected
            //2. Table available
            GetKeysOnInstrument();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fetch the keys store on the instrument
        /// </summary>
        private void GetKeysOnInstrument()
        {
            // Offline or results mode has no instrument to query, so the cache stays empty.
            List<TAKey> instKeys = new List<TAKey>();
            // The object quantity is the size of the fixed slot array on the instrument, not the
            // count of keys in use.
            int numKeyedOptions = this.instr.SuperTart.GetObjQty(TocDef.CFG_IKEYED_OPTION);
            if (numKeyedOptions <= 0)
            {
                //No keys are here present in this case
                return;
            }
            // The pull uses an inclusive range, so with 4 slots it requests indices 0 to 3.
            int listIdx = numKeyedOptions - 1;
            this.instr.SuperTart.PullObjectFromServer(TocDef.CFG_IKEYED_OPTION,
                iStart: 0, iEnd: listIdx);
            // If the option read times out, the method returns early and leaves the cache as it
            // was, without the refresh notification.
            if (!this.instr.SuperTart.WaitTx(TocDef.CFG_IKEYED_OPTION, iStart: 0, iEnd: listIdx))
            {
                return;
            }
            long[] instKeyedOptions = (long[])this.instr.SuperTart.GetObject(TocDef.CFG_IKEYED_OPTION);

            //Now fetch the key dates
            this.instr.SuperTart.PullObjectFromServer(TocDef.CFG_IOP_EXPIRED_DATE,
                iStart: 0, iEnd: listIdx);
            if (!this.instr.SuperTart.WaitTx(TocDef.CFG_IOP_EXPIRED_DATE, iStart: 0, iEnd: listIdx))
            {
                return;
            }
            // The dates are read over the same index range, so instExpiryDates[i] belongs to
            // instKeyedOptions[i].
            long[] instExpiryDates = (long[])this.instr.SuperTart.GetObject(TocDef.CFG_IOP_EXPIRED_DATE);
            //CFG_IKEYED_OPTION holds the feature bit list on the
            //instrument. For each list element in it, there is a reciprocal list element in 
            //CFG_IOP_EXPIRED_DATE that holds the expiration date in Unix epoch time.
            //Get the list of keys from the lists above
            for (int i = 0; i < numKeyedOptions; i++)
            {
                long keyedOption = instKeyedOptions[i];
                // A zero option marks an empty slot, which is how DeleteKeyOnInstrument clears
                // one.
                if (keyedOption != 0) //A key is here
                {
                    long expiryDateUnixEpoch = instExpiryDates[i];
                    DateTimeOffset dateTimeOffset =
                        DateTimeOffset.FromUnixTimeSeconds(expiryDateUnixEpoch);
                    // DateTimeOffset.DateTime drops the zero offset, so this is a UTC time with
                    // Unspecified kind. The DateTime.Now comparison below treats it as local time.
                    DateTime date = dateTimeOffset.DateTime;
                    instKeys.Add(new TAKey(instr.SerialNumber, keyedOption, date));
                }
            }

            //Remove the expired keys
            var nonExpiredKeys = from x in instKeys where (x.ExpirationDate > DateTime.Now) select x;

            // Clear and AddRange keep the same list instance, so a list already returned by
            // GetOnlineKeys stays live.
            this.InstKeys.Clear();
            this.InstKeys.AddRange(nonExpiredKeys);

            //If expired keys were removed, update the instrument
            if (InstKeys.Count != instKeys.Count)
            {
                //Send back the limited no of keys
                SendKeysToInstrument();
            }
            //Now notify the refreshing of options so that 
            //the observers of the tree can be updated
            KeyedOptionsManager.RaiseInstrumentOnlineKeysRefreshed();
        }

        /// <summary>
        /// From the given list extract the keys which are valid for the instrument
        /// </summary>
        /// <param name="keys"></param>
        /// <returns>Keys Valid for the instrument</returns>
        private List<TAKey> ExtractInstKeys(List<TAKey> keys)
        {
            // Keyed by a single option bit, the dictionary keeps the latest expiry for each bit
            // across all input keys.
            Dictionary<long, DateTime> validKeyDictionary = new Dictionary<long, DateTime>();
            List<TAKey> validKeyList = new List<TAKey>();
            //Filter keys if they are 
            //1. Non-expired
            //2. Applicable for the instrument/ are MFG key
            //3. Stores only the valid keyBits
            var nonExpiredInstKeys =
                from x in keys
                where (x.InstSn == instr.SerialNumber || x.InstSn == KeyedOptionsManager.MfgKey) &&
                      (x.ExpirationDate > DateTime.Now)
                select x;

            foreach (TAKey nonExpiredInstKey in nonExpiredInstKeys)
            {
                //Now find the keys whcih are applicable for the instrument
                foreach (long storedKey in _instStoredKeyedOptions)
                {
                    //If the TAKeyProps.KeyOptions has the particular bit set
                    //TempOption ie 0x00010000 will give 0x00010000
                    //SampleInformation, ek 0x11000 will give 0x00010000
                    //then this is a design key
                    if ((storedKey & nonExpiredInstKey.Options) == storedKey)
                    {
                        if (validKeyDictionary.ContainsKey(storedKey) &&
                            validKeyDictionary[storedKey] < nonExpiredInstKey.ExpirationDate)
                        {
                            validKeyDictionary[storedKey] = nonExpiredInstKey.ExpirationDate;
                        }
                        else if (!validKeyDictionary.ContainsKey(storedKey))
                        {
                            validKeyDictionary.Add(storedKey, nonExpiredInstKey.ExpirationDate);
                        }
                    }
                }
            }

            foreach (var keyValuePair in validKeyDictionary)
            {
                // The result takes this instrument's serial number even when the source was a
                // manufacturing key.
                validKeyList.Add(new TAKey(this.instr.SerialNumber, keyValuePair.Key, keyValuePair.Value));
            }

            return validKeyList;
        }

        /// <summary>
        /// Store the keys onto the instrument
        /// </summary>
        private void SendKeysToInstrument()
        {
            // The slot count is read again here because the cache may hold more keys than the
            // instrument can store.
            int numKeyedOptions = this.instr.SuperTart.GetObjQty(TocDef.CFG_IKEYED_OPTION);
            int numKeysToUpload = InstKeys.Count;
            // With 6 cached keys and 4 slots, 4 are written and a notification reports the
            // overflow. Keys beyond the slot count are silently left out.
            int actualKeysToUpload = numKeyedOptions > 0 ? Math.Min(numKeysToUpload, numKeyedOptions) : 0;

            if (numKeysToUpload > numKeyedOptions)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Stop, NotificationError.AresG3InstrumentKeysLimitedOnUpload,
                    string.Format("Number of keys fetched is <{0}> more than what can be stored in the Instrument <{1}>", numKeysToUpload, numKeyedOptions));
            }

            for (int index = 0; index < actualKeysToUpload; index++)
            {
                // A skipped key leaves its slot unwritten, so the value already on the instrument
                // stays there.
                if (InstKeys[index].InstSn == instr.SerialNumber || InstKeys[index].InstSn == KeyedOptionsManager.MfgKey)
                {
                    //CFG_IKEYED_OPTION holds the feature bit list on the
                    //instrument. For each list element in it, there is a reciprocal list element in 
                    //CFG_IOP_EXPIRED_DATE that holds the expiration date in Unix epoch time.
                    long keyedOption = InstKeys[index].Options;
                    // The DateTime is read through its Kind. An Unspecified date, like those read
                    // back above, is treated as local time here.
                    DateTimeOffset dateTimeOffset = new DateTimeOffset(InstKeys[index].ExpirationDate);
                    long expiryDateUnixEpoch = dateTimeOffset.ToUnixTimeSeconds();

                    this.instr.SuperTart.SetObject(TocDef.CFG_IKEYED_OPTION, index, keyedOption);
                    // Each option and its date are pushed into the same index, which keeps the two
                    // parallel lists aligned.
                    this.instr.SuperTart.PushObjectToServer(TocDef.CFG_IKEYED_OPTION, index);
                    this.instr.SuperTart.SetObject(TocDef.CFG_IOP_EXPIRED_DATE, index, expiryDateUnixEpoch);
                    this.instr.SuperTart.PushObjectToServer(TocDef.CFG_IOP_EXPIRED_DATE, index);
                }
            }

            // Slots past the uploaded keys are zeroed so that stale keys are not read back on the
            // next fetch.
            if (actualKeysToUpload < numKeyedOptions)
            {
                //Clean the rest of the keys on the instrument
                for (int index = actualKeysToUpload; index < numKeyedOptions; index++)
                {
                    DeleteKeyOnInstrument(index);
                }
            }
        }

        /// <summary>
        /// Deletes all the keys stored on the instrument
        /// </summary>
        private void DeleteKeysOnInstrument()
        {      
            //Read the array size from the instrument
            int numKeyedOptions = this.instr.SuperTart.GetObjQty(TocDef.CFG_IKEYED_OPTION);
            // Every slot is zeroed one at a time, with two pushes per slot.
            for (int i = 0; i < numKeyedOptions; i++)
            {
                DeleteKeyOnInstrument(i);
            }
        }

        /// <summary>
        /// Deletes a particular key on the instrument
        /// </summary>
        /// <param name="keyToDelete"></param>
        private void DeleteKeyOnInstrument(TAKey keyToDelete)
        {
            // The instrument is touched only when the key was actually in the cache, and TAKey
            // equality decides that.
            if (InstKeys.Remove(keyToDelete))
            {
                //Get the actual array size from the instrument
                int numKeyedOptions = this.instr.SuperTart.GetObjQty(TocDef.CFG_IKEYED_OPTION);
                if (numKeyedOptions <= 0)
                {
                    //No keys are here present in this case
                    return;
                }
                int listIdx = numKeyedOptions - 1;
                this.instr.SuperTart.PullObjectFromServer(TocDef.CFG_IKEYED_OPTION,
                    iStart: 0, iEnd: listIdx);
                // The WaitTx result is not checked here, so the array may hold values from an
                // earlier pull.
                this.instr.SuperTart.WaitTx(TocDef.CFG_IKEYED_OPTION, iStart: 0, iEnd: listIdx);
                long[] instKeyedOptions = (long[])this.instr.SuperTart.GetObject(TocDef.CFG_IKEYED_OPTION);

                for (int i = 0; i < numKeyedOptions; i++)
                {
                    long keyedOption = instKeyedOptions[i];
                    // Only the first matching slot is cleared. Duplicates in later slots stay on
                    // the instrument.
                    if (keyedOption == keyToDelete.Options)
                    {
                        DeleteKeyOnInstrument(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a particular key on the instrument using the index
        /// </summary>
        /// <param name="index"></param>
        private void DeleteKeyOnInstrument(int index)
        {
            //CFG_IKEYED_OPTION holds the feature bit list on the
            //instrument. For each list element in it, there is a reciprocal list element in 
            //CFG_IOP_EXPIRED_DATE that holds the expiration date in Unix epoch time.
            this.instr.SuperTart.SetObject(TocDef.CFG_IKEYED_OPTION, index, 0L);
            // Zero in both lists marks the slot empty for GetKeysOnInstrument.
            this.instr.SuperTart.PushObjectToServer(TocDef.CFG_IKEYED_OPTION, index);
            this.instr.SuperTart.SetObject(TocDef.CFG_IOP_EXPIRED_DATE, index, 0L);
            this.instr.SuperTart.PushObjectToServer(TocDef.CFG_IOP_EXPIRED_DATE, index);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// The wrapper for TART triggers
    /// </summary>
    internal sealed class TartTriggerWrapper
    {
        private readonly object _lock;
        private readonly Dictionary<int, Func<IntPtr, int, int, int, int>> _callbackById;
        private Dictionary<int, List<(IntPtr, int, int, int)>>? _collectedDataById;

        /// <summary>
        /// Construct the object
        /// </summary>
        /// <param name="deferCallbackRegistrations">Whether or not to defer callback registrations</param>
        public TartTriggerWrapper(bool deferCallbackRegistrations)
        {
            _lock = new object();
            _callbackById = new Dictionary<int, Func<IntPtr, int, int, int, int>>();

            if (deferCallbackRegistrations)
            {
                // We are deferring callback registrations, so create the dictionary that will collect data
                _collectedDataById = new Dictionary<int, List<(IntPtr, int, int, int)>>();
            }
        }

        /// <summary>
        /// Register a callback for an id-specific trigger
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="callback">The callback to invoke</param>
        public void RegisterCallback(int id, Func<IntPtr, int, int, int, int> callback)
        {
            lock (_lock)
            {
                _callbackById.Add(id, callback);
            }
        }

        /// <summary>
        /// End the callback registration deferral and process any collected data
        /// </summary>
        public void EndCallbackRegistrationDeferral()
        {
            lock (_lock)
            {
                // Get the collected data
                Dictionary<int, List<(IntPtr, int, int, int)>>? collectedDataById = _collectedDataById;
                if (collectedDataById == null)
                {
                    return;
                }

                Dictionary<int, Func<IntPtr, int, int, int, int>> callbackById = _callbackById;

                // Process all of the collected data
                foreach (KeyValuePair<int, List<(IntPtr, int, int, int)>> kvp in collectedDataById)
                {
                    if (callbackById.TryGetValue(kvp.Key, out Func<IntPtr, int, int, int, int>? callback))
                    {
                        foreach ((IntPtr TcxPtr, int objId, int iStart, int iEnd) in kvp.Value)
                        {
                            callback.Invoke(TcxPtr, objId, iStart, iEnd);
                        }
                    }
                }

                // We are done collecting data and do not need the existence of the collected data Dictionary any longer
                _collectedDataById = null;
            }
        }

        /// <summary>
        /// Process a trigger
        /// </summary>
        /// <param name="id">The id of the trigger</param>
        /// <param name="TcxPtr">The TCX pointer</param>
        /// <param name="objId">The object id</param>
        /// <param name="iStart">The start marker</param>
        /// <param name="iEnd">The end marker</param>
        public int ProcessTartTrigger(int id, IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            lock (_lock)
            {
                Dictionary<int, List<(IntPtr, int, int, int)>>? collectedDataById = _collectedDataById;
                if (collectedDataById == null)
                {
                    if (_callbackById.TryGetValue(id, out Func<IntPtr, int, int, int, int>? callback))
                    {
                        return callback.Invoke(TcxPtr, objId, iStart, iEnd);
                    }
                    return 1;
                }

                // We're still collecting data, so add it to that collection dictionary
                if (!collectedDataById.TryGetValue(id, out List<(IntPtr, int, int, int)>? listFromDictionary_))
                {
                    listFromDictionary_ = new List<(IntPtr, int, int, int)>();
                    collectedDataById.Add(id, listFromDictionary_);
                }
                listFromDictionary_.Add((TcxPtr, objId, iStart, iEnd));
                return 1;
            }
        }
    }
}

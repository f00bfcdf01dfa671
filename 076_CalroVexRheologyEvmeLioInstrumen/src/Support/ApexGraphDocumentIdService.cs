/*
 * Keeps a lock-guarded map from document Guid to title, plus an active id that can only be set to
 * a Guid already in the map. Registering a Guid that is already present keeps its first title, and
 * unregistering an unknown Guid does nothing, so repeated calls have no effect. Unregistering the
 * active document removes it from the map but leaves ActiveDocumentId unchanged.
 */
using Prism.Ioc;
using System;
using System.Collections.Generic;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Support
{
    public class ApexGraphDocumentIdService
    {
        /// <summary>
        /// Guid.Empty until SetActiveDocumentId is given a registered Guid.
        /// </summary>
        public Guid ActiveDocumentId { get; private set; }

        private Dictionary<Guid, string> _ls1DocumentIDs = new Dictionary<Guid, string>();
        private object _documentIdCollectionLock = new object();
        public void UnRegisterActiveDocumentId()
        {
            UnregisterDocumentGuid(ActiveDocumentId);
        }

        public ApexGraphDocumentIdService(){ }

        public bool IsRegistered(Guid guid)
        {
            lock (_documentIdCollectionLock)
            { 
                return _ls1DocumentIDs.ContainsKey(guid); 
            }
        }

        public void RegisterDocumentGuid(Guid guid, string title)
        {
            lock (_documentIdCollectionLock)
            {
                if (!_ls1DocumentIDs.ContainsKey(guid))
                {
                    _ls1DocumentIDs.Add(guid, title);
                }
            }
        }

        public void UnregisterDocumentGuid(Guid guid)
        {
            lock (_documentIdCollectionLock)
            {
                if (_ls1DocumentIDs.ContainsKey(guid))
                {
                    _ls1DocumentIDs.Remove(guid);
                }
            }
        }
        public bool AreAnyDocumentIdsRegistered()
        {
            lock (_documentIdCollectionLock)
            {
                return _ls1DocumentIDs.Count > 0;
            }
        }
       
        /// <summary>
        /// An unregistered Guid is ignored, and the previous active id is kept.
        /// </summary>
        public void SetActiveDocumentId(Guid guid)
        {
            if (IsRegistered(guid))
            {
                ActiveDocumentId = guid;
            }
        }

        
    }
}

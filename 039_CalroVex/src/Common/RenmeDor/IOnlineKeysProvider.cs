/*
 * Reads, stores and deletes TAKey values held online, and checks whether a set of option bits may
 * be stored online.
 */
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.Common.RenmeDor
{
    public interface IOnlineKeysProvider
    {
        List<TAKey> GetOnlineKeys();
        void StoreKeysOnline(List<TAKey> keys);
        void DeleteAllKeysOnline();
        void DeleteKeyOnline(TAKey keyToDelete);
        bool CheckOptionsAllowedToStoreOnline(long options);
    }
}

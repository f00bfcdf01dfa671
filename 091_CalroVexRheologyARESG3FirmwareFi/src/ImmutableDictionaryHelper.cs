using Immutable2;
using System.Collections.Generic;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared
{
    // Generally speaking, a utility class that only has static methods in it should be static itself. This way, another
    // developer will not be tempted to create an instance of this class and let it clutter up precious memory.
    public static class ImmutableDictionaryHelper
    {
        // This method contains all the common parts needed to construct an immutable version of
        // a non-immutable dictionary. This simplifies required methods and encapsulates behavior.
        // Note: This method DOES NOT clear the passed in dictionary version. 
        public static IImmutableDictionary<TKey, TValue> CreateImmutable<TKey, TValue>(IDictionary<TKey, TValue> source)
        {
            // Return an empty set of values if the source is null or empty.
            if (source == null || source.Count == 0)
            {
                // A null source and an empty source both give the shared empty dictionary, so
                // callers cannot tell the two apart from the result.
                return ImmutableDictionary<TKey, TValue>.Empty;
            }

            // Allocate the array of entries with matching size and copy over the values
            var currentIndex = 0;
            // The array is sized from Count before enumerating, so the source must not change
            // while it is copied. Because the source is a dictionary, its keys are already unique.
            var immutableEntries = new AssociativeEntry<TKey, TValue>[source.Count];
            foreach (var sourceEntry in source)
            {
                // Each entry is placed in enumeration order at the next index. The result holds
                // only the key and value references, so later changes to the source's membership
                // do not reach it.
                immutableEntries[currentIndex++] = new AssociativeEntry<TKey, TValue>(sourceEntry.Key, sourceEntry.Value);
            }

            // Finally create the actual dictionary and return it.
            return ImmutableDictionary<TKey, TValue>.Create(immutableEntries);
        }
    }
}

/*
 * Declares a keyed collection of ITartValue entries, reached by TartDicKey or TocDef. It offers
 * add with an optional lock flag, remove, key checks, save, load and resynch, a user path, the
 * owning ITartWrap and a value-changed event.
 */
using System.Collections.Generic;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLink.TartDBWrapper
{
    public interface ITartDictionary
    {
        bool Add(TocDef td);

        bool Add(TocDef td, bool lockFlag);

        void Remove(TocDef td);

        bool HasKey(TartDicKey tdk);

        bool HasKey(TocDef td);

        bool HasKey(TocDef td, int ix);

        bool FromTart(int id);

        void Clear();

        int Count { get; }

        void Dump();

        void DumpKeys();

        void ReSynch();

        void Save();

        bool Load();

        TartValue GetTV(TocDef td);

        string UserPath { get; set; }

        ITartValue this[TartDicKey tdk] { get; }

        ITartValue this[TocDef td] { get; }

        /// <summary>
        /// A Dictionary ValueCollection is a live view of its dictionary, so adding or removing
        /// entries while enumerating it throws InvalidOperationException.
        /// </summary>
        Dictionary<TartDicKey, ITartValue>.ValueCollection Values { get; }

        ITartWrap TartWrap { get; }

        void PostUpdate(TocDef td, TartDictionaryChngEventArgs.Direction d);

        event TartDictionary.ValueChanged OnValueChanged;
    }
}

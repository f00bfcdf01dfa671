/*
 * Declares a dictionary of tart values keyed by TartDicKey or TocDef and tied to an ITartWrap,
 * with add and remove, resync, save and load under UserPath, and change notification.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public interface ITartDictionary {
        bool Add(TocDef td);
        bool Add(TocDef td, bool lockFlag);
        void Remove(TocDef td);
        bool HasKey(TartDicKey tdk); 
        bool HasKey(TocDef td); 
        bool HasKey(TocDef td, int ix);
        bool FromTart(int id);
        void Clear();
        int Count {get;}
        void ReSynch();
        void Save();
        bool Load();
        TartValue GetTV(TocDef td);
        string UserPath { get; set; }
        ITartValue this[TartDicKey tdk] {get;}
        ITartValue this[TocDef td] {get;}
        Dictionary<TartDicKey, ITartValue>.ValueCollection Values {get;}
        ITartWrap TartWrap { get; }
        void PostUpdate(TocDef td, TartDictionaryChngEventArgs.Direction d);
        event TartDictionary.ValueChanged OnValueChanged;

        /// <summary>
        /// Returns a Task instead of a value, so callers can await the next instrument update for a
        /// single TocDef.
        /// </summary>
        Task WaitForNextUpdateFromInstrumentAsync(TocDef tocDef);
    }
}

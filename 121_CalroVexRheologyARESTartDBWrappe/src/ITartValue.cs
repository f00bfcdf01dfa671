/*
 * Declares one value in an ITartDictionary: its TocDef, cast and name, an element Count with
 * index-based get and set, a parent/child tree, lock and view flags, and transfer from and to the
 * tart database with a change event.
 */
using System;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public interface ITartValue
    {
        TocDef TD { get; }
        TartCast TC {get;}
        string Name { get; }
        int Count { get; }
        int DisplayInd { get; }
        ITartDictionary ParentDic { get; }
        int IX { get; set; }
        bool DisplayChildren { get; set; }

        bool HasChildren { get; } 
        ITartValue ParentValue { get; set; } 
        /// <summary>
        /// Overloads that take an index address one element of a multi-element value; the others
        /// take no index.
        /// </summary>
        void SetValue(int ind, Object objVal); 
        void SetValue(Object objVal);
        string GetString(); 
        string GetString(int i);

        double GetDouble();
        double
                GetDouble(int i);

        int GetInt();

        int GetInt(int i);

        bool LockFlag { get; set; }
        bool ViewFlag { get; set; }
        int Level { get; }
        void FromTart();
        void ToTart();    
        void ToTart(int i);
        event TartValue.ValueChanged OnValueChanged;
        bool HasChangeEvent { get; }

    }
}

/*
 * Declares one stored object as seen through a dictionary entry. It has a name, a count, a parent
 * dictionary and parent value, display, lock and view flags and a level. Indexed and unindexed
 * typed getters and setters are provided, along with FromTart and ToTart transfers and a change
 * event.
 */
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLink.TartDBWrapper
{
    public interface ITartValue
    {
        TocDef TD { get; }

        TartCast TC { get; }

        string Name { get; }

        int Count { get; }

        int DisplayInd { get; }

        ITartDictionary ParentDic { get; }

        int IX { get; set; }

        bool DisplayChildren { get; set; }

        bool HasChildren { get; }

        ITartValue ParentValue { get; set; }

        void SetValue(int ind, object objVal);

        void SetValue(object objVal);

        string GetString();

        string GetString(int i);

        double GetDouble();

        double GetDouble(int i);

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

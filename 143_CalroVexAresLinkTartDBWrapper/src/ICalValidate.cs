/*
 * Defines numbered calibration state and mode codes and a validator contract. Init takes an
 * ISuperTartDB and a mode. The AddValidate overloads take a TocDef with a new float, int, uint or
 * float array value. CalState and CalCheckList expose a state code and a list of CalCheckItem
 * entries.
 */
using System.Collections.Generic;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLink.TartDBWrapper
{
    public enum CalStateTypes
    {
        Init = 0,

        PutSettings = 1,

        Serialize = 2,

        Done = 3,

        Timeout = 4,

        Error = 5,

        ValidateFail = 6,

        UnDefined = 7,
        CAL_STATE_NOT_ACTIVE = 8,
        CalOk = 9,
        CalStateNone = 10,
        GoodCal = 11,
        None = 12,
        DefaultState = 13,
        NotYetSaved = 14,
        idle = 15,
    }


    public enum CalModeTypes
    {
        /// <summary>
        /// Undefined is -1, so default(CalModeTypes), which is 0, reads as AresSave rather than
        /// Undefined; in the same way default(CalStateTypes) is Init.
        /// </summary>
        Undefined = -1,

        AresSave = 0,

        TriosSave = 1,

        AresToTriosSave = 2,

        TriosToAresSave = 3,

        ValidateAndSave = 4,
        ADC_DAC = 5,
        Arg2Dma = 6,
        CalModeBackupRestore = 7,
        CalModeOnline = 8,
        DMAInertiaPhase = 9,
        DMAPhase = 10,
        FilterCal = 11,
        Manual = 12,
        None = 13,
        OspPhaseCorrection = 14,
        UserPhase = 15,
        configMode = 16,
        ktInertiaPhaseDma = 17,
    }


    public interface ICalValidate
    {
        void Init(ISuperTartDB tartIn, CalModeTypes calModeIn);

        void AddValidate(TocDef td, float fltNew);

        void AddValidate(TocDef td, int intNew);

        void AddValidate(TocDef td, uint uIntNew);

        void AddValidate(TocDef td, float[] fltArrayNew);

        CalStateTypes CalState { get; }

        List<CalCheckItem> CalCheckList { get; }
    }

}

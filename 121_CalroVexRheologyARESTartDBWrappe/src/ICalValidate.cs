using System;
using System.Collections.Generic;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public enum CalStateTypes
    {
        Init,
        PutSettings,
        Serialize,
        Done,
        Timeout,
        Error,
        ValidateFail,
        UnDefined
    }

    public enum CalModeTypes
    {
        Undefined = -1,
        AresSave = 0,
        TriosSave,
        AresToTriosSave,
        TriosToAresSave,
        ValidateAndSave,
        ConfigDownload = 5,
        ConfigUpload = 6,
        InstrCalFile = 7,
        TrioCalFile = 8,
    }
   
        
    public interface ICalValidate
    {
        CalStateTypes CalState {get;}
        void AddValidate(TocDef td, float fltNew); 
        void AddValidate(TocDef td, float[] fltArrayNew);
        void AddValidate(TocDef td, Int32 intNew);
        void AddValidate(TocDef td, UInt32 uIntNew);
        void Init(ISuperTartDB tartIn, CalModeTypes calModeIn);
        List<CalCheckItem> CalCheckList {get;}

    }

}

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
        UnDefined,
        // Names the G3 TartUI calibration tabs use: a worker not yet run, and a validated save
        // (the worker ends in Done only when its checks matched and the save was acknowledged).
        INVALID = UnDefined,
        REQUIRED_DATA_EXISTS = Done,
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
        // Modes the G3 calibration file menu passes: loading a file puts all of the host's data
        // to the instrument, saving one first pulls the instrument's calibration data.
        AllData = TriosToAresSave,
        CalData = AresToTriosSave,
        // Modes the G3 A/D gain, orthogonal phase and spline phase calibration tabs pass: each adds
        // the values it pushed with AddValidate, so the worker checks them and then saves.
        TorqueTransducer = ValidateAndSave,
        OscPhase = ValidateAndSave,
        ePhaseCalibration = ValidateAndSave,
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

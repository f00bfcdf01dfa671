/*
 * Gives access to camera settings: ask whether a setting is supported, start or stop focusing on
 * it, get or set its double value, and hear about changes through SettingChanged.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentCamera
    {
        bool SupportsSetting(CameraSetting setting);
        void StartFocus(CameraSetting setting);
        void StopFocus(CameraSetting setting);
        double GetCameraSetting(CameraSetting setting);
        void SetCameraSetting(CameraSetting setting, double value);

        event EventHandler<CameraSettingChangedEventArgs> SettingChanged;
    }
}

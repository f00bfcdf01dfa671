/*
 * Event data carrying the CameraSetting whose change is reported; the setting is fixed at
 * construction.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class CameraSettingChangedEventArgs : EventArgs
    {
        public CameraSettingChangedEventArgs(CameraSetting setting)
        {
            Setting = setting;            
        }

        public CameraSetting Setting { get; private set; }
    }
}

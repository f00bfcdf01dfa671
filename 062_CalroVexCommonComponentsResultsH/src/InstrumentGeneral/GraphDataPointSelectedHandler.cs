/*
 * Declares the event-argument types for graph events, one carrying no data and one carrying the
 * changed camera setting.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class SelectedPointEventArgs : EventArgs
    {
        public SelectedPointEventArgs()
        {
        }
    }

    public class CameraSettingChangedEventArgs : EventArgs
    {
        public CameraSettingChangedEventArgs(CameraSetting setting)
        {
            Setting = setting;
        }

        public CameraSetting Setting { get; private set; }
    }
}

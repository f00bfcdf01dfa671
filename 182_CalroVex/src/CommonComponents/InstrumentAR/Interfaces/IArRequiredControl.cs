/*
 * Exposes instrument-wide status: oven state with an OvenStateChanged event, firmware version, UV
 * connection, RS232 and OSP accessory status, and the auto-trimmer's command and operating states.
 * The three Ignore properties are its only settable members.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArRequiredControl : IArControlBase
    {
        void StartRefresh();
        void StopRefresh();

        event EventHandler<OvenStateEventArgs> OvenStateChanged;

		OvenState OvenStatus { get; }

		int FirmwareVersion { get; }
		bool UvConnected { get; }
		bool IgnoreStartButton { get; set; }
		bool IgnoreSmartSwapMonitor { get; set; }
		bool IgnoreOvenCameraMonitor { get; set; }

		RS232Accessories RS232Accessory { get; }
		OspAccessoryStatus OspAccessoryStatus { get; }

		CommonComponents.InstrumentAR.AutoTrimmer.AutoTrimmer.CommandState AutoTrimmerCommandState { get; }
		CommonComponents.InstrumentAR.AutoTrimmer.AutoTrimmer.OperatingState AutoTrimmerOperatingState { get; }
		bool CanAutoTrim { get; }
	}
}

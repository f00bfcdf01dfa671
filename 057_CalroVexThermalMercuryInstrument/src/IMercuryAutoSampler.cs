using System;
using System.ComponentModel;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercuryAutoSampler : IMercuryNode, INotifyPropertyChanged
    {
        /// <summary>
        /// These describe the autosampler tray, the pan locations and the location a sample returns
        /// to.
        /// </summary>
        bool CanEditPanLocations { get; }
        int SampleReturnLocation { get; }
        int NumberTrayLocations { get; }

        /// <summary>
        /// Executes a tray unload procedure.
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <param name="closeLid"></param>
        /// <returns></returns>
        /// <remarks>NOTE: closeLid option intended to be used for "emergency" recovery collection of samples while offline. - 1/16/2014</remarks>
        bool UnloadSample(Action<bool> onCompletion = null, bool closeLid = true);
        /// <summary>
        /// The result reports whether the command was issued. The outcome arrives later through
        /// onCompletion.
        /// </summary>
        bool LoadSample(int location, Action<bool> onCompletion = null);
        bool Reset(Action<bool> onCompletion);

        /// <summary>
        /// True if there is a tray in the instrument to unload.  It may or may not have a pan.  This is for the case of nothing in the tray but the Hallmarks.
        /// </summary>
        bool TrayPresent { get; }
        /// <summary>
        /// Gets whether or not the autosampler is currently unlocked for use.
        /// </summary>
        /// <remarks>
        /// Software projects may need to reflect commanded state of the IsAvailable property to detect the
        /// edge transition to dispatch actions or notify events when a true state is actually entered.
        /// Property is backed by a non NotifyPropertyChanged field, up to implementors to raise the PropertyChangedEvent.
        /// </remarks>
        bool IsAvailable { get; }
        /// <summary>
        /// In some situations (for the soft release and for instances when ignore door error is desired).
        /// Raise the property changed event anyway.
        /// </summary>
        void RaiseIsAvailable();
        /// <summary>
        /// Commands the autosampler to unlock or disable operations. This can be commanded based on UI actions to
        /// toggle the service drawer open/protect state (or similar).
        /// </summary>
        /// <remarks>Has no relation to the IsAvailable mode, but could. Reads the IsAvailable if the command isn't actualized.
        /// Call IsAvailable instead to capture that the command was ignored due to some instrument state.
        /// </remarks>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Flag that allows override of IsAvailable set by the instrument.
        /// Was introduced to allow use of autosampler service mode.
        /// </summary>
        bool OverrideIsAvailable { get; set; }
        /// <summary>
        /// True while the autosampler is moving.
        /// </summary>
        bool IsInMotion { get; }
        /// <summary>
        /// This prop is set to true when the autosampler detects missing pan from sample position in various peripheral states.
        /// This prop usually gets cleared from IsAvailable = 1 state or when TrayPresent = 0, occasionally.
        /// </summary>
        bool IsPanErrorActive { get; set; }
    }
}

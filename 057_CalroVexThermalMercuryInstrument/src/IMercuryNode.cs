#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.MercuryDeviceSupport;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// A Node represents a physically separate piece of the Mercury.  These are
    /// somewhat analogous to Daughter boards, or pieces of equipment daisy-chained
    /// together, though not necessarily on a common chassis, which make up the composite
    /// instrument. 
    /// </summary>
    public interface IMercuryNode : IMercuryNodeBase, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// The most recent heartbeat received from this node. 
        /// </summary>
        IMercuryHeartbeat Heartbeat { get; }

        /// <summary>
        /// This event is thrown anytime the node goes on or off line. 
        /// </summary>
        event EventHandler<bool> Online;

        /// <summary>
        /// This event is thrown anytime a new mode (diagnostic, calibration, etc.)
        /// is detected. 
        /// </summary>
        event EventHandler ModeChanged;

        /// <summary>
        /// This event is thrown anytime a debug message, critical error, major error,
        /// minor error, or user message state changes. 
        /// </summary>
        event EventHandler ActiveErrorsChanged;



        /// <summary>
        /// Indicates if the corresponding subsystem is present in a fully featured
        /// Mercury. 
        /// </summary>
        bool IsPresent { get; }

        /// <summary>
        /// Set while new firmware is being put on this node.
        /// </summary>
        bool IsUpgrading { get; set; }

        bool HasActiveErrors { get; }

        /// <summary>
        /// True when an experiment cannot run without this node.
        /// </summary>
        bool RequiredForExperiment { get; }

    /// <summary>
    /// An optional node can be missing without stopping a run.
    /// </summary>
    bool Optional { get; }
        #endregion Properties

        #region Methods

        // a helper method to allow views to expose properties to their viewmodels via this interface
        void RaisePropertyChanged([CallerMemberName] String propertyName = "");

        /// <summary>
        /// The stored calibration of this type, if one is held in Calibrations.
        /// </summary>
        IMercuryCalibrationBinaryReadableWritable GetCalibration(CalibrationTypes type);

        /// <summary>
        /// Sends the calibration to the node. The callback gets whether it worked.
        /// </summary>
        bool SetCalibration(IMercuryCalibrationBinaryReadableWritable calibrationData, Action<bool> onCompletion = null);

        bool UnsetCalibration(CalibrationTypes type, Action<bool> onCompletion = null);

        /// <summary>
        /// Sends several calibrations in one go.
        /// </summary>
        bool SetCalibrations(List<IMercuryCalibrationBinaryReadableWritable> calibrationDataList, Action<bool> onCompletion = null);

        Dictionary<CalibrationTypes, IMercuryCalibrationBinaryReadableWritable> Calibrations { get; }

        /// <summary>
        /// Sets the node up after connecting.
        /// </summary>
        void Init();

        /// <summary>
        /// Puts these firmware bytes on the node. When manifestVersion is given, it is used to
        /// check the version. The callback gets the upgrade status.
        /// </summary>
        MercuryNodeUpgradeStatus Upgrade(List<byte> withBytes, IMercuryNodeVersion manifestVersion = null, Action<IMercuryNode, MercuryNodeUpgradeStatus> onCompletion = null);

        /// <summary>
        /// Checks the bytes before an upgrade. Returns the status, the upgrade type and the version
        /// found in the bytes.
        /// </summary>
        bool VerifyUpgrade(List<byte> withBytes, IMercuryNodeVersion manifestVersion, out MercuryNodeUpgradeStatus status, out MercuryNodeUpgradeType type, out IMercuryNodeVersion binVersion);

        /// <summary>
        /// Asks the node for a new heartbeat.
        /// </summary>
        bool RequestHeartbeatStatus(Action<bool> action = null);

        /// <summary>
        /// Request the versioning for this module
        /// </summary>
        void RequestVersion(Action<bool> onCompletion = null);

        #endregion Methods
        #region Heartbeat and Command response Handling

        /// <summary>
        /// Called in response to a heart-beat request/response.
        /// </summary>
        /// <param name="heartbeat"></param>
        void HeartbeatReceived(IMercuryHeartbeat heartbeat);

        /// <summary>
        /// Called in response to a command. 
        /// </summary>
        /// <param name="ic"></param>
        void CommandFinished(InstrumentCommand ic);

        /// <summary>
        /// Called in response to to a status message. 
        /// </summary>
        /// <param name="status"></param>
        void StatusReceived(IMercuryStatus status);
        #endregion

        #region Node Specific States
        // the following states are for uses that are common to most nodes.  They are not
        // specific to any particular kind of node.
        bool IsDiagMode { get; }

        /// <summary>
        /// Taken from the heartbeat mode bits. The node states follow the latest heartbeat.
        /// </summary>
        bool IsCriticalErrorActive { get; }
        bool IsMajorErrorActive { get; }
        bool IsMinorErrorActive { get; }

        bool IsReadyForExperiment { get; }
        bool IsExperimentActive { get; }
        #endregion

        /// <summary>
        /// Errors the node currently reports.
        /// </summary>
        List<CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercurySyslogNotificationStatus> Errors { get; }

        string LocalizedName { get; }

        /// <summary>
        /// When true, a sequence goes on after this node reports an error.
        /// </summary>
        bool ContinueSequenceOnError { get; }

    }

}

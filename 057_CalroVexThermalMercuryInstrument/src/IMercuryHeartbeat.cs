#region using

using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

#endregion



namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Information on the current state of an Mercury node.
    /// </summary>
    public interface IMercuryHeartbeat : ICloneable, IDeepCopyableFrom
    {
        /// <summary>
        /// What kind of Mercury Node this is.
        /// </summary>
        MercuryNodeRole Role { get; }



        /// <summary>
        /// Indicates if the Node is responsive or not. 
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Critical, Major or Minor erros that are active. 
        /// </summary>
        bool HasActiveErrors { get; }

        /// <summary>
        /// The Node is in Diagnostic Mode. 
        /// </summary>
        bool IsDiagMode { get; }

        /// <summary>
        /// A critical error is active. 
        /// </summary>
        bool IsCriticalErrorActive { get; }

        /// <summary>
        /// A major error is active. 
        /// </summary>
        bool IsMajorErrorActive { get; }

        /// <summary>
        /// A minor error is active. 
        /// </summary>
        bool IsMinorErrorActive { get; }



        /// <summary>
        /// An experiment is underway. 
        /// </summary>
        bool IsExperimentActive { get; }

        /// <summary>
        /// Calibration mode is active. 
        /// </summary>
        bool IsCalibrationMode { get; }

        /// <summary>
        /// The Mercury is capable of running an experiment but is not currently
        /// engaged in one. 
        /// </summary>
        bool IsReadyForExperiment { get; }

        /// <summary>
        /// The Node is operating out of the built-in boot loader.
        /// </summary>
        bool IsBootLoader { get; }

        /// <summary>
        /// A user message has been posted. 
        /// </summary>
        bool IsUserMsgActive { get; }

        /// <summary>
        /// A debug message has been posted. 
        /// </summary>
        bool IsDbgMsgActive { get; }


        /// <summary>
        /// Raw status words from the heartbeat. The bool flags above are bits of these. For
        /// example, a ModeStatus of 0x22 means a major error is active and the node is ready for an
        /// experiment.
        /// </summary>
        ushort BootStatus { get; }
        ushort ModeStatus { get; }
        ushort ActiveMsgStatus { get; }
        /// <summary>
        /// Reserved heartbeat words. They are kept so the message layout stays the same.
        /// </summary>
        ushort Reserved2 { get; }
        ushort Reserved3 { get; }
        ushort Reserved4 { get; }
        ushort Reserved5 { get; }
        ushort Reserved6 { get; }
    }
}

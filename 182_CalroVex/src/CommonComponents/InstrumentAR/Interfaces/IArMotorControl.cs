/*
 * Foreground motor control. It raises events when the spindle lock changes and when a motor
 * command is sent, exposes torque, velocity and displacement, and runs MotorControlCommand values
 * with or without an accompanying number.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArMotorControl : IArControlBase
    {
        event EventHandler SpindleLockedChanged;
        event EventHandler MotorCommandSent;

        void StartRefresh();
        void StopRefresh();

        bool SpindleLocked { get; set; }

        double CurrentTorque { get; }
        double CurrentVelocity { get; }
        double CurrentDisplacement { get; }

        void DoCommand(MotorControlCommand command);
        void DoCommand(MotorControlCommand command, double value);

        void ForceUpdate();
    }
}

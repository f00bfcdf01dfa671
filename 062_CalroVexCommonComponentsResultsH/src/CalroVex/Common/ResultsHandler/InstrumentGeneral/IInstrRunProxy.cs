using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.Units;

namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// A separate interface, so only instruments that offer it implement it. Callers test for it
    /// with a type check.
    /// </summary>
    public interface IInstrumentSupportsConnectedBalance
    {
        /// <summary>
        /// true if connected balance is supported by the instrument.
        /// 
        /// A value of true, made be overriden by instrument options
        /// </summary>
        bool IsConnectedBalanceSupported { get; }

    }
    /// <summary>
    /// Per the docs below, most commands return true when the command was sent, not when the
    /// instrument has finished it.
    /// </summary>
    public interface IInstrRunProxy
    {
        /// <summary>
        /// Used to executed the reset function, so that all the function tests thru the reset button
        /// </summary>
        /// <returns></returns>
        bool Reset();
        /// <summary>
        /// true if the instrument is online, (returns true even connected to sample emulator).
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Attempts to equilibrate the instrument within a given time period in seconds. 
        /// </summary>
        /// <param name="waitTime">The desired equilibration time for the instrument to equilibrate, 
        /// in seconds
        /// </param>
        /// <returns>true if the command was sent, false if it was not sent
        /// </returns>
        bool Equilibrate(double waitTime);
        /// <summary>
        /// The unit-aware overload. The single-argument Equilibrate takes seconds.
        /// </summary>
        bool Equilibrate(double waitTime, TimeUnits timeUnits);

        /// <summary>
        /// Sets "soak" soak waitTime (s) but not returning.
        /// </summary>
        /// <param name="waitTime"></param>
        void Soak(double waitTime);
        /// <summary>
        /// The unit-aware overload. The single-argument Soak takes seconds, and neither overload
        /// reports a result.
        /// </summary>
        void Soak(double waitTime, TimeUnits timeUnits);

        /// <summary>
        /// Sets the iso temp set point.
        /// </summary>
        /// <param name="tempCmd">temperature command goes to whatever is the last set of set points in
        /// a ramp or isothermal segment.
        /// </param>
        /// <param name="tempUnits"></param>
        bool SetIsoTemp(double tempCmd, TemperatureUnits tempUnits);

        /// <summary>
        /// Set heater to desired temp and turn off all motion
        /// </summary>
        /// <param name="temperature">in and out units should be the same.</param>
        /// <param name="units">temperature units</param>
        bool SetStandbyTemperature(double temperature, TemperatureUnits units);

        /// <summary>
        /// Attempts to save the instrument's mecahnical settings.
        /// </summary>
        /// <param name="fileName">The file into which to save the settings.</param>
        /// <returns>true if the settings were saved, false otherwise</returns>
        bool SaveInstrumentSettings(string fileName);

        /// <summary>
        /// Attempts to load the instrument's mechanical settings from the file passed as the parameter.
        /// </summary>
        /// <param name="fileName">The file from which to load the settings.</param>
        /// <returns>true if the settings were loaded, false otherwise.</returns>
        bool LoadInstrumentSettings(string fileName);

        /// <summary>
        /// Returns object, so callers cast to the form type they expect for that name.
        /// </summary>
        object GetCalibrationForm(string calFormName);


        /// <summary>
        /// Gets the signals the instrument supports.
        /// </summary>
        List<string> SignalSet { get;}

        /// <summary>
        /// Tares the transducer.
        /// </summary>
        /// <param name="tareFlag"></param>
        /// <returns></returns>
        bool TareTransducer(bool tareFlag);
        /// <summary>
        /// Need this to finish the applying of an ext
        /// </summary>
        /// <param name="isTension"></param>
        /// <param name="force"></param>
        /// <param name="window"></param>
        /// <param name="maxDistDown"></param>
        /// <param name="maxDistUp"></param>
        /// <param name="setInitial"></param>
        /// <param name="returnToWindow"></param>
        /// <returns></returns>
        bool GapAutoTension(bool isTension, double force, double window, double maxDistDown, double maxDistUp,
            bool setInitial, bool returnToWindow);
        // preserve units
        bool GapAutoTension(bool isTension, double force, double window, ForceUnits forceUnits, double maxDistDown, double maxDistUp,
            GapUnits gapUnits, bool setInitial, bool returnToWindow);


        bool MotorTareDisplacement();

        /// <summary>
        /// This is the Gap control portion of the autotension command.
        /// 
        /// Can use this to retract the fixture, for instance, or to move to
        /// two pre-defined positions.
        /// </summary>
        /// <param name="gapCmd"></param>
        /// <returns></returns>
        bool GapCommand(GapCmdType gapCmd);


        bool GapZero();

        bool GapTare();
        // preserve experiment units
        bool GapSet(double gapCmd, GapUnits gapUnits);
        /// <summary>
        /// These three take no unit arguments, unlike GapSet and GapHoldForce. Callers must already
        /// use the units the implementation expects.
        /// </summary>
        bool GapMoveRate(double rateCmd, double time, double forceLimit);
        bool GapMoveForce(double forceCmd, double time, double maxRate);
        bool GapHoldForce(double forceCmd, ForceUnits forceUnits);
        bool GapStop();

        bool SetTransducerMode(TransducerMode mode);

        bool SetTranducerRange(TransducerRange range);
        bool SetTransducerRange(TransducerRange range);

        double StressConstant { get; }
        double StrainConstant { get; }

        /// <summary>
        /// Returns the current or end state of the instrument.  If the instrument is unable to report
        /// a valid state, returns MotorUnavailable.  It is not a good idea to call this multiple times
        /// unless you reasonably expect that the state of the motor may have changed.
        /// </summary>
        MotorCmdMode MotorStatus { get; }


        /// <summary>
        /// Fully qualified because this RunState type lives in the CommonComponents namespace, not
        /// this file's namespace.
        /// </summary>
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RunState InstrumentRunState { get; }

        /// <summary>
        /// The same state as text, for display.
        /// </summary>
        string InstrumentRunStateString { get; }
        

        // motor cmds
        //
        bool TareDisplacement();
        /// <summary>
        /// Stops the instrument and releases the servos from the current run state.
        /// </summary>
        /// <param name="lockMotor"></param>
        /// <returns></returns>
        bool MotorStop(bool lockMotor);
        // preserve units (strain and displacement)
        bool MotorGotoStrain(double positionCmd, DisplacementUnits displUnits);
        /// <summary>
        /// MotorGotoPosition and MotorStepPosition take no units. Use the strain overloads when the
        /// experiment units must be preserved.
        /// </summary>
        bool MotorGotoPosition(double positionCmd);

        bool MotorStepPosition(double positionCmd);
        // preserve units (strain and displacement)
        bool MotorStepStrain(double strainCmd, DisplacementUnits displUnits);
        bool MotorStepTorque(double torqueCmd);
        // preserve units (creep)
        bool MotorStepStress(double stressCmd, CreepUnits creepUnits);
        //Description:  User step rate mode.
        // Parameters:  rate - velocity in meter/sec
        bool MotorStepRate(double rateCmd);
        // preserve units (angular velocity)
        bool MotorStepShearRate(double rateCmd, AngularVelocityUnits rateUnits);


        // preserve units (frequency and displacement)
        bool MotorOscDisplacement(double frequency, double displacement);
        /// <summary>
        /// The only oscillation command that carries units for both frequency and amplitude.
        /// </summary>
        bool MotorOscStrain(double frequency, FrequencyUnits freqUnits, double strain, DisplacementUnits displUnits);
        bool MotorOscTorque(double frequency, double torque);

        // preserve units
        bool MotorOscStress(double frequency, double stress);


        //user motor cmds
        //Description:  Moves passed the hardware limit to the home position. If home position
        //            is unknown, move to the system limit then move to an absolute position
        //            calibrated in calibration.cal as TS_HOME_POSITION_ABS
        bool MotorGotoHomePostion();
        // Description:  Moves passed the hardware limit to the alignment position. If alignment position
        //            is unknown, it is the same as going to the home position, move to the system limit 
        //            then move to an absolute position
        //            calibrated in calibration.cal as TS_ALIGN_POSITION_ABS
        bool MotorGotoAlignmentPosition();

        /// <summary>
        /// The full form takes limits and option flags. The short form below leaves sensitivity as
        /// NaN when omitted.
        /// </summary>
        bool SetAutoTension(double force, double sensitivity, double maxUp, double maxDown, int options);
        bool SetAutoTension(double force, double sensitivity = Double.NaN);


        /// <summary>
        /// SupportsSmartSwap reports whether the feature exists. SmartSwapEnabled and SetSmartSwap
        /// change its state.
        /// </summary>
        bool SmartSwapEnabled { get; set; }
        bool SupportsSmartSwap { get; }
        bool SetSmartSwap(bool bEnable);

        /// <summary>
        /// The on/off pairs below each return a bool of their own, so each command succeeds or
        /// fails on its own.
        /// </summary>
        bool SetCoolerOn();

        bool SetCoolerOff();

        bool EventOneOn();

        bool EventOneOff();

        bool EventTwoOn();

        bool EventTwoOff();

        /// <summary>
        /// turns on the air for the air cool accessory
        /// </summary>
        /// <returns></returns>
        bool AirCoolOn();
        /// <summary>
        /// turns off the air for the air cool accessory
        /// </summary>
        /// <returns></returns>
        bool AirCoolOff();

        /// <summary>
        /// issues the command to open the lid
        /// </summary>
        /// <returns></returns>
        bool OpenLid();

        /// <summary>
        /// issues the command to close the lid
        /// </summary>
        /// <returns></returns>
        bool CloseLid();

        /// <summary>
        /// resets the autosampler
        /// </summary>
        /// <returns></returns>
        bool AutosamplerReset();
        
        //returns the current AS sample back to it's place
        bool UnloadSample();

        //returns the current AS reference back to it's place
        bool UnloadReference();


        /// <summary>
        /// IInstrControlProxy declares limits_proxy as well. An implementation of both supplies
        /// each declaration separately.
        /// </summary>
        IInstrControlLimits limits_proxy { get; }


    }
}

/*
 * Drives a DSC autosampler: it moves sample and reference pans, parks and resets the arm, works
 * the lid and keeps the autosampler's calibration points in step with the instrument. The
 * constructor registers the commands and statuses with the instrument, and Init then reads the
 * stored calibrations on a background task between StartInit and EndInit. Incoming statuses reach
 * StatusReceived, which caches them, updates the lid and reference return location, and re-reads
 * the user calibration when the active-calibration action reports back. Pan moves, parking and
 * resets send motion commands and record where the arm should now be in _lastKnownArmPosition,
 * which LastKnownArmPosition combines with motion, home-sensor and lid state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
   #region Types
   /// <summary>
   /// DSC AutoSampler.
   /// </summary>
   public class DSCASNode : MercuryAutoSamplerNode, IDSCAutoSampler
   {
      #region Constants
      /// <summary>
      /// X-axis target that ParkArm sends when parking the arm on the tray side instead of homing
      /// X.
      /// </summary>
      public const uint ParkTraySideXLocation = 9;
      #endregion Constants

      #region Fields
      /// <summary>
      /// Arm position recorded by the move, park and reset paths; LastKnownArmPosition uses it
      /// unless the arm is in motion, and falls back to sensors and lid state only when it equals
      /// Unknown.
      /// </summary>
      protected AutosamplerArmPosition _lastKnownArmPosition;
      /// <summary>
      /// Cached from the instrument by Init, by StatusReceived and after a calibration write;
      /// written only through the private property setter so listeners are notified.
      /// </summary>
      private AutoSamplerPositionData _userCalibrationPoints;
      private DscMultiSampleAutoSamplerPositionData _userMultiSampleCalibrationPoints;
      private DscASExtendedStatus _extendedStatus;
      private MercuryASStatus _asStatus;
      private DscASamplerServiceStatus _serviceStatus;

      /// <summary>
      /// Tray location used for the reference pan: LoadReference moves a pan to it and
      /// UnloadReference moves a pan from it.
      /// </summary>
      private int _referenceLocation = 501;
      #endregion

      #region Constructor
      /// <summary>
      /// Every command and status the node sends or expects is registered here, before any Init or
      /// status traffic. The action status added with id 0x01012012 is the one StatusReceived
      /// watches to know that a new active calibration should be re-read.
      /// </summary>
      public DSCASNode(IMercuryInstrument instrument) : base(instrument)
      {
         Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.DoInstrumentTest, "DSCCmdASGripperGoToPositionAction", new DSCCmdASGripperGoToPositionAction(), null, 0x01012003, ConnectAs.Administrator, 10000));
         Instrument.AddCommandDefinition(new MercuryAutoSamplerSetStoredCalibrations());
         Instrument.AddCommandDefinition(new MercuryAutoSamplerSetActiveCalFlash());
         Instrument.AddCommandDefinition(new MercuryAutoSamplerGetStoredCalibrations(), new MercuryAutoSamplerGetStoredCalibrationsResponse());
         Instrument.AddCommandDefinition(new DscMultiSampleAutoSamplerGetStoredCalibrations(), new DscMultiSampleAutoSamplerGetStoredCalibrationsResponse());
         Instrument.AddCommandDefinition(new DscAutoSamplerGetServiceStatus(), new DscAutoSamplerGetServiceStatusResponse());
         Instrument.AddCommandDefinition(new DscMultiSampleAutoSamplerSetStoredCalibrations());
         Instrument.AddCommandDefinition(new DscMultiSamplePlatformSetCalToCurrentLocation());
         Instrument.AddCommandDefinition(new DscAutoSamplerGetGripperClosedOffsetsCommand(), new DscAutoSamplerGetGripperClosedOffsetsResponse());
         Instrument.AddCommandDefinition(new DscAutoSamplerSetGripperClosedOffsetCommand());
         Instrument.AddCommandDefinition(new DscAutoSamplerSetGripperClosedOffsetDefaultCommand());
         Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x01012012, "DscAutoSamplerSetActiveCalFlash"));
         Instrument.AddStatusDefinition(this, new DscASamplerServiceStatus());
      }
      #endregion

      #region Initialization
      /// <summary>
      /// Perform initialization that depends on connectivity with the instrument.
      /// </summary>
      public override void Init()
      {
         // StartInit is paired with the EndInit call at the end of the background task below, so
         // initialization counts as finished only after both calibration reads have been tried.
         StartInit();

         // Do anything else that could cause an exception last 
         // since there is a timeout set when the base Init 
         // finishes and will cause an assert when running 
         // outside the debugger. 

         base.Init();

         // The calibration reads run on a separate task so Init returns without waiting on the
         // instrument; each read is independent, and a failed read leaves that property unchanged
         // while the other is still tried.
         System.Threading.Tasks.Task.Factory.StartNew(() =>
                  {
                     InstrumentCommand cmd;

                     cmd = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations());
                     if (cmd.Result == InstrumentCommandResult.Success)
                     {
                        MercuryAutoSamplerGetStoredCalibrationsResponse response = cmd.Response as
                                                                                   MercuryAutoSamplerGetStoredCalibrationsResponse;
                        UserCalibrationPoints = response.CalibrationPoints;
                     }

                     cmd = Instrument.SendCommand(new DscMultiSampleAutoSamplerGetStoredCalibrations());
                     if (cmd.Result == InstrumentCommandResult.Success)
                     {
                        DscMultiSampleAutoSamplerGetStoredCalibrationsResponse response = cmd.Response as
                                                                                          DscMultiSampleAutoSamplerGetStoredCalibrationsResponse;
                        UserMultiSampleCalibrationPoints = response.CalibrationPoints;
                     }

                     EndInit();
                  });
      }
      #endregion

      #region Public Properties

      /// <summary>
      /// Reported as optional, so the instrument can be used without the autosampler.
      /// </summary>
      public override bool Optional
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Fixed count of tray locations this autosampler exposes.
      /// </summary>
      public override int NumberTrayLocations
      {
         get
         {
            return 54;
         }
      }

      /// <summary>
      /// The DSC100 is slightly different so this method is overriden in the DSC100 to set its own properties
      /// </summary>
      /// <param name="status"></param>
      protected virtual void SetSingleDSCASStatusProperties(MercuryASStatus status)
      {
         // Writes the field directly rather than through LidStatus, so a lid state reported by the
         // instrument is mirrored without sending a move-lid command back. LastKnownArmPosition is
         // also raised because its fallback reads the lid state.
         if(_lidStatus != status.LidStatus)
         {
            _lidStatus = status.LidStatus;
            RaisePropertyChanged(nameof(LidStatus));
            RaisePropertyChanged(nameof(LastKnownArmPosition));
         }

         // The status carries the location that the reference pan goes back to; UnloadReference
         // uses it, and zero there means no move is made.
         if (ReferenceReturnLocation != (int)status.ReferenceReturnLocation)
         {
            ReferenceReturnLocation = (int)status.ReferenceReturnLocation;
            RaisePropertyChanged(nameof(ReferenceReturnLocation));
         }
      }

      /// <summary>
      /// Each status type is checked with its own test rather than else-if, after the base class
      /// has handled the status, so one object matching several types updates each cache.
      /// </summary>
      public override void StatusReceived(IMercuryStatus status)
      {
         base.StatusReceived(status);

         if (status is MercuryASStatus)
         {
            AsStatus = status as MercuryASStatus;
            SetSingleDSCASStatusProperties(AsStatus);
         }

         if (status is DscASExtendedStatus)
         {
            ExtendedStatus = status as DscASExtendedStatus;
         }

         if (status is DscASamplerServiceStatus)
         {
            ServiceStatus = status as DscASamplerServiceStatus;
            // A service status carries motor home-sensor data, which
            // AreAutosamplerXyzHomeSensorsActive reads, so the derived arm position may have
            // changed.
            RaisePropertyChanged(nameof(LastKnownArmPosition));
         }

         // Matches the action status registered in the constructor; once it arrives the user
         // calibration on the instrument may have changed, so it is read again here synchronously
         // on the status thread.
         if (status is MercuryActionStatus && (status as MercuryActionStatus).Command.Id == 0x01012012)
         {
            InstrumentCommand cmd = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations());

            if (cmd.Result != InstrumentCommandResult.Success)
            {
               // On a failed read the previously cached points stay in place.
               return;
            }

            MercuryAutoSamplerGetStoredCalibrationsResponse response = cmd.Response as MercuryAutoSamplerGetStoredCalibrationsResponse;
            UserCalibrationPoints = response.CalibrationPoints;
         }
      }

      public override bool ContinueSequenceOnError
      {
         get
         {
            // Taken from bit 3 of the heartbeat's Reserved3 byte: a value of 0x0C gives true, 0x04
            // gives false.
            return ((Heartbeat.Reserved3 & 8) == 8);
         }
      }

      /// <summary>
      /// Starts as closed until a status or a caller sets it.
      /// </summary>
      protected MercuryMoveLidState _lidStatus = MercuryMoveLidState.Close;
      public MercuryMoveLidState LidStatus
      {
         get
         {
            return _lidStatus;
         }
         set
         {
            // The new value is shown at once and the move-lid command is sent on a background
            // task, so setting the property does not block on the lid moving. Setting the same
            // value again sends nothing.
            if (_lidStatus != value)
            {
               MercuryMoveLidState oldValue = _lidStatus;
               _lidStatus = value;
               RaisePropertyChanged(nameof(LidStatus));

               Task.Factory.StartNew(() =>
                  {
                     Instrument.Log.Debug(value.ToString() + " Lid sent to Instrument");

                     var cmd = new MercuryCmdASMoveLidAction
                     {
                        MoveLid = value
                     };

                     if (Instrument.SendCommand(cmd).Result != InstrumentCommandResult.Success)
                     {
                        // When the instrument rejects the move, the field goes back to the value
                        // held before the change and listeners are told again; the field is
                        // written directly so no second command is sent.
                        _lidStatus = oldValue;
                        RaisePropertyChanged(nameof(LidStatus));
                     }
                  });
            }
         }
      }

      public AutoSamplerPositionData UserCalibrationPoints
      {
         get
         {
            return _userCalibrationPoints;
         }
         private set
         {
            _userCalibrationPoints = value;

            Instrument.Log.Debug("AutoSampler User Calibration Points refreshed");
            RaisePropertyChanged(nameof(UserCalibrationPoints));
         }
      }

      /// <summary>
      /// Reads the factory calibration set from the instrument and writes it over the user
      /// calibration. Returns false without changing anything when the factory read fails;
      /// otherwise the result is that of ApplyCalPointsToUserCalibration.
      /// </summary>
      public bool ApplyMfgDefaultsToUserCalibration()
      {
         AutoSamplerPositionData mfgCalibrationPoints;
         InstrumentCommand cmdResult = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations { SelectedCalSet = CalibrationSet.FactoryCalibration });

         if (cmdResult.Result == InstrumentCommandResult.Success)
         {
            mfgCalibrationPoints = (cmdResult.Response as MercuryAutoSamplerGetStoredCalibrationsResponse).CalibrationPoints;
         }
         else
         {
            Instrument.Log.Debug("Failed to get the Mfg defaults from the instruments: " + cmdResult.Result.ToString(), true);
            return false;
         }

         //apply the mfg values to the user calibration
         return ApplyCalPointsToUserCalibration(mfgCalibrationPoints);
      }

      /// <summary>
      /// Three steps in order: store the points as the user calibration, make the user calibration
      /// the active one, then re-read it into UserCalibrationPoints. A failure in either of the
      /// first two steps returns false and stops there. The final refresh does not affect the
      /// result, so true can come back with the cache still holding the old points.
      /// </summary>
      public bool ApplyCalPointsToUserCalibration(AutoSamplerPositionData points)
      {
         InstrumentCommand cmdResult = Instrument.SendCommand(
             new MercuryAutoSamplerSetStoredCalibrations { Destination = CalibrationSet.UserCalibration, CalibrationPoints = points });
         if (cmdResult.Result != InstrumentCommandResult.Success)
         {
            Instrument.Log.Debug("Failed to set the Mfg defaults to the instrument: " + cmdResult.Result.ToString(), true);
            return false;
         }

         cmdResult = Instrument.SendCommand(
            new MercuryAutoSamplerSetActiveCalFlash { Destination = CalibrationSet.UserCalibration });

         if (cmdResult.Result != InstrumentCommandResult.Success)
         {
            Instrument.Log.Debug("Failed to set the Mfg defaults to the instruments: " + cmdResult.Result.ToString(), true);
            return false;
         }

         Instrument.Log.Debug("Successfully applied the Mfg defaults to the Auto Sampler's user calibration");

         //refresh the user calibration points:
         cmdResult = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations());
         if (cmdResult.Result == InstrumentCommandResult.Success)
         {
            MercuryAutoSamplerGetStoredCalibrationsResponse response = cmdResult.Response as MercuryAutoSamplerGetStoredCalibrationsResponse;
            UserCalibrationPoints = response.CalibrationPoints;
         }

         return true;
      }

      /// <summary>
      /// Set from each autosampler status in SetSingleDSCASStatusProperties; derived classes may
      /// also set it.
      /// </summary>
      public int ReferenceReturnLocation { get; protected set; }

      public DscMultiSampleAutoSamplerPositionData UserMultiSampleCalibrationPoints
      {
         get
         {
            return _userMultiSampleCalibrationPoints;
         }
         private set
         {
            _userMultiSampleCalibrationPoints = value;

            Instrument.Log.Debug("AutoSampler User MultiSample Calibration Points refreshed");
            RaisePropertyChanged(nameof(UserMultiSampleCalibrationPoints));
         }
      }

      public DscASExtendedStatus ExtendedStatus
      {
         get
         {
            return _extendedStatus;
         }
         private set
         {
            _extendedStatus = value;
            RaisePropertyChanged(nameof(ExtendedStatus));
         }
      }

      public MercuryASStatus AsStatus
      {
         get
         {
            return _asStatus;
         }
         private set
         {
            _asStatus = value;
            RaisePropertyChanged(nameof(AsStatus));
         }
      }

      /// <summary>
      /// Public setter unlike the other status caches; each assignment raises a change notice even
      /// if the same object is set again.
      /// </summary>
      public DscASamplerServiceStatus ServiceStatus
      {
         get
         {
            return _serviceStatus;
         }
         set
         {
            _serviceStatus = value;
            RaisePropertyChanged(nameof(ServiceStatus));
         }
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// Moves the reference pan from the reference location back to ReferenceReturnLocation. The
      /// work and onCompletion are handed to StartNew from the base class, and its result is what
      /// this method returns.
      /// </summary>
      public virtual bool UnloadReference(Action<bool> onCompletion = null, bool closeLid = true)
      {
         return StartNew(() =>
         {
            // A return location of zero counts as nothing to unload: no pan move is sent, the lid
            // is still closed when requested, and the result is success.
            if (ReferenceReturnLocation == 0)
            {
               if (closeLid)
               {
                  LidStatus = MercuryMoveLidState.Close;
               }

               return true;
            }

            Instrument.Log.Debug("Unload Reference Pan sent to Instrument");
            InstrumentCommand cmdResult = Instrument.SendCommand(new MercuryCmdASMovePanAction
            {
               FromLocation = _referenceLocation,
               ToLocation = ReferenceReturnLocation,
               PanType = MercuryPanTypesEnum.Sample,
            });

            if (cmdResult.Result == InstrumentCommandResult.Success)
            {
               // After a successful unload the arm is recorded as over the tray; on failure the
               // recorded position is left as it was.
               _lastKnownArmPosition = AutosamplerArmPosition.OverTray;

               if (closeLid)
               {
                  LidStatus = MercuryMoveLidState.Close;
               }
            }
            else
            {
               Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmdResult.Result.ToString());
            }

            return cmdResult.Result == InstrumentCommandResult.Success;
         },
            onCompletion);
      }

      /// <summary>
      /// Moves a pan from the given tray location to the reference location, then closes the lid.
      /// The lid is closed only when the move succeeds; closeLid is not offered here, unlike the
      /// unload methods.
      /// </summary>
      public virtual bool LoadReference(int location, Action<bool> onCompletion = null)
      {
         return StartNew(() =>
         {
            Instrument.Log.Debug("Load Reference Pan sent to Instrument");
            InstrumentCommand cmdResult = Instrument.SendCommand(new MercuryCmdASMovePanAction
            {
               FromLocation = location,
               ToLocation = _referenceLocation,
               PanType = MercuryPanTypesEnum.Sample
            });

            if (cmdResult.Result == InstrumentCommandResult.Success)
            {
               _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
               // Assigning the property sends the close-lid command on its own task, so the
               // returned result covers only the pan move, not the lid.
               LidStatus = MercuryMoveLidState.Close;
            }
            else
            {
               Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmdResult.Result.ToString());
            }

            return cmdResult.Result == InstrumentCommandResult.Success;
         },
            onCompletion);
      }

      /// <summary>
      /// Same sequence as LoadReference, but the destination is location 500, the location
      /// UnloadSample later moves the pan back from.
      /// </summary>
      public override bool LoadSample(int location, Action<bool> onCompletion = null)
      {
         return StartNew(() =>
         {
            Instrument.Log.Debug("Load Sample Pan sent to Instrument");
            InstrumentCommand cmdResult = Instrument.SendCommand(new MercuryCmdASMovePanAction
            {
               FromLocation = location,
               ToLocation = 500,
               PanType = MercuryPanTypesEnum.Sample
            });

            if (cmdResult.Result == InstrumentCommandResult.Success)
            {
               _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
               LidStatus = MercuryMoveLidState.Close;
            }
            else
            {
               Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmdResult.Result.ToString());
            }

            return cmdResult.Result == InstrumentCommandResult.Success;
         },
            onCompletion);
      }

      public override bool UnloadSample(Action<bool> onCompletion = null, bool closeLid = true)
      {
         return StartNew(() =>
         {
            // SampleReturnLocation comes from the base class; zero is handled like
            // ReferenceReturnLocation in UnloadReference, with no move and a success result.
            if (SampleReturnLocation == 0)
            {
               if (closeLid)
               {
                  LidStatus = MercuryMoveLidState.Close;
               }

               return true;
            }

            Instrument.Log.Debug("Unload Sample Pan sent to Instrument");
            // The pan goes from location 500, where LoadSample put it, back to the sample's return
            // location.
            InstrumentCommand cmdResult = Instrument.SendCommand(new MercuryCmdASMovePanAction
            {
               FromLocation = 500,
               ToLocation = (int)SampleReturnLocation,
               PanType = MercuryPanTypesEnum.Sample
            });

            if (cmdResult.Result == InstrumentCommandResult.Success)
            {
               _lastKnownArmPosition = AutosamplerArmPosition.OverTray;

               if (closeLid)
               {
                  LidStatus = MercuryMoveLidState.Close;
               }
            }
            else
            {
               Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmdResult.Result.ToString());
            }

            return cmdResult.Result == InstrumentCommandResult.Success;
         },
            onCompletion);
      }

      /// <summary>
      /// True only when Z, X and Y entries are all present in the latest service status and each
      /// reports a non-zero home sensor. A missing service status, an empty list or any absent axis
      /// gives false. If an axis appears more than once, the last entry for it decides.
      /// </summary>
      protected virtual bool AreAutosamplerXyzHomeSensorsActive()
      {
         List<MotorPositionStatus> motorStates = ServiceStatus?.MotorPositions;
         if (motorStates == null || motorStates.Count == 0)
         {
            return false;
         }

         MotorPositionStatus zMotor = null;
         MotorPositionStatus xMotor = null;
         MotorPositionStatus yMotor = null;
         foreach (MotorPositionStatus motorStatus in motorStates)
         {
            if (motorStatus.Motor == MotorSelection.Z)
            {
               zMotor = motorStatus;
            }
            else if (motorStatus.Motor == MotorSelection.X)
            {
               xMotor = motorStatus;
            }
            else if (motorStatus.Motor == MotorSelection.Y)
            {
               yMotor = motorStatus;
            }
         }

         return zMotor != null && xMotor != null && yMotor != null &&
            zMotor.HomeSensor != 0 &&
            xMotor.HomeSensor != 0 &&
            yMotor.HomeSensor != 0;
      }

      /// <summary>
      /// Worked in order of trust: motion wins over everything, then a position recorded by a move,
      /// then the home sensors, then the lid. For example, with the arm stopped, nothing recorded
      /// and sensors not all home, a closed lid gives OverCell and an open lid gives Unknown.
      /// </summary>
      public AutosamplerArmPosition LastKnownArmPosition
      {
         get
         {
            if (IsInMotion)
            {
               return AutosamplerArmPosition.InTransit;
            }

            if (_lastKnownArmPosition != AutosamplerArmPosition.Unknown)
            {
               return _lastKnownArmPosition;
            }

            if (AreAutosamplerXyzHomeSensorsActive())
            {
               // All three axes at home count as the arm parked on the cell side.
               return AutosamplerArmPosition.CellSide;
            }

            if (_lidStatus == MercuryMoveLidState.Close)
            {
               return AutosamplerArmPosition.OverCell;
            }

            return AutosamplerArmPosition.Unknown;
         }
      }

      /// <summary>
      /// Returns false only when the arm is already moving; otherwise it starts the park on a
      /// background task and returns true before the motion ends, so callers learn the outcome
      /// through LastKnownArmPosition.
      /// </summary>
      public bool ParkArm(bool cellSide)
      {
         if (IsInMotion)
         {
            return false;
         }

         AutosamplerArmPosition targetPosition = cellSide ? AutosamplerArmPosition.CellSide : AutosamplerArmPosition.TraySide;
         // Set before the task starts so LastKnownArmPosition reports InTransit even before the
         // instrument reports motion.
         _lastKnownArmPosition = AutosamplerArmPosition.InTransit;

         Task.Factory.StartNew(() =>
         {
            Instrument.Log.Debug("Park autosampler arm " + targetPosition);
            // Z is homed first, then Y, and X is handled last; any failed step marks the position
            // Unknown and skips the rest.
            InstrumentCommand cmdResult = Instrument.SendCommand(
               new MercuryCmdASSingleAxisHomeAction
               {
                  MotorHome = MotorSelection.Z
               });

            if (cmdResult.Result != InstrumentCommandResult.Success)
            {
               _lastKnownArmPosition = AutosamplerArmPosition.Unknown;
               Instrument.Log.Debug("Failed to home Z during park. Result: " + cmdResult.Result.ToString());
               return;
            }

            cmdResult = Instrument.SendCommand(
               new MercuryCmdASSingleAxisHomeAction
               {
                  MotorHome = MotorSelection.Y
               });

            if (cmdResult.Result != InstrumentCommandResult.Success)
            {
               _lastKnownArmPosition = AutosamplerArmPosition.Unknown;
               Instrument.Log.Debug("Failed to home Y during park. Result: " + cmdResult.Result.ToString());
               return;
            }

            // The cell side is X at home; the tray side is X driven to ParkTraySideXLocation.
            if (cellSide)
            {
               cmdResult = Instrument.SendCommand(
                  new MercuryCmdASSingleAxisHomeAction
                  {
                     MotorHome = MotorSelection.X
                  });
            }
            else
            {
               cmdResult = Instrument.SendCommand(
                  new MercuryCmdASSingleAxisGoToLocAction
                  {
                     MotorNumber = MotorSelection.X,
                     Location = ParkTraySideXLocation
                  });
            }

            if (cmdResult.Result == InstrumentCommandResult.Success)
            {
               _lastKnownArmPosition = targetPosition;
               Instrument.Log.Debug("Autosampler arm parked at " + targetPosition);
            }
            else
            {
               _lastKnownArmPosition = AutosamplerArmPosition.Unknown;
               Instrument.Log.Debug("Failed to move X during park. Result: " + cmdResult.Result.ToString());
            }
         });

         return true;
      }

      /// <summary>
      /// Starts the reset on a background task and returns true straight away; the real outcome
      /// goes to onCompletion when one is given.
      /// </summary>
      public override bool Reset(Action<bool> onCompletion)
      {
         Task.Factory.StartNew(() =>
                  {
                     Instrument.Log.Debug("Beginning Autosampler reset sequence");

                     // One command object is reused, with only the motor field changed before each
                     // send. Motors are reset in the order Z, X, Y, then the gripper, followed by
                     // clearing the pan status and closing the lid.
                     MercuryCmdASSingleAxisResetHomeAction cmd = new MercuryCmdASSingleAxisResetHomeAction();

                     Instrument.Log.Debug("Sending reset Z motor command");
                     cmd.MotorResetHome = MotorSelection.Z;
                     InstrumentCommand cmdResult = Instrument.SendCommand(cmd);
                     Instrument.Log.Debug($"DSCASNode: AS RESET ERRORCODE:{cmdResult.ErrorCode}");

                     // Each step runs only if the one before it succeeded, so cmdResult always
                     // holds the result of the last command actually sent and is what decides the
                     // reported outcome.
                     if (cmdResult.Result == InstrumentCommandResult.Success)
                     {
                        Instrument.Log.Debug("Sending reset X motor command");
                        cmd.MotorResetHome = MotorSelection.X;
                        cmdResult = Instrument.SendCommand(cmd);
                        Instrument.Log.Debug($"DSCASNode: AS RESET ERRORCODE:{cmdResult.ErrorCode}");

                        if (cmdResult.Result == InstrumentCommandResult.Success)
                        {
                           Instrument.Log.Debug("Sending reset Y motor command");
                           cmd.MotorResetHome = MotorSelection.Y;
                           cmdResult = Instrument.SendCommand(cmd);
                           Instrument.Log.Debug($"DSCASNode: AS RESET ERRORCODE:{cmdResult.ErrorCode}");

                           if (cmdResult.Result == InstrumentCommandResult.Success)
                           {
                              Instrument.Log.Debug("Sending reset Grip motor command");
                              cmd.MotorResetHome = MotorSelection.Grip;
                              cmdResult = Instrument.SendCommand(cmd);

                              if (cmdResult.Result == InstrumentCommandResult.Success)
                              {
                                 Instrument.Log.Debug("Sending Clear Pan status command");
                                 cmdResult = Instrument.SendCommand(new MercuryGenericAction(0x0101200F, "GenericAction")); // Clear Pan

                                 if (cmdResult.Result == InstrumentCommandResult.Success)
                                 {
                                    Instrument.Log.Debug("Sending Close lid command");
                                    // The lid command goes through the LidStatus setter on its own
                                    // task, so its success is not part of the value passed to
                                    // onCompletion.
                                    LidStatus = MercuryMoveLidState.Close;
                                 }
                              }
                           }
                        }
                     }

                     // One message covers a failure at any step, naming the command that failed
                     // and its result.
                     if (cmdResult.Result != InstrumentCommandResult.Success)
                     {
                        Instrument.Log.Debug("Failed to complete auto sampler reset: " + cmdResult.CommandKey + cmdResult.Result.ToString());
                     }

                     if (onCompletion != null)
                     {
                        onCompletion(cmdResult.Result == InstrumentCommandResult.Success);
                     }
                  });

         return true;
      }

      /// <summary>
      /// Multi-sample version of the calibration write: store the points, activate the user
      /// calibration, then re-read the multi-sample points. It returns false when either of the
      /// first two steps fails; the refresh result does not change the return value.
      /// </summary>
      public bool ApplyCalPointsToUserCalibration(DscMultiSampleAutoSamplerPositionData points)
      {
         InstrumentCommand cmdResult = Instrument.SendCommand(
            new DscMultiSampleAutoSamplerSetStoredCalibrations { Destination = CalibrationSet.UserCalibration, CalibrationPoints = points });
         if (cmdResult.Result != InstrumentCommandResult.Success)
         {
            Instrument.Log.Debug("Failed to set the autosampler cal multisample points to the instrument: " + cmdResult.Result.ToString(), true);
            return false;
         }

         // Activation uses the same active-calibration command as the single-sample path.
         cmdResult = Instrument.SendCommand(
            new MercuryAutoSamplerSetActiveCalFlash { Destination = CalibrationSet.UserCalibration });

         if (cmdResult.Result != InstrumentCommandResult.Success)
         {
            Instrument.Log.Debug("Failed to set the Mfg defaults to the instruments: " + cmdResult.Result.ToString(), true);
            return false;
         }

         Instrument.Log.Debug("Successfully applied the Mfg defaults to the Auto Sampler's user calibration");

         //refresh the user calibration points:
         cmdResult = Instrument.SendCommand(new DscMultiSampleAutoSamplerGetStoredCalibrations());
         if (cmdResult.Result == InstrumentCommandResult.Success)
         {
            DscMultiSampleAutoSamplerGetStoredCalibrationsResponse response = cmdResult.Response as DscMultiSampleAutoSamplerGetStoredCalibrationsResponse;
            UserMultiSampleCalibrationPoints = response.CalibrationPoints;
         }

         return true;
      }
      #endregion Public Methods
   }
   #endregion
}

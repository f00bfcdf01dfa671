using System;
using System.Collections.Generic;

using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Holds the temperature controller's command and status values in its own bucket, keyed by
    /// TempBucketGuid, and exposes them as typed properties.
    /// </summary>
    public class TempControlBase : InstrControlBase, ITempControl
    {
        /// <summary>
        /// Fixed value so the temperature bucket is found under the same identifier every run;
        /// changing it detaches anything keyed on the old Guid.
        /// </summary>
        public static Guid TempBucketGuid = new Guid("53A13B9E-4210-427d-88AE-77D89A0A1801");

        /// <summary>
        /// Stays empty here, so SaveScalarSet saves no temperature values unless a subclass fills
        /// this list.
        /// </summary>
        private readonly List<Guid> scalarIds = new List<Guid>();

        /// <summary>
        /// Constructor
        /// </summary>
        public TempControlBase(IInstrument instr) : base(instr, TempBucketGuid) { }

        /// <summary>
        /// Initialize Scalars
        /// </summary>
        protected override void initScalars()
        {
            // The base scalars are added first so the entries below sit alongside them in the same
            // bucket.
            base.initScalars();

            // Command, status and device start at zero, so TempDevice reads as whatever device
            // type has the value 0 until the device reports.
            AddBucket(TartScalarIds.TempCntrlCmdG, 0);
            AddBucket(TartScalarIds.TempCntrlStatG, 0);
            AddBucket(TartScalarIds.TempCntrlDeviceG, 0);
            // The initial value is a double, not an int, matching the GetDouble reads done by
            // SetPtCmd.
            AddBucket(TartScalarIds.TempCntrlSetPtCmdG, 0.0);
            AddBucket(CalroVex.CommonComponents.General.ScalarIds.TempCntrlCameraLightCmdG, 0);
            // Ramp rate starts at 25.0 and the ramp command at 1.0, so both read as non-zero
            // before any device update.
            AddBucket(TartScalarIds.TempCntrlRampRateG, 25.0);
            AddBucket(TartScalarIds.TempCntrlRampCmdG, 1.0);
        }

        /// <summary>
        /// Required to be overridden by an inherited class. Will populate the data that will be saved in the results file.
        /// </summary>
        public override List<Guid> SaveScalarSet
        {
            get { return scalarIds; }
        }

        /// <summary>
        /// Runs a temperature command; a controller that handles none returns false. Derived
        /// controllers override this for the commands their device supports.
        /// </summary>
        public virtual bool DoCmd(TempControlCmd cmd)
        {
            return false;
        }

        /// <summary>
        /// LN2 Status
        /// </summary>
        public virtual LN2Status LN2Stat
        {
            // The base class reports Error; a subclass for an oven that has LN2 must override
            // this.
            get { return LN2Status.Error; }
        }

        /// <summary>
        /// Which type of LN2 Option an oven has, if any
        /// </summary>
        public virtual OvenLN2Opt LN2Opt
        {
            get { return OvenLN2Opt.None; }
        }

        /// <summary>
        /// Is an FCO
        /// </summary>
        /// <returns></returns>
        public bool IsFCO
        {
            get
            {
                // Every device listed in IsFCOLN2 is also listed here, so IsFCOLN2 true always
                // implies IsFCO true; keep both lists in step when adding a device.
                return TempDevice == TempDeviceType.UsaFcoHt ||
                       TempDevice == TempDeviceType.UsaFcoHtUni ||
                       TempDevice == TempDeviceType.UsaFcoLt ||
                       TempDevice == TempDeviceType.UsaFcoLtOrg ||
                       TempDevice == TempDeviceType.UsaFcoLtLN2 ||
                       TempDevice == TempDeviceType.UsaFcoImsnLn2 ||
                       TempDevice == TempDeviceType.UsaFcoOrgLn2
                    ;
            }
        }

        /// <summary>
        /// Is FCO with LN2 option
        /// </summary>
        public bool IsFCOLN2
        {
            get
            {
                return TempDevice == TempDeviceType.UsaFcoLtLN2 ||
                       TempDevice == TempDeviceType.UsaFcoImsnLn2 ||
                       TempDevice == TempDeviceType.UsaFcoOrgLn2;
            }
        }

        public virtual bool IsFCOImmersion
        {
            get { return false; }
        }

        /// <summary>
        /// Can be overridden and then the command handled in the UI
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public virtual bool IsTempCmdChecked(TempControlCmd cmd)
        {
            return false;
        }

        /// <summary>
        /// Get/Set for Temperature Command (only used for sending, not status)
        /// </summary>
        public TempControlOp TempCmdOp
        {
            // The stored int is cast to the enum with no range check, so an unknown code yields an
            // undefined enum value rather than an error.
            get { return (TempControlOp)Bucket[TartScalarIds.TempCntrlCmdG].GetInt(); }
            set { Bucket[TartScalarIds.TempCntrlCmdG].SetValue((int)value); }
        }

        /// <summary>
        /// Temp Device 
        /// </summary>
        public TempDeviceType TempDevice
        {
            get { return (TempDeviceType)Bucket[TartScalarIds.TempCntrlDeviceG].GetInt(); }
            set { Bucket[TartScalarIds.TempCntrlDeviceG].SetValue((int)value); }
        }

        /// <summary>
        /// Get/Set for Temperature Status
        /// </summary>
        public TempControlStat TempStat
        {
            get { return (TempControlStat)Bucket[TartScalarIds.TempCntrlStatG].GetInt(); }
            set { Bucket[TartScalarIds.TempCntrlStatG].SetValue((int)value); }
        }

        /// <summary>
        /// Get/Set for Setpoint Temperature Status (Calibrated)
        /// </summary>
        public double SetPtTemp
        {
            // SetPtTemp and SampleTemp read entries that initScalars here does not add, so they
            // rely on those ids being in the bucket already.
            get { return Bucket[TartScalarIds.TempCntrlSetPtTempG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSetPtTempG].SetValue(value); }
        }

        /// <summary>
        /// Get/Set for RampRate
        /// </summary>
        public double RampRate
        {
            get { return Bucket[TartScalarIds.TempCntrlRampRateG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlRampRateG].SetValue(value); }
        }

        /// <summary>
        /// Get/Set for SampleTemp Status (Calibrated)
        /// </summary>
        public double SampleTemp
        {
            get { return Bucket[TartScalarIds.TempCntrlSampleTempG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSampleTempG].SetValue(value); }
        }

        /// <summary>
        /// Get/Set for Temperature Setpoint Command
        /// </summary>
        public double SetPtCmd
        {
            get { return Bucket[TartScalarIds.TempCntrlSetPtCmdG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSetPtCmdG].SetValue(value); }
        }

        /// <summary>
        /// Get/Set for Ramp Rate Command
        /// </summary>
        public double RampCmd
        {
            get { return Bucket[TartScalarIds.TempCntrlRampCmdG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlRampCmdG].SetValue(value); }
        }

        /// <summary>
        /// Get/Set for the current Camera Light Status
        /// </summary>
        public int CameraLight
        {
            // This is the reported light status; CameraLightCmd below is the separate value that
            // is sent.
            get { return Bucket[CalroVex.CommonComponents.General.ScalarIds.TempCntrlCameraLightG].GetInt(); }
            set { Bucket[CalroVex.CommonComponents.General.ScalarIds.TempCntrlCameraLightG].SetValue(value); }
        }

        public int CameraLightCmd
        {
            get { return Bucket[CalroVex.CommonComponents.General.ScalarIds.TempCntrlCameraLightCmdG].GetInt(); }
            set { Bucket[CalroVex.CommonComponents.General.ScalarIds.TempCntrlCameraLightCmdG].SetValue(value); }
        }
    }
}

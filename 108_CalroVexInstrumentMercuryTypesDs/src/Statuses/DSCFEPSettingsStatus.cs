using System;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for DS final control element settings
    /// </summary>
    public class DSCFEPSettingsStatus : InstrumentItemBase
    {
        //enumerates the cooling device assignment options.
        public enum CoolingDeviceEnum : int
        {
            /// <summary>
            /// Values are explicit from 0 and consecutive; kNumCoolingDevs is a count marker, not a
            /// device, so inserting a member renumbers every later value.
            /// </summary>
            kCoolDevFinnedCooler = 0
            , kCoolDevQuenchCooler
            , kCoolDevLNP
            , kCoolDevRCS_40
            , kCoolDevRCS_90
            , kNumCoolingDevs,
            AmbientAir = 6,
            CFAD5 = 7,
            CaperSample = 8,
            CryoChamber = 9,
            CryogenicCooling = 10,
            FICChamber = 11,
            FICReservoir = 12,
            FICReservoirES = 13,
            LNCS = 14,
            NoCool = 15,
            None = 16,
            PO = 17,
            RCS80 = 18,
            SCCChamber = 19,
            TAMeter = 20,
        };

        #region Public Properties
        /// <summary>
        /// get or set the standby temperature for the cell
        /// </summary>
        public float StandbyTemp { get; set; }

        /// <summary>
        /// get or set enumerated value designating the cooling device that is attached
        /// </summary>
        public CoolingDeviceEnum CoolingDevice { get; set; }

        /// <summary>
        /// get or set the maximum operating temperature
        /// </summary>
        public float MaxOperatingTemperature { get; set; }

        /// <summary>
        /// get or set the mminimum operating temperature
        /// </summary>
        public float MinOperatingTemperature { get; set; }

        /// <summary>
        /// Max differential temperature = differential between block and cell
        /// </summary>
        public float MaxDifferentialTemperature { get; set; }
        /// <summary>
        /// get or set maximum flange temperature
        /// </summary>
        public float MaxFlangeTemperature { get; set; }

        /// <summary>
        /// Heat rate bias property on the ui
        /// </summary>
        public float HeatRateBias { get; set; }
        /// <summary>
        /// Heat rate slope property on the ui
        /// </summary>
        public float HeatRateSlope { get; set; }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCFEPSettingsStatus()
            : base(16932867u)
        {
        }
        #endregion Constructors

                #region LnfnMercuryStatus

        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            // Returns only a newline; none of the settings appear in the text.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            return sb.ToString();
        }
        #endregion

        #region IDeepCopyable Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCFEPSettingsStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // Null is checked only after base.CopyFrom has run with the argument.
            CheckParameter.ForNull( o );

            DSCFEPSettingsStatus thisStatus = o as DSCFEPSettingsStatus;
            CheckParameter.ForAsFailure( thisStatus );

            // This class has no ReadFromBinary here, so these properties change only through their
            // setters or this copy.
            this.StandbyTemp = thisStatus.StandbyTemp;
            this.CoolingDevice = thisStatus.CoolingDevice;
            this.MaxOperatingTemperature = thisStatus.MaxOperatingTemperature;
            this.MinOperatingTemperature = thisStatus.MinOperatingTemperature;
            this.MaxDifferentialTemperature = thisStatus.MaxDifferentialTemperature;
            this.MaxFlangeTemperature = thisStatus.MaxFlangeTemperature;
            this.HeatRateBias = thisStatus.HeatRateBias;
            this.HeatRateSlope = thisStatus.HeatRateSlope;

        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // The clone starts from defaults, so CoolingDevice is kCoolDevFinnedCooler until
            // CopyFrom overwrites it.
            DSCFEPSettingsStatus instrumentStatus = new DSCFEPSettingsStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}

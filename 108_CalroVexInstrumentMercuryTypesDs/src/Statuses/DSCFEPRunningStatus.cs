using System;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for DSC FEP running status
    /// </summary>
    public class DSCFEPRunningStatus : InstrumentItemBase
    {
        #region Public Properties
        /// <summary>
        /// get or set the running command
        /// </summary>
        public uint RunningCommand { get; set; }

        /// <summary>
        /// get or set the number of commands in queue
        /// </summary>
        public uint NumberOfCommandsInQueue { get; set; }

        /// <summary>
        /// Get or set the temperature safety errors.  might not be used in DSC
        /// </summary>
        public uint TemperatureSafetyErrors { get; set; }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCFEPRunningStatus()
            : base(16932865u)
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

            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            // The three counters are printed on one line after a leading newline.
            sb.AppendFormat( "RunningCommand:{0} NumberOfCommandsInQueue:{1} TemperatureSafetyErrors:{2}", RunningCommand, NumberOfCommandsInQueue, TemperatureSafetyErrors );
            return sb.ToString();
        }
        /// <summary>
        /// Froms the string.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public bool FromString(string parameters)
        {
            // Always returns false and leaves the properties unchanged.
            return false;
        }

        #endregion

        #region IDeepCopyable Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCFEPRunningStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // Null is checked after base.CopyFrom has received the argument.
            CheckParameter.ForNull( o );

            DSCFEPRunningStatus thisStatus = o as DSCFEPRunningStatus;
            CheckParameter.ForAsFailure( thisStatus );

            RunningCommand = thisStatus.RunningCommand;
            NumberOfCommandsInQueue = thisStatus.NumberOfCommandsInQueue;
            TemperatureSafetyErrors = thisStatus.TemperatureSafetyErrors;

        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // The clone gets the same id and copies the three counters through CopyFrom.
            DSCFEPRunningStatus instrumentStatus = new DSCFEPRunningStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}

using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    /// <summary>
    /// This encapsulates a mercury command TMACmdSetPhaseCal which is
    /// used to transmit the Phase calibration.
    /// </summary>
    public class TMACmdSetPhaseCal : MercuryCommand, IMercuryCalibrationCommand
    {
        #region Constructor
        /// <summary>
        /// Constructs a TMACmdSetPhaseCal command
        /// </summary>
        public TMACmdSetPhaseCal(IMercuryCalibration response = null)
            : base(100737070u, InstrumentCommandType.Action, "TMACmdSetPhaseCal")
        {
        }
        
        /// <summary>
        /// Initializes the command by copying cal date from another source
        /// </summary>
        /// <param name="response">the object to cpy calibration data from</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a TMACmdGetPhaseCalResponse is accepted. Any other calibration throws
            // ArgumentException before any field changes.
            if (response is TMACmdGetPhaseCalResponse == false)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TMACmdSetPhaseCal!");
            }

            TMACmdGetPhaseCalResponse cal = response as TMACmdGetPhaseCalResponse;
            // All fields are copied by value, so later edits to the response do not affect this
            // command.
            this.GUID = cal.GUID;
            this.TimeApplied = cal.TimeApplied;
            this.CalCoeff1 = cal.CalCoeff1;
            this.CalCoeff2 = cal.CalCoeff2;
            this.CalCoeff3 = cal.CalCoeff3;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The identifier of the calibration
        /// </summary>
        public Guid GUID
        {
            get;
            set;
        }

        /// <summary>
        /// This returns the time of the calibration applied.
        /// This is the time stamp on the Get cal response.
        /// Thise will be the current time the cal was applied.
        /// </summary>
        public DateTime TimeApplied
        {
            get;
            set;
        }

        /// <summary>
        /// CalCoeff1
        /// </summary>
        public double CalCoeff1
        {
            get;
            set;
        }

        /// <summary>
        /// CalCoeff2
        /// </summary>
        public double CalCoeff2
        {
            get;
            set;
        }

        /// <summary>
        /// CalCoeff3
        /// </summary>
        public double CalCoeff3
        {
            get;
            set;
        }
        #endregion

        #region Public Operations

        /// <summary>
        /// Write Bianry out
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // Payload: a 16-byte GUID, an Int64 ToBinary time, then three doubles, 48 bytes in
            // all.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(CalCoeff1);
            writer.Write(CalCoeff2);
            writer.Write(CalCoeff3);
        }
        /// <summary>
        /// To String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TMACmdSetPhaseCal";
        }

        /// <summary>
        /// Copy From
        /// </summary>
        public override void CopyFrom(object o)
        {
            // The base state is copied, then GUID, time and the coefficients.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TMACmdSetPhaseCal source = o as TMACmdSetPhaseCal;
            CheckParameter.ForAsFailure(source);
            this.GUID = source.GUID;
            this.TimeApplied = source.TimeApplied;
            this.CalCoeff1 = source.CalCoeff1;
            this.CalCoeff2 = source.CalCoeff2;
            this.CalCoeff3 = source.CalCoeff3;
        }

        /// <summary>
        /// Clone me
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            TMACmdSetPhaseCal newObject = new TMACmdSetPhaseCal();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
}

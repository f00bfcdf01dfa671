namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdSetTZeroCalibrationCommand
    /// Set the current TZero Calibration to the DSC interface.
    /// Response returns a status indicating whether or not the TZero cal was set.
    /// </summary>
    public class DSCCmdSetTZeroCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the DSCCmdSetTZeroCalibrationCommand class.
        /// </summary>
        public DSCCmdSetTZeroCalibrationCommand(IMercuryCalibration response = null)
            : base(16842753u,
                InstrumentCommandType.Action,
                "DSCCmdSetTZeroCalibrationCommand")
        {
            // Without a source calibration, a fresh GUID and an empty table are made, so
            // WriteToBinary can always read Count without hitting a null.
            if (response == null)
            {
                TZeroCoefficientsTable = new List<TzeroCoefficients>();
                GUID = Guid.NewGuid();
            }
            else
                InitWithCalibration(response);
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public Guid GUID { get; set; }

        /// <summary>
        /// Gets or sets the DeltaTuVInitialTemperature.
        /// </summary>
        /// <value>The DeltaTuVInitialTemperature.</value>
        public float DeltaTuVInitialTemperature { get; set; }

        /// <summary>
        /// Gets or sets the DeltaTuVOffset.
        /// </summary>
        /// <value>The DeltaTuVOffset.</value>
        public float DeltaTuVOffset { get; set; }

        /// <summary>
        /// Gets or sets the DeltaTuVSlope.
        /// </summary>
        /// <value>The DeltaTuVSlope.</value>
        public float DeltaTuVSlope { get; set; }

        /// <summary>
        /// Gets or sets the DeltaT0uVInitialTemperature.
        /// </summary>
        /// <value>The DeltaT0uVInitialTemperature.</value>
        public float DeltaT0uVInitialTemperature { get; set; }

        /// <summary>
        /// Gets or sets the DeltaT0uVOffset.
        /// </summary>
        /// <value>The DeltaT0uVOffset.</value>
        public float DeltaT0uVOffset { get; set; }

        /// <summary>
        /// Gets or sets the DeltaT0uVSlope.
        /// </summary>
        /// <value>The DeltaT0uVSlope.</value>
        public float DeltaT0uVSlope { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfCalibrationPoint.
        /// </summary>
        /// <value>The NumberOfCalibrationPoint.</value>
        public int NumberOfCalibrationPoint { get; set; }

        /// <summary>
        /// Gets or sets the TzeroCoefficientsTable.
        /// </summary>
        /// <value>The TzeroCoefficientsTable.</value>
        public List<TzeroCoefficients> TZeroCoefficientsTable { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The GUID goes out as its 16-byte array before the six floats.
            writer.Write(GUID.ToByteArray());
            writer.Write(DeltaTuVInitialTemperature);
            writer.Write(DeltaTuVOffset);
            writer.Write(DeltaTuVSlope);
            writer.Write(DeltaT0uVInitialTemperature);
            writer.Write(DeltaT0uVOffset);
            writer.Write(DeltaT0uVSlope);
            // The count is written as supplied. It is not derived from the table, so the receiver
            // gets whatever this says even if it differs from the number of table entries that
            // follow.
            writer.Write(NumberOfCalibrationPoint);
            // An empty table writes only the count. Each entry adds five 4-byte values in this
            // order: Temp, Rr, Rs, Cr, Cs.
            if (TZeroCoefficientsTable.Count > 0)
            {
                foreach (TzeroCoefficients cf in TZeroCoefficientsTable)
                {
                    writer.Write(cf.Temp);
                    writer.Write(cf.Rr);
                    writer.Write(cf.Rs);
                    writer.Write(cf.Cr);
                    writer.Write(cf.Cs);
                }
            }

            // TimeApplied is appended as an 8-byte DateTime.ToBinary value only for instrument
            // versions above 6. For example, version 6 omits it and version 7 includes it.
            if (instrumentVersion > 6)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        /// <summary>
        /// Returns string representation of the DSCCmdSetTZeroCommand.
        /// </summary>
        /// <returns>String indicating DSCCmdSetTZeroCommand.</returns>
        public override string ToString()
        {
            return "DSCCmdSetTZeroCommand";
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdSetTZeroCalibrationCommand cmd = o as DSCCmdSetTZeroCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);
            // The GUID is rebuilt from its bytes. Guid is a value type, so the result equals the
            // source GUID.
            GUID = new Guid(cmd.GUID.ToByteArray());
            DeltaTuVInitialTemperature = cmd.DeltaTuVInitialTemperature;
            DeltaTuVOffset = cmd.DeltaTuVOffset;
            DeltaTuVSlope = cmd.DeltaTuVSlope;
            DeltaT0uVInitialTemperature = cmd.DeltaT0uVInitialTemperature;
            DeltaT0uVOffset = cmd.DeltaT0uVOffset;
            DeltaT0uVSlope = cmd.DeltaT0uVSlope;
            NumberOfCalibrationPoint = cmd.NumberOfCalibrationPoint;
            // The table is copied through a Clone extension and cast with "as". If that cast does
            // not yield a List, the table becomes null.
            TZeroCoefficientsTable = cmd.TZeroCoefficientsTable.Clone() as List<TzeroCoefficients>;
            TimeApplied = cmd.TimeApplied;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdSetTZeroCalibrationCommand command = new DSCCmdSetTZeroCalibrationCommand();
            command.CopyFrom(this);
            return command;
        }

        #endregion Private Methods

        #region IMercuryCalibrationCommand Members

        /// <summary>
        /// Initialize the command with a calibration source
        /// </summary>
        /// <param name="response"></param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a TZero calibration response is accepted. Any other IMercuryCalibration throws
            // ArgumentException before any field changes.
            if (!(response is DSCCmdGetTZeroCalibrationResponse))
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTZEROCALIBRATION COMMAND!");

            DSCCmdGetTZeroCalibrationResponse resp = response as DSCCmdGetTZeroCalibrationResponse;
            // The table reference is taken from the response, not copied, so later edits to either
            // list show in both.
            TZeroCoefficientsTable = resp.TZeroCoefficientsTable;
            DeltaT0uVInitialTemperature = resp.DeltaT0uVInitialTemperature;
            DeltaT0uVOffset = resp.DeltaT0uVOffset;
            DeltaT0uVSlope = resp.DeltaT0uVSlope;
            DeltaTuVInitialTemperature = resp.DeltaTuVInitialTemperature;
            DeltaTuVOffset = resp.DeltaTuVOffset;
            DeltaTuVSlope = resp.DeltaTuVSlope;
            NumberOfCalibrationPoint = resp.NumberOfCalibrationPoint;
            GUID = response.GUID;
            // The response is cast to ISupportTimeApplied without a check, so a response that
            // lacks that interface throws InvalidCastException here after the other fields are
            // already set.
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        #endregion IMercuryCalibrationCommand Members

        #region ISupportTimeApplied Members
        public DateTime TimeApplied { get; set; }
        #endregion ISupportTimeApplied Members
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdSetTZeroCommand (16842774, 0x1010016)
    /// </summary>
    public class DSCCmdSetMultiTZeroCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdSetMultiTZeroCommand( IMercuryCalibration response = null)
            : base(16842774u, InstrumentCommandType.Action, "DSCCmdSetMultiTZeroCommand")
        {
            // A null response starts a new calibration with empty tables and a fresh GUID; a
            // non-null one copies an existing calibration read from the instrument.
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                // Every coefficient object is created here because WriteToBinary writes all seven
                // without a null check.
                TZeroCoefficientsTable = new List<TZeroMultiCoefficients>();
                GUID = Guid.NewGuid();
                DeltaTuVA = new DeltaTCoefficients();
                DeltaTuVB = new DeltaTCoefficients();
                DeltaTuVC = new DeltaTCoefficients();
                DeltaT0uVR = new DeltaTCoefficients();
                DeltaT0uVA = new DeltaTCoefficients();
                DeltaT0uVB = new DeltaTCoefficients();
                DeltaT0uVC = new DeltaTCoefficients();
            }
        }

        /// <summary>
        /// Performs the initialization of the command for a specified DSCCmdGetMultiTZeroResponse.
        /// </summary>
        /// <param name="response">DSCCmdGetMultiTZeroResponse</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a DSCCmdGetMultiTZeroResponse carries these fields, so any other calibration
            // type is rejected before any property is touched.
            if (!(response is DSCCmdGetMultiTZeroResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTZEROCALIBRATION COMMAND!");
            }

            DSCCmdGetMultiTZeroResponse getResponse = response as DSCCmdGetMultiTZeroResponse;

            // The table and coefficient objects are shared with the response, not copied, so later
            // edits on either side are seen by both.
            TZeroCoefficientsTable = getResponse.TZeroCoefficientsTable;

            DeltaTuVA = getResponse.DeltaTuVA;
            DeltaTuVB = getResponse.DeltaTuVB;
            DeltaTuVC = getResponse.DeltaTuVC;

            DeltaT0uVR = getResponse.DeltaT0uVR;
            DeltaT0uVA = getResponse.DeltaT0uVA;
            DeltaT0uVB = getResponse.DeltaT0uVB;
            DeltaT0uVC = getResponse.DeltaT0uVC;

            NumberOfCalibrationPoint = getResponse.NumberOfCalibrationPoint;

            GUID = response.GUID;
            // The response must also implement ISupportTimeApplied, or this cast throws
            // InvalidCastException.
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        /// <summary>
        /// GUID (Global Unique Identifier) of the calibration
        /// </summary>
        public Guid GUID { get; set; }
  
        /// <summary>
        /// The time when this calibration was applied.
        /// </summary>
        public DateTime TimeApplied { get; set; }
    
        /// <summary>
        /// Delta T equation coefficient for Sample A
        /// </summary>
        public DeltaTCoefficients DeltaTuVA { get; set; }
        /// <summary>
        /// Delta T equation coefficient for Sample B
        /// </summary>
        public DeltaTCoefficients DeltaTuVB { get; set; }
        /// <summary>
        /// Delta T equation coefficient for Sample C
        /// </summary>
        public DeltaTCoefficients DeltaTuVC { get; set; }

        /// <summary>
        /// Delta T0 equation coefficient for Reference
        /// </summary>
        public DeltaTCoefficients DeltaT0uVR { get; set; }
        /// <summary>
        /// Delta T0 equation coefficient for Sample A
        /// </summary>
        public DeltaTCoefficients DeltaT0uVA { get; set; }
        /// <summary>
        /// Delta T0 equation coefficient for Sample B
        /// </summary>
        public DeltaTCoefficients DeltaT0uVB { get; set; }
        /// <summary>
        /// Delta T0 equation coefficient for Sample C
        /// </summary>
        public DeltaTCoefficients DeltaT0uVC { get; set; }

        /// <summary>
        /// Number of multi T zero calibration points
        /// </summary>
        public int NumberOfCalibrationPoint { get; set; }

        /// <summary>
        /// The multi T zero coefficients table
        /// </summary>
        public List<TZeroMultiCoefficients> TZeroCoefficientsTable { get; set; }

        /// <summary>
        /// Encode contents of command to binary for transmission to instrument
        /// </summary>
        /// <param name="writer">stream to write contents to</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write the standard header.
            base.WriteToBinary(writer, instrumentVersion);

            // The GUID goes out as its 16-byte array form, followed by TimeApplied as the 8-byte
            // value from DateTime.ToBinary, which keeps the DateTimeKind.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());

            // The seven coefficient sets share one tables writer, and their order here is the
            // order the instrument reads them, so it must not change.
            using (LegacyTriFileFormatWriter tablesWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                DeltaTuVA.Write(tablesWriter, null);
                DeltaTuVB.Write(tablesWriter, null);
                DeltaTuVC.Write(tablesWriter, null);
                DeltaT0uVR.Write(tablesWriter, null);
                DeltaT0uVA.Write(tablesWriter, null);
                DeltaT0uVB.Write(tablesWriter, null);
                DeltaT0uVC.Write(tablesWriter, null);
            }

            // The point count is written as its own value, not taken from the table, so it should
            // match the number of rows that follow or the instrument will misread the rows.
            writer.Write(NumberOfCalibrationPoint);

            // An empty table writes no rows, leaving only the count.
            if(TZeroCoefficientsTable.Count>0)
                foreach (var item in TZeroCoefficientsTable)
                {
                    // Each row is nine values in a fixed order: the temperature, the reference
                    // pair, then the A, B and C sample pairs.
                    writer.Write(item.Temp);
                    writer.Write(item.CrR);
                    writer.Write(item.RrR);

                    writer.Write(item.CsA);
                    writer.Write(item.RsA);

                    writer.Write(item.CsB);
                    writer.Write(item.RsB);

                    writer.Write(item.GarvaNex);
                    writer.Write(item.RsC);
                }
        }


        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            return "DSCCmdSetTZeroCommand";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);

            // CheckParameter.ForNull and ForAsFailure make a null or differently typed argument
            // fail before any field is overwritten.
            CheckParameter.ForNull(o, "o");
            DSCCmdSetMultiTZeroCommand response = o as DSCCmdSetMultiTZeroCommand;
            CheckParameter.ForAsFailure(response, "DSCCmdSetMultiTZeroCommand");
            // The GUID is rebuilt from its bytes so the copy holds its own value.
            GUID = new Guid(response.GUID.ToByteArray());
            TimeApplied = response.TimeApplied;
            // The coefficient objects are assigned by reference and stay shared with the source
            // command.
            DeltaTuVA = response.DeltaTuVA;
            DeltaTuVB = response.DeltaTuVB;
            DeltaTuVC = response.DeltaTuVC;
            DeltaT0uVR = response.DeltaT0uVR;
            DeltaT0uVA = response.DeltaT0uVA;
            DeltaT0uVB = response.DeltaT0uVB;
            DeltaT0uVC = response.DeltaT0uVC;
            NumberOfCalibrationPoint = response.NumberOfCalibrationPoint;
            // Copy the remaining contents
            TZeroCoefficientsTable = (response.TZeroCoefficientsTable.Clone()) as List<TZeroMultiCoefficients>;
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            // Passing null gives a fresh instance with a new GUID, which CopyFrom then overwrites
            // with the source's GUID.
            DSCCmdSetMultiTZeroCommand newInstance = new DSCCmdSetMultiTZeroCommand(null);
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}

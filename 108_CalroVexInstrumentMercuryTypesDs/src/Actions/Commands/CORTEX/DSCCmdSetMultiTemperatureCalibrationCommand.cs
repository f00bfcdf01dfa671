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
    /// DSC Command that corresponds to CORTEX command DSCCmdSetMultiTemperatureCalibrationCommand (16842775, 0x1010017)
    /// </summary>
    public class DSCCmdSetMultiTemperatureCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {

        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdSetMultiTemperatureCalibrationCommand(IMercuryCalibration response=null)
            : base(16842775u, InstrumentCommandType.Action, "DSCCmdSetMultiTemperatureCalibrationCommand")
        {
            // A null response starts an empty calibration with a fresh GUID; a non-null one is
            // filled from an existing calibration.
            if(response!=null)
            {
                 InitWithCalibration(response);
            }
            else
            {
                 // All four tables are created here because WriteToBinary reads Count on each one
                 // without a null check.
                 T0TemperatureTable = new List<DSCTemperatureOffsetTable>();
                 SampleATemperatureTable = new List<DSCTemperatureOffsetTable>();
                 SampleBTemperatureTable = new List<DSCTemperatureOffsetTable>();
                 SampleCTemperatureTable = new List<DSCTemperatureOffsetTable>();
                 GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Performs the initialization of the command for a specified DSCCmdGetMultiTemperatureCalibrationResponse.
        /// </summary>
        /// <param name="response">DSCCmdGetMultiTemperatureCalibrationResponse</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Any calibration type other than DSCCmdGetMultiTemperatureCalibrationResponse is
            // rejected with ArgumentException.
            if (!(response is DSCCmdGetMultiTemperatureCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTEMPERATURECALIBRATION COMMAND!");
            }
            DSCCmdGetMultiTemperatureCalibrationResponse getResponse = response as DSCCmdGetMultiTemperatureCalibrationResponse;

            // Each table is cloned so the sort done in WriteToBinary does not reorder the
            // response's own lists.
            T0TemperatureTable = getResponse.T0TemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;

            SampleATemperatureTable = getResponse.SampleATemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;

            SampleBTemperatureTable = getResponse.SampleBTemperatureTable.Clone()as List<DSCTemperatureOffsetTable>;

            SampleCTemperatureTable = getResponse.SampleCTemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;


            GUID = response.GUID;
            // The response must also implement ISupportTimeApplied, or this cast fails with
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
        /// Temperature offset table for T0 thermal couple
        /// </summary>
        public List<DSCTemperatureOffsetTable> T0TemperatureTable { get; set; }
        /// <summary>
        /// Temperature offset table for Sample A thermal couple
        /// </summary>
        public List<DSCTemperatureOffsetTable> SampleATemperatureTable { get; set; }
        /// <summary>
        /// Temperature offset table for Sample B thermal couple
        /// </summary>
        public List<DSCTemperatureOffsetTable> SampleBTemperatureTable { get; set; }
        /// <summary>
        /// Temperature offset table for Sample C thermal couple
        /// </summary>
        public List<DSCTemperatureOffsetTable> SampleCTemperatureTable { get; set; }

        /// <summary>
        /// Sets the GUID to Guid.Empty.
        /// </summary>
        public void SetEmptyGuid()
        {
            // This replaces the GUID set by the constructor or copied from a response.
            GUID = Guid.Empty;
        }

        /// <summary>
        /// Encode contents of command to binary for transmission to instrument
        /// </summary>
        /// <param name="writer">stream to write contents to</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write the standard header.
            base.WriteToBinary(writer, instrumentVersion);
            // The GUID goes out as 16 bytes, then TimeApplied as the 8-byte DateTime.ToBinary
            // value.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());

            // Sort the tables by their corrected value.
            T0TemperatureTable.Sort((x, y) => x.Correct.CompareTo(y.Correct));
            // Sorting works on the command's own lists and reorders them in place as a side effect
            // of encoding; entries with equal Correct values may come out in any order.
            SampleATemperatureTable.Sort((x, y) => x.Correct.CompareTo(y.Correct));
            SampleBTemperatureTable.Sort((x, y) => x.Correct.CompareTo(y.Correct));
            SampleCTemperatureTable.Sort((x, y) => x.Correct.CompareTo(y.Correct));

            // Counts go straight to the raw writer while the entries go through tablesWriter, both
            // inside the same using block. The tables are always sent in the order T0, A, B, C.
            using (LegacyTriFileFormatWriter tablesWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                // Each table is written as its entry count followed by that many entries; a count
                // of 0 writes no entries.
                writer.Write(T0TemperatureTable.Count);
                if (T0TemperatureTable.Count > 0)
                {
                   
                    foreach (var item in T0TemperatureTable)
                    {
                        item.Write(tablesWriter, null);
                    }
                }

                writer.Write(SampleATemperatureTable.Count);
                if (SampleATemperatureTable.Count > 0)
                {
                   
                    foreach (var item in SampleATemperatureTable)
                    {
                        item.Write(tablesWriter, null);
                    }
                }

                writer.Write(SampleBTemperatureTable.Count);
                if (SampleBTemperatureTable.Count > 0)
                {
                   
                    foreach (var item in SampleBTemperatureTable)
                    {
                        item.Write(tablesWriter, null);
                    }
                }

                writer.Write(SampleCTemperatureTable.Count);
                if (SampleCTemperatureTable.Count > 0)
                {
                   
                    foreach (var item in SampleCTemperatureTable)
                    {
                        item.Write(tablesWriter, null);
                    }
                }
            }


        }

        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This text is used only for debugging.
            return "DSCCmdSetMultiTemperatureCalibrationCommand";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);

            // The name passed for the null check is "stream", not the parameter's real name.
            CheckParameter.ForNull(o, "stream");
            DSCCmdSetMultiTemperatureCalibrationCommand response = o as DSCCmdSetMultiTemperatureCalibrationCommand;
            CheckParameter.ForAsFailure(response, "DSCCmdSetMultiTemperatureCalibrationCommand");

            // Copy the remaining contents

            GUID = new Guid(response.GUID.ToByteArray());
            TimeApplied = response.TimeApplied;
            // Clear runs on the list this instance already holds, which the next line replaces
            // anyway. If that list is shared with another object, that object's list is emptied
            // too.
            this.T0TemperatureTable.Clear();
            T0TemperatureTable = response.T0TemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;

            this.SampleATemperatureTable.Clear();
            SampleATemperatureTable = response.SampleATemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;

            this.SampleBTemperatureTable.Clear();
            SampleBTemperatureTable = response.SampleBTemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;

            this.SampleCTemperatureTable.Clear();
            SampleCTemperatureTable = response.SampleCTemperatureTable.Clone() as List<DSCTemperatureOffsetTable>;
            
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            // The parameterless constructor creates the tables that CopyFrom clears, so they are
            // not null when CopyFrom runs.
            DSCCmdSetMultiTemperatureCalibrationCommand newInstance = new DSCCmdSetMultiTemperatureCalibrationCommand();
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}

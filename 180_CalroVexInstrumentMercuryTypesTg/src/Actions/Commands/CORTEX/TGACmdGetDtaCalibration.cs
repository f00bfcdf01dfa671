/*
 * Models the DTA calibration as a list of temperature and baseline pairs and carries it to and
 * from the instrument in two commands. The set command is filled either from a
 * TGACmdGetDtaCalibrationResponse, taking its table list, GUID and time applied, or, with no
 * response, from an empty list and a fresh GUID. Its WriteToBinary writes whatever the base
 * command writes, then the GUID, the row count, each row and, from instrument version 1 on, the
 * time applied. The get command adds no payload of its own to the base command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// One row of the DTA table; CopyFrom and Clone copy both float values, so a clone shares
    /// nothing with its source.
    /// </summary>
    public class TGADtaTable : ICloneable, IDeepCopyableFrom
    {
        public float Temperature
        { get; set; }

        public float Baseline
        { get; set; }

        // IDeepCopy
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            TGADtaTable objectToCopy = o as TGADtaTable;

            CheckParameter.ForAsFailure(objectToCopy);

            Temperature = objectToCopy.Temperature;
            Baseline = objectToCopy.Baseline;
        }

        // ICloneable
        public object Clone()
        {
            TGADtaTable clone = new TGADtaTable();
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdSetDtaCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        // the constructor can init either with a response OR with a new GUID
        #region MercuryCalibrationCommand

        public Guid GUID
        { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Without a response the list starts empty rather than null, so WriteToBinary can write a
        /// count of 0 and no rows.
        /// </summary>
        public TGACmdSetDtaCalibrationCommand(IMercuryCalibration response = null) :
            base(0x0201000F, 0, "TGACmdSetDtaCalibrationCommand")
        {
            // state that the user of the class CAN pass in a response to do the initializing for us
            // but we cannot do it for them.
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                TemperatureTableList = new List<TGADtaTable>();
                GUID = Guid.NewGuid();
            }
        }

        // initialize this class using the calibration
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // in this situation we have the response, but we're going to do some downcasting here
            // so if people use this somewhere they shouldn't we'll know about it immediately
            if (!(response is TGACmdGetDtaCalibrationResponse))
            {
                // Any other calibration type is rejected here, so the downcast below always yields
                // a non-null response.
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTEMPERATURECALIBRATION COMMAND!");
            }

            TGACmdGetDtaCalibrationResponse tgaResponse = response as TGACmdGetDtaCalibrationResponse;

            // The response's list is assigned, not copied, so the command and the response share
            // one list and a change through either shows in both.
            TemperatureTableList = tgaResponse.TemperatureTableList;
            GUID = response.GUID;
            TimeApplied = (response as ISupportTimeApplied).TimeApplied;
        }
        #endregion MercuryCalibrationCommand

        public List<TGADtaTable> TemperatureTableList
        { get; set; }

        public void SetEmptyGuid()
        {
            GUID = Guid.Empty;
        }



        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Payload example at version 1 with two rows: 16 GUID bytes, a 4-byte count, 2 × (4 +
            // 4) row bytes and an 8-byte time give 44 bytes after the base output.
            writer.Write(GUID.ToByteArray());

            writer.Write(TemperatureTableList.Count);

            if (TemperatureTableList.Count > 0)
            {
                foreach (TGADtaTable ft in TemperatureTableList)
                {
                    writer.Write(ft.Temperature);
                    writer.Write(ft.Baseline);
                }
            }

            // At version 0 the time applied is left out, so the payload ends with the last row.
            if (instrumentVersion >= 1)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "TGACmdSetDtaCalibrationCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            TGACmdSetDtaCalibrationCommand cmd = o as TGACmdSetDtaCalibrationCommand;

            CheckParameter.ForAsFailure(cmd);

            GUID = new Guid(cmd.GUID.ToByteArray());

            TemperatureTableList = (cmd.TemperatureTableList.Clone() as List<TGADtaTable>);

            TimeApplied = cmd.TimeApplied;
        }

        // ICloneable
        public override object Clone()
        {
            // The parameterless constructor makes a new GUID and an empty list, and CopyFrom then
            // replaces both with the source's values.
            TGACmdSetDtaCalibrationCommand clone = new TGACmdSetDtaCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdGetDtaCalibrationCommand : MercuryCommand
    {
        public TGACmdGetDtaCalibrationCommand() : base(0x0200000F, InstrumentCommandType.GetProperty, "TGACmdGetDtaCalibrationCommand")
        {

        }

        public override string ToString()
        {
            return "TGACmdGetDtaCalibrationCommand";
        }

        // ICloneable
        public override object Clone()
        {
            TGACmdGetDtaCalibrationCommand clone = new TGACmdGetDtaCalibrationCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }
}

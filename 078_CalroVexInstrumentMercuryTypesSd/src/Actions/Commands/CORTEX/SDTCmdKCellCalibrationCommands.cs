// The SDT cortex cell constant (K-cell) calibration get and set commands named in the file name,
// written from their caller (SDTCortexNode); the reply is SDTCmdGetKCellCalibrationResponse. The
// get id 0x03000004 is the substatus the SDT results file reads the cell constant record from; the
// set id 0x03010004 pairs with it as the other SDT set ids pair with their get ids.
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the cell constant calibration.
    /// </summary>
    public class SDTCmdGetKCellCalibrationCommand : MercuryCommand
    {
        public SDTCmdGetKCellCalibrationCommand() : base(0x03000004u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetKCellCalibrationCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetKCellCalibrationCommand);
        }

        public override object Clone()
        {
            SDTCmdGetKCellCalibrationCommand command = new SDTCmdGetKCellCalibrationCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// Sends a cell constant calibration; its field order matches SDTCmdGetKCellCalibrationResponse.ReadFromBinary.
    /// </summary>
    public class SDTCmdSetKCellCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        public SDTCmdSetKCellCalibrationCommand(IMercuryCalibration response = null)
            : base(0x03010004u, InstrumentCommandType.Action, nameof(SDTCmdSetKCellCalibrationCommand))
        {
            TemperatureTableList = new List<SdtEnthalpyTable>();
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            SDTCmdGetKCellCalibrationResponse calResponse = response as SDTCmdGetKCellCalibrationResponse;
            if (calResponse == null)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetKCellCalibrationCommand COMMAND!");
            }

            TemperatureTableList = calResponse.TemperatureTableList;
            GUID = calResponse.GUID;
            TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public List<SdtEnthalpyTable> TemperatureTableList { get; set; }

        public DateTime TimeApplied { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write((uint)TemperatureTableList.Count);
            foreach (SdtEnthalpyTable t in TemperatureTableList)
            {
                writer.Write(t.CellConstant);
                writer.Write(t.Temperature);
            }
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetKCellCalibrationCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetKCellCalibrationCommand cmd = o as SDTCmdSetKCellCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            TemperatureTableList = cmd.TemperatureTableList.Clone() as List<SdtEnthalpyTable>;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            SDTCmdSetKCellCalibrationCommand clone = new SDTCmdSetKCellCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}

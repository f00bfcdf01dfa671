/*
 * Builds the Action command that sends a multi-sample heat capacity table together with a GUID and
 * an applied time. The table starts empty with a fresh GUID, or InitWithCalibration copies it row
 * by row from a DSCCmdGetMultiSampleHeatCapacityCalibrationResponse. WriteToBinary writes the id,
 * the time, HeatCapacityTableRows and then the four values of each row, and CopyFrom refills the
 * existing list from another command.
 */
using System;
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdSetMultiSampleHeatCapacityCalibrationCommand :
                                  MercuryCommand,
                                  IMercuryCalibrationCommand,
                                  ISupportTimeApplied
  {
    public Guid GUID { get; set; }
    public List<MultiSampleHeatCapacityValues> HeatCapacityTable { get; set; }
    public int HeatCapacityTableRows { get; set; }

    /// <summary>
    /// In the null path HeatCapacityTableRows stays 0 and TimeApplied keeps its default, matching
    /// the empty table.
    /// </summary>
    public DSCCmdSetMultiSampleHeatCapacityCalibrationCommand(IMercuryCalibration response = null) :
      base(16842777, InstrumentCommandType.Action, "DSCCmdSetMultiSampleHeatCapacityCalibrationCommand")
    {
      if (response != null)
      {
        this.InitWithCalibration(response);
      }
      else
      {
        HeatCapacityTable = new List<MultiSampleHeatCapacityValues>();
        this.GUID = Guid.NewGuid();
      }

    }
    public void InitWithCalibration(IMercuryCalibration response)
    {
      // A wrong response type, and also null, fails this check and raises ArgumentException before
      // any field changes.
      if (!(response is DSCCmdGetMultiSampleHeatCapacityCalibrationResponse))
      {
        throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetMultiSampleHeatCapacityCalibrationCommand COMMAND!");
      }

      DSCCmdGetMultiSampleHeatCapacityCalibrationResponse temp = response as DSCCmdGetMultiSampleHeatCapacityCalibrationResponse;

      // The row count is taken from the response as stored, not recounted from its table.
      this.HeatCapacityTableRows = temp.HeatCapacityTableRows;
      HeatCapacityTable = new List<MultiSampleHeatCapacityValues>();
      foreach (MultiSampleHeatCapacityValues point in temp.HeatCapacityTable)
      {
        // Each row is rebuilt as a new MultiSampleHeatCapacityValues, so edits to these rows leave
        // the response's rows alone.
        HeatCapacityTable.Add(new MultiSampleHeatCapacityValues { Temp = point.Temp, CpA = point.CpA, CpB = point.CpB, CpC = point.CpC });
      }

      this.GUID = response.GUID;
      this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
    }
    public DateTime TimeApplied { get; set; }

    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {

      base.WriteToBinary(writer, instrumentVersion);

      writer.Write(this.GUID.ToByteArray());
      writer.Write(this.TimeApplied.ToBinary());
      // The count written is HeatCapacityTableRows, not HeatCapacityTable.Count; the loop then
      // writes every list entry as Temp, CpA, CpB, CpC. For two rows: 16 GUID bytes, 8 time bytes,
      // the count 2, then the four values of row one and then those of row two.
      writer.Write(this.HeatCapacityTableRows);
      foreach (MultiSampleHeatCapacityValues point in this.HeatCapacityTable)
      {
        writer.Write(point.Temp);
        writer.Write(point.CpA);
        writer.Write(point.CpB);
        writer.Write(point.CpC);

      }
    }

    public override string ToString()
    {
      return "DSCCmdSetMultiSampleHeatCapacityCalibrationCommand";
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o);

      DSCCmdSetMultiSampleHeatCapacityCalibrationCommand typedO = o as DSCCmdSetMultiSampleHeatCapacityCalibrationCommand;
      CheckParameter.ForAsFailure(typedO);

      this.GUID = typedO.GUID;
      this.TimeApplied = typedO.TimeApplied;
      // The rows are shared with the source and not copied.
      this.HeatCapacityTable.Clear();
      this.HeatCapacityTable.AddRange(typedO.HeatCapacityTable);
      this.HeatCapacityTableRows = typedO.HeatCapacityTableRows;
    }

    public override object Clone()
    {
      DSCCmdSetMultiSampleHeatCapacityCalibrationCommand result = new DSCCmdSetMultiSampleHeatCapacityCalibrationCommand(null);
      result.CopyFrom(this);

      return result;
    }
  }
}

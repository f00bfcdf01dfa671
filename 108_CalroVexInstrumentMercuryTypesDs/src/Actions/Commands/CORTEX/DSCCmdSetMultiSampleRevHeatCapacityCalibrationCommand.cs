/*
 * Carries a multi-sample Rev heat capacity table, a GUID and an applied time as an Action command.
 * It starts empty with a new GUID, or InitWithCalibration copies a
 * DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse into it. WriteToBinary serializes the id,
 * the time, the row count and the rows, and CopyFrom and Clone duplicate the state. The layout
 * matches DSCCmdSetMultiSampleHeatCapacityCalibrationCommand; the two differ in command number and
 * in the response type accepted.
 */
using System;
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand :
                                  MercuryCommand,
                                  IMercuryCalibrationCommand,
                                  ISupportTimeApplied
  {
    public Guid GUID { get; set; }
    public List<MultiSampleHeatCapacityValues> HeatCapacityTable { get; set; }
    public int HeatCapacityTableRows { get; set; }

    /// <summary>
    /// Without a response the list is created empty, the row count is 0 and a new random GUID is
    /// assigned.
    /// </summary>
    public DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand(IMercuryCalibration response = null) :
      base(16842778, InstrumentCommandType.Action, "DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand")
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
      // Anything but the Rev response type, null included, throws ArgumentException here before
      // any field is touched.
      if (!(response is DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse))
      {
        throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetMultiSampleHeatCapacityCalibrationCommand COMMAND!");
      }

      DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse temp = response as DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse;

      // Rows are rebuilt one by one as new objects, while the count is copied as the response
      // stored it.
      this.HeatCapacityTableRows = temp.HeatCapacityTableRows;
      HeatCapacityTable = new List<MultiSampleHeatCapacityValues>();
      foreach (MultiSampleHeatCapacityValues point in temp.HeatCapacityTable)
      {
        HeatCapacityTable.Add(new MultiSampleHeatCapacityValues { Temp = point.Temp, CpA = point.CpA, CpB = point.CpB, CpC = point.CpC });
      }

      this.GUID = response.GUID;
      this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
    }
    public DateTime TimeApplied { get; set; }

    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {

      base.WriteToBinary(writer, instrumentVersion);

      // After the base data come a 16-byte GUID, an 8-byte ToBinary time, the
      // HeatCapacityTableRows count, then Temp, CpA, CpB and CpC for each list entry. Three
      // entries with HeatCapacityTableRows at 3 give the count 3 followed by twelve values.
      writer.Write(this.GUID.ToByteArray());
      writer.Write(this.TimeApplied.ToBinary());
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

      DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand typedO = o as DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand;
      CheckParameter.ForAsFailure(typedO);

      this.GUID = typedO.GUID;
      this.TimeApplied = typedO.TimeApplied;
      // The list is cleared and refilled in place, so it must already exist; Clone makes sure of
      // that by using the null constructor. The rows are shared with the source, not copied.
      this.HeatCapacityTable.Clear();
      this.HeatCapacityTable.AddRange(typedO.HeatCapacityTable);
      this.HeatCapacityTableRows = typedO.HeatCapacityTableRows;
    }

    public override object Clone()
    {
      DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand result = new DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand(null);
      result.CopyFrom(this);

      return result;
    }
  }
}

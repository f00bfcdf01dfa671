/*
 * Builds the Action command that sends a multi-cell constant calibration: a GUID, an applied time
 * and three KCellPointX lists for locations A, B and C. It either starts from defaults or copies a
 * DSCCmdGetMultiCellConstantCalibrationResponse through InitWithCalibration. WriteToBinary lays
 * out the id, the time and each list behind its count, and CopyFrom and Clone copy every field
 * with cloned points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.MercuryDeviceSupport;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdSetMultiCellConstantCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
  {

    /// <summary>
    /// With no calibration the command gets a new random GUID, a default TimeApplied and one
    /// default point per location, so WriteToBinary has non-null lists to write.
    /// </summary>
    public DSCCmdSetMultiCellConstantCalibrationCommand(IMercuryCalibration response = null) :
      base(16842776, InstrumentCommandType.Action, "DSCCmdSetMultiCellConstantCalibrationCommand")
    {
      if (response != null)
      {
        this.InitWithCalibration(response);
      }
      else
      {
        this.GUID = Guid.NewGuid();
        this.LocationAPoints = new List<KCellPointX>() { new KCellPointX(1, 0, 1, 0, 1, 0, 1, 0, float.NaN) };
        this.LocationBPoints = new List<KCellPointX>() { new KCellPointX(1, 0, 1, 0, 1, 0, 1, 0, float.NaN) };
        this.LocationCPoints = new List<KCellPointX>() { new KCellPointX(1, 0, 1, 0, 1, 0, 1, 0, float.NaN) };
      }
    }
    public void InitWithCalibration(IMercuryCalibration response)
    {
      // A null argument also fails this test, because is returns false for null, so a direct call
      // with null throws ArgumentException.
      if (!(response is DSCCmdGetMultiCellConstantCalibrationResponse))
      {
        throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETCELLCONSTANTCALIBRATIONCOMMAND!");
      }

      DSCCmdGetMultiCellConstantCalibrationResponse temp = response as DSCCmdGetMultiCellConstantCalibrationResponse;

      // Each point goes through its Clone into a new list, so adding to or removing from these
      // lists leaves the response's lists as they were.
      this.LocationAPoints = temp.LocationAPoints.Select(item => (KCellPointX)item.Clone()).ToList();
      this.LocationBPoints = temp.LocationBPoints.Select(item => (KCellPointX)item.Clone()).ToList();
      this.LocationCPoints = temp.LocationCPoints.Select(item => (KCellPointX)item.Clone()).ToList();

      // The id and time come from the response, replacing the fresh GUID that the default path
      // assigns.
      this.GUID = response.GUID;
      this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
    }

    public Guid GUID { get; set; }
    public DateTime TimeApplied { get; set; }
    public List<KCellPointX> LocationAPoints { get; set; }
    public List<KCellPointX> LocationBPoints { get; set; }
    public List<KCellPointX> LocationCPoints { get; set; }

    public void SetEmptyGuid()
    {
      this.GUID = Guid.Empty;
    }


    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
      base.WriteToBinary(writer, instrumentVersion);

      // Layout after the base data: 16 GUID bytes, the time as an 8-byte long from ToBinary, then
      // for A, B and C in turn a 4-byte count followed by that many points. With the defaults,
      // that is three counts of 1, each followed by one point.
      writer.Write(this.GUID.ToByteArray());
      writer.Write(this.TimeApplied.ToBinary());
      using (LegacyTriFileFormatWriter logicalWriter = new LegacyTriFileFormatWriter(writer, true))
      {
        writer.Write(this.LocationAPoints.Count);
        foreach (KCellPointX point in this.LocationAPoints)
        {
          point.Write(logicalWriter, null, null, null);
        }
        writer.Write(this.LocationBPoints.Count);
        foreach (KCellPointX point in this.LocationBPoints)
        {
          point.Write(logicalWriter, null, null, null);
        }
        writer.Write(this.LocationCPoints.Count);
        foreach (KCellPointX point in this.LocationCPoints)
        {
          point.Write(logicalWriter, null, null, null);
        }
      }
    }





    public override string ToString()
    {
      return "DSCCmdSetMultiCellConstantCalibrationCommand";
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o);
      DSCCmdSetMultiCellConstantCalibrationCommand typedO = o as DSCCmdSetMultiCellConstantCalibrationCommand;
      CheckParameter.ForAsFailure(typedO);

      this.GUID = typedO.GUID;
      this.TimeApplied = typedO.TimeApplied;
      // Unlike the heat capacity commands, points are cloned here rather than shared; a null
      // source list makes Select throw ArgumentNullException.
      this.LocationAPoints = typedO.LocationAPoints.Select(item => (KCellPointX)item.Clone()).ToList();
      this.LocationBPoints = typedO.LocationBPoints.Select(item => (KCellPointX)item.Clone()).ToList();
      this.LocationCPoints = typedO.LocationCPoints.Select(item => (KCellPointX)item.Clone()).ToList();

    }

    public override object Clone()
    {
      DSCCmdSetMultiCellConstantCalibrationCommand result = new DSCCmdSetMultiCellConstantCalibrationCommand(null);
      result.CopyFrom(this);

      return result;
    }
  }
}

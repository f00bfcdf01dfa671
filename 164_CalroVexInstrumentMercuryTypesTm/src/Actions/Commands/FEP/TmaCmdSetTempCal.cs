using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets the Temperature Calibration Values
    /// </summary>
    public class TmaCmdSetTempCal : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="response">response</param>
        public TmaCmdSetTempCal(IMercuryCalibration response=null) : base(uint.Parse("06012012", System.Globalization.NumberStyles.AllowHexSpecifier), InstrumentCommandType.Action, typeof(TmaCmdSetTempCal).Name)
        {
            // With a response, all values come from it. Without one, the command starts with an
            // empty table and a fresh GUID.
            if (response != null)
                this.InitWithCalibration(response);
            else
            {
                TemperatureTableList = new List<TMATemperatureCalTable>();
                GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// implementation of interface IMercuryCalibrationCommand
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a temperature calibration response carries a table and point count, so any
            // other calibration type is rejected.
            if (response is TmaCmdGetTempCalResponse == false)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TMACmdGetTempCalResponse COMMAND!");
            }

            var gCal = response as TmaCmdGetTempCalResponse;
            // The list is shared by reference with the response, not copied. The in-place sort in
            // WriteToBinary therefore reorders the response's list as well.
            TemperatureTableList = gCal.TemperatureTableList;
            NumberOfPoints = gCal.NumberOfPoints;
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
        }

        /// <summary>
        /// see <see cref="ISupportTimeApplied"/>
        /// </summary>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// theGUID of this command
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// NumberOfPoints
        /// </summary>
        public uint NumberOfPoints { get; set; }

        /// <summary>
        /// TemperatureTableList
        /// </summary>
        public List<TMATemperatureCalTable> TemperatureTableList { get; set; }

        /// <summary>
        /// Sets the GUID to empty
        /// </summary>
        public void SetEmptyGuid()
        {
            GUID = Guid.Empty;
        }

        /// <summary>
        /// WriteToBinary method
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="instrumentVersion">instrument version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Time, GUID, count and then pairs: the same order that TmaCmdGetTempCalResponse
            // reads.
            writer.Write(TimeApplied.ToBinary());
            writer.Write(GUID.ToByteArray());
            writer.Write(NumberOfPoints);

            // Entries are sorted ascending by CorrectTemp in place before sending. For example,
            // corrected values 200, 50 and 120 go out as 50, 120, 200.
            TemperatureTableList.Sort((x, y) => x.CorrectTemp.CompareTo(y.CorrectTemp));
            if (TemperatureTableList.Count != 0)
            {
                foreach (var item in TemperatureTableList)
                {
                    writer.Write(item.ObservedTemp);
                    writer.Write(item.CorrectTemp);
                }
            }

            // A table with fewer than five points is padded up to five pairs. Each pad writes two
            // int zeros, which are 8 bytes with the same bits as two float 0.0 values. For
            // example, 3 points get 2 padding pairs, which is 16 extra bytes.
            if (NumberOfPoints < 5)
            {
                for (var i = 0; i < 5 - NumberOfPoints; i++)
                {
                    writer.Write(0);
                    writer.Write(0);
                }
            }
        }

        /// <summary>
        /// ToString representation
        /// </summary>       
        public override string ToString()
        {
            return typeof(TmaCmdSetTempCal).Name;
        }

        /// <summary>
        /// CopyFrom method
        /// </summary>
        /// <param name="o">instrument instance to copy from</param>        
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdSetTempCal;
            CheckParameter.ForAsFailure(castedO);

            this.TimeApplied = castedO.TimeApplied;
            this.GUID = new Guid(castedO.GUID.ToByteArray());
            this.NumberOfPoints = castedO.NumberOfPoints;
            // The list held before, which can be shared with the response given to
            // InitWithCalibration, is replaced, not emptied.
            this.TemperatureTableList = castedO.TemperatureTableList.Clone() as List<TMATemperatureCalTable>;
        }

        /// <summary>
        /// clone method
        /// </summary>
        public override object Clone()
        {
            // The new instance gets a fresh GUID from the parameterless path, and CopyFrom then
            // overwrites it with this one's GUID.
            var copy = new TmaCmdSetTempCal();

            copy.CopyFrom(this);

            return copy;
        }

    }
}

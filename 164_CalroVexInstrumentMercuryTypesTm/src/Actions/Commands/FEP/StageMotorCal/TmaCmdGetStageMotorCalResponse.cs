using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal
{
    /// <summary>
    /// This WOULD Encapsulate the Response
    /// to the TmaCmdGetStageMotorCal
    /// command that is sent to Ycfg 
    /// in order to determine wether the use
    /// had run a Stage Motor Calibration or not.
    /// </summary>
    public class TmaCmdGetStageMotorCalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, IMercuryCalibration
    {
        #region Public Interface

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
        /// The slope of the length vs current
        /// </summary>
        public double Slope
        {
            get;
            set;
        }

        /// <summary>
        /// The Offset
        /// </summary>
        public double Offset
        {
            get;
            set;
        }

        /// <summary>
        /// Gap 1 length (probable gap)
        /// </summary>
        public double Length1
        {
            get;
            set;
        }

        /// <summary>
        /// Gap 2 length (actual gap)
        /// </summary>
        public double Length2
        {
            get;
            set;
        }

        /// <summary>
        /// Gap 3 length (voltage based length)
        /// </summary>
        public double Length3
        {
            get;
            set;
        }

        /// <summary>
        /// Measured From LabView
        /// </summary>
        public double ScaleFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Which type
        /// </summary>
        public CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes CalibrationType
        {
            get { return CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.StageMotor; }
        }

        /// <summary>
        /// THsi is always true since it can't fail
        /// internally but it might not get executed
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Reads From Binary Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // The fields are read in a fixed order: a 16-byte GUID, an Int64 time, then six
            // doubles (64 bytes in all). WriteToBinary writes the same order after the base item
            // data, so the two must change together.
            this.GUID = new Guid(reader.ReadBytes(16));
            // The time is stored with DateTime.ToBinary, which keeps the Kind, so a local time
            // read back stays local.
            this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.Slope = reader.ReadDouble();
            this.Offset = reader.ReadDouble();
            this.Length1 = reader.ReadDouble();
            this.Length2 = reader.ReadDouble();
            this.Length3 = reader.ReadDouble();
            this.ScaleFactor = reader.ReadDouble();
        }

        /// <summary>
        /// WRites To Binary Stream
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // The base item data is written ahead of the calibration fields. ReadFromBinary does
            // not read it back, so the caller must consume it before calling ReadFromBinary.
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(Slope);
            writer.Write(Offset);
            writer.Write(Length1);
            writer.Write(Length2);
            writer.Write(Length3);
            writer.Write(ScaleFactor);
        }

        /// <summary>
        /// Returns the text contents of this object
        /// </summary>
        /// <returns>The string version of this object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Get StageMotor Cal:  GUID : {0}, TimeApplied : {1}, Slope : {2}, Offset : {3}, Length1 : {4}, Length2 : {5}, Length3 : {6}, ScaleFactor : {7}",
                this.GUID,
                this.TimeApplied.ToString("F"),
                this.Slope,
                this.Offset,
                this.Length1,
                this.Length2,
                this.Length3,
                this.ScaleFactor);

            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Copies the value from another object, this does a deep
        /// copy
        /// </summary>
        /// <param name="o">The source object</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks, so the base class sees the
            // argument first.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TmaCmdGetStageMotorCalResponse source = o as TmaCmdGetStageMotorCalResponse;
            CheckParameter.ForAsFailure(source);

            // Guid is a value type, so the byte-array round trip gives the same value a plain
            // assignment would.
            this.GUID = new Guid(source.GUID.ToByteArray());
            this.TimeApplied = source.TimeApplied;
            this.Slope = source.Slope;
            this.Offset = source.Offset;
            this.Length1 = source.Length1;
            this.Length2 = source.Length2;
            this.Length3 = source.Length3;
            this.ScaleFactor = source.ScaleFactor;
        }

        /// <summary>
        /// Clones the value of this instance to a new instance.
        /// Note that this IS a deep copy, changing either
        /// instance will not reflect in the other.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public override object Clone()
        {
            TmaCmdGetStageMotorCalResponse newObject = new TmaCmdGetStageMotorCalResponse();
            newObject.CopyFrom(this);
            return newObject;
        }

        /// <summary>
        /// Gets the contents of this calibration as a csv formatted string
        /// </summary>
        /// <returns>the cal data as a csv formatted file</returns>
        public string GetCsvContents()
        {
            StringBuilder sb = new StringBuilder();

            // The first column is a property name and the second its value. ReadCsv looks rows up
            // by name, so the row order does not matter.
            sb.AppendLine("Property,Value");
            sb.AppendLine("GUID," + GUID.ToString());
            // The "F" pattern can itself contain commas, for example "Monday, June 15, 2009
            // 1:45:30 PM", so this row splits into more than two cells when read back.
            sb.AppendLine("TimeApplied," + TimeApplied.ToString("F"));
            // The doubles use the invariant culture, so the decimal separator is never a comma
            // and ReadCsv reads the whole value back.
            sb.AppendLine("Slope," + Slope.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("Offset," + Offset.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("Length1," + Length1.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("Length2," + Length2.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("Length3," + Length3.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("ScaleFactor," + ScaleFactor.ToString(CultureInfo.InvariantCulture));

            return sb.ToString();
        }

        /// <summary>
        /// Reads the Contents OF this calibration from a csv formatted string
        /// </summary>
        /// <param name="fileContents">the contents of the csv formatted string</param>
        /// <returns>True if the read was successful</returns>
        public bool ReadCsv(string fileContents)
        {
            // Any parse failure in the loop returns false. Properties already assigned before the
            // failing row keep their new values.
            try
            {
                // splits entire file using newline character up
                string[] lines = fileContents.Split('\n');
                // splits into csv formatted strings
                IEnumerable<string[]> csvLines = lines.Select(line => line.Split(','));

                foreach (string[] pair in csvLines)
                {
                    // Names are matched with Contains, not equality. Any row whose first cell
                    // includes one of these names is applied, and a later match overwrites an
                    // earlier one.
                    if (pair[0].Contains("Slope"))
                        Slope = double.Parse(pair[1], CultureInfo.InvariantCulture);
                    if (pair[0].Contains("Offset"))
                        Offset = double.Parse(pair[1], CultureInfo.InvariantCulture);
                    if (pair[0].Contains("Length1"))
                        Length1 = double.Parse(pair[1], CultureInfo.InvariantCulture);
                    if (pair[0].Contains("Length2"))
                        Length2 = double.Parse(pair[1], CultureInfo.InvariantCulture); 
                    if (pair[0].Contains("Length3"))
                        Length3 = double.Parse(pair[1], CultureInfo.InvariantCulture);
                    if (pair[0].Contains("ScaleFactor"))
                        ScaleFactor = double.Parse(pair[1], CultureInfo.InvariantCulture);
                    if (pair[0].Contains("GUID"))
                        GUID = new Guid(pair[1]);
                    if (pair[0].Contains("TimeApplied"))
                    {
                        // because strings in TimeAPlied have a comma in them
                        // adding back the comma
                        try
                        {
                            // The long date format splits into pair[1] onwards. The commas are put
                            // back and the surrounding whitespace is trimmed.
                            DateTime result = DateTime.Parse(string.Join(",", pair.Skip(1).ToArray()).Trim());

                            TimeApplied = result;
                        }
                        catch
                        {
                            // An unparseable time is not treated as a failure of the whole read.
                            // TimeApplied becomes DateTime.MinValue and the other rows still load.
                            TimeApplied = default(DateTime);
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the constant values are equations
        /// </summary>
        /// <param name="originalLoadedValue">The fep constants</param>
        /// <returns></returns>
        public bool InstPropertiesEqual(TmaCmdGetStageMotorCalResponse originalLoadedValue)
        {
            // GUID and TimeApplied are left out, so two calibrations with the same numbers compare
            // equal. The doubles are compared exactly, so NaN never equals itself.
            return (Slope == originalLoadedValue.Slope &&
                Offset == originalLoadedValue.Offset &&  
                Length1 == originalLoadedValue.Length1 &&
                Length2 == originalLoadedValue.Length2 &&
                Length3 == originalLoadedValue.Length3 &&
                ScaleFactor == originalLoadedValue.ScaleFactor);
        }
        
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Class containing one point/row in the force cal response and table
    /// </summary>
    public class SAForceCalTable : ICloneable, IDeepCopyableFrom, INotifyPropertyChanged
    {
        #region fields
        private Single _voltageReading;
        private Single _forceApplied;
        #endregion fields

        #region Construction

        /// <summary>
        /// Instantiate a Calibration Table row
        /// </summary>
        public SAForceCalTable()
        {
        }

        /// <summary>
        /// Instantiate a Calibration Table row and then read from binary file
        /// </summary>
        public SAForceCalTable(BinaryReader reader, Int32 instrumentVersion)
        {
            // A row built from a reader consumes exactly eight bytes, one voltage float and then
            // one force float.
            FromBinary(reader, instrumentVersion);
        }
        #endregion Construction

        #region  Properties

        /// <summary>
        /// Voltage Reading
        /// </summary>
        public Single VoltageReading
        {
            get { return _voltageReading; }
            set
            {
                _voltageReading = value;
                // Setting a value always raises the change event, even when the new value equals
                // the old one.
                OnPropertyChanged("VoltageReading");
            }
        }

        /// <summary>
        /// Force Applied
        /// </summary>
        public Single ForceApplied
        {
            get { return _forceApplied; }
            set
            {
                _forceApplied = value;
                OnPropertyChanged("ForceApplied");
            }
        }

        #endregion Properties
        

        #region Overrides

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            SAForceCalTable clone = o as SAForceCalTable;
            CheckParameter.ForAsFailure(clone);

            VoltageReading = clone.VoltageReading;
            // Copying goes through the setters, so any listeners on this row receive two change
            // events.
            ForceApplied = clone.ForceApplied;

        }
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            SAForceCalTable clone = new SAForceCalTable();
            clone.CopyFrom(this);
            return clone;
        }

        // ==================
        // Binary Read Writes
        public void ToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            // The row order is voltage then force, each a 4-byte float; FromBinary has to read
            // them in the same order.
            writer.Write(VoltageReading);
            writer.Write(ForceApplied);
        }

        public void FromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            VoltageReading = reader.ReadSingle();
            ForceApplied = reader.ReadSingle();
        }


        #endregion Overrides

        #region INotifyPropertyChanged

        /// <summary>
        /// Event fired when property changes. Displays values on property grid immediately
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates event message to UI
        /// </summary>
        /// <param name="propertyName">Name of property being modified</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so unsubscribing on another thread between
            // the check and the call cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged


    }

    /// <summary>
    /// Set the Pan Punch Force Calibration Command
    /// </summary>
    public class SAASSetPanPunchForceCalibration : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Instantiate an Set Calibration Command
        /// Will use the calibration to seed it if possible
        /// Copy the Guid too
        /// </summary>
        public SAASSetPanPunchForceCalibration(IMercuryCalibration response = null)
            : base(0x04012006u, InstrumentCommandType.Action, typeof(SAASSetPanPunchForceCalibration).Name)
        {
            // With a calibration given, the command takes its table, point count, Guid and time;
            // without one, it starts empty under a new Guid.
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                // Empty List
                ForceTableList = new List<SAForceCalTable>();
                // Each fresh command gets a new identifier, so two empty commands never share a
                // Guid.
                GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Initialize values with IMercuryCalibration Interface for persistence
        /// Used to seed the UI
        /// Copy the Guid too
        /// </summary>
        /// <param name="response"></param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a pan punch force calibration response is accepted; any other calibration stops
            // here.
            if (!(response is SAASGetPanPunchForceCalibrationResponse))
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SAASGetPanPunchForceCalibrationResponse COMMAND!");

            SAASGetPanPunchForceCalibrationResponse cal = response as SAASGetPanPunchForceCalibrationResponse;
            // The list is shared, not copied, so later edits to the rows change the response that
            // seeded this command too.
            ForceTableList = cal.ForceTableList;
            NumberOfPoints = cal.NumberOfPoints;
            // Copy the Guid too
            GUID = response.GUID;
            // The cast cannot fail, since the type check above makes sure the response supports
            // TimeApplied.
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the TimeApplied.
        /// </summary>
        /// <value>The time applied.</value>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Gets/Sets the Guid
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Get/Set the Number of Points. 
        /// At most 5 points are sent.
        /// </summary>
        public UInt32 NumberOfPoints { get;  set; }

        /// <summary>
        /// Gets the Force Calibration Table List for User points.
        /// </summary>
        public List<SAForceCalTable> ForceTableList { get; set; }
        #endregion Properties
         
        /// <summary>
        /// Sets GUID to Guid.Empty for Test Purposes only
        /// </summary>
        public void SetEmptyGuid()
        {
            // The empty Guid is the marker the response uses for data with no calibration values,
            // so using it changes how the data is read back.
            GUID = Guid.Empty;
        }

        #region Overrides

        /// <summary>
        /// Write data 
        /// </summary>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The layout is a 16-byte Guid, an 8-byte time, a 4-byte point count, then two tables
            // of five 4-byte slots each: voltages and then forces.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(NumberOfPoints);
            // With an empty list only the header is written, and both tables are left out
            // entirely.
            if (ForceTableList.Count > 0)
            {
                foreach (SAForceCalTable item in ForceTableList)
                {
                    writer.Write(item.VoltageReading);
                }

                // Write Unused part of VoltageReading Table
                if (NumberOfPoints< 5)
                {
                    // The padding fills the table to five slots; with 3 points, two zero words
                    // follow the three voltages.
                    for (int points = 0; points < 5 - NumberOfPoints; points++)
                        writer.Write((Int32)0);
                }
                // The forces are written as a second block after all the voltages, not paired with
                // them row by row.
                foreach (SAForceCalTable item in ForceTableList)
                {
                    writer.Write(item.ForceApplied);
                }

                // Write Unused part of ForceApplied Table
                if (NumberOfPoints < 5)
                {
                    for (int points = 0; points < 5 - NumberOfPoints; points++)
                        writer.Write((Int32)0);
                }
            }
        }
        public override string ToString()
        {
            return typeof(SAASSetPanPunchForceCalibration).Name;
        }

        /// <summary>
        /// Copy From Object
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASSetPanPunchForceCalibration toCopy = o as SAASSetPanPunchForceCalibration;
            CheckParameter.ForAsFailure(toCopy);

            TimeApplied = toCopy.TimeApplied;

            // The Guid is rebuilt from its bytes, so the copy has its own value equal to the
            // source.
            GUID = new Guid(toCopy.GUID.ToByteArray());
            NumberOfPoints = toCopy.NumberOfPoints;
            // The old list is cleared before it is replaced; if it is shared with a seeding
            // response, that response loses its rows.
            ForceTableList.Clear();
            ForceTableList = toCopy.ForceTableList.Clone() as List<SAForceCalTable>;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {

            // Building through the null path gives the clone a new Guid and list, which CopyFrom
            // then overwrites from this instance.
            SAASSetPanPunchForceCalibration clone = new SAASSetPanPunchForceCalibration(null);
            clone.CopyFrom(this);
            return clone;

        }
        #endregion
    }

    /// <summary>
    /// Get Force Cal Command
    /// </summary>
    public class SAASGetPanPunchForceCalibration : MercuryCommand
    {
        #region Construction

        /// <summary>
        /// Instantiate a Get Pan Punch Force Calibration Command
        /// </summary>
        public SAASGetPanPunchForceCalibration()
            : base(0x04002006u, InstrumentCommandType.GetProperty, typeof(SAASGetPanPunchForceCalibration).Name)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return typeof(SAASGetPanPunchForceCalibration).Name;
        }

        public override object Clone()
        {

            SAASGetPanPunchForceCalibration clone = new SAASGetPanPunchForceCalibration();
            // The clone and the source must share a runtime type before their state is copied.
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;

        }
        #endregion
    }

    /// <summary>
    /// SAASGetPanPunchForceCalibrationResponse
    /// Companion class to the SAASSetPanPunchForceCalibration.
    /// </summary>
    public class SAASGetPanPunchForceCalibrationResponse : MercuryResponse,
                                                           IMercuryCalibrationBinaryReadableWritable, // IMercuryCalibration interface and IMercuryBinaryWritable, IMercuryBinaryReadable
                                                           ICloneable,
                                                           ISupportTimeApplied
    {
        #region Construction
        /// <summary>
        /// Instantiate a Get Pan Punch Force Calibration Response
        /// </summary>
        public SAASGetPanPunchForceCalibrationResponse()
        {
            // Empty List
            ForceTableList = new List<SAForceCalTable>();
        }
        #endregion Construction

        #region Properties

        /// <summary>
        /// Get/Set the Calibration Type
        /// </summary>
        public CalibrationTypes CalibrationType
        {
            // The type is fixed, so this class always reports itself as the pan punch force table.
            get { return CalibrationTypes.ForceCal; }
        }

        /// <summary>
        /// Gets/Sets the Guid
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Get/Set the Number of Points
        /// </summary>
        public UInt32 NumberOfPoints { get; set; }

        /// <summary>
        /// Gets the Force Calibration Table List
        /// </summary>
        public List<SAForceCalTable> ForceTableList { get; set; }

        /// <summary>
        /// Gets or sets the TimeApplied.
        /// </summary>
        /// <value>The time applied.</value>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// IsValid
        /// </summary>
        public Boolean IsValid
        {
            get
            {
                // Every table counts as valid; no range or point count is checked here.
                return true;
            }
        }
        #endregion Properties

        #region Overrides

        /// <summary>
        /// Read Data 
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // Clearing first means an early return below leaves an empty table, not rows from an
            // earlier read.
            ForceTableList.Clear();
            base.ReadFromBinary(reader, instrumentVersion);
            // A stream of zero length holds no calibration, so the result is an empty Guid with no
            // points.
            if (reader.BaseStream.Length == 0)
            {
                // empty Guid RaW file. Do not read calibration values
                GUID = Guid.Empty;
                // Nothing to read as this was from a raw file
                return;
            }
            // Read Guid 
            GUID = new Guid(reader.ReadBytes(16));
            // The time is stored in DateTime binary form, so it comes back with its DateTimeKind.
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());

            // An empty Guid marks data with no table; the read stops after the header and leaves
            // NumberOfPoints unchanged.
            if(GUID == Guid.Empty) 
            {                
                // Data was from a Raw File. don't read anything else
                return;
            }
            // Read # of Points
            NumberOfPoints = reader.ReadUInt32();

            // Read User points of voltage readings
            ForceTableList = new List<SAForceCalTable>();
            // Each row is made while the voltages are read; the forces come later and fill the
            // same rows by index.
            for (int i = 0; i < NumberOfPoints; i++)
            {
                ForceTableList.Add(new SAForceCalTable());
                ForceTableList[i].VoltageReading = reader.ReadSingle();
            }

            // Skip rest of voltage readings
            if (NumberOfPoints < 5)
            {
                // Unused voltage slots are read and dropped so the force block starts at the sixth
                // float.
                for (int points = 0; points < 5 - NumberOfPoints; points++)
                    reader.ReadSingle();
                
            }
            // Read Forces
            for (int i = 0; i < NumberOfPoints; i++)
            {
                // Force i goes into row i, pairing with voltage i from the first block.
                ForceTableList[i].ForceApplied = reader.ReadSingle();
            }
            // Skip rest of Forces
            if (NumberOfPoints < 5)
            {                
                // The trailing slots are consumed so the stream ends up past all ten table floats.
                for (int points = 0; points < 5 - NumberOfPoints; points++)
                    reader.ReadSingle();                                
            }

        }

        /// <summary>
        /// The Derived class implements to serialize itself to 
        /// binary writer with the custom V4 format.
        /// The implementation depends on the protocol between host and client.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"> Format Version</param>
        public void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            // The shared item header goes first, then the same Guid and time layout that
            // ReadFromBinary expects.
            InstrumentItemBase.WriteToBinary(this, writer);
            // A local copy of the Guid is used, so the empty check and the bytes written always
            // agree.
            Guid guid = GUID;

            writer.Write(guid.ToByteArray());
            writer.Write(TimeApplied.ToBinary());

            // And Handle Empty Guids
            if (guid == Guid.Empty)
                return;

            // Only the first NumberOfPoints rows are written, so the list needs at least that many
            // entries.
            writer.Write(NumberOfPoints);
            List<SAForceCalTable> calTableList = ForceTableList;
            Int32 points = (Int32)NumberOfPoints;
            for (int i = 0; i < points; i++)
            {
                writer.Write(calTableList[i].VoltageReading);
            }
            if (points < 5)
            {
                // The padding is written as floats, so each table always takes five 4-byte slots
                // when points is 5 or less.
                for (int i = 0; i < 5 - points; i++)
                    writer.Write((Single)0);
            }

            for (int i = 0; i < points; i++)
            {
                writer.Write(calTableList[i].ForceApplied);
            }
            if (points < 5)
            {
                for (int i = 0; i < 5 - points; i++)
                    writer.Write((Single)0);
            }
        }
         
        public override string ToString()
        {
            return typeof(SAASGetPanPunchForceCalibrationResponse).Name;
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASGetPanPunchForceCalibrationResponse toCopy = o as SAASGetPanPunchForceCalibrationResponse;
            CheckParameter.ForAsFailure(toCopy);

            TimeApplied = toCopy.TimeApplied;
            // The Guid is rebuilt from its bytes, so the copy holds an equal value of its own.
            GUID = new Guid(toCopy.GUID.ToByteArray());
            NumberOfPoints = toCopy.NumberOfPoints;
            ForceTableList.Clear();
            // The current list is cleared before the reference is replaced with a copy of the
            // source list.
            ForceTableList = toCopy.ForceTableList.Clone() as List<SAForceCalTable>;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAASGetPanPunchForceCalibrationResponse clone = new SAASGetPanPunchForceCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }

}

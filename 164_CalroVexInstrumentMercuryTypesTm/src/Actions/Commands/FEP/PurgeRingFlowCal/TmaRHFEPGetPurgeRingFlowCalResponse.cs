using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal
{
    /// <summary>
    /// This WOULD Encapsulate the Response
    /// to the TmaRHFEPGetPurgeRingFlowCalResponse
    /// command that is sent to Ycfg 
    /// in order to determine wether the use
    /// had run a Purge Ring Flow Calibration or not.
    /// </summary>
    public class TmaRHFEPGetPurgeRingFlowCalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, IMercuryCalibration
    {
        #region Constructor
        
        /// <summary>
        /// Constructor
        /// </summary>
        public TmaRHFEPGetPurgeRingFlowCalResponse()
        {
            // The list starts empty so that CopyFrom can call Clear on it without a null check.
            this.PurgeFlowRingCalTable = new List<TmaRHPurgeRingFlowTable>();
        }
        #endregion

        #region Public Properties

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
        /// The number of points in the Pirge Ring Flow Cal Table
        /// </summary>
        public uint NumberOfPoints
        {
            get;
            set;
        }

        /// <summary>
        /// The table containing the purge ring flow calibration results
        /// </summary>
        public List<TmaRHPurgeRingFlowTable> PurgeFlowRingCalTable
        {
            get;
            set;
        }

        /// <summary>
        /// Which type
        /// </summary>
        public CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes CalibrationType
        {
            get { return CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.PurgeRingFlow; }
        }

        /// <summary>
        /// This is always true since it can't fail
        /// internally but it might not get executed
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }
       
        #endregion

        #region Binary Readers/Writers
        /// <summary>
        /// Reads From Binary Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // Layout: GUID, time, a uint count N, then N ActualFlow floats followed by N
            // ObservedFlow floats. The layout is column-wise, not interleaved per row.
            this.GUID = new Guid(reader.ReadBytes(16));
            this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            // A count larger than the bytes that remain makes ReadSingle throw partway through,
            // leaving a partly filled table.
            this.NumberOfPoints = reader.ReadUInt32();
            
            // A new list replaces any earlier table, so reading twice does not append.
            this.PurgeFlowRingCalTable = new List<TmaRHPurgeRingFlowTable>();

            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.PurgeFlowRingCalTable.Add(new TmaRHPurgeRingFlowTable());
                this.PurgeFlowRingCalTable[i].ActualFlow = reader.ReadSingle();
            }

            // The second pass relies on the first pass having created exactly NumberOfPoints
            // entries.
            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.PurgeFlowRingCalTable[i].ObservedFlow = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Writes To Binary Stream
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVerison"></param>
        public void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVerison)
        {
            // Only the base item data is written. The table and header are not serialized here,
            // and TmaRHFEPSetPurgeRingFlowCal writes the layout that ReadFromBinary expects.
            InstrumentItemBase.WriteToBinary(this, writer);
        }
        #endregion
        
        #region Public methodsaa
        /// <summary>
        /// Returns the text contents of this object
        /// </summary>
        /// <returns>The string version of this object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Only a fixed label is returned. The table contents are not included.
            sb.AppendFormat("Get Purge Ring Flow Cal");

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
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TmaRHFEPGetPurgeRingFlowCalResponse source = o as TmaRHFEPGetPurgeRingFlowCalResponse;
            CheckParameter.ForAsFailure(source);

            this.GUID = new Guid(source.GUID.ToByteArray());
            this.TimeApplied = source.TimeApplied;
            this.NumberOfPoints = source.NumberOfPoints;
            // The old list is replaced, not emptied, so any other holder of that list reference
            // keeps its entries.
            // List<T> does not implement Clone. This resolves to an extension method whose copy
            // depth is defined elsewhere. If the result is not a List<TmaRHPurgeRingFlowTable>,
            // the property becomes null.
            this.PurgeFlowRingCalTable = source.PurgeFlowRingCalTable.Clone() as List<TmaRHPurgeRingFlowTable>;
        }

        /// <summary>
        /// Clones the value of this instance to a new instance.
        /// Note that this IS a deep copy, changing either
        /// instance will not reflect in the other.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public override object Clone()
        {
            TmaRHFEPGetPurgeRingFlowCalResponse newObject = new TmaRHFEPGetPurgeRingFlowCalResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }

    /// <summary>
    /// Calibration data class that allows for editing
    /// </summary>
    public class TmaRHPurgeRingFlowTable : ICloneable, IDeepCopyableFrom, System.ComponentModel.INotifyPropertyChanged
    {
        // backing fields
        private float _observedFlow;
        private float _actualFlow;
        private float _error;
        private float _difference;
        private uint _result;

        /// <summary>
        /// default ctor
        /// </summary>
        public TmaRHPurgeRingFlowTable()
        {

        }

        /// <summary>
        /// Constructor from Binary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public TmaRHPurgeRingFlowTable(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // The full row layout is read here: five 4-byte values. The response table instead
            // reads only the two flow columns.
            this.FromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Observed Flow
        /// </summary>
        public float ObservedFlow
        {
            get { return _observedFlow; }
            set
            {
                _observedFlow = value;
                OnPropertyChanged("ObservedFlow");
            }
        }

        /// <summary>
        /// Actual Flow
        /// </summary>
        public float ActualFlow
        {
            get { return _actualFlow; }
            set
            {
                _actualFlow = value;
                OnPropertyChanged("ActualFlow");
            }
        }

        /// <summary>
        /// Difference
        /// </summary>
        public float Difference
        {
            get { return _difference; }
            set
            {
                _difference = value;
                OnPropertyChanged("Difference");
            }
        }

        /// <summary>
        /// Error
        /// </summary>
        public float Error
        {
            get { return _error; }
            set
            {
                _error = value;
                OnPropertyChanged("Error");
            }
        }

        /// <summary>
        /// Result
        /// </summary>
        public uint Result
        {
            get { return _result; }
            set
            {
                _result = value;
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// String representation of the result
        /// </summary>
        public string PurgeRingResult
        {
            get
            {
                // Any nonzero Result counts as a pass, and only zero counts as a fail.
                if (this.Result != 0)
                {
                    return "Pass";
                }

                else
                {
                    return "Fail";
                }
            }
        }

        /// <summary>
        /// Copy from another instance
        /// </summary>
        /// <param name="o"></param>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            TmaRHPurgeRingFlowTable source = o as TmaRHPurgeRingFlowTable;
            CheckParameter.ForAsFailure(source);
            // Assignment goes through the setters, so copying raises PropertyChanged for each
            // field.
            this.ObservedFlow = source.ObservedFlow;
            this.ActualFlow = source.ActualFlow;
            this.Difference = source.Difference;
            this.Error = source.Error;
            this.Result = source.Result;
        }

        /// <summary>
        /// Clone an instance
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            TmaRHPurgeRingFlowTable newEntry = new TmaRHPurgeRingFlowTable();
            newEntry.CopyFrom(this);
            return newEntry;
        }

        /// <summary>
        /// Write to binary
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public void ToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // Row layout: ObservedFlow, ActualFlow, Difference, Error as floats, then Result as a
            // uint, 20 bytes in all. FromBinary must use the same order.
            writer.Write(this.ObservedFlow);
            writer.Write(this.ActualFlow);
            writer.Write(this.Difference);
            writer.Write(this.Error);
            writer.Write(this.Result);
        }

        /// <summary>
        /// Read from binary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public void FromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            this.ObservedFlow = reader.ReadSingle();
            this.ActualFlow = reader.ReadSingle();
            this.Difference = reader.ReadSingle();
            this.Error = reader.ReadSingle();
            this.Result = reader.ReadUInt32();
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Property changed event 
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected Property Changed
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            // A local copy of the handler avoids a race if the last subscriber detaches between
            // the null check and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}

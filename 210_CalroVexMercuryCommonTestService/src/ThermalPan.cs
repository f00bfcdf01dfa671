/*
 * Holds one pan's number, type, sensor position and two masses, with each mass wrapped in a
 * validatable property built with MinMass, MaxMass and 3 as its last argument. The mass setters
 * detach and dispose the previous wrapper and subscribe to the new one, so a Value change inside a
 * wrapper is re-raised as PropertyChanged for PanMass or SampleMass. FastWrite and FastRead place
 * the five fields between helper pre and post calls, in one fixed order that both sides share.
 * Clone builds an empty pan and fills it through CopyFrom. Dispose nulls both masses, which
 * disposes their wrappers through the setters.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Annotations;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Stores one TRIBLOCK® pan instance in the application test model.
    /// </summary>
    /// <remarks>
    /// Implements <see cref="INotifyPropertyChanged"/> for UI binding and
    /// <see cref="IDisposable"/>, <see cref="ICloneable"/>, and
    /// IVeryFastSerializable for persistence, clone, and transport
    /// workflows.
    /// 
    /// Essential members include <see cref="PanNumber"/>, <see cref="PanType"/>,
    /// <see cref="SensorPosition"/>, <see cref="PanMass"/>, and <see cref="SampleMass"/>.
    /// 
    /// Architecture:
    /// Represented by <see cref="IThermalPan"/> in the test service.
    /// 
    /// Notes:
    /// The implementation uses validatable masses and explicit deep-copy/clone/fast-read
    /// routines.
    /// </remarks>
    public class ThermalPan : IThermalPan, CalroVex.CommonComponents.General.FastSerialization.IVeryFastSerializable, ICloneable, IDeepCopyableFrom, INotifyPropertyChanged, IDisposable
    {
        #region variable definitions


        private int _panNumber;

        private Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum _panType;
        private Thermal.Mercury.InstrumentSupport.MercurySensorLocation _sensorPosition;
        private CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty _panMass;
        private CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty _sampleMass;



        #endregion
        #region private members

        /// <summary>
        /// Only Clone and CopyFrom lock on this object, and each locks its own instance's Key; it
        /// is protected so derived classes can use the same lock.
        /// </summary>
        protected object Key = new object();

        #endregion

        #region constructors and destructors

        /// <summary>
        /// The masses go through their setters, so each wrapper is bounded to the 0 to 100000 range
        /// and subscribed before the constructor returns.
        /// </summary>
        public ThermalPan(int panNumber, Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum panType, Thermal.Mercury.InstrumentSupport.MercurySensorLocation sensorPosition, double panMass, double sampleMass)
        {
            this.PanNumber = panNumber;
            this.PanType = panType;
            this.SensorPosition = sensorPosition;
            this.PanMass = new CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty(MinMass, MaxMass, panMass, 3);
            this.SampleMass = new CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty(MinMass, MaxMass, sampleMass, 3);
        }

        /// <summary>
        /// Chaining to the parameterless constructor creates both mass wrappers before FastRead
        /// writes into their DoubleValue. No log or context object is passed.
        /// </summary>
        public ThermalPan(BinaryReader reader) : this()
        {
            this.FastRead(reader, null, null);
        }

        /// <summary>
        /// Both masses start at 0.0, the lower bound. PanNumber, PanType and SensorPosition keep
        /// their types' default values.
        /// </summary>
        public ThermalPan()
        {
            this.PanMass = new CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty(MinMass, MaxMass, 0.0, 3);
            this.SampleMass = new CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty(MinMass, MaxMass, 0.0, 3);
        }

        #endregion

        #region public properties

        /// <summary>
        /// These bounds are read each time a mass wrapper is created in this class, for example new
        /// ValidatableProperty(0, 100000, 0.0, 3).
        /// </summary>
        public double MinMass => 0;

        public double MaxMass => 100000;

        public int PanNumber
        {
            get { return _panNumber; }
            // Unlike the other settable properties, changing the pan number raises no
            // PropertyChanged.
            set { this._panNumber = value; }
        }

        public Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum PanType
        {
            get { return _panType; }
            set
            {
                // Assigning the current value returns early, so no notification is raised.
                if (_panType == value)
                    return;
                this._panType = value;
                OnPropertyChanged(nameof(PanType));
            }
        }

        public Thermal.Mercury.InstrumentSupport.MercurySensorLocation SensorPosition
        {
            get { return _sensorPosition; }
            set
            {
                if (_sensorPosition == value)
                    return;
                this._sensorPosition = value;
                OnPropertyChanged(nameof(SensorPosition));
            }
        }

        public CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty PanMass
        {
            get { return this._panMass; }
            set
            {
                // The old wrapper is unsubscribed before it is disposed, so it can no longer call
                // PanMassPropertyChanged on this pan.
                if (_panMass != null)
                {
                    (this._panMass as CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty).PropertyChanged -= this.PanMassPropertyChanged;
                    _panMass.Dispose();
                }

                this._panMass = value;
                // The notification is raised on every assignment, including an assignment of null.
                OnPropertyChanged(nameof(PanMass));

                if (_panMass != null)
                    (this._panMass as CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty).PropertyChanged += this.PanMassPropertyChanged;
            }
        }

        private void PanMassPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only changes to the wrapper's Value are forwarded. Any other property name the
            // wrapper reports is ignored.
            if (propertyChangedEventArgs.PropertyName == nameof(CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty.Value))
                OnPropertyChanged(nameof(PanMass));
        }

        public CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty SampleMass
        {
            get { return this._sampleMass; }
            set
            {
                if (_sampleMass != null)
                {
                    (this._sampleMass as CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty).PropertyChanged -= this.SampleMassPropertyChanged;
                    _sampleMass.Dispose();
                }

                this._sampleMass = value;
                OnPropertyChanged(nameof(SampleMass));

                // Checks the property just assigned, so a null value leaves the pan without a
                // subscription.
                if (SampleMass != null)
                    (this._sampleMass as CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty).PropertyChanged += this.SampleMassPropertyChanged;
            }
        }

        private void SampleMassPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(CalroVex.VelroLio.SupportClasses.Validators.ValidatableProperty.Value))
                OnPropertyChanged(nameof(SampleMass));
        }

        public string UserStringPanType => Thermal.Mercury.InstrumentSupport.MercuryPanTypes.GetName(PanType);

        #endregion

        #region public methods 

        /// <summary>
        /// Re-validates cached validation flags on mass properties after bulk-loading values.
        /// </summary>
        public void RefreshValidationFlags()
        {
            // The null-conditional calls skip a mass that has been set to null, as Dispose does.
            SampleMass?.ReValidate();
            PanMass?.ReValidate();
        }

        #endregion


        #region IVeryFastSerializable Interface implementation


        /// <summary>
        /// The same type id and version are given to both the write helper and the read helper.
        /// </summary>
        private short ObjectTypeId => 13641;

        private byte Version => 1;

        /// <summary>
        /// PreWrite has to come before the content and PostWrite after it. The object argument is
        /// passed on to FastWriteContent.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            CommonComponents.General.FastSerialization.FastSerializationWriteHelper2 fastSerializationWriteHelper = new CommonComponents.General.FastSerialization.FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            fastSerializationWriteHelper.PreWrite();

            FastWriteContent(writer, o);

            fastSerializationWriteHelper.PostWrite();
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // Writes three Int32 values followed by two doubles, 3 × 4 + 2 × 8 = 28 bytes of
            // content. The enums are written as their int values. FastReadContent must read the
            // fields in this same order.
            writer.Write(this.PanNumber);
            writer.Write((int)this.PanType);
            writer.Write((int)this.SensorPosition);
            writer.Write(this.PanMass.DoubleValue);
            writer.Write(this.SampleMass.DoubleValue);
        }

        public virtual bool FastRead(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            CommonComponents.General.FastSerialization.FastSerializationReadHelper2 fastSerializationReadHelper = new CommonComponents.General.FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // When PreRead returns false, nothing is read, the pan keeps its current values and
            // the method returns false.
            if (fastSerializationReadHelper.PreRead(out var version, out var length))
            {
                FastReadContent(reader, log, version, o);
                fastSerializationReadHelper.PostRead();
                return true;
            }
            return false;
        }

        private void FastReadContent(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, byte thisVersion, object o)
        {
            // The backing fields are assigned directly, so the PanType and SensorPosition setters
            // do not raise notifications here. The masses are written into the existing wrappers,
            // so both wrappers must be non-null, which is not the case after Dispose.
            _panNumber = reader.ReadInt32();
            _panType = (Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum)reader.ReadInt32();
            _sensorPosition = (Thermal.Mercury.InstrumentSupport.MercurySensorLocation)reader.ReadInt32();
            _panMass.DoubleValue = reader.ReadDouble();
            _sampleMass.DoubleValue = reader.ReadDouble();
        }


        #endregion

        #region ICloneable Interface implementation 

        public virtual object Clone()
        {
            // The clone's CopyFrom locks the clone's own Key rather than this one, so the same
            // lock is never taken twice in a nested way.
            lock (Key)
            {
                ThermalPan clone = new ThermalPan();
                clone.CopyFrom(this);
                return clone;
            }
        }

        #endregion

        #region IDeepCopyable Interface implementation 

        public virtual void CopyFrom(object o)
        {
            lock (Key)
            {
                // The argument is checked for null, and then checked for being a ThermalPan (the
                // as cast yields null when it is not), before any field is copied.
                CheckParameter.ForNull(o);
                ThermalPan op = o as ThermalPan;
                CheckParameter.ForAsFailure(op);

                // PanType and SensorPosition go through their setters, so they raise
                // PropertyChanged only when the value actually differs.
                this.PanNumber = op.PanNumber;
                this.PanType = op.PanType;
                this.SensorPosition = op.SensorPosition;
                // Each mass receives the result of Clone() on the source's wrapper rather than the
                // source's own instance. The setter disposes this pan's previous wrapper and
                // subscribes to the new one.
                this.PanMass = (CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty)op.PanMass.Clone();
                this.SampleMass = (CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty)op.SampleMass.Clone();
            }
        }

        #endregion

        #region IDisposable Interface implementation
        public void Dispose()
        {
            // Going through the setters unsubscribes and disposes each wrapper and raises
            // PropertyChanged for PanMass and SampleMass. Afterwards, anything that reads a mass
            // value needs new wrappers assigned first.
            this.PanMass = null;
            this.SampleMass = null;
        }
        #endregion

        #region overriden Object methods

        public override string ToString()
        {
            // The masses are not included in this text.
            return $"Pan Number: {this.PanNumber} Pan Type {this.PanType} Sensor Position {this.SensorPosition}";
        }

        #endregion
        #region INotifyPropertyChanged Interface members

        /// <summary>
        /// Event fired when a property of this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies of changes in this object's properties.
        /// </summary>
        /// <param name="propertyName">The name of the property being changed.</param>
        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate into a local means a handler removed between the null check and
            // the call cannot lead to invoking null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }

}

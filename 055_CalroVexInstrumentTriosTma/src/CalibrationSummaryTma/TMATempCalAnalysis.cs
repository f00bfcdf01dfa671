using System;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    /// <summary>
    /// TMA Temperature Analysis Calibration Data.
    /// </summary>
    public class TMATempCalAnalysis : NotificationObject, ITMATempCalAnalysis
    {
        private float _tempMeasured;
        /// <summary>
        /// Starts as an empty standard, so Standard.Write in FastWriteContent has an instance even
        /// if no standard was ever assigned.
        /// </summary>
        private MercuryTemperatureKCellStandard _standard = new MercuryTemperatureKCellStandard();
        private bool _applyTempOffset;
        private Guid _resultFileProcedureGuid;
        private float _onsetSlope;
        /// <summary>
        /// The default range is 40 to 500. These two limits are not written or read by
        /// FastWriteContent or FastReadContent, so they always come back as the defaults after a
        /// read.
        /// </summary>
        private float _lowerTempRange = 40f;
        private float _upperTempRange = 500f;

        /// <summary>
        /// Gets or sets the temp measured.
        /// </summary>
        /// <value>The temp measured.</value>
        public float TempMeasured
        {
            get => _tempMeasured;
            set
            {
                _tempMeasured = value;
                RaisePropertyChanged(nameof(TempMeasured));
            }
        }
        public float OnsetSlope
        {
            get => _onsetSlope;
            set
            {
                _onsetSlope = value;
                RaisePropertyChanged(nameof(OnsetSlope));
            }
        }

        /// <summary>
        /// These handlers forward change notifications. KCellMeasured is named by string because
        /// this class has no property of that name.
        /// </summary>
        private void OnsetSlope_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(OnsetSlope));
        }

        private void KCellMeasured_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("KCellMeasured");
        }

        private void TempMeasured_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(TempMeasured));
        }

        /// <summary>
        /// Gets or sets the standard.
        /// </summary>
        /// <value>The standard.</value>
        public MercuryTemperatureKCellStandard Standard
        {
            get => _standard;
            set { _standard = value; RaisePropertyChanged(nameof(Standard)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [apply temp offset].
        /// </summary>
        /// <value><c>true</c> if [apply temp offset]; otherwise, <c>false</c>.</value>
        public bool ApplyTempOffset
        {
            get => _applyTempOffset;
            set {
                _applyTempOffset = value;
                RaisePropertyChanged(nameof(ApplyTempOffset));
            }
        }

        /// <summary>
        /// Gets or sets the result file procedure unique identifier.
        /// </summary>
        /// <value>The result file procedure unique identifier.</value>
        public Guid ResultFileProcedureGuid
        {
            get => _resultFileProcedureGuid;
            set {
                _resultFileProcedureGuid = value;
                RaisePropertyChanged(nameof(ResultFileProcedureGuid));
            }
        }
        /// <summary>
        /// Get/Set the Lower limit temp range for the cal anlaysis
        /// </summary>
        public float LowerTempRange
        {
            get => _lowerTempRange;
            set {
                _lowerTempRange = value;
                RaisePropertyChanged(nameof(LowerTempRange));
            }
        }

        /// <summary>
        /// Get/Set the Uppper limit temp range for the cal anlaysis
        /// </summary>
        public float UpperTempRange
        {
            get => _upperTempRange;
            set {
                _upperTempRange = value;
                RaisePropertyChanged(nameof(UpperTempRange)); }
        }

        #region FastWriting

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <value>The type of the object.</value>
        private Int16 ObjectTypeId => 13593;

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        private Byte Version => 4;

        /// <summary>
        /// Write the current object into the stream give by FastSerializationWriter,
        /// assigning an EntityId for this object. Both the grandparent EntityId
        /// and parent's EntityId are provided. Although most encoders use only the
        /// parentEntityId, the grandparent is included so the serializers have
        /// a uniform interface.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">If not specified, it will create one via writer.GetNextEntityId(). Otherwise, it will reuse this id.</param>
        /// <param name="elementKeyword">The element keyword.</param>
        /// <returns>The Id for this object.</returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);

        }

        /// <summary>
        /// Read this object from the stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The o.</param>
        /// <returns>True or False.</returns>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion = 0;
            int objectLength = 0;

            bool isOk = helper.PreRead(out thisVersion, out objectLength);
            if (isOk)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }

            return isOk;
        }

        /// <summary>
        /// Write data for this object.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="context">The context.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.MeasuredTemperature, TempMeasured, TargetFormatFlags.All);
            // The standard is written as its own entity with the argument 1 and is linked by its
            // id. The read side passes the same 1 to ReadFromBinary.
            var standard = Standard.Write(writer, 1);
            writer.WriteField(entityId, Fields.MercuryTemperatureKCellStandard, standard);
            writer.WriteField(entityId, Fields.ApplyTemperatureOffset, ApplyTempOffset, TargetFormatFlags.All);
            // Fields must keep this order: temperature, standard, apply flag, then the 16-byte
            // procedure Guid. FastReadContent reads them positionally.
            writer.WriteField(entityId, Fields.ProcedureId, ResultFileProcedureGuid, TargetFormatFlags.All);
        }

        /// <summary>
        /// Read data for this object.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="thisVersion">The this version.</param>
        /// <param name="o">The o.</param>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // OnsetSlope is neither written nor read, so it keeps its current value after a read.
            TempMeasured = 0;

            TempMeasured = reader.ReadSingle();

            Standard = new MercuryTemperatureKCellStandard();
            Standard.ReadFromBinary(reader, 1);

            ApplyTempOffset = reader.ReadBoolean();

            // Reads exactly 16 bytes. A shorter read at the end of the stream makes the Guid
            // constructor throw.
            ResultFileProcedureGuid = new Guid(reader.ReadBytes(16));
        }

        #endregion FastWriting
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

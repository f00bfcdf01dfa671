/*
 * Keeps the results of a multi-temperature calibration: measured temperature, cell constant and
 * onset slope values, each keyed first by heat flow type and then by sample location. It also
 * holds the reference standard, two apply flags, a procedure id and a temperature range. Each
 * map's setter unhooks the old map's value wrappers and hooks the new ones, so an edit to any
 * single value raises a change notice for the whole map. Write passes FastWriteContent to the
 * shared EAV object writer. Read checks the header through a read helper, then reads the fields in
 * a fixed order: temperatures, standard, cell constants, two flags, procedure id, and onset slopes
 * only in version 2 or later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Prism.Mvvm;
using CalroVex.Common.General;
using System.ComponentModel;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;

namespace CalroVex.Mercury.General.CalibrationSummary
{
    /// <summary>
    /// Implements change notification, the writable interface and the legacy binary reader; callers
    /// bind to the three nested maps and to the scalar settings.
    /// </summary>
    public class MultiTempCalKCellAnalysis : NotificationObject,IMultiTempCalKCellAnalysis,IWritable,ILegacyFormatReadable
    {
        /// <summary>
        /// Starts as an empty map, so the getter and FirstTempMeasured work before any data is
        /// loaded.
        /// </summary>
        private Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> _tempMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>();
        public Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> TempMeasured
        {
            get { return _tempMeasured; }
            set
            {
                // Unhooks the outgoing map's wrappers so that wrappers it replaced no longer
                // notify this object. Assigning the same map again removes each handler and then
                // adds it back, which leaves every wrapper with exactly one subscription.
                if (_tempMeasured != null)
                {
                    foreach (var orpDict in _tempMeasured.Keys)
                    {
                        foreach (var locDict in _tempMeasured[orpDict].Keys)
                        {
                            _tempMeasured[orpDict][locDict].PropertyChanged -= new PropertyChangedEventHandler(MultiTempCalKCellAnalysis_PropertyChanged);
                        }
                    }
                }
                this._tempMeasured = value;

                if (_tempMeasured != null)
                {
                    foreach (var orpDict in _tempMeasured.Keys)
                    {
                        foreach (var locDict in _tempMeasured[orpDict].Keys)
                        {
                            _tempMeasured[orpDict][locDict].PropertyChanged += new PropertyChangedEventHandler(MultiTempCalKCellAnalysis_PropertyChanged);
                        }
                    }
                }
                // FirstTempMeasured is derived from this map, so both names are raised whenever
                // the map or one of its values changes.
                RaisePropertyChanged("TempMeasured");
                RaisePropertyChanged("FirstTempMeasured");
            }
        }

        /// <summary>
        /// Runs when any value wrapper in TempMeasured changes; it reports the map itself as
        /// changed, not the single entry.
        /// </summary>
        void MultiTempCalKCellAnalysis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("TempMeasured");
            RaisePropertyChanged("FirstTempMeasured");
        }

        /// <summary>
        /// Uses the same hook and unhook pattern as TempMeasured, but with its own handler, so
        /// edits raise only KCellMeasured.
        /// </summary>
        private Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> _kCellMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>();
        public Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> KCellMeasured
        {
            get
            {
                return _kCellMeasured;
            }
            set
            {
                if (_kCellMeasured != null)
                {
                    foreach (var orpDict in _kCellMeasured.Keys)
                    {
                        foreach (var locDict in _kCellMeasured[orpDict].Keys)
                        {
                            _kCellMeasured[orpDict][locDict].PropertyChanged -= new PropertyChangedEventHandler(MultiTempCalKCellAnalysis_PropertyChanged1);
                        }
                    }
                }
                this._kCellMeasured = value;
                if (_kCellMeasured != null)
                {
                    foreach (var orpDict in _kCellMeasured.Keys)
                    {
                        foreach (var locDict in _kCellMeasured[orpDict].Keys)
                        {
                            _kCellMeasured[orpDict][locDict].PropertyChanged += new PropertyChangedEventHandler(MultiTempCalKCellAnalysis_PropertyChanged1);
                        }
                    }
                }
                
                RaisePropertyChanged("KCellMeasured");
            }
        }

        /// <summary>
        /// Its wrappers use a third handler, so an onset slope edit raises only OnsetSlope.
        /// </summary>
        private Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> _onsetSlope = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>();
        public Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> OnsetSlope
        {
            get
            {
                return _onsetSlope;
            }
            set
            {
                if (_onsetSlope != null)
                {
                    foreach (var orpDict in _onsetSlope.Keys)
                    {
                        foreach (var locDict in _onsetSlope[orpDict].Keys)
                        {
                            _onsetSlope[orpDict][locDict].PropertyChanged -= new PropertyChangedEventHandler(MultiTempCalKCellAnalysis_PropertyChanged2);
                        }
                    }
                }
                this._onsetSlope = value;
                if (_onsetSlope != null)
                {
                    foreach (var orpDict in _onsetSlope.Keys)
                    {
                        foreach (var locDict in _onsetSlope[orpDict].Keys)
                        {
                            _onsetSlope[orpDict][locDict].PropertyChanged += new PropertyChangedEventHandler(MultiTempCalKCellAnalysis_PropertyChanged2);
                        }
                    }
                }

                RaisePropertyChanged("OnsetSlope");
            }
        }

        void MultiTempCalKCellAnalysis_PropertyChanged2(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("OnsetSlope");
        }

        void MultiTempCalKCellAnalysis_PropertyChanged1(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("KCellMeasured");
        }

        /// <summary>
        /// Returns the location map of whichever heat flow type the dictionary enumerates first, or
        /// null when TempMeasured is empty. It needs TempMeasured to be non-null, so it must not be
        /// read after Dispose.
        /// </summary>
        public Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper> FirstTempMeasured
        {
            get
            {
                //the first heat flow
                foreach (var orpDict in TempMeasured.Keys)
                {
                    return TempMeasured[orpDict];                  
                }
                return null;
            }
        }

        /// <summary>
        /// FastWriteContent and FastReadContent cast this to MercuryStandard, so any value assigned
        /// here must derive from that type.
        /// </summary>
        MercuryTemperatureKCellStandard _standard = new MercuryTemperatureKCellStandard();
        public MercuryTemperatureKCellStandard Standard
        {
            get
            {
                return _standard;
            }
            set
            {
                _standard = value;
                RaisePropertyChanged("Standard");
            }
        }

        private bool _applyTempOffset;
        public bool ApplyTempOffset
        {
            get
            {
                return _applyTempOffset;
            }
            set
            {
                _applyTempOffset = value;
                RaisePropertyChanged("ApplyTempOffset");
            }
        }

        private bool _applyKCell;
        public bool ApplyKCell
        {
            get
            {
                return _applyKCell;
            }
            set
            {
                _applyKCell = value;
                RaisePropertyChanged("ApplyKCell");
            }
        }

        Guid _resultFileProcedureGuid;
        public Guid ResultFileProcedureGuid
        {
            get
            {
                return _resultFileProcedureGuid;
            }
            set
            {
                _resultFileProcedureGuid = value;
                RaisePropertyChanged("ResultFileProcedureGuid");
            }
        }

        /// <summary>
        /// The lower and upper range values are kept in memory and announced through change
        /// notification; neither FastWriteContent nor FastReadContent reads or writes them.
        /// </summary>
        float _lowerTempRange;
        public float LowerTempRange
        {
            get
            {
                return _lowerTempRange;
            }
            set
            {
                _lowerTempRange = value;
                RaisePropertyChanged("LowerTempRange");
            }
        }

        float _upperTempRange;
        public float UpperTempRange
        {
            get
            {
                return _upperTempRange;
            }
            set
            {
                _upperTempRange = value;
                RaisePropertyChanged("UpperTempRange");
            }
        }

        #region fastserialization

        /// <summary>
        /// Tags this object's entity in the stream, and the read helper checks it; changing it
        /// means older files are no longer recognised as this type.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 13578;
            }
        }

        /// <summary>
        /// FastReadContent reads the onset slope block only when the stored version is 2 or higher,
        /// so version 1 data loads with an empty OnsetSlope.
        /// </summary>
        private byte Version
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Hands the type id, version and content callback to the shared writer, which returns the
        /// entity id it used.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, this.FastWriteContent);
        }

        /// <summary>
        /// Returns false without touching any property when PreRead rejects the header; otherwise
        /// it reads the content and lets the helper finish the entity.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            byte readVersion;
            int entityLength;
            // The helper is given this type's id and current version, so PreRead can report the
            // version that was actually stored; that version is then passed on to FastReadContent.
            var helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

            if (helper.PreRead(out readVersion, out entityLength))
            {       
                this.FastReadContent(reader, log, readVersion, o);
                helper.PostRead();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// The order of writes here matches the order FastReadContent reads them back in:
        /// temperatures, standard, cell constants, the two flags, the procedure id, then onset
        /// slopes.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            WriteMeasuredTemperatureDictionary(writer, entityId, TempMeasured, Fields.MeasuredTemperatureEntity);

            // The standard is written as its own entity, and only its returned id is stored on
            // this entity under TemperatureKCellStandard.
            var stdEntityId = ((MercuryStandard)this.Standard).Write(writer,1);
            writer.WriteField<Immutable2.Field<long>>(entityId, Fields.TemperatureKCellStandard, stdEntityId);

            WriteMeasuredTemperatureDictionary(writer, entityId, KCellMeasured, Fields.MeasuredKCellEntity);

            writer.WriteField(entityId, Fields.ApplyTemperatureOffset, ApplyTempOffset);
            writer.WriteField(entityId, Fields.ApplyKCell, ApplyKCell);

            writer.WriteField(entityId, Fields.ProcedureId, ResultFileProcedureGuid);

            WriteMeasuredTemperatureDictionary(writer, entityId, OnsetSlope, Fields.MeasuredOnsetSlopeEntity);
            
        }

        /// <summary>
        /// Turns each heat flow type into a child entity with an enum field, and each location
        /// under it into a grandchild holding the location enum and its float value. Children are
        /// linked to their parent by id fields.
        /// </summary>
        private static void WriteMeasuredTemperatureDictionary(IWriter writer, EntityId entityId, Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> tempMeasured, Field<long> topLevelField)
        {
            // Counts go only to the legacy format, where FastReadContent needs them to know how
            // many entries follow; in the entity form the links carry the structure.
            writer.WriteLegacyFormatOnly(tempMeasured.Count);
            foreach (var orpDict in tempMeasured)
            {
                var orpeId = writer.GetNextEntityId();

                // Passes both the current enum type and the legacy enum type, so the writer can
                // express the value in either format.
                writer.WriteEnumField(orpeId, Fields.HeatFlowType, typeof(MercuryHeatFlowType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryHeatFlowType), (int)orpDict.Key);

                var locDict = orpDict.Value;

                writer.WriteLegacyFormatOnly(locDict.Count);
                foreach (var location in locDict)
                {
                    var locEntityId = writer.GetNextEntityId();
                    writer.WriteEnumField(locEntityId, Fields.SampleLocation, typeof(SampleLocationEnum), typeof(CalroVex.Common.LegacyTriFileFormat.SampleLocation), (int)location.Key);
                    writer.WriteField(locEntityId, Fields.SingleValue, location.Value.Float);

                    // Each location entity is linked to the heat flow entity once its value has
                    // been written, so one heat flow entity can carry several links.
                    writer.WriteField<Field<long>>(orpeId, Fields.SampleLocationEntity, locEntityId);
                }
                writer.WriteField<Field<long>>(entityId, topLevelField, orpeId);             
            }
        }

        /// <summary>
        /// Reads the legacy layout as a count, then, for each heat flow, an int type, a location
        /// count, and int and float pairs. Because the temperature and cell constant maps use Add,
        /// a repeated heat flow or location in those blocks throws ArgumentException, while in the
        /// onset slope block repeats are skipped.
        /// </summary>
        void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            int tempMeasuredCount = reader.ReadInt32();
            // Each map is assigned through its property while still empty, then assigned again
            // once filled, so the setter subscribes every loaded wrapper and edits to loaded
            // values raise change notifications.
            this.TempMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>();
            for (var i = 0; i < tempMeasuredCount; ++i)
            {
                // The stored int is cast straight to the enum, so a number with no named member
                // still loads as a key.
                var heatFlowType = (MercuryHeatFlowType)reader.ReadInt32();
                this.TempMeasured.Add(heatFlowType,new Dictionary<SampleLocationEnum,FloatPropertyChangeWrapper>());

                int locCount = reader.ReadInt32();
                for (var ii = 0; ii < locCount; ++ii)
                {
                    var sampleLoc = (SampleLocationEnum)reader.ReadInt32();
                    this.TempMeasured[heatFlowType].Add(sampleLoc, new FloatPropertyChangeWrapper
                    {
                        Float = reader.ReadSingle()
                    });
                }
            }

            this.TempMeasured = this.TempMeasured;

            // A new standard object replaces the old one before reading, so values from an earlier
            // load cannot carry over into it.
            this.Standard = new MercuryTemperatureKCellStandard();
            ((MercuryStandard)this.Standard).ReadFromBinary(reader, 1);

            int kCellMeasuredCount = reader.ReadInt32();
            this.KCellMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>();
            for (var i = 0; i < kCellMeasuredCount; ++i)
            {
                var heatFlowType = (MercuryHeatFlowType)reader.ReadInt32();
                this.KCellMeasured.Add(heatFlowType, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>());

                int locCount = reader.ReadInt32();
                for (var ii = 0; ii < locCount; ++ii)
                {
                    var sampleLoc = (SampleLocationEnum)reader.ReadInt32();
                    this.KCellMeasured[heatFlowType].Add(sampleLoc, new FloatPropertyChangeWrapper
                    {
                        Float = reader.ReadSingle()
                    });
                }
            }

            // Reassigning the filled map hooks its wrappers, as was done for TempMeasured.
            this.KCellMeasured = this.KCellMeasured;

            this.ApplyTempOffset = reader.ReadBoolean();
            this.ApplyKCell = reader.ReadBoolean();
            // Reads exactly 16 raw bytes. If the stream ends early, fewer bytes are returned and
            // the Guid constructor throws.
            this.ResultFileProcedureGuid = new Guid(reader.ReadBytes(16));

            // The map is reset even for version 1 data, so a loaded object never keeps onset
            // slopes from before the load.
            this.OnsetSlope = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>();

            if (thisVersion >= 2)
            {
                var onsetSlopeCount = reader.ReadInt32();
                for (var i = 0; i < onsetSlopeCount; ++i)
                {
                    MercuryHeatFlowType hft = (MercuryHeatFlowType)reader.ReadInt32();
                    var locCount = reader.ReadInt32();
                    var locDict = new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>();
                    for (var ii = 0; ii < locCount; ++ii)
                    {
                        var sampleLoc = (SampleLocationEnum)reader.ReadInt32();
                        var val = reader.ReadSingle();
                        // When a location repeats within one heat flow, the first value is kept,
                        // but the later float has still been read, so the stream stays aligned.
                        if (!locDict.ContainsKey(sampleLoc))
                        {
                            locDict.Add(sampleLoc, new FloatPropertyChangeWrapper { Float = val });
                        }
                    }
                    // When a heat flow type repeats, its whole location map is dropped and the
                    // first one stays; for example, two entries for the same type with 3 and 2
                    // locations leave only the 3-location map.
                    if (!OnsetSlope.ContainsKey(hft))
                    {
                        OnsetSlope.Add(hft, locDict);
                    }
                }
            }
            // Like the other two maps, this reassignment subscribes the loaded wrappers so that
            // later edits raise OnsetSlope.
            this.OnsetSlope = this.OnsetSlope;


        }

        #endregion


        /// <summary>
        /// Setting each map to null makes its setter unhook every wrapper, so the wrappers no
        /// longer call back into this object; after this, the map getters return null.
        /// </summary>
        public void Dispose()
        {
            this.KCellMeasured = null;
            this.TempMeasured = null;
            this.OnsetSlope = null;
        }


    }

    /// <summary>
    /// Pairs a Curie measurement value with the id of a zone; the constructor makes sure
    /// CurieMeasurement is never null when first created, so bindings can read its Float straight
    /// away.
    /// </summary>
    public class CurieTransitionInfo
    {
        public CurieTransitionInfo()
        {
            CurieMeasurement = new FloatPropertyChangeWrapper();
        }
        public FloatPropertyChangeWrapper CurieMeasurement { get; set; }
        public Guid AssociatedZoneId { get; set; }
    }
}

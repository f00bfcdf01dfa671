/*
 * Holds the calibration analysis settings and measured values for two temperature-calibration
 * procedures and saves and loads them through the FastSerialization writer and a legacy binary
 * reader. Each class keeps dictionaries of property-change wrappers and re-raises any change
 * inside a wrapper as a change of the dictionary property, so a bound view refreshes when a single
 * measured value is edited. Write hands FastWriteContent to EAVDataFormat.Functions.WriteObject,
 * and Read runs FastReadContent between the read helper's PreRead and PostRead. The two content
 * methods must stay in step: every value written is read back in the same order, and the version
 * number read from the stream decides which trailing or per-pair fields exist.
 */
namespace CalroVex.Mercury.General.CalibrationSummary {
	/// <summary>
	/// Analysis settings for the Rubo procedure: one measured Curie transition per pressure
	/// setting, plus the temperature standard, offset flag, procedure id and sample size that go
	/// with them.
	/// </summary>
	public class TempCalRuboAnalysis : CalroVex.Common.PrismUtility.NotificationObject, ITempCalRuboAnalysis, System.ComponentModel.INotifyPropertyChanged, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable {
		/// <summary>
		/// Measured Curie transitions keyed by pressure setting; keys are float, so a lookup
		/// matches only the exact float value stored.
		/// </summary>
		private System.Collections.Generic.Dictionary<float, CurieTransitionInfo> _curieMeasured = new System.Collections.Generic.Dictionary<float, CurieTransitionInfo>();

		/// <summary>
		/// Temperature standard whose UserPressures list defines the keys of the measured-Curie
		/// dictionary when it is assigned through the Standard property.
		/// </summary>
		private CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRuboTemperatureStandard _standard = new CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRuboTemperatureStandard();

		private bool _applyCurieOffset = false;

		/// <summary>
		/// Procedure id written to and read from the result file as a 16-byte Guid.
		/// </summary>
		private System.Guid _resultFileProcedureGuid;

		private float _sampleSize = 0f;

		/// <summary>
		/// The two range fields are only held for binding; FastWriteContent does not write them and
		/// FastReadContent does not read them.
		/// </summary>
		private float _lowerTempRange;

		private float _upperTempRange;

		/// <summary>
		/// Replacing the dictionary moves the change subscription from the old entries to the new
		/// ones; entries added later to the dictionary returned by the getter are not subscribed
		/// until the dictionary is assigned again.
		/// </summary>
		public System.Collections.Generic.Dictionary<float, CurieTransitionInfo> PressureSettingToMeasuredCurie {
			get {
				return this._curieMeasured;
			}
			set {
				bool flag;
				// The old dictionary may be null, for example right after null was assigned, so
				// unsubscribing is skipped then.
				if (this._curieMeasured != null) {
					System.Collections.Generic.Dictionary<float, CurieTransitionInfo>.KeyCollection keys = this._curieMeasured.Keys;
					System.Collections.Generic.Dictionary<float, CurieTransitionInfo>.KeyCollection.Enumerator enumerator = keys.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator.MoveNext();
							if (flag)
								break;
							float key = enumerator.Current;
							// Detaching from the old entries stops a wrapper that is no longer
							// held here from still raising notifications for this object.
							this._curieMeasured[key].CurieMeasurement.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TempCalRuboAnalysis_PropertyChanged);
						}
					} finally {
						flag = enumerator as System.IDisposable == null;
						if (!flag)
							(enumerator as System.IDisposable).Dispose();
					}
				}
				// Null is accepted and simply leaves no entries subscribed.
				this._curieMeasured = value;
				bool flag2 = this._curieMeasured != null;
				if (flag2) {
					System.Collections.Generic.Dictionary<float, CurieTransitionInfo>.KeyCollection keys2 = this._curieMeasured.Keys;
					System.Collections.Generic.Dictionary<float, CurieTransitionInfo>.KeyCollection.Enumerator enumerator2 = keys2.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator2.MoveNext();
							if (flag)
								break;
							float key2 = enumerator2.Current;
							// Only CurieMeasurement is watched, so a change to an entry's
							// AssociatedZoneId raises no notification from here.
							this._curieMeasured[key2].CurieMeasurement.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TempCalRuboAnalysis_PropertyChanged);
						}
					} finally {
						flag2 = enumerator2 as System.IDisposable == null;
						if (!flag2)
							(enumerator2 as System.IDisposable).Dispose();
					}
				}
				// Raised after the subscriptions are in place, so listeners that read the
				// dictionary in response already see the new entries hooked up.
				base.RaisePropertyChanged("PressureSettingToMeasuredCurie");
			}
		}

		/// <summary>
		/// Shared handler for every subscribed CurieMeasurement; the sender is ignored and the
		/// whole dictionary is reported as changed.
		/// </summary>
		private void TempCalRuboAnalysis_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.RaisePropertyChanged("PressureSettingToMeasuredCurie");
		}

		/// <summary>
		/// Assigning a non-null standard discards all current measurements and rebuilds the
		/// dictionary from the standard's pressures.
		/// </summary>
		public CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRuboTemperatureStandard Standard {
			get {
				return this._standard;
			}
			set {
				this._standard = value;
				// A null standard leaves the existing dictionary and its measurements untouched.
				if (this._standard != null) {
					System.Collections.Generic.Dictionary<float, CurieTransitionInfo> pressureToCurie = new System.Collections.Generic.Dictionary<float, CurieTransitionInfo>();
					// Each pressure gets a fresh CurieTransitionInfo; for UserPressures of 0.1 and
					// 5.0 the dictionary ends with exactly those two keys. A repeated pressure
					// makes Dictionary.Add throw ArgumentException before anything is replaced.
					foreach (float pressure in this._standard.UserPressures) {
						pressureToCurie.Add(pressure, new CurieTransitionInfo());
					}
					// Assigned through the property so the new entries get the change
					// subscription; this notification fires before the one for Standard.
					this.PressureSettingToMeasuredCurie = pressureToCurie;
				}
				base.RaisePropertyChanged("Standard");
			}
		}

		public bool ApplyCurieOffset {
			get {
				return this._applyCurieOffset;
			}
			set {
				this._applyCurieOffset = value;
				base.RaisePropertyChanged("ApplyCurieOffset");
			}
		}

		public System.Guid ResultFileProcedureGuid {
			get {
				return this._resultFileProcedureGuid;
			}
			set {
				this._resultFileProcedureGuid = value;
				base.RaisePropertyChanged("ResultFileProcedureGuid");
			}
		}

		public float SampleSize {
			get {
				return this._sampleSize;
			}
			set {
				this._sampleSize = value;
				base.RaisePropertyChanged("SampleSize");
			}
		}

		public float LowerTempRange {
			get {
				return this._lowerTempRange;
			}
			set {
				this._lowerTempRange = value;
				base.RaisePropertyChanged("LowerTempRange");
			}
		}

		public float UpperTempRange {
			get {
				return this._upperTempRange;
			}
			set {
				this._upperTempRange = value;
				base.RaisePropertyChanged("UpperTempRange");
			}
		}

		/// <summary>
		/// Type id passed both to WriteObject and to the read helper, so the two directions agree
		/// on which object type the stream holds.
		/// </summary>
		private short ObjectTypeId {
			get {
				return 13589;
			}
		}

		/// <summary>
		/// Version stamped on written objects; FastReadContent does not use it but branches on the
		/// version found in the stream.
		/// </summary>
		private byte Version {
			get {
				return 2;
			}
		}

		/// <summary>
		/// Delegates the object framing to WriteObject, which calls FastWriteContent back for the
		/// body; the elementKeyword argument is not passed on.
		/// </summary>
		public System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> entityIdToUse = default(System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>), Immutable2.Keyword elementKeyword = null) {
			return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, new CalroVex.CommonComponents.General.FastSerialization.WriteContentHandler(this.FastWriteContent));
		}

		/// <summary>
		/// Returns false without touching any property when PreRead fails, so a failed read leaves
		/// the object as it was.
		/// </summary>
		public bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o) {
			CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2 helper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
			byte objectVersion;
			int objectLength;
			// objectVersion is the version stored in the stream, which can be older than Version;
			// objectLength is not used here.
			bool success = helper.PreRead(out objectVersion, out objectLength);
			if (success) {
				// Passing the stream's version lets FastReadContent skip fields that older files
				// lack; PostRead is only called once the content has been consumed.
				this.FastReadContent(reader, log, objectVersion, o);
				helper.PostRead();
			}
			return success;
		}

		/// <summary>
		/// Writes each pressure/Curie pair as its own child entity linked from this object, then
		/// the standard and the scalar settings; FastReadContent reads the legacy stream back in
		/// the same order.
		/// </summary>
		private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context) {
			System.Collections.Generic.Dictionary<float, CurieTransitionInfo> pressureSettingToMeasuredCurie = this.PressureSettingToMeasuredCurie;
			// The count is written only to the legacy format, where it becomes the Int32 that
			// FastReadContent reads first to know how many pairs follow.
			writer.WriteLegacyFormatOnly(pressureSettingToMeasuredCurie.Count);
			foreach (System.Collections.Generic.KeyValuePair<float, CurieTransitionInfo> pair in pressureSettingToMeasuredCurie) {
				// Each pair needs a new entity id so its three fields stay grouped and can be
				// referenced from the parent entity below.
				CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId pairEntityId = writer.GetNextEntityId();
				writer.WriteField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.Pressure, pair.Key, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				CurieTransitionInfo curieTransitionInfo = pair.Value;
				writer.WriteField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.CurieMeasurement, curieTransitionInfo.CurieMeasurement.Float, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.ZoneId, curieTransitionInfo.AssociatedZoneId, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				// Links the pair entity to this object, written after the pair's own fields.
				writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MeasuredCurieByPressureSetting, new System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>(pairEntityId));
			}
			// The standard writes itself as a separate entity with context 1, the same value
			// passed to ReadFromBinary when loading, and its id is stored as a reference field.
			System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> rtsEntityId = this.Standard.Write(writer, 1, default(System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>), default(Immutable2.Keyword));
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MercuryRuboTemperatureStandard, rtsEntityId);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ApplyCurieOffset, this.ApplyCurieOffset, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureId, this.ResultFileProcedureGuid, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleSize, this.SampleSize, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
		}

		/// <summary>
		/// Reads the legacy layout: Int32 pair count, then per pair a Single pressure, a Single
		/// Curie value and, from version 2 on, a 16-byte zone Guid, followed by the standard, a
		/// Boolean, a 16-byte Guid and a Single sample size.
		/// </summary>
		private void FastReadContent(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, byte thisVersion, object o) {
			// A count of zero or less skips the loop and yields an empty dictionary.
			int pairCount = reader.ReadInt32();
			System.Collections.Generic.Dictionary<float, CurieTransitionInfo> pressureToCurie = new System.Collections.Generic.Dictionary<float, CurieTransitionInfo>();
			for (int pressureToCurieIndex = 0; pressureToCurieIndex < pairCount; ++pressureToCurieIndex) {
				float pressure = reader.ReadSingle();
				float measuredCurie = reader.ReadSingle();
				System.Guid associatedZoneId;
				// Version 1 pairs take 8 bytes with no zone id; version 2 pairs take 24 bytes, the
				// last 16 being the Guid. Reading the wrong layout would shift every later field.
				if (thisVersion > 1) {
					associatedZoneId = new System.Guid(reader.ReadBytes(16));
				} else {
					associatedZoneId = System.Guid.Empty;
				}
				// A duplicate pressure in the stream makes Add throw ArgumentException, and the
				// properties are left unchanged because the dictionary is only assigned
				// afterwards.
				pressureToCurie.Add(pressure, new CurieTransitionInfo() {
					CurieMeasurement = new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
						Float = measuredCurie
					},
					AssociatedZoneId = associatedZoneId
				});
			}
			// The dictionary is fully built before assignment, so the setter subscribes every
			// loaded entry in one pass.
			this.PressureSettingToMeasuredCurie = pressureToCurie;
			// The field is set directly instead of through Standard, so the loaded measurements
			// are not replaced by fresh entries built from UserPressures, and no Standard change
			// is raised.
			this._standard = new CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRuboTemperatureStandard();
			// The standard reads its own bytes from the same stream with context 1, matching the
			// value given to Standard.Write.
			this._standard.ReadFromBinary(reader, 1);
			this.ApplyCurieOffset = reader.ReadBoolean();
			// Exactly 16 bytes are consumed to rebuild the procedure Guid, mirroring what
			// FastWriteContent stores for ResultFileProcedureGuid.
			this.ResultFileProcedureGuid = new System.Guid(reader.ReadBytes(16));
			this.SampleSize = reader.ReadSingle();
		}
	}
}

namespace CalroVex.Mercury.General.CalibrationSummary {
	/// <summary>
	/// Analysis settings for the KCell procedure: measured temperatures, KCell-measured
	/// temperatures and onset slopes, each keyed by heat-flow type, plus the standard and the
	/// flags, procedure id and sample size; Dispose detaches the change handlers by clearing the
	/// three dictionaries.
	/// </summary>
	public class TempCalKCellAnalysis : CalroVex.Common.PrismUtility.NotificationObject, ITempCalKCellAnalysis, System.ComponentModel.INotifyPropertyChanged, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable, System.IDisposable {
		/// <summary>
		/// Measured temperature per heat-flow type; each value is a wrapper whose PropertyChanged
		/// is re-raised as TempMeasured.
		/// </summary>
		private System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> _tempMeasured = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>();

		/// <summary>
		/// KCell-measured temperature per heat-flow type, hooked the same way and re-raised as
		/// KCellMeasured.
		/// </summary>
		private System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> _kCellMeasured = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>();

		/// <summary>
		/// Onset slope per heat-flow type; when loading a file older than version 3 it is filled
		/// with zero for HEEXO, ENDO and NONE.
		/// </summary>
		private System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> _onsetSlope = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>();

		/// <summary>
		/// Unlike the Rubo standard, assigning this one does not rebuild any dictionary.
		/// </summary>
		private CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard _standard = new CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard();

		private bool _applyTempOffset = false;

		private bool _applyKCell = false;

		private System.Guid _resultFileProcedureGuid;

		private float _sampleSize = 0f;

		private float _lowerTempRange;

		private float _upperTempRange;

		/// <summary>
		/// Same pattern as the other dictionary properties: unhook the old wrappers, store the new
		/// dictionary (null allowed), hook every wrapper it holds, then notify. Wrappers added to
		/// the returned dictionary afterwards stay unhooked until the property is assigned again.
		/// </summary>
		public System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> TempMeasured {
			get {
				return this._tempMeasured;
			}
			set {
				bool flag;
				// Skipped when the old dictionary is null, as it is after Dispose.
				if (this._tempMeasured != null) {
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection keys = this._tempMeasured.Keys;
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection.Enumerator enumerator = keys.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator.MoveNext();
							if (flag)
								break;
							CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType key = enumerator.Current;
							this._tempMeasured[key].PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TempMeasured_PropertyChanged);
						}
					} finally {
						flag = enumerator as System.IDisposable == null;
						if (!flag)
							(enumerator as System.IDisposable).Dispose();
					}
				}
				// Detaching runs before the field changes, so a wrapper shared by the old and new
				// dictionary ends up subscribed exactly once.
				this._tempMeasured = value;
				bool flag2 = this._tempMeasured != null;
				if (flag2) {
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection keys2 = this._tempMeasured.Keys;
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection.Enumerator enumerator2 = keys2.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator2.MoveNext();
							if (flag)
								break;
							CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType key2 = enumerator2.Current;
							// Each wrapper's own PropertyChanged is watched, so editing one Float
							// is reported as a change of the whole TempMeasured property.
							this._tempMeasured[key2].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TempMeasured_PropertyChanged);
						}
					} finally {
						flag2 = enumerator2 as System.IDisposable == null;
						if (!flag2)
							(enumerator2 as System.IDisposable).Dispose();
					}
				}
				// Raised even when the same dictionary is assigned again, which FastReadContent
				// relies on.
				base.RaisePropertyChanged("TempMeasured");
			}
		}

		/// <summary>
		/// Identical subscription logic to TempMeasured, wired to KCellMeasured_PropertyChanged.
		/// </summary>
		public System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> KCellMeasured {
			get {
				return this._kCellMeasured;
			}
			set {
				bool flag;
				if (this._kCellMeasured != null) {
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection keys = this._kCellMeasured.Keys;
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection.Enumerator enumerator = keys.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator.MoveNext();
							if (flag)
								break;
							CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType key = enumerator.Current;
							this._kCellMeasured[key].PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.KCellMeasured_PropertyChanged);
						}
					} finally {
						flag = enumerator as System.IDisposable == null;
						if (!flag)
							(enumerator as System.IDisposable).Dispose();
					}
				}
				this._kCellMeasured = value;
				bool flag2 = this._kCellMeasured != null;
				if (flag2) {
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection keys2 = this._kCellMeasured.Keys;
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection.Enumerator enumerator2 = keys2.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator2.MoveNext();
							if (flag)
								break;
							CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType key2 = enumerator2.Current;
							this._kCellMeasured[key2].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.KCellMeasured_PropertyChanged);
						}
					} finally {
						flag2 = enumerator2 as System.IDisposable == null;
						if (!flag2)
							(enumerator2 as System.IDisposable).Dispose();
					}
				}
				base.RaisePropertyChanged("KCellMeasured");
			}
		}

		/// <summary>
		/// Identical subscription logic to TempMeasured, wired to OnsetSlope_PropertyChanged.
		/// </summary>
		public System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> OnsetSlope {
			get {
				return this._onsetSlope;
			}
			set {
				bool flag;
				if (this._onsetSlope != null) {
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection keys = this._onsetSlope.Keys;
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection.Enumerator enumerator = keys.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator.MoveNext();
							if (flag)
								break;
							CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType key = enumerator.Current;
							this._onsetSlope[key].PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.OnsetSlope_PropertyChanged);
						}
					} finally {
						flag = enumerator as System.IDisposable == null;
						if (!flag)
							(enumerator as System.IDisposable).Dispose();
					}
				}
				this._onsetSlope = value;
				bool flag2 = this._onsetSlope != null;
				if (flag2) {
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection keys2 = this._onsetSlope.Keys;
					System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>.KeyCollection.Enumerator enumerator2 = keys2.GetEnumerator();
					try {
						while (true) {
							flag = !enumerator2.MoveNext();
							if (flag)
								break;
							CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType key2 = enumerator2.Current;
							this._onsetSlope[key2].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnsetSlope_PropertyChanged);
						}
					} finally {
						flag2 = enumerator2 as System.IDisposable == null;
						if (!flag2)
							(enumerator2 as System.IDisposable).Dispose();
					}
				}
				base.RaisePropertyChanged("OnsetSlope");
			}
		}

		/// <summary>
		/// The three handlers below ignore sender and arguments and only name the dictionary
		/// property the wrapper belongs to.
		/// </summary>
		private void OnsetSlope_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.RaisePropertyChanged("OnsetSlope");
		}

		private void KCellMeasured_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.RaisePropertyChanged("KCellMeasured");
		}

		private void TempMeasured_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.RaisePropertyChanged("TempMeasured");
		}

		/// <summary>
		/// Plain assignment plus notification; null is stored as given.
		/// </summary>
		public CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard Standard {
			get {
				return this._standard;
			}
			set {
				this._standard = value;
				base.RaisePropertyChanged("Standard");
			}
		}

		public bool ApplyTempOffset {
			get {
				return this._applyTempOffset;
			}
			set {
				this._applyTempOffset = value;
				base.RaisePropertyChanged("ApplyTempOffset");
			}
		}

		public bool ApplyKCell {
			get {
				return this._applyKCell;
			}
			set {
				this._applyKCell = value;
				base.RaisePropertyChanged("ApplyKCell");
			}
		}

		public System.Guid ResultFileProcedureGuid {
			get {
				return this._resultFileProcedureGuid;
			}
			set {
				this._resultFileProcedureGuid = value;
				base.RaisePropertyChanged("ResultFileProcedureGuid");
			}
		}

		public float SampleSize {
			get {
				return this._sampleSize;
			}
			set {
				this._sampleSize = value;
				base.RaisePropertyChanged("SampleSize");
			}
		}

		public float LowerTempRange {
			get {
				return this._lowerTempRange;
			}
			set {
				this._lowerTempRange = value;
				base.RaisePropertyChanged("LowerTempRange");
			}
		}

		public float UpperTempRange {
			get {
				return this._upperTempRange;
			}
			set {
				this._upperTempRange = value;
				base.RaisePropertyChanged("UpperTempRange");
			}
		}

		/// <summary>
		/// Type id shared by Write and the read helper so both sides identify this object type the
		/// same way.
		/// </summary>
		private short ObjectTypeId {
			get {
				return 13578;
			}
		}

		/// <summary>
		/// Written version; version 2 added SampleSize and version 3 added the onset slopes, as the
		/// checks in FastReadContent show.
		/// </summary>
		private byte Version {
			get {
				return 3;
			}
		}

		/// <summary>
		/// Same framing as the Rubo class: WriteObject wraps the body produced by FastWriteContent;
		/// elementKeyword is not passed on.
		/// </summary>
		public System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> entityIdToUse = default(System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>), Immutable2.Keyword elementKeyword = null) {
			return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, new CalroVex.CommonComponents.General.FastSerialization.WriteContentHandler(this.FastWriteContent));
		}

		/// <summary>
		/// On failure of PreRead the content is not read and false is returned; otherwise the
		/// stream's own version drives FastReadContent.
		/// </summary>
		public bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o) {
			CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2 helper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
			byte objectVersion;
			int objectLength;
			bool success = helper.PreRead(out objectVersion, out objectLength);
			if (success) {
				this.FastReadContent(reader, log, objectVersion, o);
				helper.PostRead();
			}
			return success;
		}

		/// <summary>
		/// Writes temperatures, the standard, KCell temperatures, the two flags, the procedure id,
		/// the sample size and finally the onset slopes; the legacy read path expects exactly this
		/// order.
		/// </summary>
		private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context) {
			System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> tempMeasured = this.TempMeasured;
			// Legacy-only count that FastReadContent reads as an Int32 before the temperature
			// pairs.
			writer.WriteLegacyFormatOnly(tempMeasured.Count);
			foreach (System.Collections.Generic.KeyValuePair<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> pair in tempMeasured) {
				CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId pairEntityId = writer.GetNextEntityId();
				// The heat-flow key is passed as an int together with both enum types, so the
				// writer receives the legacy enum type alongside the value; FastReadContent casts
				// the stored Int32 straight back to the heat-flow enum.
				writer.WriteEnumField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.HeatFlowType, typeof(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryHeatFlowType), (int)pair.Key, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.TemperatureSingle, pair.Value.Float, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MeasuredTemperatureByHeatFlowType, new System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>(pairEntityId));
			}
			// The standard is written as its own entity with context 1 and referenced from this
			// object, mirroring ReadFromBinary with the same context when loading.
			System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> rtsEntityId = this.Standard.Write(writer, 1, default(System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>), default(Immutable2.Keyword));
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MercuryTemperatureKCellStandard, rtsEntityId);
			// KCell pairs use the same per-pair entity scheme as the temperatures but are linked
			// through a different parent field, so the two maps stay distinct.
			System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> kCellMeasured = this.KCellMeasured;
			writer.WriteLegacyFormatOnly(kCellMeasured.Count);
			foreach (System.Collections.Generic.KeyValuePair<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> pair in kCellMeasured) {
				CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId pairEntityId = writer.GetNextEntityId();
				writer.WriteEnumField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.HeatFlowType, typeof(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryHeatFlowType), (int)pair.Key, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.TemperatureSingle, pair.Value.Float, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.KCellMeasuredTemperatureByHeatFlowType, new System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>(pairEntityId));
			}
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ApplyTemperatureOffset, this.ApplyTempOffset, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ApplyKCell, this.ApplyKCell, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureId, this.ResultFileProcedureGuid, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleSize, this.SampleSize, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
			// The onset slopes come last because version 3 appended them; older readers stop
			// before this block.
			System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> onsetSlope = this.OnsetSlope;
			writer.WriteLegacyFormatOnly(onsetSlope.Count);
			foreach (System.Collections.Generic.KeyValuePair<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper> pair in onsetSlope) {
				CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId pairEntityId = writer.GetNextEntityId();
				writer.WriteEnumField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.HeatFlowType, typeof(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryHeatFlowType), (int)pair.Key, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(pairEntityId, CalroVex.Common.LegacyTriFileFormat.Fields.OnsetSlope, pair.Value.Float, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.LegacyOrNew);
				writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.OnsetSlopeByHeatFlowType, new System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId>(pairEntityId));
			}
		}

		/// <summary>
		/// Reads the legacy layout in write order; fields added in later versions are read only
		/// when the stream's version is high enough, otherwise the current values or defaults are
		/// kept.
		/// </summary>
		private void FastReadContent(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, byte thisVersion, object o) {
			int tempMeasureCount = reader.ReadInt32();
			// Assigning an empty dictionary first unhooks the previous wrappers; the entries added
			// below are not yet subscribed.
			this.TempMeasured = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>();
			for (int tempMeasuredIndex = 0; tempMeasuredIndex < tempMeasureCount; ++tempMeasuredIndex) {
				// Key and value are read inline in argument order: an Int32 heat-flow type, then a
				// Single. A repeated key in the stream makes Add throw ArgumentException.
				this.TempMeasured.Add((CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType)reader.ReadInt32(), new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
					Float = reader.ReadSingle()
				});
			}
			// Self-assignment runs the setter again so every wrapper just added gets the change
			// subscription and TempMeasured is reported as changed; removing it would leave loaded
			// values silent when edited.
			this.TempMeasured = this.TempMeasured;
			// Assigned through the property, so a Standard change is raised before the standard's
			// contents are read.
			this.Standard = new CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard();
			// The standard consumes its own bytes here, between the temperature pairs and the
			// KCell count.
			this.Standard.ReadFromBinary(reader, 1);
			int kCellMeasureCount = reader.ReadInt32();
			this.KCellMeasured = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>();
			for (int kCellMeasuredIndex = 0; kCellMeasuredIndex < kCellMeasureCount; ++kCellMeasuredIndex) {
				// Adds to the field directly; it is the same dictionary object just assigned
				// through KCellMeasured, so the result is the same as adding through the property.
				this._kCellMeasured.Add((CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType)reader.ReadInt32(), new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
					Float = reader.ReadSingle()
				});
			}
			// Rehooks the newly added KCell wrappers, for the same reason as the TempMeasured
			// self-assignment.
			this.KCellMeasured = this.KCellMeasured;
			this.ApplyTempOffset = reader.ReadBoolean();
			this.ApplyKCell = reader.ReadBoolean();
			this.ResultFileProcedureGuid = new System.Guid(reader.ReadBytes(16));
			// Version 1 files have no sample size, so SampleSize keeps whatever value this object
			// already held, 0 on a new instance.
			if (thisVersion > 1) {
				this.SampleSize = reader.ReadSingle();
			}
			// Defaults used when the file predates onset slopes: three zero-valued entries, so the
			// dictionary always has these keys after a read of an older file.
			this.OnsetSlope = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>() {
				{
					CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.HEEXO,
					new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
						Float = 0f
					}
				},
				{
					CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.ENDO,
					new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
						Float = 0f
					}
				},
				{
					CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.NONE,
					new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
						Float = 0f
					}
				}
			};
			// From version 3 on, the stored slopes replace the defaults completely; for example a
			// version 3 file holding only ENDO yields a dictionary with ENDO alone.
			if (thisVersion > 2) {
				int onsetSlopeCount = reader.ReadInt32();
				this.OnsetSlope = new System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>();
				for (int onsetSlopeIndex = 0; onsetSlopeIndex < onsetSlopeCount; ++onsetSlopeIndex) {
					this.OnsetSlope.Add((CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType)reader.ReadInt32(), new CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper() {
						Float = reader.ReadSingle()
					});
				}
				// Self-assignment hooks the slope wrappers read from the stream, as done for the
				// other two maps.
				this.OnsetSlope = this.OnsetSlope;
			}
		}

		/// <summary>
		/// Assigning null through each property unhooks every wrapper and raises one change
		/// notification per dictionary; afterwards the three dictionary getters return null.
		/// </summary>
		public void Dispose() {
			this.TempMeasured = default(System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>);
			this.KCellMeasured = default(System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>);
			this.OnsetSlope = default(System.Collections.Generic.Dictionary<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType, CalroVex.Thermal.Mercury.InstrumentSupport.FloatPropertyChangeWrapper>);
		}
	}
}

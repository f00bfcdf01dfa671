/*
 * Holds a thermal-expansion (CTE) calibration standard on top of the shared MercuryStandard state.
 * That state is a temperature-to-CTE table, temperature recording limits, analysis limits, a
 * single analysis point and the chosen analysis model. Write emits the base fields first and then
 * this class's fields, with a version marker and a pair count that go out only in the legacy
 * format. ReadFromBinary reads them back in the same order and uses the stored version to decide
 * whether the analysis limits and single point follow the table. Sort rebuilds the table in
 * ascending temperature order, and Clone and CopyFrom lock on Key and give the copy its own
 * dictionary.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;
using System.Linq;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// MercuryCTEStandard
    /// </summary>
    public class MercuryCTEStandard : MercuryStandard
    {
        #region Fields
        /// <summary>
        /// Written as the legacy version marker: ReadFromBinary reads the analysis limits only when
        /// it is above 1 and the single point only when it is above 2, so version 3 carries all
        /// three.
        /// </summary>
        public const int CteStandardVersion = 3;
        /// <summary>
        /// These defaults feed the five-argument constructor and the parameterless one, so a
        /// standard built either way starts analysing between 30 and 110 with a single point at 50.
        /// </summary>
        private static float LowerCTELimit = 30f;
        private static float UpperCTELimit = 110f;
        private static float SinglePointValue = 50f;

        //Backing field for calibration results
        private float _upperAnalysisLimit;
        private float _lowerAnalysisLimit;
        private float _singleAnalysisPoint;
        private CTEAnalysisModelSelection _analysisSelection;
        #endregion

        #region Properties

        /// <summary>
        /// True only for the built-in Aluminum, Platinum and Copper standards; any other value of
        /// Standard, Custom included, gives false.
        /// </summary>
        public bool ReadOnly
        {
            get { return ((Standard == DefaultStandardsEnum.Aluminum) || (Standard == DefaultStandardsEnum.Platinum) || (Standard == DefaultStandardsEnum.Copper)); }
        }

        /// <summary>
        /// High temperature limit to record CTE (celcius)
        /// </summary>
        public float HighTempLimit { get; set; }

        /// <summary>
        /// Low temperature limit to record CTE (celcius)
        /// </summary>
        public float LowTempLimit { get; set; }

        /// <summary>
        /// Upper Analysis Limit for Calibration (celcius)
        /// </summary>
        public float UpperAnalysisLimit
        {
            get { return _upperAnalysisLimit; }
            set
            {
                _upperAnalysisLimit = value;
                RaisePropertyChanged("UpperAnalysisLimit");
            }
        }

        /// <summary>
        /// Lower Analysis Limit for Calibration (celcius)
        /// </summary>
        public float LowerAnalysisLimit
        {
            get { return _lowerAnalysisLimit; }
            set
            {
                _lowerAnalysisLimit = value;
                RaisePropertyChanged("LowerAnalysisLimit");
            }
        }

        /// <summary>
        /// Single Point Analysis
        /// </summary>
        public float SingleAnalysisPoint
        {
            get { return _singleAnalysisPoint; }
            set
            {
                _singleAnalysisPoint = value;
                RaisePropertyChanged("SingleAnalysisPoint");
            }
        }

        public CTEAnalysisModelSelection AnalysisSelection
        {
            get { return _analysisSelection; }
            set
            {
                _analysisSelection = value;
                RaisePropertyChanged("AnalysisSelection");
            }
        }

        /// <summary>
        /// Maps each of the three analysis models to its display resource string; every instance
        /// builds its own copy, and the property has no setter.
        /// </summary>
        public Dictionary<CTEAnalysisModelSelection, string> AnalysisModels { get; } = new Dictionary<CTEAnalysisModelSelection, string>()
        {
            { CTEAnalysisModelSelection.AlphaAtX, Resources.AlphaAtX },
            { CTEAnalysisModelSelection.AlphaX1ToX2, Resources.AlphaX1ToX2 },
            { CTEAnalysisModelSelection.AlphaFitX1ToX2, Resources.AlphaFitX1ToX2 }
        };

        /// <summary>
        /// Ordered Dictionary of Temperatures (celcius) and CTEs (s/m/C)
        /// </summary>
        public Dictionary<float, float> TemperatureCteDict { get; set; } = new Dictionary<float,float>();
        #endregion

        #region Constructors
        /// <summary>
        /// MercuryCTEStandard Constructor
        /// </summary>
        public MercuryCTEStandard(DefaultStandardsEnum standard, string userName, float highTempLimit, float lowTempLimit, Dictionary<float, float> tempCTEDict,
            CTEAnalysisModelSelection defaultAnalysis, float upperAnalysisLimit, float lowerAnalysisLimit, float singleAnalysisPoint)
            : base(standard, userName)
        {
            // Each assignment below goes through a property setter, so the four analysis
            // properties raise a change notification as the object is built.
            StandardType = MercuryStandardType.MercuryCTE;
            HighTempLimit = highTempLimit;
            LowTempLimit = lowTempLimit;
            TemperatureCteDict = tempCTEDict;
            UpperAnalysisLimit = upperAnalysisLimit;
            LowerAnalysisLimit = lowerAnalysisLimit;
            AnalysisSelection = defaultAnalysis;
            SingleAnalysisPoint = singleAnalysisPoint;
        }

        /// <summary>
        /// Default standard analysed with the default model and the default analysis limits.
        /// </summary>
        public MercuryCTEStandard(DefaultStandardsEnum standard, string userName, float highTempLimit, float lowTempLimit, Dictionary<float, float> tempCTEDict)
            : this(standard, userName, highTempLimit, lowTempLimit, tempCTEDict, CTEAnalysisModelSelection.DEFAULT, UpperCTELimit, LowerCTELimit, SinglePointValue)
        {
        }

        /// <summary>
        /// A custom standard gets only a name and an empty table, so the temperature limits,
        /// analysis limits and single point stay 0 and the model stays at the enum's zero value.
        /// </summary>
        public MercuryCTEStandard(string userName)
            : base(DefaultStandardsEnum.Custom, userName)
        {
            StandardType = MercuryStandardType.MercuryCTE;
            TemperatureCteDict = new Dictionary<float, float>();
        }

        /// <summary>
        /// MercuryCTEStandard Constructor
        /// </summary>
        public MercuryCTEStandard()
        {
            // Clone uses this constructor, but CopyFrom then overwrites these three values with
            // the source's.
            UpperAnalysisLimit = UpperCTELimit;
            LowerAnalysisLimit = LowerCTELimit;
            SingleAnalysisPoint = SinglePointValue;
        }
        #endregion

        #region IPersistPublicMethods
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Uses the supplied id when there is one and otherwise takes the writer's next id, so
            // the base fields and this class's fields land on the same entity.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            // The base must be written first because ReadFromBinary reads the base fields before
            // this class's fields.
            base.Write(writer, context, entityId);
            // Read back as the occurrence value at the top of ReadFromBinary; it is not part of
            // the newer format.
            writer.WriteLegacyFormatOnly(CteStandardVersion);
            writer.WriteField(entityId, Fields.HighLimit, HighTempLimit);
            writer.WriteField(entityId, Fields.LowLimit, LowTempLimit);
            // Passes both the local and the legacy enum types with the integer value, so the two
            // formats share one numbering.
            writer.WriteEnumField(entityId, Fields.CTEAnalysisModelSelection, typeof(CTEAnalysisModelSelection), typeof(CalroVex.Common.LegacyTriFileFormat.CTEAnalysisModelSelection), (int)AnalysisSelection);

            // Matches the pair count ReadFromBinary reads before the loop.
            writer.WriteLegacyFormatOnly(TemperatureCteDict.Count);
            foreach (var kvp in TemperatureCteDict)
            {
                // Each table entry becomes its own entity with key and value fields, and the
                // standard points to it through a SingleKeyValuePair field.
                var kvpId = writer.GetNextEntityId();
                writer.WriteField(kvpId, Fields.SingleKey, kvp.Key);
                writer.WriteField(kvpId, Fields.SingleValue, kvp.Value);
                writer.WriteField(entityId, Fields.SingleKeyValuePair, kvpId);
            }

            // These come after the table, which is where a version 2 or later reader expects them.
            writer.WriteField(entityId, Fields.UpperAnalysisLimit, UpperAnalysisLimit);
            writer.WriteField(entityId, Fields.LowerAnalysisLimit, LowerAnalysisLimit);
            writer.WriteField(entityId, Fields.SingleAnalysisPoint, SingleAnalysisPoint);

            return entityId;
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // This is the version marker from Write, not a count of occurrences.
            var occurrence = reader.ReadInt32();
            HighTempLimit = reader.ReadSingle();
            LowTempLimit = reader.ReadSingle();
            AnalysisSelection = (CTEAnalysisModelSelection)reader.ReadInt32();

            // The old table is replaced, not merged, so no entries from before the read survive.
            TemperatureCteDict = new Dictionary<float, float>();

            var pairCount = reader.ReadInt32();
            for (var i = 0; i < pairCount; i++)
            {
                // C# evaluates the indexer argument before the right side, so the temperature is
                // read before its CTE; a repeated temperature overwrites the earlier value instead
                // of throwing.
                TemperatureCteDict[reader.ReadSingle()] = reader.ReadSingle();
            }

            // For example, a version 1 record stops after the table, so the analysis limits and
            // single point keep whatever the constructor set; a version 2 record reads both limits
            // but keeps the existing single point.
            if (occurrence > 1)
            {
                UpperAnalysisLimit = reader.ReadSingle();
                LowerAnalysisLimit = reader.ReadSingle();

                if (occurrence > 2)
                {
                    SingleAnalysisPoint = reader.ReadSingle();
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns a new list each time; Dictionary keeps Keys and Values in matching order, so
        /// Temps[i] pairs with CTEs[i].
        /// </summary>
        public List<float> Temps
        {
            get { return TemperatureCteDict.Keys.ToList(); }
        }

        public List<float> CTEs
        {
            get { return TemperatureCteDict.Values.ToList(); }
        }

        /// <summary>
        /// For example, {200: 1.2, 25: NaN, 100: 0.9} becomes {100: 0.9, 200: 1.2}.
        /// </summary>
        public void Sort()
        {
            if (TemperatureCteDict == null)
                return;
            var distinctValues = new Dictionary<float, float>();
            foreach (var kvp in TemperatureCteDict)
            {
                // An entry is dropped if either its temperature or its CTE is NaN.
                if (float.IsNaN(kvp.Key) || double.IsNaN(kvp.Value))
                    continue;
                if (!distinctValues.ContainsKey(kvp.Key))
                    distinctValues.Add(kvp.Key, kvp.Value);
            }
            var sortKeys = distinctValues.Keys.ToList();
            // Sorts ascending with the default float comparer.
            sortKeys.Sort();
            var sortDict = new Dictionary<float, float>();
            foreach (var key in sortKeys)
            {
                sortDict.Add(key, distinctValues[key]);
            }
            // The property now points to a new dictionary, so any caller that kept the old
            // reference still sees the unsorted table.
            TemperatureCteDict = sortDict;
        }

        #region ICloneable functions
        /// <summary>
        /// Clone this instance.
        /// </summary>
        public override object Clone()
        {
            // Clone and CopyFrom both lock on Key, so a clone is built while no other CopyFrom on
            // this instance is in progress.
            lock (Key)
            {
                var clone = new MercuryCTEStandard();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);

                CheckParameter.ForNull(o);
                var entity = o as MercuryCTEStandard;
                CheckParameter.ForAsFailure(entity);
                HighTempLimit = entity.HighTempLimit;
                LowTempLimit = entity.LowTempLimit;
                // Copying entry by entry gives the target its own dictionary, so later edits to
                // either table do not show in the other.
                var tempCTEList = new Dictionary<float, float>();
                foreach (var pair in entity.TemperatureCteDict)
                {
                    tempCTEList.Add(pair.Key, pair.Value);
                }
                TemperatureCteDict = tempCTEList;
                UpperAnalysisLimit = entity.UpperAnalysisLimit;
                LowerAnalysisLimit = entity.LowerAnalysisLimit;
                SingleAnalysisPoint = entity.SingleAnalysisPoint;
                AnalysisSelection = entity.AnalysisSelection;
            }
        }
        /// <summary>
        /// Copies only the analysis settings, not the table or the temperature limits; the direct
        /// cast throws InvalidCastException if the input is a different kind of standard.
        /// </summary>
        public override void CopySelectedProperties(MercuryStandard inputStandard)
        {
            UpperAnalysisLimit = ((MercuryCTEStandard)inputStandard).UpperAnalysisLimit;
            LowerAnalysisLimit = ((MercuryCTEStandard)inputStandard).LowerAnalysisLimit;
            SingleAnalysisPoint = ((MercuryCTEStandard)inputStandard).SingleAnalysisPoint;
            AnalysisSelection = ((MercuryCTEStandard)inputStandard).AnalysisSelection;
        }
        #endregion
    }

}

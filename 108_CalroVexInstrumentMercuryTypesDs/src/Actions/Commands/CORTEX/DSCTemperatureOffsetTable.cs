/*
 * Stores one point of a DSC temperature offset table, a measured temperature paired with its
 * correct (known) temperature, and moves it between binary data, an IWriter entity and export
 * parameter lists. FromBinary and Write both handle Measured before Correct. The static
 * AddTemperatureTableItems turns a whole table into a collection of export parameters, one element
 * per entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Class used to hold information for the temperature offset table.
    /// </summary>
    public class DSCTemperatureOffsetTable : ICloneable, IDeepCopyableFrom, IWritable
    {
        #region Fields

        /// <summary>
        /// The correct (known) temperature for this entry; Write stores it under the
        /// CorrectTemperature field.
        /// </summary>
        private float _correct;
        private float _measured;

        #endregion Fields

        #region Constructors

        public DSCTemperatureOffsetTable()
        {
        }

        /// <summary>
        /// Fills the new entry straight from the reader, so it uses 8 bytes of the stream: two
        /// floats.
        /// </summary>
        public DSCTemperatureOffsetTable(BinaryReader reader, int instrumentVersion)
        {
            this.FromBinary(reader, instrumentVersion);
        }

        #endregion Constructors

        #region Public Properties

        public float Correct
        {
            get
            {
                return (_correct);
            }
            set
            {
                _correct = value;
            }
        }

        public float Measured
        {
            get
            {
                return (_measured);
            }
            set
            {
                _measured = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The null check and the cast check come before either value is copied, so a wrong source
        /// leaves this entry unchanged.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            DSCTemperatureOffsetTable tot = o as DSCTemperatureOffsetTable;
            CheckParameter.ForAsFailure(tot);

            this.Correct = tot.Correct;
            this.Measured = tot.Measured;
        }

        public object Clone()
        {
            DSCTemperatureOffsetTable clone = new DSCTemperatureOffsetTable();
            clone.CopyFrom(this);
            return (clone);
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(entityId, Fields.MeasuredTemperature, this.Measured);
            writer.WriteField(entityId, Fields.CorrectTemperature, this.Correct);

            return entityId;
        }

        /// <summary>
        /// Measured is read before Correct; swapping the two reads would exchange the pair's values
        /// without any error.
        /// </summary>
        public void FromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.Measured = reader.ReadSingle();
            this.Correct = reader.ReadSingle();
        }

        /// <summary>
        /// Brackets the entries between a collection start and a collection end that both carry the
        /// same keyword and sample index, so an empty table still adds those two items.
        /// </summary>
        public static void AddTemperatureTableItems(IParameterInformationList items, IEnumerable<DSCTemperatureOffsetTable> table, Keyword dataExportCollectionKeyword, Func<int, string> createMeasuredName, Func<int, string> createKnownName, Func<float, string> createValueText, string degreesCText, int? sampleIndex)
        {
            items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionStart(dataExportCollectionKeyword, sampleIndex));

            int entryCounter = 0;
            foreach (DSCTemperatureOffsetTable entry in table)
            {
                // The 1-based counter also feeds the name delegates, so the first entry is passed
                // 1, not 0.
                entryCounter++; //entryCounter starts on 1.
                
                items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionElementStart());
                
                string numberString;
                if (entryCounter == 1)
                {
                    // Only the first entry leaves its keys without a number: the first pair is
                    // "Measured" and "Known", the second "Measured2" and "Known2", the third
                    // "Measured3" and "Known3".
                    numberString = string.Empty;
                }
                else
                {
                    numberString = entryCounter.ToString(CultureInfo.CurrentCulture);
                }

                // Each entry adds its measured value and then its known value, both formatted by
                // createValueText and given the degrees-C unit text.
                items.Add(CalroVex.Utils.ParameterInformation.CreateSingle(entry.Measured, TemperatureTableEntry.MeasuredTemperature, createMeasuredName(entryCounter), createValueText(entry.Measured), default(Guid), "Measured" + numberString, false, null, degreesCText));
                items.Add(CalroVex.Utils.ParameterInformation.CreateSingle(entry.Correct, TemperatureTableEntry.KnownTemperature, createKnownName(entryCounter), createValueText(entry.Correct), default(Guid), "Known" + numberString, false, null, degreesCText));
            }

            items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionEnd(dataExportCollectionKeyword, sampleIndex));
        }

        #endregion Public Methods
    }
}

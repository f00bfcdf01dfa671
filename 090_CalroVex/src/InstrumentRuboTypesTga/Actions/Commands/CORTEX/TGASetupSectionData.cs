using System;
using System.Collections.Generic;
using System.IO;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Common.LegacyTriFileFormat;
using LegacyFileFieldIds = CalroVex.Common.LegacyTriFileFormat.Fields;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
using System.Linq;

namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// Segment setup variables
    /// </summary>
    public class TGASetupSectionData : SetupSectionData
        , IInstrumentItemWritableAndBinaryWritable
    {
        #region CoolerEndOfRun Enum
        /// <summary>
        /// State of the cooler at the end of the run (Do NOT fill or DO fill)
        /// </summary>
        public enum CoolerEndOfRun // be sure to keep this in sync with the defintion in CTC.h
        {
            /// <summary>
            /// Numeric values must stay equal to the codes used by the instrument firmware, because
            /// mFillCoolerAtEndOfRun is written through this enum.
            /// </summary>
            DoNotFill = 0,
            Fill = 1
        };

        #endregion


        /// <summary>
        /// This is the byte count of the setup fields that follow the length word. ReadFromBinary
        /// replaces it with the value from the file, and 120 is the only value that reads the four
        /// gas flow pairs.
        /// </summary>
        private uint _length = 120;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <remarks>Initializes items for testing.</remarks>
	    public TGASetupSectionData()
	    {
		    // Each new section gets a fresh GUID. A file load or CopyFrom of ProcedureGuid
		    // replaces it.
		    ProcedureID = Guid.NewGuid();
            mPressure1 = 2.0f;
            mTemperature1 = 100.0f;
            mGasLine = 1; // Gas 1
            mFlow1 = 20.0f;
            mRate1 = 10.0f;

            // Both of these are stored as 0 or 1 uints. Any non-zero value is written as true.
            mWaitForWeightStabilization = 1; // default choice is to wait for stabilization
            mIsBuoyancyTemplateProcedure = 1; // default choice for new tga procedure is not to show thermocouple field

            // 7.1 supports mass flow controller
            mGas1Enabled750 = false;
            mGas1Flow750 = 0.0f;

            mGas2Enabled750 = false;
            mGas2Flow750 = 0.0f;

            mGas3Enabled750 = false;
            mGas3Flow750 = 0.0f;

            mGas4Enabled750 = false;
            mGas4Flow750 = 0.0f;

	    }
        /// <summary>
        /// length of the current segment setup file. Based on instrument version.
        /// </summary>
        /// <remarks>
        /// we need to read the length separately and early for correct version compatibility.
        /// </remarks>
        public override int Length
        {
            // The total size is the base header plus the size read from or assumed for this
            // section. Because of this, a file's own length is written back unchanged.
            get { return base.Length + (int)_length; }
        }
	    /// <summary>
	    /// unique identifer of this segment
	    /// </summary>
	    /// <remarks>Used to associate with SetProcdure action.</remarks>
	    public Guid ProcedureID { get; set; } // change from IndentID to Procedure ID

        /// <summary> </summary>
        public float mMinLoadTemperature { get; set; }
        /// <summary> </summary>
        public float mMaxLoadTemperature { get; set; }
        /// <summary> </summary>
        public float mMinUnloadTemperature { get; set; }
        /// <summary> </summary>
        public float mMaxUnloadTemperature { get; set; }
        /// <summary> </summary>
        public uint mFillCoolerAtEndOfRun { get; set; }
        #region Pan
        /// <summary>Sample sample size</summary>
        public float mSampleSize { get; set; }
        /// <summary> </summary>
        public float mReferenceSize { get; set; }
        /// <summary> </summary>
        public float mSamplePanMass { get; set; }
        /// <summary> </summary>
        public float mReferencePanMass { get; set; }
        /// <summary> </summary>
        public uint mSamplePanToLoad { get; set; }
        /// <summary> </summary>
        public uint mReferencePanToLoad { get; set; }
        /// <summary> </summary>
        public uint mPanType { get; set; }
        /// <summary> </summary>
        public uint mEnablePanMass { get; set; }
        /// <summary> </summary>
        public uint mDiscardPan { get; set; }
        #endregion
        /// <summary> </summary>
        public float mTemperature1 { get; set; }
        /// <summary> </summary>
        public float mPressure1 { get; set; }
        /// <summary>
        /// Which 2808? 1 value for table.
        /// </summary>
        public uint mGasLine { get; set; }
        /// <summary> </summary>
        public float mFlow1 { get; set; }
        /// <summary> </summary>
        public float mRate1 { get; set; }
        /// <summary> </summary>
        public bool mGas1Enabled750 { get; set; }
        /// <summary> </summary>
        public float mGas1Flow750 { get; set; }
        /// <summary> </summary>
        public bool mGas2Enabled750 { get; set; }
        /// <summary> </summary>
        public float mGas2Flow750 { get; set; }
        /// <summary> </summary>
        public bool mGas3Enabled750 { get; set; }
        /// <summary> </summary>
        public float mGas3Flow750 { get; set; }
        /// <summary> </summary>
        public bool mGas4Enabled750 { get; set; }
        /// <summary> </summary>
        public float mGas4Flow750 { get; set; }
        /// <summary> </summary>
        public uint mWaitForWeightStabilization { get; set; }
        /// <summary> </summary>
        public uint mIsBuoyancyTemplateProcedure { get; set; }

        /// <summary>
        /// Provide a list of all the parameter names
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                // A new list is returned on each call, so callers may change it freely. Each name
                // must have a case in both branches of the indexer.
                List<string> parms = new List<string>() 
                {
                "mMinLoadTemperature",
                "mMaxLoadTemperature",
                "mMinUnloadTemperature",
                "mMaxUnloadTemperature",
                "mFillCoolerAtEndOfRun",
                "mSampleSize",
                "mReferenceSize",
                "mSamplePanMass",
                "mReferencePanMass",
                "mSamplePanToLoad",
                "mReferencePanToLoad",
                "mPanType",
                "mEnablePanMass",
                "mDiscardPan",
                "mTemperature1",
                "mPressure1",
                "mGasLine",
                "mFlow1",
                "mRate1",
                "mGas1Enabled750",
                "mGas1Flow750",
                "mGas2Enabled750",
                "mGas2Flow750",
                "mGas3Enabled750",
                "mGas3Flow750",
                "mGas4Enabled750",
                "mGas4Flow750",
                "mWaitForWeightStabilization",
                "mIsBuoyancyTemplateProcedure"
                };
                return parms;
            }
        }

        /// <summary>
        /// [] operator for speed in rule processing
        /// </summary>
        /// <remarks>Used by rule manager</remarks>
        /// <param name="index"></param>
        /// <returns>value of variable, return 0 or false for member function</returns>
        public override float this[string index]
        {
            get
            {
                // Uint and bool fields are returned widened to float. A bool becomes 0 or 1.
                switch (index)
                {
                    case "mMinLoadTemperature":
                        return this.mMinLoadTemperature;
                    case "mMaxLoadTemperature":
                        return this.mMaxLoadTemperature;
                    case "mMinUnloadTemperature":
                        return this.mMinUnloadTemperature;
                    case "mMaxUnloadTemperature":
                        return this.mMaxUnloadTemperature;
                    case "mFillCoolerAtEndOfRun":
                        return this.mFillCoolerAtEndOfRun;
                    case "mSampleSize":
                        return this.mSampleSize;
                    case "mReferenceSize":
                        return this.mReferenceSize;
                    case "mSamplePanMass":
                        return this.mSamplePanMass;
                    case "mReferencePanMass":
                        return this.mReferencePanMass;
                    case "mSamplePanToLoad":
                        return this.mSamplePanToLoad;
                    case "mReferencePanToLoad":
                        return this.mReferencePanToLoad;
                    case "mPanType":
                        return this.mPanType;
                    case "mEnablePanMass":
                        return this.mEnablePanMass;
                    case "mDiscardPan":
                        return this.mDiscardPan;
                    case "mTemperature1":
                        return this.mTemperature1;
                    case "mPressure1":
                        return this.mPressure1;
                    case "mGasLine":
                        return this.mGasLine;
                    case "mFlow1":
                        return this.mFlow1;
                    case "mRate1":
                        return this.mRate1;
                    case "mGas1Enabled750":
                        return Convert.ToInt32(this.mGas1Enabled750);
                    case "mGas1Flow750":
                        return this.mGas1Flow750;
                    case "mGas2Enabled750":
                        return Convert.ToInt32(this.mGas2Enabled750);
                    case "mGas2Flow750":
                        return this.mGas2Flow750;
                    case "mGas3Enabled750":
                        return Convert.ToInt32(this.mGas3Enabled750);
                    case "mGas3Flow750":
                        return this.mGas3Flow750;
                    case "mGas4Enabled750":
                        return Convert.ToInt32(this.mGas4Enabled750);
                    case "mGas4Flow750":
                        return this.mGas4Flow750;
                    case "mWaitForWeightStabilization":
                        return this.mWaitForWeightStabilization;
                    case "mIsBuoyancyTemplateProcedure":
                        return this.mIsBuoyancyTemplateProcedure;
                    default:
                        // An unknown name throws instead of returning 0, so a misspelled rule
                        // parameter fails loudly.
                        throw new System.ArgumentException(
                          string.Format("nano setup section unknown parm:{0}", index));
                }
            }
            set
            {
                // Uint fields truncate the float toward zero, so 2.9 becomes 2. A negative or NaN
                // value gives an unspecified uint. Any non-zero value sets a bool to true.
                switch (index)
                {
                    case "mMinLoadTemperature":
                        this.mMinLoadTemperature = value;
                        break;
                    case "mMaxLoadTemperature":
                        this.mMaxLoadTemperature = value;
                        break;
                    case "mMinUnloadTemperature":
                        this.mMinUnloadTemperature = value;
                        break;
                    case "mMaxUnloadTemperature":
                        this.mMaxUnloadTemperature = value;
                        break;
                    case "mFillCoolerAtEndOfRun":
                        this.mFillCoolerAtEndOfRun = (uint)value;
                        break;
                    case "mSampleSize":
                        this.mSampleSize = value;
                        break;
                    case "mReferenceSize":
                        this.mReferenceSize = value;
                        break;
                    case "mSamplePanMass":
                        this.mSamplePanMass = value;
                        break;
                    case "mReferencePanMass":
                        this.mReferencePanMass = value;
                        break;
                    case "mSamplePanToLoad":
                        this.mSamplePanToLoad = (uint)value;
                        break;
                    case "mReferencePanToLoad":
                        this.mReferencePanToLoad = (uint)value;
                        break;
                    case "mPanType":
                        this.mPanType = (uint)value;
                        break;
                    case "mEnablePanMass":
                        this.mEnablePanMass = (uint)value;
                        break;
                    case "mDiscardPan":
                        this.mDiscardPan = (uint)value;
                        break;
                    case "mTemperature1":
                        this.mTemperature1 = value;
                        break;
                    case "mPressure1":
                        this.mPressure1 = value;
                        break;
                    case "mGasLine":
                        this.mGasLine = (uint)value;
                        break;
                    case "mFlow1":
                        this.mFlow1 = value;
                        break;
                    case "mRate1":
                        this.mRate1 = value;
                        break;
                    case "mGas1Enabled750":
                        this.mGas1Enabled750 = Convert.ToBoolean(value);
                        break;
                    case "mGas1Flow750":
                        this.mGas1Flow750 = value;
                        break;
                    case "mGas2Enabled750":
                        this.mGas2Enabled750 = Convert.ToBoolean(value);
                        break;
                    case "mGas2Flow750":
                        this.mGas2Flow750 = value;
                        break;
                    case "mGas3Enabled750":
                        this.mGas3Enabled750 = Convert.ToBoolean(value);
                        break;
                    case "mGas3Flow750":
                        this.mGas3Flow750 = value;
                        break;
                    case "mGas4Enabled750":
                        this.mGas4Enabled750 = Convert.ToBoolean(value);
                        break;
                    case "mGas4Flow750":
                        this.mGas4Flow750 = value;
                        break;
                    case "mWaitForWeightStabilization":
                        this.mWaitForWeightStabilization = (uint)value;
                        break;
                    case "mIsBuoyancyTemplateProcedure":
                        this.mIsBuoyancyTemplateProcedure = (uint)value;
                        break;
                    default:
                        throw new System.ArgumentException(
                          string.Format("nano setup section unknown parm:{0}", index));
                }
            }
        }

        #region reader
        /// <summary>
        /// Read a Stream from a binary format
        /// </summary>
        /// <remarks>
        /// Read a Duchess setup segment. We need to access the stream directly by passing the
        /// reader to the read processor therefore this is the only case where
        /// a reader reads directly from a stream. Normnally a reader reads blocksets.
        /// </remarks>
        /// <param name="reader">reference v 
        /// alid reader from which to access stream</param>
        /// <param name="instrumentVersion">The version of the instrument contained in the header of the file [TRIOS-74332]</param>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // [1] Read the Instrument Item ID and Version. The version could be used 
            // to determine how the instrument item segment files are read from the file.
            InstrumentItemBase.ReadFromBinary(this, reader);

            // [2] Read the length.
            _length = reader.ReadUInt32();

            // [3] Read the procedure ID
            ProcedureID = new Guid(reader.ReadBytes(16));

            // [4] Read the setup section fields
            this.mMinLoadTemperature = reader.ReadSingle();
            // Each field is read in a fixed order. Floats and uints are 4 bytes each.
            this.mMaxLoadTemperature = reader.ReadSingle();
            this.mMinUnloadTemperature = reader.ReadSingle();
            this.mMaxUnloadTemperature = reader.ReadSingle();
            this.mFillCoolerAtEndOfRun = reader.ReadUInt32();
            this.mSampleSize = reader.ReadSingle();
            this.mReferenceSize = reader.ReadSingle();
            // The pan masses are read as floats, like the sample sizes
            // above. A reordering here would change the values that are stored.
            this.mSamplePanMass = reader.ReadSingle();
            this.mReferencePanMass = reader.ReadSingle();
            this.mSamplePanToLoad = reader.ReadUInt32();
            this.mReferencePanToLoad = reader.ReadUInt32();
            this.mPanType = reader.ReadUInt32();
            this.mEnablePanMass = reader.ReadUInt32();
            this.mDiscardPan = reader.ReadUInt32();
            this.mTemperature1 = reader.ReadSingle();
            this.mPressure1 = reader.ReadSingle();
            this.mGasLine = reader.ReadUInt32();
            this.mFlow1 = reader.ReadSingle();
            this.mRate1 = reader.ReadSingle();

            // Only a length of 120 carries the four gas enable/flow pairs, each a 1-byte bool
            // followed by a 4-byte float. Other lengths keep the values from the constructor.
            if (_length == 120)
            {
                this.mGas1Enabled750 = reader.ReadBoolean();
                this.mGas1Flow750 = reader.ReadSingle();
                this.mGas2Enabled750 = reader.ReadBoolean();
                this.mGas2Flow750 = reader.ReadSingle();
                this.mGas3Enabled750 = reader.ReadBoolean();
                this.mGas3Flow750 = reader.ReadSingle();
                this.mGas4Enabled750 = reader.ReadBoolean();
                this.mGas4Flow750 = reader.ReadSingle();
            }
            // [TRIOS-70112] [TRIOS-70111] [TRIOS-70110] MITS fields for legacy files that only apply to Duchess.
            if (instrumentVersion != 2017)
            {
                // Version 2017 files end before these two words. Every other version has them.
                this.mWaitForWeightStabilization = reader.ReadUInt32();
                this.mIsBuoyancyTemplateProcedure = reader.ReadUInt32();
            }
        }
        #endregion

        #region writer IWritable and IWriteable

        /// <summary>
        /// Write a series of bits to a new buffer
        /// </summary>
        /// <remarks>Called when saving a file</remarks>
        /// <param name="writer">Container of the date to be written</param>
        /// <param name="context">including a file version.</param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns>Entity id of the instrument item</returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // A fresh id is taken unless the caller supplies one.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // [1] Write the InstrumentItemId and Version. The version could be used 
            // to determine how the instrument item segment files are read from the file.
            InstrumentItemBase.Write(this, writer, entityId);

            // [2] Write the length
            writer.WriteLegacyFormatOnly(this.Length);

            // [3] Procedure ID
            writer.WriteField(entityId, LegacyFileFieldIds.ProcedureId, this.ProcedureID);

            // [4] Setup Section
            writer.WriteField(entityId, LegacyFileFieldIds.MinLoadTemperature, this.mMinLoadTemperature);
            // The write order matches ReadFromBinary field for field. Legacy readers depend on
            // this position order, not on the field ids.
            writer.WriteField(entityId, LegacyFileFieldIds.MaxLoadTemperature, this.mMaxLoadTemperature);
            writer.WriteField(entityId, LegacyFileFieldIds.MinUnloadTemperature, this.mMinUnloadTemperature);
            writer.WriteField(entityId, LegacyFileFieldIds.MaxUnloadTemperature, this.mMaxUnloadTemperature);
            // The enum field maps the local numeric value to the file format's enum type. The two
            // enums must stay in step.
            writer.WriteEnumField(entityId, LegacyFileFieldIds.FillCoolerAtEndOfRun, typeof(CoolerEndOfRun), typeof(LegacyTriFileFormat.CoolerEndOfRun), this.mFillCoolerAtEndOfRun);
            writer.WriteField(entityId, LegacyFileFieldIds.SampleSize, this.mSampleSize);
            writer.WriteField(entityId, LegacyFileFieldIds.ReferenceSize, this.mReferenceSize);
            writer.WriteField(entityId, LegacyFileFieldIds.SamplePanMass, this.mSamplePanMass);
            writer.WriteField(entityId, LegacyFileFieldIds.ReferencePanMass, this.mReferencePanMass);
            writer.WriteField(entityId, LegacyFileFieldIds.SamplePanNumberToLoad, this.mSamplePanToLoad);
            writer.WriteField(entityId, LegacyFileFieldIds.ReferencePanNumberToLoad, this.mReferencePanToLoad);
            writer.WriteEnumField(entityId, LegacyFileFieldIds.PanType, typeof(MercuryPanTypesEnum), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryPanType), this.mPanType);
            WriteUInt32AsBoolean(writer, entityId, this.mEnablePanMass, LegacyFileFieldIds.EnablePanMass);
            WriteUInt32AsBoolean(writer, entityId, this.mDiscardPan, LegacyFileFieldIds.DiscardPanEndOfTest);
            writer.WriteField(entityId, LegacyFileFieldIds.TemperatureSingle, this.mTemperature1);
            writer.WriteField(entityId, LegacyFileFieldIds.Pressure, this.mPressure1);
            writer.WriteField(entityId, LegacyFileFieldIds.GasLine, this.mGasLine);
            writer.WriteField(entityId, LegacyFileFieldIds.FlowRateSingle, this.mFlow1);
            writer.WriteField(entityId, LegacyFileFieldIds.PressureRate, this.mRate1);
            // The gas fields are always written, with no length check, while reading skips them
            // unless the length is 120.
            writer.WriteField(entityId, LegacyFileFieldIds.Gas1Enabled, this.mGas1Enabled750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas1Flow, this.mGas1Flow750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas2Enabled, this.mGas2Enabled750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas2Flow, this.mGas2Flow750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas3Enabled, this.mGas3Enabled750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas3Flow, this.mGas3Flow750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas4Enabled, this.mGas4Enabled750);
            writer.WriteField(entityId, LegacyFileFieldIds.Gas4Flow, this.mGas4Flow750);

            // [TRIOS-70112] [TRIOS-70111] [TRIOS-70110] Duchess fields that must be ignored for non Duchess data.
            WriteUInt32AsBoolean(writer, entityId, this.mWaitForWeightStabilization, LegacyFileFieldIds.WaitForWeightStabilization);
            WriteUInt32AsBoolean(writer, entityId, this.mIsBuoyancyTemplateProcedure, LegacyFileFieldIds.IsBuoyancyTemplateProcedure);

            return entityId;
        }

        /// <summary>
        /// This writes the raw uint only to the legacy binary target, and a true/false field to
        /// every other active target. Example: a value of 2 gives 2 in legacy output and true
        /// elsewhere.
        /// </summary>
        private static void WriteUInt32AsBoolean(IWriter writer, EntityId entityId, uint value, Immutable2.Field<bool> field)
        {
            TargetFormatFlags entityHeaderWriterCurrentFormatFlags = writer.CurrentTargetFormatFlags;
            // These are the active targets with the legacy bit removed. If only legacy is active
            // this is zero and the boolean write is skipped.
            TargetFormatFlags previousFlags = entityHeaderWriterCurrentFormatFlags & ~TargetFormatFlags.LegacyFormatOnly;

            if (entityHeaderWriterCurrentFormatFlags.HasFlag(TargetFormatFlags.LegacyFormatOnly))
            {
                writer.WriteLegacyFormatOnly(value);
            }
            if (previousFlags != 0 /* none */)
            {
                // The scope keeps the boolean from reaching the legacy stream, where the raw uint
                // has already been written.
                using (writer.BeginTargetFormatRestrictionScope(previousFlags))
                {
                    writer.WriteField(entityId, field, value != 0);
                }
            }
        }

        #endregion

        #region Writer
        /// <summary>
        /// The command is invariably only written to file in binary format and so only a binary
        /// representation is provided
        /// </summary>
        /// <param name="writer">Binary format writer</param>
        /// <param name="instrumentVersion">The instrument file version that is used for mapping</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // [1], [2], and [3] use general support here. All writers need to write the instrument ID 
            // and version. This could be important for future reading instrument item segments.
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates an instance of the current object that has the same value as the current instance.
        /// </summary>
        /// <returns>A new object initialised to this instance</returns>
        public override object Clone()
        {
            TGASetupSectionData t = new TGASetupSectionData();
            t.CopyFrom(this);
            return t;
        }

        /// <summary>
        /// Copies the value of an object of the same type to this new object
        /// </summary>
        /// <remarks>We need to override the default since things like the CheckParamereter
        /// function work from the attributes of the argument, not from the object this call
        /// is made on. </remarks>
        /// <param name="o">object should be of same type as the original object</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks, so a bad argument reaches the
            // base first.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGASetupSectionData s = o as TGASetupSectionData;
            CheckParameter.ForAsFailure(s);

            // All setup fields are copied here.
            this.mMinLoadTemperature = s.mMinLoadTemperature;
            this.mMaxLoadTemperature = s.mMaxLoadTemperature;
            this.mMinUnloadTemperature = s.mMinUnloadTemperature;
            this.mMaxUnloadTemperature = s.mMaxUnloadTemperature;
            this.mFillCoolerAtEndOfRun = s.mFillCoolerAtEndOfRun;
            this.mSampleSize = s.mSampleSize;
            this.mReferenceSize = s.mReferenceSize;
            this.mSamplePanMass = s.mSamplePanMass;
            this.mReferencePanMass = s.mReferencePanMass;
            this.mSamplePanToLoad = s.mSamplePanToLoad;
            this.mReferencePanToLoad = s.mReferencePanToLoad;
            this.mEnablePanMass = s.mEnablePanMass;
            this.mDiscardPan = s.mDiscardPan;
            this.mRate1 = s.mRate1;
            this.mTemperature1 = s.mTemperature1;
            this.mPressure1 = s.mPressure1;
            this.mGasLine = s.mGasLine;
            this.mFlow1 = s.mFlow1;
            this.mPanType = s.mPanType;
            this.mGas1Enabled750 = s.mGas1Enabled750;
            this.mGas1Flow750 = s.mGas1Flow750;
            this.mGas2Enabled750 = s.mGas2Enabled750;
            this.mGas2Flow750 = s.mGas2Flow750;
            this.mGas3Enabled750 = s.mGas3Enabled750;
            this.mGas3Flow750 = s.mGas3Flow750;
            this.mGas4Enabled750 = s.mGas4Enabled750;
            this.mGas4Flow750 = s.mGas4Flow750;
            this.mWaitForWeightStabilization = s.mWaitForWeightStabilization;
            this.mIsBuoyancyTemplateProcedure = s.mIsBuoyancyTemplateProcedure;
        }

        #endregion
    }
}

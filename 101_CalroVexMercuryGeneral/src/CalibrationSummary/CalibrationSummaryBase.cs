/*
 * Holds the shared data of one calibration summary: name, description, temperature limits, pan
 * type, gas type, heating rate, source tests, instrument serial, dependencies on other
 * calibrations and the applied date. It can be built from a results file, from an instrument
 * calibration response, from a serial number and response only, or empty for copying and reading.
 * The results-file path reads scalars from the file's main bucket, deserializes the input tests
 * from metadata and derives one heating rate that becomes NaN when the tests disagree. Write emits
 * the fields through the fast/legacy writer, turning each source test into an instrument procedure
 * first, while Read parses a legacy binary stream in a fixed field order. Every setter raises
 * PropertyChanged, and Clone and CopyFrom lock on Key and deep copy the tests, dependencies and
 * response.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalResources.Properties;
using MercurySourceTwoGasType = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using MercuryPanType = CalroVex.Common.LegacyTriFileFormat.MercuryPanType;
using MercuryProcedureType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType;

namespace CalroVex.Mercury.General.CalibrationSummary
{
    public class CalibrationSummaryBase: ICalibrationSummaryBase
    {
        /// <summary>
        /// When Write receives exactly this string as its context, each source test is converted
        /// with ToInstrument(false) instead of ToInstrument(true).
        /// </summary>
        public const string ContextSerializationValueToPreventChangingDataInProcedures = "DoNotAllowInstrumentValuesToOverrideProvidedValues";
        /// <summary>
        /// Set only by the constructors that take the services; FastReadContent needs it to build
        /// procedures, and Write uses it to fall back to a default procedure.
        /// </summary>
        protected IMercuryInstrument _instrumentService; 
        protected ITestService _testService;
        private string _name = "";
        private string _description = "";
        private float _lowerTemp;
        private float _upperTemp;
        private MercuryPanTypesEnum _panType;
        private float _heatingRate;
        private float _flowRate;
        private MercurySourceTwoGasType _gasType;
        /// <summary>
        /// Starts as an empty list so Write and Dispose can run on a summary that never got source
        /// tests.
        /// </summary>
        private List<ITest> _sourceFiles = new List<ITest>();
        private string _instrumentSerial = "";
        /// <summary>
        /// Keyed by calibration type, so a summary can hold at most one Guid per type.
        /// </summary>
        private Dictionary<CalibrationTypes, Guid> _dependencies = new Dictionary<CalibrationTypes, Guid>();
        private bool _isApplied;
        private IMercuryCalibrationBinaryReadableWritable _instrumentResponse;
        
        /// <summary>
        /// Version written by Write and checked on read; the CreatedFromInstrument flag is read
        /// only from streams whose version is above 1.
        /// </summary>
        private const byte Version = 2;
        private DateTime _date;
        private bool _createdFromInstrument;
        
        /// <summary>
        /// Lock object for Clone and CopyFrom; protected so derived summaries can guard their own
        /// copying with the same lock.
        /// </summary>
        protected object Key = new object();

        /// <summary>
        /// Chains to the service constructor first, so the services are stored before any data is
        /// read from the results file.
        /// </summary>
        public CalibrationSummaryBase(IMercuryInstrument instrumentService, ITestService testService, IResultsFile analysisFile):this(instrumentService, testService)
        {
            var mainBucket = analysisFile.ScalarPool.MainBucket;
            // A missing heating-rate scalar gives 0; a stored value is scaled by 60 into the
            // per-minute unit of HeatingRate, e.g. 0.5 becomes 30. The loop below may still
            // override this value.
            HeatingRate = (float)(60.0 * (mainBucket.Contains(ScalarIds.HeatingRate) ? mainBucket[ScalarIds.HeatingRate].GetNumericValue() : 0.0));

            Name = analysisFile.Name;
            // Unlike the heating rate, these scalars are read with the indexer and no Contains
            // check.
            LowerTemp = mainBucket[ThermalCommon.ThermalScalarIds.LowerTempLimit].GetFloat();
            UpperTemp = mainBucket[ThermalCommon.ThermalScalarIds.UpperTempLimit].GetFloat();
            InstrumentSerial = mainBucket[ThermalCommon.ThermalScalarIds.TransducerSerialNumber].GetString();
            // The pan type scalar string is parsed into the enum; any text that does not parse
            // leaves PanType as Unknown.
            var isPanTypeKnown = Enum.TryParse(ScalarFormHelper.FromScalarStr(mainBucket, ThermalCommon.ThermalScalarIds.PanTypeId), out MercuryPanTypesEnum mercuryPanType);
            PanType = isPanTypeKnown ? mercuryPanType : MercuryPanTypesEnum.Unknown;
            
            List<ITest> sourceFiles = new List<ITest>();
            // If the metadata entry is absent or is not a byte array, the cast gives null and
            // sourceFiles stays an empty list.
            byte[] inputFilesBinary = analysisFile.MetadataEx["InputFilesTestsStream"] as byte[];
            if (inputFilesBinary != null)
            {
                // The bytes are copied into a new stream and rewound to position 0 so
                // GetTestsFromStream reads from the start.
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(inputFilesBinary, 0,inputFilesBinary.Length);
                    stream.Position = 0;
                    try
                    {
                        // Any exception from parsing is swallowed, which leaves the empty list, so
                        // a corrupt stream yields a summary with no source tests.
                        sourceFiles = testService.GetTestsFromStream(stream, instrumentService);
                    }
                    catch (Exception){}
                }
            }

                SourceFiles = sourceFiles;
                

                #region Determine unified heating rate

                // Replaces the scalar heating rate with the ramp rate taken from the tests'
                // procedures. Tests whose first Ramp segment is missing or is not a Mercury ramp
                // are skipped, and if no test has one, the scalar value stays. Two tests at 10
                // give 10; rates of 10 then 20 give NaN.
                if (sourceFiles!=null && sourceFiles.Count > 0)
                {
                    // float.MinValue marks that no ramp rate has been seen yet; the first ramp
                    // found becomes the reference for all later ones.
                    float previousHeatingRate = float.MinValue;
                    foreach (ITest test in sourceFiles)
                    {
                        if (test.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Ramp) is RampSegment instrumentRamp &&
                            instrumentRamp.InstrumentItemSegment is MercuryRampSegment instrumentMercuryRamp)
                        {
                                HeatingRate = instrumentMercuryRamp.DegreesPerMinute;

                                if (previousHeatingRate == float.MinValue) previousHeatingRate = HeatingRate;
                                if (previousHeatingRate != HeatingRate)
                                {
                                    HeatingRate = float.NaN;
                                    break; //just keep Nan and break out, its not unified
                                }
                            
                        }
                    }
                }         

                #endregion 

                // Date here is the creation time, whereas the serial-number constructor takes the
                // instrument's TimeApplied.
                Date = DateTime.Now;
                var lowerTemp = LowerTemp.ToString("N3");
                var upperTemp = UpperTemp.ToString("N3");
                var heatingRate = HeatingRate.ToString("N3");
                // Each number is formatted with "N3" in the current culture, e.g. 25 becomes
                // "25.000"; a NaN heating rate is printed as the culture's NaN symbol.
                Description = string.Format(Resources.TZeroCal_descTemplate, lowerTemp, upperTemp, heatingRate);
                
        }

        /// <summary>
        /// Stores only the services; all data fields keep their initial values.
        /// </summary>
        public CalibrationSummaryBase(IMercuryInstrument instrumentService, ITestService testService)
        {
            _instrumentService = instrumentService;
            _testService = testService;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so no services are stored and reading source
        /// tests later is not possible. Date is also left unset here.
        /// </summary>
        public CalibrationSummaryBase(IMercuryInstrument instrument, IMercuryCalibrationBinaryReadableWritable response):this()
        {
            
            CreatedFromInstrument = true;
            InstrumentSerial = instrument.SerialNumber;
            InstrumentResponse = response;
            switch (response.CalibrationType)
            {
                case CalibrationTypes.Mass:
                case CalibrationTypes.Cell:
                case CalibrationTypes.CellFoot:
                    Dependencies = new Dictionary<CalibrationTypes, Guid>();
                    break;
            }
        }
        
        /// <summary>
        /// Create a CalibrationSummaryBase with no support behaviors from the instrument object, and only
        /// the response details (only used for query results, no behavior set.  Its a data-only construct)
        /// </summary>
        public CalibrationSummaryBase(string serialNumber, IMercuryCalibrationBinaryReadableWritable response):this()
        {
            
            // Marks the summary as instrument-created so its id comes from the instrument response
            // rather than a query-time id.
            CreatedFromInstrument = true;
            InstrumentSerial = serialNumber;
            InstrumentResponse = response;
            // Unlike the instrument constructor, the applied time comes from the response, so
            // InstrumentResponse must be non-null here.
            Date = InstrumentResponse.TimeApplied;
            switch (response.CalibrationType)
            {
                case CalibrationTypes.Mass:
                case CalibrationTypes.Cell:
                case CalibrationTypes.CellFoot:
                    Dependencies = new Dictionary<CalibrationTypes, Guid>();
                    break;
            }
            
        }

        /// <summary>
        /// Leaves both services null; Clone uses it before CopyFrom fills in the data.
        /// </summary>
        public CalibrationSummaryBase()
        {
            
        }

        /// <summary>
        /// Read-only; the service can be given only through a constructor.
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value; 
                RaisePropertyChanged();
            }
        }
        public string Description
        {
            get => _description;
            set
            {
                _description = value; 
                RaisePropertyChanged();
            }
        }

        public float LowerTemp
        {
            get => _lowerTemp;
            set
            {
                _lowerTemp = value; 
                RaisePropertyChanged();
            }
        }

        public float UpperTemp
        {
            get => _upperTemp;
            set
            {
                _upperTemp = value; 
                RaisePropertyChanged();
            }
        }

        public MercuryPanTypesEnum PanType
        {
            get => _panType;
            set
            {
                _panType = value; 
                RaisePropertyChanged();
            }
        }
        public List<ITest> SourceFiles
        {
            get => _sourceFiles;
            set
            {
                _sourceFiles = value; 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Heating rate in DegreesCelcius/Minu   te
        /// </summary>
        public float HeatingRate
        {
            get => _heatingRate;
            set
            {
                _heatingRate = value; 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Write, FastReadContent and CopyFrom never touch this value; only this class and derived
        /// ones can set it.
        /// </summary>
        public float FlowRate
        {
            get => _flowRate;
            protected set 
            {
                _flowRate = value; 
                RaisePropertyChanged();
            }
        }

        public string InstrumentSerial
        {
            get => _instrumentSerial;
            set
            {
                _instrumentSerial = value; 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Dictionary tracking relationships between calibrations if there are any (no relationship has calibrations of same type)
        /// </summary>
        public Dictionary<CalibrationTypes, Guid> Dependencies
        {
            get => _dependencies;
            set
            {
                _dependencies = value; 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tracking the date that this calibration was applied to the instrument
        /// </summary>
        public DateTime Date
        {
            get => _date;
            set
            {
                _date = value; 
                RaisePropertyChanged();
            }
        }

        public bool IsApplied
        {
            get => _isApplied;
            set
            {
                _isApplied = value; 
                RaisePropertyChanged();
            }
        }

        public IMercuryCalibrationBinaryReadableWritable InstrumentResponse
        {
            get => _instrumentResponse;
            set
            {
                _instrumentResponse = value; 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The name of the calibration type shown to the user; each instrument's summary gives its
        /// localized names, and any other type shows its enum name.
        /// </summary>
        public virtual string LocalizedType
        {
            // Base form returns the enum name, e.g. "Mass", and needs InstrumentResponse to be
            // set.
            get { return InstrumentResponse.CalibrationType.ToString(); }
        }

        // Calibrations may be created from instruments or results files.  Instrument calibrations have share a unique ID. 
        // File created calibrations are assign unique ids at time of query.  This is to support identifying the calibrations that came
        // from an instrument and its correct id to be used in updates
        public bool CreatedFromInstrument
        {
            get => _createdFromInstrument;
            // Private setter: only the response-based constructors, CopyFrom and FastReadContent
            // change it.
            private set
            {
                _createdFromInstrument = value; 
                RaisePropertyChanged();
            }
        }

        public MercurySourceTwoGasType GasType
        {
            get => _gasType;
            set
            {
                _gasType = value;
                RaisePropertyChanged();
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling setter's name, so each property raises with its
        /// own name; the event fires even when the value is unchanged.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Type id passed both to WriteObject and to the read helper, tying written entities to
        /// this class.
        /// </summary>
        const short ObjectTypeId = 13574;

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            // WriteObject creates or reuses the entity id and calls FastWriteContent with it,
            // along with the version.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.Name, Name, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteField(entityId, Fields.Description, Description, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteEnumField(entityId, Fields.GasType, typeof(MercurySourceTwoGasType), typeof(Common.LegacyTriFileFormat.MercurySourceTwoGasType), (int)GasType, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteField(entityId, Fields.LowerTemp, LowerTemp, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteField(entityId, Fields.UpperTemp, UpperTemp, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteEnumField(entityId, Fields.PanType, typeof(MercuryPanTypesEnum), typeof(MercuryPanType), (int)PanType, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);

            var sourceFiles = SourceFiles;
            var sourceFilesCount = sourceFiles.Count;
            // The count goes only to the legacy format; in the fast format each procedure and test
            // is placed by its PositionInParent field instead.
            writer.WriteLegacyFormatOnly(sourceFilesCount);

            bool defaultUsage;
            var contextAsString = context as string;
            // A non-string context gives null from the cast, which keeps the default
            // ToInstrument(true) path.
            if (contextAsString != null && contextAsString == ContextSerializationValueToPreventChangingDataInProcedures)
            {
                // Don't apply the instrument values.  This flag is used by developer preview testing API and Analyzers that call this
                defaultUsage = false;
            }
            else
                defaultUsage = true;
            
            for (int i = 0; i < sourceFilesCount; i++)
            {
                var entry = sourceFiles[i];
                // Set a dummy calibration so, the ToInstrument will not complete its procedure
                entry.AppliedCalibrations = new List<ICalibrationSummaryBase>();
                IMercuryProcedure mercuryProcedure;
                try
                {
                    // If conversion throws, the catch logs details and substitutes the
                    // instrument's default procedure, so every test still gets a procedure entity.
                    mercuryProcedure = entry.ToInstrument(defaultUsage);
                }
                catch (Exception e)
                {
                // ReSharper disable once UseStringInterpolation
                    _testService.NotificationService.LogDebugMessage("Test failed toInstrument inside " + (InstrumentResponse as IMercuryCalibration)?.CalibrationType, false, null);
                    _testService.NotificationService.LogDebugMessage("Exception Details: " + e.InnerException, false, null);
                    _testService.NotificationService.LogDebugMessage("Using default procedure", false, null); 
                    mercuryProcedure = _instrumentService.GetProcedureOfType(MercuryProcedureType.Default);
                }
                // The procedure is written as its own entity; the procedure and test at index i
                // both get PositionInParent i, e.g. the second test and its procedure both carry
                // 1, which pairs them on reading.
                var procedureId = MercuryInstrumentItemBinaryWriter.Write(mercuryProcedure, writer);
                writer.WriteField(procedureId.Value, Fields.PositionInParent, i, TargetFormatFlags.FastWritable);
                writer.WriteField(entityId, Fields.Procedure, procedureId);
                // Each test is written with a null context, so the prevent-override flag given to
                // this summary does not reach the test.
                var fileId = entry.Write(writer, null);
                writer.WriteField(fileId.Value, Fields.PositionInParent, i, TargetFormatFlags.FastWritable);
                writer.WriteField(entityId, Fields.Test, fileId);
            }

            // A NaN heating rate from disagreeing tests is written as NaN.
            writer.WriteField(entityId, Fields.HeatingRate, HeatingRate, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteField(entityId, Fields.SerialNumber, InstrumentSerial, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
            writer.WriteFieldAsBinary(entityId, Fields.Date, Date, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);

            // A null and an empty dictionary are both written as a legacy count of 0.
            if (Dependencies == null || Dependencies.Count == 0)
                writer.WriteLegacyFormatOnly(0);
            else
            {
                writer.WriteLegacyFormatOnly(Dependencies.Count);
                foreach (var dependency in Dependencies)
                {
                    EntityId eI = writer.GetNextEntityId(); // We must set eI before using it
                    var cType = dependency.Key;
                    // Each dependency becomes a child entity holding its type, as a constant
                    // keyword looked up in CalibrationTypesToKeyword.Mapping, plus its Guid.
                    writer.WriteConstantField(eI, Fields.CalibrationType, (int) cType, CalibrationTypesToKeyword.Mapping[cType], TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
                    writer.WriteField(eI, Fields.CalibrationId, dependency.Value, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
                    // Links the dependency entity to this summary; the parent holds one such field
                    // per dependency.
                    writer.WriteField(entityId, Fields.MercuryCalibrationSummaryDependency, eI);
                }
            }
            // Written last, which matches the read side reading this flag after the dependencies.
            writer.WriteField(entityId, Fields.CreatedFromInstrument, CreatedFromInstrument, TargetFormatFlags.FastWritable | TargetFormatFlags.LegacyFormatWritable);
        }

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the stream's object type id and version against this class's
            // values.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisChecksum;
            bool isOld = readHelper.PreRead(out thisVersion, out thisChecksum);
            // Content is read and PostRead called only when PreRead returns true; that flag is
            // also the method's result.
            if (isOld)
            {
                FastReadContent(reader, log, thisVersion, o);
 
                readHelper.PostRead();
            }
            return isOld;
        }

        void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Fields are read in the order name, description, gas type, limits, pan type, tests,
            // heating rate, serial, date, dependencies and then the flag. Any exception stops
            // reading, keeps the fields read so far and is logged, and Read still calls PostRead
            // afterwards.
            try
            {
                // Assigning the backing fields directly raises no PropertyChanged for these
                // values; only CreatedFromInstrument goes through its property.
                _name = reader.ReadString();
                _description = reader.ReadString();
                _gasType = (MercurySourceTwoGasType)reader.ReadInt32();
                _lowerTemp = reader.ReadSingle();
                _upperTemp = reader.ReadSingle();
                _panType = (MercuryPanTypesEnum)reader.ReadInt32();
                int numFiles = reader.ReadInt32();
                _sourceFiles = new List<ITest>();
                for (int i = 0; i < numFiles; i++)
                {
                    // Each test is rebuilt in three steps: a Test-type procedure from the
                    // instrument service is filled from the stream, a new test is built from that
                    // procedure, then the test reads its own data.
                    IMercuryProcedure procedure = _instrumentService.GetProcedureOfType(MercuryProcedureType.Test);
                    MercuryInstrumentItemBinaryReader.ReadFromBinary(procedure, reader);
                    ITest test = _testService.CreateNew(null);
                    test.FromInstrument(procedure, _instrumentService);

                    test.Read(reader, null, null);
                    _sourceFiles.Add(test);
                }

                _heatingRate = reader.ReadSingle();
                _instrumentSerial = reader.ReadString();
                // The date is stored as DateTime.ToBinary's 64-bit form, which keeps its Kind.
                _date = DateTime.FromBinary(reader.ReadInt64());
                int totalDependencies = reader.ReadInt32();
                // Existing dependencies are cleared first; a duplicate type in the stream makes
                // Dictionary.Add throw, which ends reading through the catch.
                _dependencies.Clear();
                for (int currentDeps = 0; currentDeps < totalDependencies; currentDeps++)
                {
                    // Each dependency is an Int32 calibration type followed by 16 raw Guid bytes.
                    _dependencies.Add((CalibrationTypes) reader.ReadInt32(), new Guid(reader.ReadBytes(16)));
                }

                // Version 1 streams do not carry the flag, so CreatedFromInstrument keeps its
                // current value.
                if (thisVersion > 1)
                    CreatedFromInstrument = reader.ReadBoolean();
            }
            catch (Exception e)
            {
                // ReSharper disable once UseStringInterpolation
                _testService.NotificationService.LogDebugMessage("Failed to deserialize common cal summary of description: " + _description + " Exception: " + e.InnerException, false, null);
            }
        }
        #region Clone 

        /// <summary>
        /// Always creates a plain CalibrationSummaryBase without services; derived types must
        /// override this to keep their own type and fields.
        /// </summary>
        public virtual object Clone()
        {
            lock (Key)
            {
                var calSummary = new CalibrationSummaryBase();
                calSummary.CopyFrom(this);
                return calSummary;
            }
        }

        /// <summary>
        /// Copy up the chain but not this portion
        /// To avoid copying up onto other CalibrationType properties (such as MassCalibration from CommonSummary, do not call base.CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public virtual void CopyFrom(object o)
        {
            // Only this object's lock is held, not the source's.
            lock (Key)
            {
                // A null argument, or one that is not a CalibrationSummaryBase, is rejected by
                // CheckParameter before any field is copied.
                CheckParameter.ForNull(o);
                CalibrationSummaryBase other = o as CalibrationSummaryBase;
                CheckParameter.ForAsFailure(other);
                this.Name = other.Name;
                this.Description = other.Description;
                LowerTemp = other.LowerTemp;
                UpperTemp = other.UpperTemp;
                PanType = other.PanType;
                HeatingRate = other.HeatingRate;
                // Source tests are cloned one by one, so the copy and the original never share
                // test objects.
                SourceFiles = new List<ITest>();
                foreach (var src in other.SourceFiles)
                {
                    SourceFiles.Add((ITest)src.Clone());
                }
                GasType = other.GasType;
                InstrumentSerial = other.InstrumentSerial;
                // Dependencies go into a new dictionary so later edits on either summary do not
                // affect the other.
                Dependencies = new Dictionary<CalibrationTypes, Guid>();
                foreach (var dep in other.Dependencies)
                {
                    Dependencies.Add(dep.Key, dep.Value);
                }
                Date = other.Date;
                CreatedFromInstrument = other.CreatedFromInstrument;
                // A null response stays null; otherwise the copy gets a clone of it.
                InstrumentResponse = (IMercuryCalibrationBinaryReadableWritable)other.InstrumentResponse?.Clone();
            }
        }
        #endregion

        /// <summary>
        /// Each test is disposed and the list is cleared but kept, so a later Write emits zero
        /// source tests.
        /// </summary>
        public virtual void Dispose()
        {
            if (SourceFiles != null)
            {
                foreach (var test in SourceFiles)
                {
                    test.Dispose();
                }
                SourceFiles.Clear();
            }
        }
    }
}

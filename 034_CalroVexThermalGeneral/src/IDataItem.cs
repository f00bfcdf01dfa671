/*
 * Defines the serializable data objects for a thermal instrument: status values, methods built
 * from segments, procedures, calibration IDs, configuration, pre-test settings and gas-flow
 * tables, all derived from ExperimentBase. A Method holds an ordered list of Segment objects, and
 * each Segment holds a free-form Arguments list; static helpers turn XML strings into segment
 * lists and write a Method to a file with XmlSerializer. StatusBlock uses reflection to fill each
 * public field declared on a new SBParameters with a fresh value object named after that field.
 * Several classes take an (instOffline, source) constructor that hands both to the base and then
 * stores instOffline again. The Id properties of Method, Procedure and Segment create a GUID the
 * first time they are read while empty.
 */
using System;
using System.Collections.Generic;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Its own constructor leaves every field null; StatusBlock fills them by reflection, so every
    /// public field declared here must be a TADoubleSet, TAIntSet, TABoolSet or TAStringSet, or
    /// StatusBlock's constructor throws.
    /// </summary>
    [Serializable()]
    public class SBParameters : ExperimentBase
    {
		public TABoolSet CellDeviceEnable;
		public TABoolSet TransducerDeviceEnable;
		public TABoolSet GDMDeviceEnable;
		public TABoolSet HubDeviceEnable;
		public TABoolSet LidDeviceEnable;
		public TABoolSet PowerSupplyDeviceEnable;
		public TABoolSet AutoSamplerDeviceEnable;
		public TABoolSet LNPDeviceEnable;
		public TABoolSet LidOpen;
		public TABoolSet FurnaceOpen;
		public TABoolSet HeatExchangerEnable;
		public TABoolSet Event1State;
		public TABoolSet Event2State;
		public TABoolSet AirCoolState;
		public TABoolSet LN2PumpState;
		public TABoolSet LN2FillState;
		public TABoolSet LN2VentState;
		public TABoolSet LN2IsCalibrating;
		public TABoolSet BasePurgeState;
		public TABoolSet FlangeOverTempEnable;
		public TABoolSet DataStorageState;
		public TABoolSet SampleSequencingEnable;

		public TAIntSet StartButton;
		public TAIntSet StopButton;
		public TAIntSet RejectButton;
		public TAIntSet HoldButton;
		public TAIntSet ResumeButton;
		public TAIntSet AutosamplerResetButton;
		public TAIntSet AutosamplerHaltButton;
		public TAIntSet AutosamplerResumeButton;
		public TAIntSet AutosamplerCalPoint;

		public TAIntSet SamplePanNumber;
		public TAIntSet ReferencePanNumber;
		public TAIntSet AutosamplerCycleTestCount;

		public TAIntSet NumberOfSegments;
		public TAIntSet MasterControllerPort;
		public TAIntSet USBUpgradeStatus;
		public TAIntSet PCAStatus;

		public TADoubleSet SamplingInterval;
		public TADoubleSet LastStatusUpdateTime;
		public TADoubleSet LNPFillPercent;

		public TAStringSet Gas1;
		public TAStringSet Gas2;
		public TAStringSet Gas3;
		public TAStringSet Gas4;
		public TAStringSet GasSelectChannel2;
		public TAStringSet GasSelectChannel3;
		public TAStringSet InstrumentMode;
		public TAStringSet CurrentSequenceId;
		public TAStringSet CurrentProcedureId;
		public TAStringSet CurrentSegmentId;
		public TAStringSet MasterControllerIPAddress;
		public TAStringSet ShortStatus;
		public TAStringSet ProcedureStatus;
		public TAStringSet UserMode;
		public TAStringSet SelectedCoolerType;
		public TAStringSet InstrumentState;
		public TAStringSet DiagnosticsStatus;
		public TAStringSet ControlPanelStatus;
		public TAStringSet BalanceStatus;
		public TAStringSet TarePreWeighStatus;
		public TAStringSet WeighingStatus;
		public TAStringSet WeightCalStatus;

        public SBParameters()
        {
            
        }
    }

    /// <summary>
    /// The XmlInclude attributes let an XmlSerializer built for Method handle the Segment and
    /// TAList&lt;Segment&gt; members when it writes and reads the Segments field.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlInclude(typeof(Segment))]
    [System.Xml.Serialization.XmlInclude(typeof(TAList<Segment>))]
    public class Method : ExperimentBase, IDisposable
    {
        public TAStringSet Description;
        public TAStringSet Comments;
        public TAStringSet Layout;
        public TAStringSet Name;

        private String id = null;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "id")]
        public String Id
        {
            // The GUID is created lazily and stored, so later reads return the same value. Setting
            // null or an empty string makes the next read produce a new GUID. Because the
            // serializer reads this property, a serialized Method always carries an id attribute.
            get
            {
                if (id == null || id == string.Empty)
                {
                    id = System.Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// The constructors overwrite this with the runtime class name, so a subclass instance
        /// writes its own class name instead of "Method".
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Localizable(false)]
        public string type = "Method";

        public TAList<Segment> Segments = new TAList<Segment>();

        private Dictionary<string, System.Windows.Forms.Control> Controls =
            new Dictionary<string, System.Windows.Forms.Control>();

        /// <summary>
        /// Subscribes to Segments changes; Dispose removes the same handler, so every Method built
        /// here should be disposed to detach it.
        /// </summary>
        public Method()
        {
            type = this.GetType().Name;

            Segments.ContentChanged += new TAList<Segment>.ListChangedEventHandler(SegmentsContentChanged);
        }

        /// <summary>
        /// Passes instOffline and source to the base constructor, then stores instOffline and
        /// subscribes to Segments in the same way as the parameterless constructor.
        /// </summary>
        public Method(bool instOffline, Method source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;
            type = this.GetType().Name;
            Segments.ContentChanged += new TAList<Segment>.ListChangedEventHandler(SegmentsContentChanged);
        }

        private void SegmentsContentChanged(object sender, TAList<Segment>.TAListChangedEventArgs e)
        {
            // The five listed change kinds are accepted and ignored. Any other trigger throws
            // NotImplementedException back into the TAList that raised the event, so a new change
            // kind added to TAList must also be listed here.
            switch (e.Triggered)
            {
                case changTypes.valueChanged:
                case changTypes.listItemAdded:
                case changTypes.allItemRemoved:
                case changTypes.listItemRemoved:
                case changTypes.listItemsRemoved:
                    break; 
                default:
                    throw new NotImplementedException(XmlRpc.Properties.Resources.Method_SegmentsContentChanged_The_trigger_event_has_not_been_implemented);
            }
        }

        public override void RefreshObjecTree(changTypes changeType)
        {
        }


        /// <summary>
        /// The serializer is built for Method, so a method object that is not a Method or a type it
        /// knows about fails to serialize. The stream is closed even if Serialize throws.
        /// </summary>
        public static void SaveMethodToXmlDoc(string fileName, object method)
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Method));
            // StreamWriter(fileName) creates the file or overwrites an existing one.
            System.IO.TextWriter stream = new System.IO.StreamWriter(fileName);
            try
            {
                ser.Serialize(stream, method);
            }
            finally
            {
                stream.Close();
            }
        }
        /// <summary>
        /// Parses a full Method document and returns its segments. If deserialization throws, fatal
        /// notification 4522 is raised, method stays null, and GetSegmentListInMethod returns an
        /// empty list instead of throwing.
        /// </summary>
        public static TAList<object> GetSegmentsFromXmlMethodString(string xmlDocString)
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Method));
            System.IO.StringReader stream = new System.IO.StringReader(xmlDocString);

            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
            // With no resolver, the reader does not fetch external entities or DTDs named in the
            // input string.
            reader.XmlResolver = null;
            Method method = null;
            try
            {
                // The cast succeeds for a Method or any subclass the serializer produced.
                method  = (Method)ser.Deserialize(reader);
            }
            catch (Exception ex)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.fatal, 4522,
                    XmlRpc.Properties.Resources.Method_GetSegmentsFromXmlMethodString_Faild_to_get_segment_list_from_xml_string__ + ex.Message, ex, false);
            }
            reader.Close();
            stream.Close();
            return GetSegmentListInMethod(method);
        }

        /// <summary>
        /// Copies references to the same Segment instances into a new list of objects; the segments
        /// themselves are not cloned. A null method yields an empty list.
        /// </summary>
        public static TAList<object> GetSegmentListInMethod(Method ss)
        {
            TAList<object> sl = new TAList<object>();
            if (ss == null)
            {
                return sl;
            }
            foreach (Segment s in ss.Segments)
            {
                sl.Add(s);
            }
            return sl;
        }
        /// <summary>
        /// Expects a document whose root is a serialized TAList&lt;Segment&gt;, not a Method. There
        /// is no catch here, so malformed XML makes Deserialize throw out to the caller.
        /// </summary>
        public static TAList<object> GetSegmentsFromXmlSegmentsString(string xmlDocString)
        { 
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(TAList<Segment>));
            System.IO.StringReader stream = new System.IO.StringReader(xmlDocString);

            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
            reader.XmlResolver = null;
            TAList<Segment> segList = (TAList<Segment>)ser.Deserialize(reader);
            reader.Close();
            stream.Close();
            TAList<object> sl = new TAList<object>();
            foreach (Segment s in segList)
            {
                sl.Add(s);
            }
            return sl;
        }

        public void InsertSegment(int index, Segment segment)
        {
            // Only the upper bound is checked, so a negative index reaches Insert and throws. An
            // index equal to Count appends at the end.
            if (index > Segments.Count)
            {      
                // An index above Count raises fatal notification 4521 and returns without
                // inserting, so the caller sees no exception.
                BrivoTo.NotifyNoDialog(NotificationLevel.fatal, 4521,
                    XmlRpc.Properties.Resources.Method_InsertSegment_InsertSegment__Cannot_insert_segment_because_the_inserting_segment_index_is_out_of_range, null, false);
                return;
            }
            Segments.Insert(index, segment);
        }

        public Segment GetSegmentAt(int index)
        {
            // Only the upper bound is checked. With 3 segments, index 3 raises notification 4523
            // and returns null, index 2 returns the last segment, and a negative index goes
            // straight to the indexer.
            if (index >= Segments.Count)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.fatal, 4523,
                    XmlRpc.Properties.Resources.Method_GetSegmentAt_GetSegmentAt__Cannot_get_segment_because_the_segment_index_is_out_of_range, null, false);
                return null;    // Return null if index is out of range.
            }
            return this.Segments[index];
        }
        public object GetSegmentArgument(int segIndex, int argumentIndex)
        {
            // The || short-circuits, so Segments[segIndex] is only read when segIndex is below
            // Count. With 2 segments, segIndex 2 raises notification 4524 and returns null without
            // touching any Arguments list. Negative indexes are not checked.
            if (segIndex >= Segments.Count || argumentIndex >= this.Segments[segIndex].Arguments.Count)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.fatal, 4524,
                    XmlRpc.Properties.Resources.Method_GetSegmentArgument_GetSegmentArgument__Cannot_get_argument_because_either_segment_index_or_argument_index_is_out_of_range, null, false);
                return null;
            }
            return this.Segments[segIndex].Arguments[argumentIndex];
        }
        /// <summary>
        /// Uses the same bounds checks as GetSegmentArgument. The argument is replaced in place, so
        /// the list never grows; an index equal to Arguments.Count raises notification 4525 and
        /// nothing is stored.
        /// </summary>
        public void SetSegmentArgument(int segIndex, int argumentIndex, object arg)
        {
            if (segIndex >= Segments.Count || argumentIndex >= this.Segments[segIndex].Arguments.Count)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.fatal, 4525,
                    XmlRpc.Properties.Resources.Method_SetSegmentArgument_SetSegmentArgument__Cannot_set_argument_because_either_segment_index_or_argument_index_is_out_of_range, null, false);
                return;
            }
            this.Segments[segIndex].Arguments[argumentIndex] = arg;
        }

        public void Dispose()
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method, so this detaches the handler added in the constructor.
            Segments.ContentChanged -= new TAList<Segment>.ListChangedEventHandler(SegmentsContentChanged);
        }
    }

	[Serializable()]
	public class CalibrationSetIDs : ExperimentBase
    {
        public TAStringSet TzeroCalGUID; 
        public TAStringSet TemperatureCalGUID;
        public TAStringSet HeatCapacityCalGUID;
        public TAStringSet RevHeatCapacityCalGUID;
        public TAStringSet CellConstantCalGUID;

		/// <summary>
		/// Sets all five IDs to the "Common.Strings.CalGuidNone" string key.
		/// </summary>
		public CalibrationSetIDs()
		{
            initialize();
		}

        /// <summary>
        /// Gives all five calibration IDs the same value.
        /// </summary>
        public CalibrationSetIDs(string defautlCalID)
        {
			TzeroCalGUID            = new TAStringSet(defautlCalID);
			TemperatureCalGUID      = new TAStringSet(defautlCalID);
			HeatCapacityCalGUID     = new TAStringSet(defautlCalID);
			RevHeatCapacityCalGUID  = new TAStringSet(defautlCalID);
			CellConstantCalGUID     = new TAStringSet(defautlCalID);
        }

        public CalibrationSetIDs(bool instOffline, CalibrationSetIDs source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;

            // The fields are only reset when there is no source. Otherwise they keep whatever
            // values they hold once the base constructor has run.
            if (source == null)
            {
                initialize();
            }

        }
        private void initialize()
        {
			TzeroCalGUID			= new TAStringSet("Common.Strings.CalGuidNone");
			TemperatureCalGUID		= new TAStringSet("Common.Strings.CalGuidNone");
			HeatCapacityCalGUID		= new TAStringSet("Common.Strings.CalGuidNone");
			RevHeatCapacityCalGUID	= new TAStringSet("Common.Strings.CalGuidNone");
			CellConstantCalGUID		= new TAStringSet("Common.Strings.CalGuidNone");
        }
    }

	public class RealTimeSignal : ExperimentBase
	{
		public RealTimeSignal()
		{
		}
	}

    [Serializable()]
    public class StatusBlock : ExperimentBase
    {
        public SBParameters StatusParameters = null;

        public StatusBlock()
        {
            // A new SBParameters starts with every field null; the loop below creates one value
            // object per field.
            StatusParameters = new SBParameters();

            // DeclaredOnly limits the loop to fields declared on SBParameters itself, so members
            // inherited from ExperimentBase are neither created nor checked.
            System.Reflection.FieldInfo[] fields = StatusParameters.GetType().GetFields(System.Reflection.BindingFlags.DeclaredOnly |
                                                                                        System.Reflection.BindingFlags.Public | 
                                                                                        System.Reflection.BindingFlags.Instance);
            
            foreach (System.Reflection.FieldInfo field in fields)
            {

                // Activator.CreateInstance needs a public parameterless constructor on each field
                // type, or it throws before any type check runs.
                object obj = Activator.CreateInstance(field.FieldType);


                // Each branch sets the new object's Name to the field name; for example, the
                // SamplingInterval field receives a TADoubleSet named "SamplingInterval".
                if (field.FieldType == typeof(TADoubleSet))
                {
                    TADoubleSet ds = obj as TADoubleSet;
                    if (ds !=null)
                    {
                         ds.Name = field.Name;
                    }
                }
                else if (field.FieldType == typeof(TAIntSet))
                {
                    TAIntSet s = obj as TAIntSet;
                    if (s != null)
                    {
                        s.Name = field.Name;
                    }
                }
                else if (field.FieldType == typeof(TABoolSet))
                {
                    TABoolSet s = obj as TABoolSet;
                    if (s != null)
                    {
                        s.Name = field.Name;
                    }
                }
                else if (field.FieldType == typeof(TAStringSet))
                {
                    TAStringSet s = obj as TAStringSet;
                    if (s != null)
                    {
                        s.Name = field.Name;
                    }
                }
                else
                {
                    // A field of any other type, for example a TAListSet, aborts construction of
                    // the whole StatusBlock.
                    throw new NotImplementedException(XmlRpc.Properties.Resources.StatusBlock_StatusBlock_The_data_type_has_not_been_implemented);
                }

                // The value is written into StatusParameters, not into this StatusBlock.
                field.SetValue(this.StatusParameters, obj);
            }

        }
    }

	public class Diagnostics : ExperimentBase
	{
		public TAStringSet Layout;
		public TAListSet<string> TestType;
		public Method Test;
		public TAIntSet CycleCount;
		public TAListSet<int> PanNumbers;

		public Diagnostics()
		{
		}
	}
    
	public class Device : ExperimentBase
	{
		public TAIntSet		MajorVersion;
		public TAIntSet		MinorVersion;
		public TAStringSet	DeviceName;
		public TAStringSet	BuildDate;
		public TAStringSet	BuildTime;
		public TAStringSet	FileName;
		public TAIntSet		CheckSum;
        public TAStringSet Layout;

		public Device()
		{
		}
	}

    [Serializable()]
    public class TestState : ExperimentBase, IDisposable
    {
        public TABoolSet Skip;
		public TAListSet<string> PostAction;
        public TAStringSet Status;


        /// <summary>
        /// Starts in the idle state key; Skip and PostAction stay null.
        /// </summary>
        public TestState()
        {
            Status = new TAStringSet("Common.Procedure.State.Idle");
        }

        public TestState(bool instOffline, TestState source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;
            // Status is only set to idle when there is no source. Otherwise it keeps whatever the
            // base constructor left.
            if (source == null)
            {
                Status = new TAStringSet("Common.Procedure.State.Idle");
            }

        }

        public void Dispose()
        {
        }
    }
    [Serializable()]
    public class Configuration : ExperimentBase
    {
        public TAStringSet BootScriptVersion;
        public TAStringSet UsbServerLibVersion;
        public TAStringSet InstrumentSerialNumber; 
        public TAStringSet GUIVersionNumber;
        public TAStringSet InstrumentLocale;
        public TAStringSet InstrumentIpAddress;
        public TAStringSet InstrumentNetMask; 
        public TAStringSet InstrumentGateWay;
		public TAIntSet InstrumentXmlRpcPort; 
        public TAStringSet Layout;
        public TABoolSet DHCPSetting;
        public TAStringSet ControllerBuildNumber; 
        public TAStringSet CabinetSerialNumber; 
        public TAListSet<string> InstrumentType; 
        public TAListSet<string> IntegrityMode;
		public TAIntSet InstrumentId;
		public TAIntSet AccessoryBits;
        public TAStringSet CellSerialNumber;

        public Configuration()
        {
        }

        /// <summary>
        /// Passes instOffline and source to the base constructor and then stores instOffline again.
        /// No fields are set here.
        /// </summary>
        public Configuration(bool instOffline, Configuration source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;
            
        }


    }

    [Serializable()]
    public class PreTest : ExperimentBase, IDisposable
    {
        public TADoubleSet LoadTemperatureMax;
        public TADoubleSet LoadTemperatureMin;
        public TABoolSet EnableLoadTemp;
        public TABoolSet WaitForStability;
        public TAStringSet Layout;

        public PreTest()
        {
        }

        /// <summary>
        /// Like Configuration's copy constructor, this only forwards to the base constructor and
        /// stores instOffline.
        /// </summary>
        public PreTest(bool instOffline, PreTest source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;
        }

        public void Dispose()
        {
        }
    }

	public class AdvertisementData : ExperimentBase
	{
		public AdvertisementData()
		{
		}
	}

    public class DeviceId : ExperimentBase
    {
        public TAStringSet DeviceName;
        public TAStringSet DeviceSerialNumber;

        public DeviceId()
        {
        }
    }

    public class StatusAndGUID : ExperimentBase
    {
        /// <summary>
        /// Plain strings, unlike the TA set wrappers used by the other classes.
        /// </summary>
        public String GUID;
        public String Status;

        public StatusAndGUID()
        {
        }
    }

	/// <summary>
	/// Carries the same plain GUID and Status strings as StatusAndGUID, plus the two pan numbers as
	/// plain ints.
	/// </summary>
	public class StatusGUIDPanNumber : ExperimentBase
	{
		public String GUID;
		public String Status;
		public int SamplePanNumber;
		public int ReferencePanNumber;
		public StatusGUIDPanNumber()
		{
		}
	}

    [Serializable()]
    public class Procedure : ExperimentBase
    {
        public Method PreTest;
        public Method Test;
        public Method PostTest;
        public Method Run;
        public TestState TestState;
        public SampleInfo SampleInfo;
        public TestInfo TestInfo;
        public TAStringSet Layout;
        public CalibrationSetIDs CalibrationSetIDs;

        /// <summary>
        /// Ignored as an element, but the Id property below serializes the same value as the id
        /// attribute, so the value still round-trips.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string id;

        private Sequence sequence = null;
        /// <summary>
        /// Not serialized, so after deserialization Sequence is null until it is assigned again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Sequence Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string SequenceId
        {
            // Returns an empty string instead of null when no Sequence is attached.
            get
            {
                if (this.Sequence != null)
                {
                    return this.Sequence.id;
                }
                return "";
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public new bool InstOffline
        {
            get { return instOffline; }
            set
            {
                instOffline = value;
                // Only a change to true is pushed down. Setting false changes this object alone.
                if (instOffline)
                {
                    System.Reflection.FieldInfo[] fields = this.GetType().GetFields(System.Reflection.BindingFlags.DeclaredOnly |
                                                                                    System.Reflection.BindingFlags.Public |
                                                                                    System.Reflection.BindingFlags.Instance);
                    // The push goes one level deep: each non-null public field declared on
                    // Procedure whose runtime type has a public instance field named instOffline
                    // receives the value, but objects nested inside those fields do not.
                    foreach (System.Reflection.FieldInfo subField in fields)
                    {
                        Object obj = subField.GetValue(this);
                        if (obj != null)
                        {
                            System.Reflection.FieldInfo fInfo = obj.GetType().GetField("instOffline",
                                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                            if (fInfo != null)
                            {
                                fInfo.SetValue(obj, value);
                            }
                        }

                    }
                }

            }
        }


        [System.Xml.Serialization.XmlAttribute(AttributeName = "id")]
        public String Id
        {
            get
            {
                if (id == null || id == string.Empty)
                {
                    id = System.Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }
        /// <summary>
        /// Unlike Method and Segment, this is a fixed string that the constructors reset to the
        /// same value, not the runtime class name.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Localizable(false)]
        public string type = "Procedure-NGDSC";
        /// <summary>
        /// Every new Procedure starts with the resource's unassigned-name text.
        /// </summary>
        public TAStringSet Name = new TAStringSet(XmlRpc.Properties.Resources.Procedure_Name_Unassigned);

        public Procedure()
        {
            type = "Procedure-NGDSC";

        }

        public Procedure(bool instOffline, Procedure source)
            : base(instOffline, source)
        {
            type = "Procedure-NGDSC";
            this.instOffline = instOffline;
        }

    }

    /// <summary>
    /// Arguments is a List&lt;object&gt;, so XmlSerializer can only write and read argument values
    /// whose types appear in these XmlInclude attributes; other argument types fail to serialize.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlInclude(typeof(TAListSet<double>))]
    [System.Xml.Serialization.XmlInclude(typeof(TADoubleSet))]
    [System.Xml.Serialization.XmlInclude(typeof(TAIntSet))]
    [System.Xml.Serialization.XmlInclude(typeof(TAStringSet))]
    [System.Xml.Serialization.XmlInclude(typeof(TABoolSet))]
    [System.Xml.Serialization.XmlInclude(typeof(TAListSet<int>))]
    [System.Xml.Serialization.XmlInclude(typeof(TAListSet<bool>))]
    [System.Xml.Serialization.XmlInclude(typeof(TAListSet<string>))]
    [System.Xml.Serialization.XmlInclude(typeof(TAArrayList))]
    public class Segment : ExperimentBase
    {
        public String Description;
        public String FormatString;

        private String id = null;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "id")]
        public String Id
        {
            get
            {
                if (id == null || id == string.Empty)
                {
                    id = System.Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Localizable(false)]
        public string type = "Segment";

        public List<object> Arguments = new List<object>();

        /// <summary>
        /// Stores the caller's type string as it is, which is then written as the type attribute.
        /// </summary>
        public Segment(String inType)
        {
            type = inType;
        }

        /// <summary>
        /// Takes type from the source's runtime class name, not from source.type. A null source
        /// throws NullReferenceException here, after the base constructor has run.
        /// </summary>
        public Segment(bool instOffline, Segment source)
            : base(instOffline, source)
        {
            type = source.GetType().Name;
            this.instOffline = instOffline;
        }
        /// <summary>
        /// Makes a copy with a new identity. Each argument is rebuilt by calling a constructor of
        /// its own type that takes the original argument. An argument type without such a public
        /// constructor throws MissingMethodException, and a null argument throws at GetType.
        /// </summary>
        public Segment(Segment source)
        {

            this.Arguments = new List<object>(source.Arguments.Count);
			for (int i=0; i< source.Arguments.Count; i++)
			{
				Type t = source.Arguments[i].GetType();
				object obj = Activator.CreateInstance(t, new object[] { source.Arguments[i]});
				this.Arguments.Add(obj);
			}
            
            this.Description = source.Description;
            this.FormatString = source.FormatString;
            // A new GUID is assigned, so the copy never shares an Id with its source.
            this.id = System.Guid.NewGuid().ToString();
            this.type = source.type;
            // The value is assigned directly, not copied element by element by this code.
            this.variableNames = source.variableNames;
        }

        /// <summary>
        /// Stores the runtime class name, so a subclass writes its own name as the type attribute.
        /// </summary>
        public Segment()
        {
            type = this.GetType().Name;
        }
    }


	[Serializable()]
	public class CustomDataObjects : ExperimentBase
	{
        /// <summary>
        /// Unlike SBParameters, every field here starts as an empty set through its initializer, so
        /// none is null after construction.
        /// </summary>
        public TADoubleSet Cell_USBSetting_StandbyTemp = new TADoubleSet();
        public TADoubleSet Transducer_USBSetting_BalanceHse_Temperature = new TADoubleSet();
        public TAListSet<string> Transducer_TGAThermoTypeList = new TAListSet<string>();
        public TADoubleSet Transducer_USBSetting_RoomTempCal_HeaterCalTemp = new TADoubleSet();
        public TADoubleSet Transducer_USBSetting_RoomTempCal_SampleCalTemp = new TADoubleSet();
        public TAIntSet Transducer_USBSetting_ExhaustHtr_ExHtrEnable = new TAIntSet();
        public TADoubleSet Transducer_USBSetting_ExhaustHtr_ExHtrPercent = new TADoubleSet();
        public TAStringSet Transducer_USBSetting_BalanceSerialNumber = new TAStringSet();
        public TAStringSet Transducer_USBSetting_FurnaceSerialNumber = new TAStringSet();
        public TAStringSet Transducer_USBSetting_ThermocoupleSerialNumber = new TAStringSet();
        public TAStringSet AutoSampler_SerialNumber = new TAStringSet();
        
        public CustomDataObjects()
        {
        }
    }
	[Serializable()]
	public class GDM : ExperimentBase
	{
		public TAStringSet		SerialNumber = new TAStringSet();
		/// <summary>
		/// Six calibration tables, one for each of two gases across channels 1 to 3, each starting
		/// as an empty TADoubleArraySet.
		/// </summary>
		public TADoubleArraySet	Flow_HeliumCalibrationFlowChannel1_Table = new TADoubleArraySet();
		public TADoubleArraySet Flow_HeliumCalibrationFlowChannel2_Table = new TADoubleArraySet();
		public TADoubleArraySet Flow_HeliumCalibrationFlowChannel3_Table = new TADoubleArraySet();
		public TADoubleArraySet Flow_NitrogenCalibrationFlowChannel1_Table = new TADoubleArraySet();
		public TADoubleArraySet Flow_NitrogenCalibrationFlowChannel2_Table = new TADoubleArraySet();
		public TADoubleArraySet Flow_NitrogenCalibrationFlowChannel3_Table = new TADoubleArraySet();
		public TADoubleSet		USBSetting_Flow1Rate = new TADoubleSet();
		public TADoubleSet		USBSetting_Flow2Rate = new TADoubleSet();
		public TADoubleSet		USBSetting_Flow3Rate = new TADoubleSet();
		public TAIntSet		USBSetting_BlendingLinePresent = new TAIntSet();
		public TAIntSet		USBSetting_BlendFlow2Percent = new TAIntSet();
		public TAIntSet		USBSetting_BlendFlow3Percent = new TAIntSet();
		
		public GDM()
		{
		}

        /// <summary>
        /// The field initializers above run before the base constructor, so each field starts as an
        /// empty set unless the base constructor replaces it.
        /// </summary>
        public GDM(bool instOffline, GDM source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;
        }
	}
}

/*
 * Keeps instrument controller state as scalars in per-controller buckets, and maps TocDef codes to
 * variable Guids. The transducer and temperature base classes register their scalar ids in
 * initScalars, after the base registration has run. Their typed properties then read and write
 * those bucket entries, casting stored ints to and from enums. VariableDict builds its map once,
 * in its private constructor: first from the DataTocDefGuid.TartGuidID table, then for any other
 * defined TocDef values in the 100–399 range. It then answers lookups, and a debug-only method
 * writes XML for mapped Guids that VariablesManager cannot find.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Transducer Control Abstract Base Class
    ///   contains the transduce scalars so it can be shared across instruments
    /// </summary>
    public class TransducerControlBase : InstrControlBase, ITransducerControl
    {
        /// <summary>
        /// Fixed bucket id passed to the base constructor, so every transducer controller uses the
        /// same bucket identity.
        /// </summary>
        public static Guid TransducerBucketGuid = new Guid("1E81BB7F-204B-4027-B8C6-DC188B497364");

        ///////////////////////////
        public static Guid CntrlXducerTqMaxG = Guid.NewGuid();
        public static Guid CntrlXducerNormMaxG = Guid.NewGuid();
        public static Guid CntrlXducerIdG = Guid.NewGuid();
        ///////////////////////////


        public TransducerControlBase(IInstrument instr) : base(instr, TransducerBucketGuid)
        {
        }

        protected override void initScalars()
        {
            base.initScalars();

            // ScalarManager2.Instance is shared and the ids are static, so the Contains checks
            // mean each id is appended once per process even when several controllers run
            // initScalars.
            if (!ScalarManager2.Instance.Contains(CntrlXducerTqMaxG))
                ScalarManager2.Instance.Append(CntrlXducerTqMaxG, ValueStorageType.Double, SuperValueType.Value, true);
            if (!ScalarManager2.Instance.Contains(CntrlXducerNormMaxG))
                ScalarManager2.Instance.Append(CntrlXducerNormMaxG, ValueStorageType.Double, SuperValueType.Value, true);
            if (!ScalarManager2.Instance.Contains(CntrlXducerIdG))
                ScalarManager2.Instance.Append(CntrlXducerIdG, ValueStorageType.Int, SuperValueType.Value, true);

            // Registers the status id and the three ids above in this controller's bucket; the
            // status id comes from TartScalarIds and is not appended to ScalarManager2 here.
            Bucket.Add(TartScalarIds.CntrlXducerStatG);
            Bucket.Add(CntrlXducerTqMaxG);
            Bucket.Add(CntrlXducerNormMaxG);
            Bucket.Add(CntrlXducerIdG);

            // used by ARES2. but must be defined for PRO
            Bucket.Add(TartScalarIds.CntrlXducerPowerG);
            // The torque and normal measurement entries are not added above, so indexing them
            // relies on the bucket already holding them.
            Bucket[TartScalarIds.CntrlXducerTorqueMeasG].Visible = true;
            Bucket[TartScalarIds.CntrlXducerNormalMeaseG].Visible = true;
        }

        /// <summary>
        /// Default handles no transducer command and reports false; derived controllers override
        /// it.
        /// </summary>
        virtual public bool DoCmd(XDucerCommand cmd)
        {
            return false;
        }

        public double CurrentTq
        {
            get { return Bucket[TartScalarIds.CntrlXducerTorqueMeasG].GetDouble(); }
            set { Bucket[TartScalarIds.CntrlXducerTorqueMeasG].SetNumericValue(value); }
        }
        public double CurrentNorm
        {
            get { return Bucket[TartScalarIds.CntrlXducerNormalMeaseG].GetDouble(); }
            set { Bucket[TartScalarIds.CntrlXducerNormalMeaseG].SetNumericValue(value); }
        }

        public XDucerStatusDef XducerStatus
        {
            // The stored int is cast straight to the enum with no range check, so an unlisted
            // value comes back as an undefined XDucerStatusDef.
            get { return (XDucerStatusDef)Bucket[TartScalarIds.CntrlXducerStatG].GetInt(); }
            set { Bucket[TartScalarIds.CntrlXducerStatG].SetValue((int)value); }
        }

        // --
        // Transducer Control Scalars
        // --
        public int XDucerID
        {
            get { return Bucket[CntrlXducerIdG].GetInt(); }
            set { Bucket[CntrlXducerIdG].SetValue(value); }
        }
        public double TqMax
        {
            // The limit scalars are ValueLists indexed by the current XDucerID, so each transducer
            // has its own limits. For example, with XDucerID set to 2, TqMax reads and writes
            // element 2, and changing XDucerID switches which element both TqMax and NormMax use.
            get { return ((ValueList)Bucket[CntrlXducerTqMaxG]).GetDouble(XDucerID); }
            set { ((ValueList)Bucket[CntrlXducerTqMaxG]).SetValue(XDucerID, value); }
        }
        public double NormMax
        {
            get { return ((ValueList)Bucket[CntrlXducerNormMaxG]).GetDouble(XDucerID); }
            set { ((ValueList)Bucket[CntrlXducerNormMaxG]).SetValue(XDucerID, value); }
        }

        // 
        // this is not needed for PRO but is used by ARES... so put it here.
        // 
        public bool XducerPower { get { return (Bucket[TartScalarIds.CntrlXducerPowerG].GetInt() != 0); } set { Bucket[TartScalarIds.CntrlXducerPowerG].SetValue(value ? 1 : 0); } }

        /// <summary>
        /// Both capabilities default to false until a derived controller overrides them.
        /// </summary>
        virtual public bool HasTorque { get { return false; } }
        virtual public bool HasNormal { get { return false; } }


    }
    /// <summary>
    /// Temp Control Abstract Base Class
    /// contains the temperature control functionality in it's entirity
    /// </summary>
    public class TempControlBase : InstrControlBase, ITempControl
    {
        private readonly List<Guid> scalarIds = new List<Guid>();

        public static Guid TempBucketGuid = new Guid("53A13B9E-4210-427d-88AE-77D89A0A1801");


        public TempControlBase(IInstrument instr) : base(instr, TempBucketGuid)
        {
        }
        protected override void initScalars()
        {
            base.initScalars();

            // The literal's type picks the value kind: int 0 for the command, status, device and
            // camera-light codes, and double literals for the set point (0d), ramp rate (25.0) and
            // ramp command (1.0).
            AddBucket(TartScalarIds.TempCntrlCmdG, 0);
            AddBucket(TartScalarIds.TempCntrlStatG, 0);
            AddBucket(TartScalarIds.TempCntrlDeviceG, 0);
            AddBucket(TartScalarIds.TempCntrlSetPtCmdG, 0d);
            AddBucket(General.ScalarIds.TempCntrlCameraLightCmdG, 0);
            AddBucket(TartScalarIds.TempCntrlRampRateG, 25.0);
            AddBucket(TartScalarIds.TempCntrlRampCmdG, 1.0);
        }
        /// <summary>
        /// Returns the same list instance on every call, so callers share it.
        /// </summary>
        public override List<Guid> SaveScalarSet { get { return scalarIds; } }

        /// <summary>
        /// Runs a temperature command; a controller that handles none returns false. Derived
        /// controllers override this for the commands their device supports.
        /// </summary>
        public virtual bool DoCmd(TempControlCmd cmd)
        {
            return false;
        }


        /// <summary>
        /// Defaults report an LN2 error state and no LN2 option until a derived controller
        /// overrides them.
        /// </summary>
        virtual public LN2Status LN2Stat { get { return LN2Status.Error; } }
        virtual public OvenLN2Opt LN2Opt { get { return OvenLN2Opt.None; } }
        // convenience methods
        public bool IsFCO
        {
            get
            {
                // Six device types count as FCO, including all three LN2 types that IsFCOLN2
                // accepts, so IsFCOLN2 true implies IsFCO true.
                switch (TempDevice)
                {
                    case TempDeviceType.FCPTcontainer:
                    case TempDeviceType.FCPTsolidfixture:
                    case TempDeviceType.FCP_LN2_p2:
                    case TempDeviceType.FCP_LN2_p3:
                    case TempDeviceType.FCP_LN2_TA0:
                    case TempDeviceType.FCP_TA0:
                        return true;
                    default:
                        return false;
                }
            }
        }
        public bool IsFCOLN2
        {
            get
            {
                switch (TempDevice)
                {
                    case TempDeviceType.FCP_LN2_p2:
                    case TempDeviceType.FCP_LN2_p3:
                    case TempDeviceType.FCP_LN2_TA0:
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// No G3 temperature device reports an immersion fixture on the FCO.
        /// </summary>
        virtual public bool IsFCOImmersion { get { return false; } }

        /// <summary>
        /// By default no temperature command is reported as checked.
        /// </summary>
        virtual public bool IsTempCmdChecked(TempControlCmd cmd)
        {
            return false;
        }


        public TempControlOp TempCmdOp
        {
            get { return (TempControlOp)Bucket[TartScalarIds.TempCntrlCmdG].GetInt(); }
            set { Bucket[TartScalarIds.TempCntrlCmdG].SetValue((int)value); }
        }
        public TempDeviceType TempDevice
        {
            get { return (TempDeviceType)Bucket[TartScalarIds.TempCntrlDeviceG].GetInt(); }
            set { Bucket[TartScalarIds.TempCntrlDeviceG].SetValue((int)value); }
        }
        public TempControlStat TempStat
        {
            get { return (TempControlStat)Bucket[TartScalarIds.TempCntrlStatG].GetInt(); }
            set { Bucket[TartScalarIds.TempCntrlStatG].SetValue((int)value); }
        }

        /// <summary>
        /// SetPtTemp and SampleTemp use the set-point and sample temperature ids, which initScalars
        /// does not add, so these indexers rely on the bucket already holding them. SetPtTemp is a
        /// separate scalar from SetPtCmd.
        /// </summary>
        public double SetPtTemp
        {
            get { return Bucket[TartScalarIds.TempCntrlSetPtTempG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSetPtTempG].SetValue(value); }
        }

        public double RampRate
        {
            get { return Bucket[TartScalarIds.TempCntrlRampRateG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlRampRateG].SetValue(value); }
        }


        public double SampleTemp
        {
            get { return Bucket[TartScalarIds.TempCntrlSampleTempG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSampleTempG].SetValue(value); }
        }
        public double SetPtCmd
        {
            get { return Bucket[TartScalarIds.TempCntrlSetPtCmdG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSetPtCmdG].SetValue(value); }
        }

        public double RampCmd
        {
            get { return Bucket[TartScalarIds.TempCntrlRampCmdG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlRampCmdG].SetValue(value); }
        }

        /// <summary>
        /// CameraLight reads TempCntrlCameraLightG, while initScalars adds only the command id used
        /// by CameraLightCmd.
        /// </summary>
        public int CameraLight
        {
            get { return Bucket[General.ScalarIds.TempCntrlCameraLightG].GetInt(); }
            set { Bucket[General.ScalarIds.TempCntrlCameraLightG].SetValue(value); }
        }
        public int CameraLightCmd
        {
            get { return Bucket[General.ScalarIds.TempCntrlCameraLightCmdG].GetInt(); }
            set { Bucket[General.ScalarIds.TempCntrlCameraLightCmdG].SetValue(value); }
        }
    }

    public class VariableDict
    {
        /// <summary>
        /// Inclusive bounds of the TocDef range the constructor scans for codes missing from the
        /// table.
        /// </summary>
        private const int tocDefMinData = 100;
        private const int tocDefMaxData = 399;


        /// <summary>
        /// Eagerly built singleton; the whole map is filled during static initialization.
        /// </summary>
        private static readonly VariableDict instance = new VariableDict();
        public static VariableDict Instance { get { return instance; } }


        readonly Dictionary<TocDef, Guid> tdDict = new Dictionary<TocDef, Guid>();

        private VariableDict()
        {
            // init defaults and hardcoded
            foreach (TocGuidDef tdg in DataTocDefGuid.TartGuidID)
            {
                // An empty IdGuid in the table means the Guid is derived from the code with
                // TartScalar.toGuid. Dictionary.Add throws on a repeated TocDef, which would fail
                // the type's static initialization.
                if (tdg.IdGuid == Guid.Empty)
                    tdDict.Add(tdg.td, TartScalar.toGuid(tdg.td));
                else
                    tdDict.Add(tdg.td, tdg.IdGuid);
            }
            // set others
            for (int i = tocDefMinData; i <= tocDefMaxData; ++i)
                if (Enum.IsDefined(typeof(TocDef), i))
                {
                    // Only values that are defined TocDef members are mapped, and table entries
                    // already present keep their Guid.
                    TocDef td = (TocDef)i;
                    if (!tdDict.ContainsKey(td))
                        tdDict.Add(td, TartScalar.toGuid(td));
                }
        }

        public bool IsAresVariable(TocDef td)
        {
            // True only when the code is in the map with a non-empty Guid; unknown codes give
            // false rather than throwing.
            if (!tdDict.ContainsKey(td))
                return false;
            return (tdDict[td] == Guid.Empty ? false : true);
        }
        public bool IsAresVariable(int id)
        {
            // The int is cast without validation; an unmapped value is simply reported as false by
            // the lookup.
            return IsAresVariable((TocDef)id);
        }

        public Guid GetVariable(TocDef td)
        {
            // The dictionary indexer throws KeyNotFoundException for an unmapped code, so callers
            // unsure of a code should check IsAresVariable first.
            return (tdDict[td]);
        }
        public Guid GetVariable(AresG3VariableIndex variableIndex)
        {
            // Relies on AresG3VariableIndex values numerically matching TocDef codes.
            return GetVariable((TocDef)variableIndex);
        }
        public Guid GetVariable(int variableIndex)
        {
            return GetVariable((TocDef)variableIndex);
        }

        /// <summary>
        /// Placeholders are filled from the call below: {0} the Guid, {1} the TypeId, {2} the
        /// description, and {3}–{5} the name fields. The TypeId and all three name fields receive
        /// the same name.
        /// </summary>
        private const string varTemplate = @"    <Variable><!--AutoGen-->
      <ID>{0}</ID>
      <Type>Normal</Type>
      <TypeId>{1}</TypeId>
      <Description>{2}</Description>
      <Text Lang=""en"">
        <Name>{3}</Name>
        <ShortName>{4}</ShortName>
        <SymbolicName>{5}</SymbolicName>
      </Text>
    </Variable>
    ";

        /// <summary>
        /// Calls to this method are omitted in builds where DEBUG is not defined.
        /// </summary>
        [Conditional("DEBUG")]
        public void dbDumpVariablesXML()
        {
            int count = 0;
            StringBuilder variableXML = new StringBuilder();

            TocDescript tocDescript = new TocDescript();
            // find the ones not in the VariableManager
            foreach (TocDef td in tdDict.Keys)
            {
                Guid g = tdDict[td];

                // Mapped Guids that VariablesManager already knows are skipped, so only
                // unregistered variables are written.
                Variable vTemp = VariablesManager.Instance.FindVariable(g);
                if (vTemp != null)
                    continue;
                count++;

                string name = TartWrap.GetName(td);
                string shortN = name;
                string descN = name;
                // The numeric code is appended to the fetched description; for a code of 150 this
                // gives the description text followed by " [150]".
                string desc = tocDescript.Fetch(td) + " [" + ((int)td) + "]";

                string line = string.Format(varTemplate, g.ToString(), name, desc, shortN, descN, descN);
                variableXML.AppendLine(line);
            }
            // All generated entries go to the debug output as one block.
            Debug.WriteLine(variableXML.ToString());
        }
    }

}

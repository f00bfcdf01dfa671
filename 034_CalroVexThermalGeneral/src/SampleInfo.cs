using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties related to the Sample section of the experiment (XSD = sampleInfo.xsd).
    /// </summary>
    [Serializable()]
    public class SampleInfo : ExperimentBase
    {
        /// <summary>
        /// Sample Layout
        /// </summary>
        public TAStringSet Layout;
        /// <summary>
        /// Sample Name
        /// </summary>
        public TAStringSet Name;
        /// <summary>
        /// These fields sit outside the schema tree and get defaults from initialize(), so the
        /// accessors below can read .value without a null check.
        /// </summary>
        public TADoubleSet SampleSize;
        public TADoubleSet PreWeigh;
        public TADoubleSet ReferenceSize;
        public TADoubleSet SamplePanMass;
        public TAIntSet SamplePanNumber;
        public TADoubleSet ReferencePanMass;
        public TAIntSet ReferencePanNumber;
        [System.ComponentModel.Localizable(false)]
        [XmlIgnore]
        public string _PanTypeId
        {
            get
            {
                // With no pan type selected, the getter returns the none id instead of indexing,
                // so an empty selection is safe to read.
                if (PanType.selections.Length == 0)
                    return "DSC.PanType.None";
                return PanType.items[PanType.selections[0]];
            }
        }
        public TAListSet<string> PanType;
        /// <summary>
        /// Sample File Path
        /// </summary>
        public TAStringSet FilePath;
        /// <summary>
        /// Sample Project
        /// </summary>
        public TAStringSet Project;
        /// <summary>
        /// Sample Operator
        /// </summary>
        public TAStringSet Operator;
        /// <summary>
        /// Sample Comments
        /// </summary>
        public TAStringSet Comments;
        /// <summary>
        /// Enable Pan Mass
        /// </summary>
        public TABoolSet EnablePanMass;

        // NOTE: We should use the accessors instead of the data fields
        [XmlIgnore]
        public string _Comments { get { return Comments.value; } }
        /// <summary>
        /// These accessors throw if the matching field is null, which can happen after the copying
        /// constructor with a non-null source.
        /// </summary>
        [XmlIgnore]
        public string _FilePath { get { return FilePath.value; } }
        [XmlIgnore]
        public string _Name { get { return Name.value; } }
        [XmlIgnore]
        public string _Operator { get { return Operator.value; } }
        [XmlIgnore]
        public double _ReferencePanMass { get { return ReferencePanMass.value; } }
        [XmlIgnore]
        public int _ReferencePanNumber { get { return ReferencePanNumber.value; } }
        [XmlIgnore]
        public double _ReferenceSize { get { return ReferenceSize.value; } }
        [XmlIgnore]
        public double _SamplePanMass { get { return SamplePanMass.value; } }
        [XmlIgnore]
        public int _SamplePanNumber { get { return SamplePanNumber.value; } }
        [XmlIgnore]
        public double _SampleSize { get { return SampleSize.value; } }
        [XmlIgnore]
        public string _Project { get { return Project.value; } }

        /// <summary>
        /// Book Keeping function
        /// </summary>
        public SampleInfo()
        {
            // Deserialization goes through this constructor, so the defaults are in place and are
            // then overwritten by whatever elements are present.
            initialize();
        }

        /// <summary>
        /// User level serialized data constructor object.
        /// The actual data must be retrieved from the Instrument.
        /// </summary>
        /// <param name="instOffline">Is the Instrument Offline</param>
        /// <param name="source">The Source TO Initiate The Object.
        /// Use NULL for an empty TO being loaded from an external source (e.g. XmlRpcData.Get()).</param>
        public SampleInfo(bool instOffline, SampleInfo source)
            : base(instOffline, source)
        {
            this.instOffline = instOffline;

            // With a source, initialize() is skipped and the fields are left to the base copy.
            if (source == null)
            {
                initialize();
            }
        }

        /// <summary>
        /// Initialize any underlying items that are defaults and not defined in the schema tree.
        /// </summary>
        private void initialize()
        {
            // Pan mass is off by default, and all the sizes and masses start at 0.
            EnablePanMass = new TABoolSet(false);
            FilePath = new TAStringSet();
            Layout = new TAStringSet();
            Name = new TAStringSet();
            Operator = new TAStringSet();
            PanType = new TAListSet<string>();
            Project = new TAStringSet();
            ReferencePanMass = new TADoubleSet(0.0);
            ReferencePanNumber = new TAIntSet(0);
            ReferenceSize = new TADoubleSet(0.0);
            SamplePanMass = new TADoubleSet(0.0);
            SamplePanNumber = new TAIntSet(0);
            SampleSize = new TADoubleSet(0.0);
        }
    }
}

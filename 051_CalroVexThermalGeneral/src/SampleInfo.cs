using System;
using CalroVex.XmlRpc.BaseInterface;
using System.Xml.Serialization;

namespace CalroVex.ThermalGeneral
{
	[Serializable]
	public class SampleInfo:ExperimentBase
	{
		/// <summary>
		/// list of sample names for the batch experiment
		/// </summary>
		public TAStringSet Layout;
		/// <summary>
		/// sample name for NGA
		/// </summary>
		public TAStringSet Name;
		/// <summary>
		/// TypeNumber or PanId ,for example H30015665
		/// </summary>
		public TAListSet<string> PanType;
		/// <summary>
		/// The size of the sample.
		/// </summary>
		public TADoubleSet SampleSize;
		/// <summary>
		/// initialWeight of the sample
		/// </summary>
		public TADoubleSet PreWeigh;
		/// <summary>
		/// The slot number of the sample pan. 								This may be an index instead of the slot number.
		/// </summary>
		public TAIntSet SamplePanNumber;
		/// <summary>
		/// FilePath represents
		/// the full windows file path to the data file.
		/// </summary>
		public TAStringSet FilePath;
		/// <summary>
		/// Project attribute 
		/// represents the clients project
		/// </summary>
		public TAStringSet Project;
		/// <summary>
		/// Operator
		/// </summary>
		public TAStringSet Operator;
		/// <summary>
		/// Comments
		/// User comments or description of the test.
		/// </summary>
		public TAStringSet Comments;
		/// <summary>
		/// Sets up the fields the _ accessors read; Comments, PreWeigh and FilePath's siblings not
		/// listed stay null, so _Comments throws until Comments is set.
		/// </summary>
		public SampleInfo() {
			initialize();
		}
		/// <summary>
		/// With a source the fields come from the base copy; with none they are set up as in the
		/// default constructor.
		/// </summary>
		public SampleInfo(bool instOffline, SampleInfo source) : base(instOffline, source) {
			this.instOffline = instOffline;
			if(source == null) {
				initialize();
			}
		}
		private void initialize() {
			FilePath = new TAStringSet();
			Layout = new TAStringSet();
			Name = new TAStringSet();
			Operator = new TAStringSet();
			PanType = new TAListSet<string>();
			Project = new TAStringSet();
			SamplePanNumber = new TAIntSet(0);
			SampleSize = new TADoubleSet(0);
		}

		[XmlIgnore]
		public string _Comments {
			get { return Comments.value; }
		}

		[XmlIgnore]
		public string _FilePath {
			get { return FilePath.value; }
		}

		[XmlIgnore]
		public string _Name {
			get { return Name.value; }
		}

		[XmlIgnore]
		public string _Operator {
			get { return Operator.value; }
		}

		/// <summary>
		/// Returns the first selected item, so PanType needs at least one selection, else the index
		/// throws.
		/// </summary>
		[XmlIgnore]
		public string _PanTypeId {
			get { return PanType.items[PanType.selections[0]]; }
		}

		[XmlIgnore]
		public string _Project {
			get { return Project.value; }
		}

		[XmlIgnore]
		public int _SamplePanNumber {
			get { return SamplePanNumber.value; }
		}

		[XmlIgnore]
		public double _SampleSize {
			get { return SampleSize.value; }
		}
	}
}

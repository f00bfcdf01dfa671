/*
 * Describes a test: its instrument mode and test type as selectable lists, a template name, signal
 * lists and pre- and post-test parameters. The _InstrumentMode property reads or changes the
 * selected mode and each time calls LoadTestType, which rebuilds _testType from the standard,
 * modulated or calibration template names chosen by the mode's name suffix and then preselects the
 * entry equal to TemplateName. _TestType reports TemplateName, falling back to the custom template
 * name when it is missing or empty.
 */
using System;
using CalroVex.XmlRpc.BaseInterface;
using System.Xml.Serialization;
using CalroVex.XmlRpc;

namespace CalroVex.ThermalGeneral
{
	[Serializable]
	public class TestInfo:ExperimentBase,IDisposable
	{
		public TestInfo() {
		}
		public TestInfo(bool instOffline, TestInfo source):base(instOffline,source)
		{
			this.instOffline = instOffline;
		}
		public TAListSet<string> InstrumentMode;
		public TAListSet<string> TestType;
		/// <summary>
		/// Contains the template name of the method
		/// does not exist in instrument.xml
		/// </summary>
		public TAStringSet TemplateName;
		public TAStringSet Name;
        public TAStringSet Layout;
        public TAListSet<string> BasicSignalList;
        public TAListSet<string> SignalList;
        public PostTest PostTestParams;
        public PreTest PreTestParams;

		/// <summary>
		/// TemplateName can only be these enums: 
		/// Instrument Mode.Template Name.
		/// Common.Template.Ramp 
		/// Common.Template.MultiSegmentRamp 
		/// Common.Template.Isothermal 
		/// Common.Template.Custom 
		/// 
		/// These are situated in xml but they make no sense there.  They are interpreted by the code
		/// in the ngagui.
		/// </summary>
		[System.ComponentModel.Localizable(false)]
		[XmlIgnore]
		public string _TestType {
			get {
				// A null TemplateName or an empty value both report "Common.Template.Custom"; the
				// setter writes into TemplateName directly, so it must already be assigned.
				if(TemplateName == null || string.IsNullOrEmpty(TemplateName.value))
				{
					return "Common.Template.Custom";
				}
				else
					return TemplateName.value; 
			}
			set {
				TemplateName.value = value;
			}
		}

		/// <summary>
		/// _InstrumentMode should be one of this values 
		/// Common.InstrumentMode.Standard 
		/// Common.InstrumentMode.Modulated 
		/// Common.InstrumentMode.Calibration
		/// </summary>
		[XmlIgnore]
		public string _InstrumentMode {
			get { 
				// Reading with no selection first selects item 0, so an empty items array then
				// throws on the index below.
				if(InstrumentMode.selections.Length == 0)
				{
					InstrumentMode.selections = new int[]{0};
				}
				// Every read rebuilds _testType, replacing any selection made on the earlier
				// instance.
				LoadTestType();
				return InstrumentMode.items[InstrumentMode.selections[0]]; 
			}
			set {
				// Items are compared with string equality; a value matching no item leaves the
				// selection unchanged and is reported as error 4527.
				for(int x= 0; x<InstrumentMode.items.Length; x++ ) {
					if(InstrumentMode.items[x] == value) {
						InstrumentMode.selections = new int[]{x};
						LoadTestType();
						return;
					}
				}
				string mes = string.Format(CalroVex.XmlRpc.Properties.Resources.TestInfo__InstrumentMode_The_specified_instrument_mode__0__is_invalid_, value);
				BrivoTo.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,4527, mes,null,false);
			}
		}

		[XmlIgnore]
		public TATemplateListSet _testType;

		internal void LoadTestType()
		{
			
			// Matching is by suffix, so "Common.InstrumentMode.Modulated" selects the modulated
			// names; a mode matching none of the three suffixes throws.
			if(InstrumentMode.items[InstrumentMode.selections[0]].EndsWith(".InstrumentMode.Standard"))
			{
				_testType = new TATemplateListSet(TAXmlRpcProxyBase.stdTemplateNames, new int[]{0});
			}
			else if(InstrumentMode.items[InstrumentMode.selections[0]].EndsWith(".InstrumentMode.Modulated"))
			{
				_testType = new TATemplateListSet(TAXmlRpcProxyBase.modTemplateNames, new int[]{0});
			}
			else if(InstrumentMode.items[InstrumentMode.selections[0]].EndsWith(".InstrumentMode.Calibration"))
			{
				_testType = new TATemplateListSet(TAXmlRpcProxyBase.calTemplateNames, new int[]{0});
			}
			else
			{
				throw new NotImplementedException(CalroVex.XmlRpc.Properties.Resources.TestInfo_LoadTestType_The_specified_mode_has_not_been_implemented);
			}
			// If TemplateName is the third template name, selections[0] becomes 2; with no match
			// the selection stays at 0, the first template.
			if(TemplateName!=null && string.IsNullOrEmpty(TemplateName.value) == false) {
				for(int x=0; x<_testType.items.Length; x++)
				{
					if(_testType.items[x] == TemplateName.value)
					{
						_testType.selections[0] = x;
						return;
					}
				}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion
	}
}
